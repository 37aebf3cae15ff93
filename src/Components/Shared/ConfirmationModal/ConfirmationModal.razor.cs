/*
 * Shows a confirmation dialog driven by the injected dialog service. Each Show event copies the
 * caption, message, button set, layout and button captions from its DialogEventArgs, stores the
 * caller's callback and makes the modal visible. Closing hides the modal first, then awaits the
 * stored callback with the pressed button, and re-renders afterwards. The Show subscription lasts
 * from OnInitialized to Dispose, and IsMobile stays true until the browser helper answers after
 * the first render.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.ConfirmationModal
{
    public partial class ConfirmationModal : ComponentBase, IDisposable
    {
        [Parameter]
        public LayoutType Style { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; } = null!;

        [Inject]
        private IStringLocalizer<App> Loc { get; set; } = null!;

        [Inject]
        private IBrowserHelper _browserHelper { get; set; } = null!;

        public const string BUTTON_YES_AUTOMATION_ID = "btn-confirmation-yes";
        public const string BUTTON_NO_AUTOMATION_ID = "btn-confirmation-no";
        public const string BUTTON_OK_AUTOMATION_ID = "btn-confirmation-ok";
        public bool IsMobile { get; private set; } = true;
        public string Caption { get; set; } = string.Empty;
        public string Message { get; set; } = string.Empty;
        /// <summary>
        /// This is replaced on every Show. When it is null, pressing a button only hides the
        /// dialog.
        /// </summary>
        public Func<ButtonType, Task>? CallbackAsync { get; private set; }
        public bool IsVisible { get; private set; } = false;


        public MessageButton ButonOptions { get; set; } = MessageButton.YesNo;
        public bool ButtonsOnTop { get; set; }
        /// <summary>
        /// Message is cast to MarkupString, so Blazor renders it as raw HTML without encoding.
        /// </summary>
        public MarkupString MessagBodyAsHtml => (MarkupString)Message;
        public string OkCaption { get; set; } = string.Empty;
        public string YesCaption { get; set; } = string.Empty;
        public string NoCaption { get; set; } = string.Empty;

        protected override void OnInitialized()
        {
            DialogService.Show += DialogService_Show;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                IsMobile = await _browserHelper.IsMobile();
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        private async void DialogService_Show(DialogEventArgs args, Func<ButtonType, Task>? callbackAsync)
        {
            // Show may be raised outside the renderer's context, so every field is set inside
            // InvokeAsync before StateHasChanged.
            await InvokeAsync(() =>
            {
                CallbackAsync = callbackAsync;
                Caption = args.Caption;
                Message = args.Message;
                ButonOptions = args.Button;
                ButtonsOnTop = args.ButtonsOnTop;
                // The Style parameter is overwritten per dialog, so each request picks the Mobile or
                // Web layout.
                Style = args.Style;
                ApplyButtonCaptions(args);
                ShowModal();
                StateHasChanged();
            });
        }

        private void ApplyButtonCaptions(DialogEventArgs args)
        {
            // The defaults are reset on every call so that captions from an earlier dialog never
            // carry over.
            YesCaption = Loc[nameof(App.Yes)];
            NoCaption = Loc[nameof(App.No)];
            OkCaption = Loc[nameof(App.Ok)];

            // Custom captions are localization keys. For example, YesNo with ["Delete", "Keep"]
            // shows Loc["Delete"] and Loc["Keep"]. A single entry replaces only Yes and leaves No
            // at its default, and other button sets ignore the array.
            if (args.ButtonCaption is not null && args.ButtonCaption.Any())
            {
                switch (args.Button)
                {
                    case MessageButton.YesNo:
                        YesCaption = args.ButtonCaption.Length > 0
                            ? Loc[args.ButtonCaption[0]]
                            : Loc[nameof(App.Yes)];
                        NoCaption = args.ButtonCaption.Length > 1
                            ? Loc[args.ButtonCaption[1]]
                            : Loc[nameof(App.No)];
                        break;
                    case MessageButton.OK:
                        OkCaption = args.ButtonCaption.Length > 0
                            ? Loc[args.ButtonCaption[0]]
                            : Loc[nameof(App.Ok)];
                        break;
                    default:
                        break;
                }
            }
        }

        private async Task Close(ButtonType buttonType)
        {
            // The dialog is already hidden while the caller's callback runs, and the re-render
            // happens only after that callback completes.
            HideModal();
            if (CallbackAsync != null)
            {
                await CallbackAsync(buttonType);
            }
            StateHasChanged();
            await Task.CompletedTask;
        }

        public void Dispose()
        {
            // Unsubscribing stops the service from calling into a disposed component.
            DialogService.Show -= DialogService_Show;
        }

        private void ShowModal()
        {
            IsVisible = true;
        }

        /// <summary>
        /// Hides the modal form
        /// </summary>
        private void HideModal()
        {
            IsVisible = false;
        }
    }
}

/*
 * Hosts one modal that shows whatever RenderFragment the injected component dialog service sends
 * through its Show event, and hides it on the service's Close event. Show stores the fragment,
 * sets IsVisible and re-renders, while Close only clears IsVisible. The two subscriptions are
 * added in OnInitialized and removed in Dispose. IsMobile stays true until the browser helper
 * answers after the first render.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.ComponentModal
{
    public partial class ComponentModal : ComponentBase, IDisposable
    {
        [Inject]
        private IComponentDialogService DialogService { get; set; } = null!;

        [Inject]
        private IStringLocalizer<App> Loc { get; set; } = null!;

        [Inject]
        private IBrowserHelper _browserHelper { get; set; } = null!;

        public bool IsMobile { get; private set; } = true;
        public bool IsVisible { get; private set; } = false;

        public RenderFragment Component { get; set; } = null!;

        protected override void OnInitialized()
        {
            DialogService.Show += DialogService_Show;
            DialogService.Close += Close;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                IsMobile = await _browserHelper.IsMobile();
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        private async void DialogService_Show(RenderFragment component)
        {
            // Show can be raised outside the renderer's synchronization context, so the state
            // change and StateHasChanged are marshalled through InvokeAsync.
            await InvokeAsync(() =>
            {
                Component = component;
                ShowModal();
                StateHasChanged();
            });
        }

        private void Close() {
            // Component is not cleared, so the last fragment stays assigned while the modal is
            // hidden.
            HideModal();
            StateHasChanged();
        }

        public void Dispose()
        {
            DialogService.Show -= DialogService_Show;
            DialogService.Close -= Close;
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

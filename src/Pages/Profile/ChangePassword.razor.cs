/*
 * Renders the change-password page as a Blazor component whose markup is built in code. It pushes
 * a localized title into the "page-title" section, then, unless the view model is busy, wraps a
 * card holding ChangePasswordForm and a fixed-bottom save button in PageError. The page keeps no
 * state of its own: the shared view model supplies the busy, validity, incorrect-password and
 * form-key values. Every callback passed to the form and the button is a view-model handler bound
 * to this component. Because this component is each callback's receiver, every completed handler
 * triggers a re-render, which feeds fresh values back into the form.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.Profile.ChangePasswordForm;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Profile
{
    /// <summary>
    /// Reachable at /change-password; the nested attribute at the end of the class makes it run
    /// only in the browser under WebAssembly, with no server prerender.
    /// </summary>
    [Route("/change-password")]
    [ChangePassword.InteractiveWebAssemblyNoPrerender]
    public class ChangePassword
        : AuthenticatedComponent<ViewModels.Profile.ChangePasswordViewModel>
    {
        /// <summary>
        /// Blazor CSS isolation attribute; every element built here carries it so the page's scoped
        /// stylesheet rules match.
        /// </summary>
        private const string CssScope = "b-l3sig5nzdt";

        [Inject] private IStringLocalizer<App> Loc { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Suffix handed to GetAutomationId to build the save button's AutomationId parameter.
        /// </summary>
        public const string BUTTON_SAVE_PASSWORD_AUTOMATION_ID = "btn-save-password";

        /// <summary>
        /// Sequence numbers are fixed per source position so the renderer's diff can match frames
        /// between renders; keep them unique and unchanged when editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // SectionContent sends its child content to whatever SectionOutlet named "page-title"
            // is rendered elsewhere, so the title appears outside this page's own markup.
            builder.OpenComponent<SectionContent>(0);
            builder.AddComponentParameter(1, "SectionName", "page-title");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(3, Loc["ChangePassword"].Value);
            }));
            builder.CloseComponent();

            // While busy only the title is emitted; the PageError wrapper, form and button are
            // left out of the tree until IsBusy goes false and the page re-renders.
            if (ViewModel.IsBusy)
            {
                return;
            }

            builder.OpenComponent<PageError>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(6, "div");
                content.AddAttribute(7, "class", "container p-0 m-0 mx-auto");
                content.AddAttribute(8, "hidden", ViewModel.IsBusy);
                content.AddAttribute(9, CssScope);

                content.OpenElement(10, "div");
                content.AddAttribute(11, "class", "row justify-content-center container-form");
                content.AddAttribute(12, CssScope);

                content.OpenElement(13, "div");
                content.AddAttribute(14, "class", "col-md-6 p-0 m-0");
                content.AddAttribute(15, CssScope);

                content.OpenElement(16, "div");
                content.AddAttribute(17, "class", "card w-100 pe-1");
                content.AddAttribute(18, CssScope);

                content.OpenElement(19, "div");
                content.AddAttribute(20, "class", "card-body");
                content.AddAttribute(21, CssScope);

                content.OpenComponent<ChangePasswordForm.ChangePasswordForm>(22);
                content.AddComponentParameter(23, "OnValidationStateChanged",
                    EventCallback.Factory.Create<bool>(this, ViewModel.HandleChangePasswordValidationStateChanged));
                content.AddComponentParameter(24, "OnModelChanged",
                    EventCallback.Factory.Create<ChangePasswordModel>(this, ViewModel.HandleChangePasswordModelChanged));
                // Forwarded on every render; the form's OnParametersSet passes it on to its own
                // view model each time.
                content.AddComponentParameter(25, "PasswordNotCorrect", ViewModel.PasswordNotCorrect);
                content.AddComponentParameter(26, "OnClearPasswordIncorrect",
                    EventCallback.Factory.Create(this, ViewModel.HandleClearPasswordIncorrect));
                // The key ties the form instance to FormKey: while the key stays equal the same
                // instance is kept, and when it changes Blazor disposes the old form and builds a
                // new one, so entered values and form state start over.
                content.SetKey(ViewModel.FormKey);
                content.CloseComponent();

                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                content.AddMarkupContent(27, "\n        ");

                content.OpenElement(28, "div");
                content.AddAttribute(29, "class", "container m-0 mx-auto fixed-bottom buttons-container");
                content.AddAttribute(30, CssScope);

                content.OpenElement(31, "div");
                content.AddAttribute(32, "class", "row justify-content-center");
                content.AddAttribute(33, CssScope);

                content.OpenElement(34, "div");
                content.AddAttribute(35, "class", "col-md-6 mb-3");
                content.AddAttribute(36, CssScope);

                content.OpenComponent<Button>(37);
                content.AddComponentParameter(38, "ButtonStyle", ButtonStyle.primary);
                content.AddComponentParameter(39, "AutomationId", this.GetAutomationId(BUTTON_SAVE_PASSWORD_AUTOMATION_ID));
                content.AddComponentParameter(40, "ButtonText", Loc["SavePassword"].Value);
                // The button stays disabled until the view model reports the form valid, a state
                // it learns through the OnValidationStateChanged callback passed to the form
                // above.
                content.AddComponentParameter(41, "Disabled", !ViewModel.IsChangePasswordFormValid);
                content.AddComponentParameter(42, "OnButtonClick",
                    EventCallback.Factory.Create(this, ViewModel.HandleChangePassword));
                content.CloseComponent();

                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// With prerender set to false, no static server render precedes the interactive one, so
        /// the view model and injected services only run in the browser.
        /// </summary>
        private sealed class InteractiveWebAssemblyNoPrerenderAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
        }
    }
}

/*
 * Lets a signed-in user review and replace the stored payment card. Rendering always sets the
 * browser title, then stops while ViewModel.IsBusy is true; otherwise it shows an EditForm over
 * ViewModel.CreditCard with a card component. The single flag ViewModel.UseCreditCardOnFile steers
 * the page: it is passed to the card component, and it shows the replace button when true. When
 * false, it renders the component that takes ReloadAfterSavedCard instead. User actions reach the
 * view model through CardOnFileChanged, ReplaceCardOnFile and ReloadInformationAfterSavedCard.
 * Each callback is created with this page as receiver, so the page re-renders after it.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Payment;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Payment;

[Route("/credit-card-information")]
[WebAssemblyRenderMode]
public partial class CreditCardInformation : AuthenticatedComponent<CreditCardInformationViewModel>
{
    /// <summary>
    /// Passed to AutomationExtensions.GetAutomationId to build the replace button's data-testid, so
    /// changing this value changes that id.
    /// </summary>
    public const string BUTTON_CREDIT_CARD_INFORMATION_USEONFILE_AUTOMATION_ID = "btn-credit-card-information-cardOnFile";

    /// <summary>
    /// Resolves page text by key; Loc["CreditCardInformation"] feeds both the browser title and the
    /// page heading.
    /// </summary>
    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = null!;

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
	{
		// The PageTitle is emitted before the busy check, so the tab title is set even while
		// loading.
		builder.OpenComponent<global::Microsoft.AspNetCore.Components.Web.PageTitle>(0);
		builder.AddAttribute(1, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((childBuilder) => {
			childBuilder.AddContent(2, ((global::Microsoft.Extensions.Localization.IStringLocalizer)Loc)["CreditCardInformation"]);
		}
		));
		builder.CloseComponent();
		// While busy, nothing else is rendered. The form and the nested components are left out of
		// the tree and are created anew once IsBusy turns false.
		if (ViewModel.IsBusy) {
			return;
		}

		// Sends the same localized heading to any SectionOutlet named "page-title".
		builder.OpenComponent<global::Microsoft.AspNetCore.Components.Sections.SectionContent>(3);
		builder.AddComponentParameter(4, "SectionName", (object)("page-title"));
		builder.AddAttribute(5, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((childBuilder) => {
			childBuilder.AddContent(6, ((global::Microsoft.Extensions.Localization.IStringLocalizer)Loc)["CreditCardInformation"]);
		}
		));
		builder.CloseComponent();
		builder.AddMarkupContent(7, "\n\n\n");
		builder.OpenComponent<global::ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout.PageError>(8);
		builder.AddAttribute(9, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((childBuilder) => {
			childBuilder.OpenElement(10, "div");
			childBuilder.AddAttribute(11, "class", "container p-0 m-0 mb-5 pb-4 mx-auto");
			childBuilder.AddAttribute(12, "hidden", ((bool)(ViewModel.IsBusy)));
			childBuilder.AddAttribute(13, "b-mw4j8gejme");
			// Because it is given a Model rather than an EditContext, EditForm builds its own
			// context around ViewModel.CreditCard. No validator component is added here, unlike on
			// the payment page.
			childBuilder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(14);
			childBuilder.AddComponentParameter(15, "Model", ((object)(ViewModel.CreditCard)));
			childBuilder.AddAttribute(16, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (formBuilder) => {
				formBuilder.OpenComponent<global::ELLEDEX.Blazor.Consumer.Site.Client.Components.CreditCardInformationCard<CreditCardModel>>(17);
				formBuilder.AddComponentParameter(18, "Title", (string)((global::Microsoft.Extensions.Localization.IStringLocalizer)Loc)["CardDetails"]);
				formBuilder.AddComponentParameter(19, "Item", (object)ViewModel.CreditCard);
				// Both IsDisabled and IsChecked take UseCreditCardOnFile. The toggle reports a
				// bool to CardOnFileChanged, and the flag's value after that call decides, on the
				// next render, what this card, the button and the nested component show.
				formBuilder.AddComponentParameter(20, "IsDisabled", ViewModel.UseCreditCardOnFile);
				formBuilder.AddComponentParameter(21, "IsChecked", ViewModel.UseCreditCardOnFile);
				formBuilder.AddComponentParameter(22, "OnUseCardOnFileToggle", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, ViewModel.CardOnFileChanged));
				formBuilder.CloseComponent();
				formBuilder.AddMarkupContent(23, "\n\t\t\t");
				formBuilder.OpenElement(24, "div");
				formBuilder.AddAttribute(25, "class", "container m-0 mx-auto fixed-bottom buttons-container");
				formBuilder.AddAttribute(26, "b-mw4j8gejme");
				formBuilder.OpenElement(27, "div");
				formBuilder.AddAttribute(28, "class", "row justify-content-center");
				formBuilder.AddAttribute(29, "b-mw4j8gejme");
				formBuilder.OpenElement(30, "div");
				formBuilder.AddAttribute(31, "class", "col-md-6 m-0");
				formBuilder.AddAttribute(32, "b-mw4j8gejme");
				formBuilder.OpenElement(33, "button");
				formBuilder.AddAttribute(34, "type", "button");
				formBuilder.AddAttribute(35, "class", "btn btn-secondary rounded-pill mt-3 mb-3 w-100");
				// Clicking calls ReplaceCardOnFile. The button is hidden whenever
				// UseCreditCardOnFile is false, so it is offered only while the stored card is in
				// use.
				formBuilder.AddAttribute(36, "onclick", EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.ReplaceCardOnFile));
				formBuilder.AddAttribute(37, "hidden", !ViewModel.UseCreditCardOnFile);
				formBuilder.AddAttribute(38, "data-testid", global::ELLEDEX.Blazor.Consumer.Site.Client.Shared.AutomationExtensions.GetAutomationId(this, BUTTON_CREDIT_CARD_INFORMATION_USEONFILE_AUTOMATION_ID));
				formBuilder.AddAttribute(39, "b-mw4j8gejme");
				formBuilder.AddContent(40, ((global::Microsoft.Extensions.Localization.IStringLocalizer)Loc)["ReplaceCardOnFileButton"]);
				formBuilder.CloseElement();
				formBuilder.CloseElement();
				formBuilder.CloseElement();
				formBuilder.CloseElement();
			}
			));
			// Stores the EditForm instance in ViewModel.CreditCardForm so the view model can reach
			// the form. The capture runs again for each new instance, such as after a busy period.
			childBuilder.AddComponentReferenceCapture(41, (value) => {
				ViewModel.CreditCardForm = (Microsoft.AspNetCore.Components.Forms.EditForm)value;
			}
			);
			childBuilder.CloseComponent();
			childBuilder.AddMarkupContent(42, "\n\t\t");
			childBuilder.OpenElement(43, "div");
			childBuilder.AddAttribute(44, "class", "mt-3");
			childBuilder.AddAttribute(45, "b-mw4j8gejme");
			// The nested component is rendered only when the stored card is not used. Flipping the
			// flag mounts or unmounts it, so its state is not kept between flips.
			if (!ViewModel.UseCreditCardOnFile)
			{
				childBuilder.OpenComponent<global::ELLEDEX.Blazor.Consumer.Site.Client.Components.ZuoraiFrameComponent>(46);
				global::Microsoft.AspNetCore.Components.IComponentRenderMode renderMode = null;
				// The child's saved-card notification arrives as a bool at
				// ReloadInformationAfterSavedCard.
				childBuilder.AddComponentParameter(47, "ReloadAfterSavedCard", (object)(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, ViewModel.ReloadInformationAfterSavedCard)));
				childBuilder.AddComponentParameter(48, "DefaultAddress", (object)(global::ELLEDEX.Blazor.Consumer.Site.Client.Models.IUserAddress)(ViewModel.Address));
				// RedirectUrl is this page's own route, the same text as in the Route attribute.
				childBuilder.AddComponentParameter(49, "RedirectUrl", (object)("/credit-card-information"));
				renderMode = global::Microsoft.AspNetCore.Components.Web.RenderMode.InteractiveWebAssembly;
				childBuilder.AddComponentRenderMode(renderMode);
				childBuilder.CloseComponent();
			}
			childBuilder.CloseElement();
			childBuilder.CloseElement();
		}
		));
		builder.CloseComponent();
	}

        /// <summary>
        /// Gives the page interactive WebAssembly rendering with prerendering off.
        /// </summary>
        private sealed class WebAssemblyRenderModeAttribute : global::Microsoft.AspNetCore.Components.RenderModeAttribute
        {
            private static global::Microsoft.AspNetCore.Components.IComponentRenderMode ModeImpl { get; } =
            new global::Microsoft.AspNetCore.Components.Web.InteractiveWebAssemblyRenderMode(false);
            public override global::Microsoft.AspNetCore.Components.IComponentRenderMode Mode => ModeImpl;
        }
}

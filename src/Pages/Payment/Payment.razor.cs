/*
 * Collects card details for the plan named in the route, then hands control to ViewModel.NextStep.
 * PlanId is copied to the view model at initialization. Rendering sets the browser title and the
 * page heading, then stops while ViewModel.IsBusy is true. Otherwise an EditForm over the view
 * model's own CreditCardEditContext holds data-annotation validation, the card component and a
 * Continue button whose enabled state and click handler come from the view model. As on the credit
 * card information page, UseCreditCardOnFile decides whether the component taking
 * ReloadAfterSavedCard is rendered.
 */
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

[Route("/payment/{PlanId:int}")]
[WebAssemblyRenderMode]
public partial class Payment : AuthenticatedComponent<CreditCardPaymentViewModel>
{
    /// <summary>
    /// Feeds AutomationExtensions.GetAutomationId to build the Continue button's data-testid.
    /// </summary>
    public const string BUTTON_PAYMENT_CONTINUE_AUTOMATION_ID = "btn-payment-credit-card-continue";

	[Inject]
	IStringLocalizer<App> Loc { get; set; } = null!;

	/// <summary>
	/// Because of the int constraint, /payment/12 sets PlanId to 12, while /payment/abc does not
	/// match this route at all.
	/// </summary>
	[Parameter]
	public int PlanId { get; set; }

    /// <summary>
    /// Runs once per instance. Moving from /payment/1 to /payment/2 on the same instance updates
    /// PlanId but leaves ViewModel.PlanId at 1.
    /// </summary>
    protected override void OnInitialized()
    {
	    ViewModel.PlanId = PlanId;
        base.OnInitialized();
    }

	/// <summary>
	/// Unlike on the credit card information page, both the title and the heading come before the
	/// busy check, so the heading stays visible while loading.
	/// </summary>
	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
	{
		builder.OpenComponent<global::Microsoft.AspNetCore.Components.Web.PageTitle>(0);
		builder.AddAttribute(1, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((childBuilder) => {
			childBuilder.AddContent(2, ((global::Microsoft.Extensions.Localization.IStringLocalizer)Loc)["Payment"]);
		}
		));
		builder.CloseComponent();
		builder.AddMarkupContent(3, "\n");
		builder.OpenComponent<global::Microsoft.AspNetCore.Components.Sections.SectionContent>(4);
		builder.AddComponentParameter(5, "SectionName", (object)("page-title"));
		builder.AddAttribute(6, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((childBuilder) => {
			childBuilder.AddContent(7, ((global::Microsoft.Extensions.Localization.IStringLocalizer)Loc)["Payment"]);
		}
		));
		builder.CloseComponent();
		// While busy, the form, the Continue button and the nested component are left out of the
		// tree.
		if (ViewModel.IsBusy) {
			return;
		}
		builder.OpenComponent<global::ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout.PageError>(8);
		builder.AddAttribute(9, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((childBuilder) => {
			childBuilder.OpenElement(10, "div");
			childBuilder.AddAttribute(11, "class", "container p-0 m-0 mb-5 pb-4 mx-auto");
			childBuilder.AddAttribute(12, "hidden", ((bool)(ViewModel.IsBusy)));
			childBuilder.AddAttribute(13, "b-vxskpwxyss");
			childBuilder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(14);
			// EditForm takes either Model or EditContext, not both. Passing the view model's
			// context lets the view model validate and inspect the same field state the form
			// shows.
			childBuilder.AddComponentParameter(15, "EditContext", ((object)(ViewModel.CreditCardEditContext)));
			childBuilder.AddAttribute(16, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (formBuilder) => {
				// Attaches the data-annotation rules of the model behind CreditCardEditContext to
				// that context, so validation run on it reports their errors.
				formBuilder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(17);
				formBuilder.CloseComponent();
				formBuilder.AddMarkupContent(18, "\n\t\t\t");
				formBuilder.OpenComponent<global::ELLEDEX.Blazor.Consumer.Site.Client.Components.CreditCardInformationCard<CreditCardModel>>(19);
				formBuilder.AddComponentParameter(20, "Title", (string)((global::Microsoft.Extensions.Localization.IStringLocalizer)Loc)["CardDetails"]);
				formBuilder.AddComponentParameter(21, "Item", (object)ViewModel.CreditCard);
				formBuilder.AddComponentParameter(22, "IsDisabled", ViewModel.UseCreditCardOnFile);
				formBuilder.AddComponentParameter(23, "IsChecked", ViewModel.UseCreditCardOnFile);
				// Here the toggle calls OpenBillingAddress, not CardOnFileChanged as on the credit
				// card information page. IsDisabled and IsChecked still follow
				// UseCreditCardOnFile.
				formBuilder.AddComponentParameter(24, "OnUseCardOnFileToggle", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, ViewModel.OpenBillingAddress));
				formBuilder.CloseComponent();
				formBuilder.AddMarkupContent(25, "\n\t\t\t");
				formBuilder.OpenElement(26, "div");
				formBuilder.AddAttribute(27, "class", "container m-0 mx-auto fixed-bottom buttons-container");
				formBuilder.AddAttribute(28, "b-vxskpwxyss");
				formBuilder.OpenElement(29, "div");
				formBuilder.AddAttribute(30, "class", "row justify-content-center");
				formBuilder.AddAttribute(31, "b-vxskpwxyss");
				formBuilder.OpenElement(32, "div");
				formBuilder.AddAttribute(33, "class", "col-md-6 m-0");
				formBuilder.AddAttribute(34, "b-vxskpwxyss");
				formBuilder.OpenElement(35, "button");
				formBuilder.AddAttribute(36, "type", "button");
				// DisableNextButton is read on each render, so the button's state changes only
				// after a re-render, such as the one that follows an event callback on this page.
				formBuilder.AddAttribute(37, "disabled", ViewModel.DisableNextButton);
				formBuilder.AddAttribute(38, "class", "btn btn-primary rounded-pill mt-3 mb-3 w-100");
				// The button's type is button, so clicking it does not submit the EditForm;
				// continuing goes only through NextStep.
				formBuilder.AddAttribute(39, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.NextStep));
				formBuilder.AddAttribute(40, "data-testid", global::ELLEDEX.Blazor.Consumer.Site.Client.Shared.AutomationExtensions.GetAutomationId(this, BUTTON_PAYMENT_CONTINUE_AUTOMATION_ID));
				formBuilder.AddAttribute(41, "b-vxskpwxyss");
				formBuilder.AddContent(42, ((global::Microsoft.Extensions.Localization.IStringLocalizer)Loc)["Continue"]);
				formBuilder.CloseElement();
				formBuilder.CloseElement();
				formBuilder.CloseElement();
				formBuilder.CloseElement();
			}
			));
			// Stores the EditForm instance in ViewModel.CreditCardForm each time a new one is
			// created.
			childBuilder.AddComponentReferenceCapture(43, (value) => {
				ViewModel.CreditCardForm = (Microsoft.AspNetCore.Components.Forms.EditForm)value;
			}
			);
			childBuilder.CloseComponent();
			childBuilder.AddMarkupContent(44, "\n\t\t");
			childBuilder.OpenElement(45, "div");
			childBuilder.AddAttribute(46, "class", "mt-3");
			childBuilder.AddAttribute(47, "b-vxskpwxyss");
			// The nested component is rendered only when the stored card is not used. Unlike on
			// the credit card information page, no RedirectUrl is passed here.
			if (!ViewModel.UseCreditCardOnFile)
			{
				childBuilder.OpenComponent<global::ELLEDEX.Blazor.Consumer.Site.Client.Components.ZuoraiFrameComponent>(48);
				global::Microsoft.AspNetCore.Components.IComponentRenderMode renderMode = null;
				// A saved card is reported as a bool to ReloadInformationAfterSavedCard.
				childBuilder.AddComponentParameter(49, "ReloadAfterSavedCard", (object)(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, ViewModel.ReloadInformationAfterSavedCard)));
				childBuilder.AddComponentParameter(50, "DefaultAddress", (object)(global::ELLEDEX.Blazor.Consumer.Site.Client.Models.IUserAddress)(ViewModel.Address));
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
        /// Gives this page interactive WebAssembly rendering with prerendering off.
        /// </summary>
        private sealed class WebAssemblyRenderModeAttribute : global::Microsoft.AspNetCore.Components.RenderModeAttribute
        {
            private static global::Microsoft.AspNetCore.Components.IComponentRenderMode ModeImpl { get; } =
            new global::Microsoft.AspNetCore.Components.Web.InteractiveWebAssemblyRenderMode(false);
            public override global::Microsoft.AspNetCore.Components.IComponentRenderMode Mode => ModeImpl;
        }
}

/*
 * Renders the subscription-management hub at /manage-subscriptions as a hand-built Blazor render
 * tree. It runs only in the browser through WebAssembly, without prerendering. BuildRenderTree
 * sets the document title, fills the "page-title" section and wraps BuildPageContent in PageError.
 * BuildPageContent emits five navigation rows through BuildNavItem, each bound to a ViewModel
 * action, and then a localized explanatory subtitle. Automation ids from the public constants mark
 * each row and the subtitle.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageSubscription;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManageSubscription
{
	/// <summary>
	/// The route plus the nested render-mode attribute make this page routable and client-rendered
	/// only.
	/// </summary>
	[Route("/manage-subscriptions")]
	[WebAssemblyRenderMode]
	public class ManageSubscription : AuthenticatedComponent<ManageSubscriptionViewModel>
	{
		/// <summary>
		/// Valueless scope attribute added to each element emitted here, so that scoped style rules
		/// apply; markup rendered by child components does not receive it.
		/// </summary>
		private const string CssScope = "b-iqyha14a6w";

		[Inject]
		IStringLocalizer<App> Loc { get; set; }

		/// <summary>
		/// Public automation ids, each passed through AutomationExtensions.GetAutomationId before
		/// being written as data-testid.
		/// </summary>
		public const string MANAGE_SUBSCRIPTION_NAVIGATE_TO_CREDIT_CARD_INFORMATION_AUTOMATION_ID = "manage-subscription-credit-card-information-navigation";
		public const string MANAGE_SUBSCRIPTION_NAVIGATE_TO_CANCELED_SUBSCRIPTIONS_PAGE_AUTOMATION_ID = "manage-subscription-canceled-subscriptions-navigation";
		public const string MANAGE_SUBSCRIPTION_NAVIGATE_TO_DEVICE_SUBSCRIPTIONS_PAGE_AUTOMATION_ID = "manage-subscription-device-subscriptions-navigation";
		public const string MANAGE_SUBSCRIPTION_NAVIGATE_TO_BILLING_HISTORY_PAGE_AUTOMATION_ID = "manage-subscription-billing-history-navigation";
		public const string MANAGE_SUBSCRIPTION_NAVIGATE_TO_ACTIVATE_DEVICE_PAGE_AUTOMATION_ID = "manage-subscription-activate-device-navigation";
		public const string MANAGE_SUBSCRIPTION_VERBIAGE_AUTOMATION_ID = "manage-subscription-verbiage";

		protected override void OnInitialized()
		{
			base.OnInitialized();
		}

		/// <summary>
		/// Sequence numbers must stay literal and ascending per source position, because Blazor's
		/// diff matches frames by them across renders.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<PageTitle>(0);
			builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Loc["ManageSubscriptions"].Value)));
			builder.CloseComponent();
			builder.OpenComponent<SectionContent>(3);
			// Content goes to the SectionOutlet with exactly this name; a mismatched name renders
			// nothing.
			builder.AddComponentParameter(4, "SectionName", "page-title");
			builder.AddAttribute(5, "ChildContent", (RenderFragment)(section => section.AddContent(6, Loc["ManageSubscriptions"].Value)));
			builder.CloseComponent();
			builder.OpenComponent<PageError>(7);
			// BuildPageContent becomes PageError's child content and gets its own builder and
			// sequence space.
			builder.AddAttribute(8, "ChildContent", new RenderFragment(BuildPageContent));
			builder.CloseComponent();
		}

		/// <summary>
		/// Builds container, row, column and list-group with the navigation rows, then closes the
		/// list and the column and opens a nested row holding the subtitle. Open and close calls
		/// must balance: two closes follow the rows, and five close the subtitle, its column, the
		/// nested row, the outer row and the container.
		/// </summary>
		private void BuildPageContent(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "container p-0 m-0 mx-auto");
			builder.AddAttribute(2, CssScope);
			builder.OpenElement(3, "div");
			builder.AddAttribute(4, "class", "row justify-content-center");
			builder.AddAttribute(5, CssScope);
			builder.OpenElement(6, "div");
			builder.AddAttribute(7, "class", "col-md-6 p-0 m-0");
			builder.AddAttribute(8, CssScope);
			builder.OpenElement(9, "div");
			builder.AddAttribute(10, "class", "list-group");
			builder.AddAttribute(11, CssScope);
			// Sequences 12 to 16 open one region per row, so BuildNavItem's inner sequences 0 to
			// 20 repeat without clashing; a new row needs the next free number here, with later
			// literals shifted to stay ascending.
			BuildNavItem(builder, 12, ViewModel.NavToActivateDevice, MANAGE_SUBSCRIPTION_NAVIGATE_TO_ACTIVATE_DEVICE_PAGE_AUTOMATION_ID, "qr_code_scanner", Loc["ActivateDevice"].Value);
			BuildNavItem(builder, 13, ViewModel.NavToDeviceSubscriptions, MANAGE_SUBSCRIPTION_NAVIGATE_TO_DEVICE_SUBSCRIPTIONS_PAGE_AUTOMATION_ID, "card_membership", Loc["DeviceSubscriptions"].Value);
			BuildNavItem(builder, 14, ViewModel.NavToCanceledDeviceSubscriptions, MANAGE_SUBSCRIPTION_NAVIGATE_TO_CANCELED_SUBSCRIPTIONS_PAGE_AUTOMATION_ID, "card_membership", Loc["CanceledDeviceSubscriptions"].Value);
			BuildNavItem(builder, 15, ViewModel.NavToCreditCardPage, MANAGE_SUBSCRIPTION_NAVIGATE_TO_CREDIT_CARD_INFORMATION_AUTOMATION_ID, "credit_card", Loc["CreditCardInformation"].Value);
			BuildNavItem(builder, 16, ViewModel.NavToBillingHistory, MANAGE_SUBSCRIPTION_NAVIGATE_TO_BILLING_HISTORY_PAGE_AUTOMATION_ID, "receipt_long", Loc["BillingHistory"].Value);
			builder.CloseElement();
			// After these two closes, the subtitle row is nested inside the outer row rather than
			// inside the list column.
			builder.CloseElement();
			builder.OpenElement(17, "div");
			builder.AddAttribute(18, "class", "row row-margin justify-content-center");
			builder.AddAttribute(19, CssScope);
			builder.OpenElement(20, "div");
			builder.AddAttribute(21, "class", "col-md-6");
			builder.AddAttribute(22, "style", "padding:16px");
			builder.AddAttribute(23, CssScope);
			builder.OpenElement(24, "div");
			builder.AddAttribute(25, "class", "page-subtitle mt-2 p-10");
			builder.AddAttribute(26, "style", "color:white;opacity:64%;");
			// The verbiage block gets its own test id so its localized text can be located.
			builder.AddAttribute(27, "data-testid", AutomationExtensions.GetAutomationId(this, MANAGE_SUBSCRIPTION_VERBIAGE_AUTOMATION_ID));
			builder.AddAttribute(28, CssScope);
			builder.AddContent(29, Loc["ManageSubscriptionsSubtitle"].Value);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// Emits one NavLink row: a col-10 cell with an outlined icon ligature and the label, then
		/// a col-2 cell with a navigate_next chevron, all inside a region keyed by the caller's
		/// sequence.
		/// </summary>
		private void BuildNavItem(RenderTreeBuilder builder, int sequence, Action onClick, string automationId, string icon, string text)
		{
			builder.OpenRegion(sequence);
			builder.OpenComponent<NavLink>(0);
			// NavLink captures these unmatched parameters and writes them onto its rendered
			// anchor.
			builder.AddComponentParameter(1, "class", "list-group-item list-group-item-action d-flex align-items-center");
			// With no href, clicking acts only through this callback, which runs the Action and
			// discards the MouseEventArgs.
			builder.AddComponentParameter(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
			builder.AddComponentParameter(3, "data-testid", AutomationExtensions.GetAutomationId(this, automationId));
			builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
			{
				content.OpenElement(5, "div");
				content.AddAttribute(6, "class", "col-10 d-flex align-items-center");
				content.AddAttribute(7, CssScope);
				content.OpenElement(8, "i");
				content.AddAttribute(9, "class", "material-icons-outlined me-2 menu-icon");
				content.AddAttribute(10, "style", "padding:5px;");
				content.AddAttribute(11, CssScope);
				content.AddContent(12, icon);
				content.CloseElement();
				content.AddContent(13, text);
				content.CloseElement();
				content.OpenElement(14, "div");
				content.AddAttribute(15, "class", "col-2 d-flex align-items-center justify-content-end");
				content.AddAttribute(16, CssScope);
				content.OpenElement(17, "i");
				content.AddAttribute(18, "class", "material-icons");
				content.AddAttribute(19, CssScope);
				content.AddContent(20, "navigate_next");
				content.CloseElement();
				content.CloseElement();
			}));
			builder.CloseComponent();
			builder.CloseRegion();
		}

		/// <summary>
		/// Returns InteractiveWebAssemblyRenderMode with prerender false, so the page renders only
		/// after the WebAssembly runtime loads in the browser.
		/// </summary>
		private sealed class WebAssemblyRenderModeAttribute : RenderModeAttribute
		{
			public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
		}
	}
}

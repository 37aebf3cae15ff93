/*
 * Renders the account-management page at /manage-account as a hand-built Blazor render tree. It
 * runs only in the browser through WebAssembly, with prerendering switched off. BuildRenderTree
 * emits the page title, fills the "page-title" section and hands BuildPageContent to PageError as
 * its child content. BuildPageContent lays out two navigation rows through BuildNavItem and two
 * bottom buttons. Every click goes to an action on the ViewModel that AuthenticatedComponent
 * supplies, so the page keeps no state of its own beyond its injected services.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageAccount;
using Button = ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.Button;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManageAccount
{
	/// <summary>
	/// The route and the nested render-mode attribute below make this a routable page that is
	/// rendered only on the client.
	/// </summary>
	[Route("/manage-account")]
	[WebAssemblyRenderMode]
	public class ManageAccount : AuthenticatedComponent<ManageAccountViewModel>
	{
		/// <summary>
		/// Name of a valueless attribute added to every element this component emits, so that its
		/// scoped style rules match these elements; elements rendered by child components such as
		/// Button do not get it.
		/// </summary>
		private const string CssScope = "b-0xxucb60fc";

		[Inject]
		IStringLocalizer<App> Loc { get; set; }

		[Inject]
		IJSRuntime JS { get; set; }

		/// <summary>
		/// Public automation ids; each one goes through AutomationExtensions.GetAutomationId before
		/// it reaches the markup.
		/// </summary>
		public const string MANAGE_ACCOUNT_NAVIGATE_TO_APP_BUTTON_AUTOMATION_ID = "manage-account-back-to-app";
		public const string MANAGE_ACCOUNT_NAVIGATE_TO_MANAGE_SUBSCRIPTIONS_PAGE_AUTOMATION_ID = "manage-account-manage-subscriptions-navigation";
		public const string MANAGE_ACCOUNT_NAVIGATE_TO_PROFILE_PAGE_AUTOMATION_ID = "manage-account-profile-navigation";
		public const string MANAGE_ACCOUNT_SIGN_OUT_BUTTON_AUTOMATION_ID = "manage-account-sign-out";

		protected override void OnInitialized()
		{
			base.OnInitialized();
		}

		/// <summary>
		/// Sequence numbers are fixed per source position, and Blazor's diff relies on them to
		/// match frames between renders; they must stay literal and ascending within this method.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "script");
			builder.AddAttribute(1, "src", "scripts/deepLink.js");
			builder.AddAttribute(2, CssScope);
			builder.CloseElement();
			builder.OpenComponent<PageTitle>(3);
			// The localized value is read inside the fragment, so each render picks up the current
			// culture's text.
			builder.AddAttribute(4, "ChildContent", (RenderFragment)(title => title.AddContent(5, Loc["ManageAccount"].Value)));
			builder.CloseComponent();
			builder.OpenComponent<SectionContent>(6);
			// SectionContent pushes the same title into the SectionOutlet with this exact name; if
			// no outlet matches, nothing shows.
			builder.AddComponentParameter(7, "SectionName", "page-title");
			builder.AddAttribute(8, "ChildContent", (RenderFragment)(section => section.AddContent(9, Loc["ManageAccount"].Value)));
			builder.CloseComponent();
			builder.OpenComponent<PageError>(10);
			// The whole body becomes PageError's child content and is built with its own builder
			// and its own sequence space.
			builder.AddAttribute(11, "ChildContent", new RenderFragment(BuildPageContent));
			builder.CloseComponent();
		}

		/// <summary>
		/// Builds container, row, column and list-group with two navigation rows, then places a
		/// fixed-bottom button container inside the same column. After the list-group closes, six
		/// CloseElement calls end the method and unwind the three button wrappers, the column, the
		/// row and the container, so any added element needs a matching close.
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
			// Sequences 12 and 13 open regions, and BuildNavItem restarts at 0 inside each one, so
			// its inner numbers do not clash with the ones used here.
			BuildNavItem(builder, 12, ViewModel.NavToProfile, MANAGE_ACCOUNT_NAVIGATE_TO_PROFILE_PAGE_AUTOMATION_ID, "account_circle", Loc["Profile"].Value);
			BuildNavItem(builder, 13, ViewModel.NavToManageSubscriptions, MANAGE_ACCOUNT_NAVIGATE_TO_MANAGE_SUBSCRIPTIONS_PAGE_AUTOMATION_ID, "card_membership", Loc["ManageSubscriptions"].Value);
			builder.CloseElement();
			builder.OpenElement(14, "div");
			builder.AddAttribute(15, "class", "container m-0 mx-auto fixed-bottom buttons-container");
			builder.AddAttribute(16, CssScope);
			builder.OpenElement(17, "div");
			builder.AddAttribute(18, "class", "row justify-content-center");
			builder.AddAttribute(19, CssScope);
			builder.OpenElement(20, "div");
			builder.AddAttribute(21, "class", "col-md-6 mb-3");
			builder.AddAttribute(22, CssScope);
			builder.OpenComponent<Button>(23);
			builder.AddComponentParameter(24, "ButtonStyle", ButtonStyle.outlined);
			builder.AddComponentParameter(25, "AutomationId", AutomationExtensions.GetAutomationId(this, MANAGE_ACCOUNT_SIGN_OUT_BUTTON_AUTOMATION_ID));
			builder.AddComponentParameter(26, "ButtonText", Loc["SignOut"].Value);
			// Passing this as the receiver sends the click through this component; Logout is taken
			// from the ViewModel current at render time.
			builder.AddComponentParameter(27, "OnButtonClick", EventCallback.Factory.Create(this, ViewModel.Logout));
			builder.CloseComponent();
			// The primary open-app button renders after the outlined sign-out button within the
			// same column.
			builder.OpenComponent<Button>(28);
			builder.AddComponentParameter(29, "ButtonStyle", ButtonStyle.primary);
			builder.AddComponentParameter(30, "AutomationId", AutomationExtensions.GetAutomationId(this, MANAGE_ACCOUNT_NAVIGATE_TO_APP_BUTTON_AUTOMATION_ID));
			builder.AddComponentParameter(31, "ButtonText", Loc["OpenPelsavanMobileApp"].Value);
			builder.AddComponentParameter(32, "OnButtonClick", EventCallback.Factory.Create(this, ViewModel.RetunToMobileAppAsync));
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// Emits one list row as a NavLink: a col-10 cell with an outlined icon and the label, then
		/// a col-2 cell with a trailing navigate_next icon. The icon argument is a Material Icons
		/// ligature name rendered as text, and the region lets repeated calls reuse inner sequences
		/// 0 to 20.
		/// </summary>
		private void BuildNavItem(RenderTreeBuilder builder, int sequence, Action onClick, string automationId, string icon, string text)
		{
			builder.OpenRegion(sequence);
			builder.OpenComponent<NavLink>(0);
			// NavLink captures unmatched parameters such as class, onclick and data-testid and
			// puts them on its rendered anchor.
			builder.AddComponentParameter(1, "class", "list-group-item list-group-item-action d-flex align-items-center");
			// No href is supplied, so the row acts only through this callback, which wraps the
			// Action and ignores the MouseEventArgs.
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
		/// Backs [WebAssemblyRenderMode] on the page by returning InteractiveWebAssemblyRenderMode
		/// with prerender false, so nothing is rendered on the server first and the page appears
		/// once the WebAssembly runtime has loaded.
		/// </summary>
		private sealed class WebAssemblyRenderModeAttribute : RenderModeAttribute
		{
			public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
		}
	}
}

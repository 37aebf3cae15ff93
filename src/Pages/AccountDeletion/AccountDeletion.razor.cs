/*
 * Renders the account deletion page by building its render tree directly. The output is a browser
 * title, the same title sent to the "page-title" section, and a PageError wrapper around a card
 * that lists what deletion affects, followed by delete and back buttons. Body text comes from the
 * injected localizer, and each opened element carries CSS_SCOPE so the isolated CSS selectors
 * match it. The buttons forward to the view model's HandleAccountDeletion and HandleCustomBack,
 * and the content is hidden while the view model is busy. The page runs interactively in
 * WebAssembly without prerendering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.AccountDeletion;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.AccountDeletion;

[Route("/account-delete")]
[AccountDeletion.WebAssemblyRenderMode]
public class AccountDeletion : AuthenticatedComponent<AccountDeletionViewModel>
{
	#region Properties

	/// <summary>
	/// Dereferenced with ! during rendering, so the localizer must be registered before the page
	/// renders.
	/// </summary>
	[Inject]
	private IStringLocalizer<App>? Loc { get; set; }

	#endregion

	#region Constants

	/// <summary>
	/// Each value equals its own name and is passed to GetAutomationId to build data-testid values.
	/// </summary>
	public const string ACCOUNT_DELETION_CONTAINER_AUTOMATION_ID = nameof(ACCOUNT_DELETION_CONTAINER_AUTOMATION_ID);
	public const string ACCOUNT_DELETION_SUB_TEXT = nameof(ACCOUNT_DELETION_SUB_TEXT);
	public const string ACCOUNT_DELETION_TEXT = nameof(ACCOUNT_DELETION_TEXT);
	public const string ACCOUNT_DELETION__SUBSCRIPTION_TEXT = nameof(ACCOUNT_DELETION__SUBSCRIPTION_TEXT);
	public const string ACCOUNT_DELETION__SUBSCRIPTION_SUB_TEXT = nameof(ACCOUNT_DELETION__SUBSCRIPTION_SUB_TEXT);
	public const string ACCOUNT_DELETION__PROFILE_TEXT = nameof(ACCOUNT_DELETION__PROFILE_TEXT);
	public const string ACCOUNT_DELETION__PROFILE_SUB_TEXT = nameof(ACCOUNT_DELETION__PROFILE_SUB_TEXT);
	public const string ACCOUNT_DELETION_GALLERY_SUB_TEXT = nameof(ACCOUNT_DELETION_GALLERY_SUB_TEXT);
	public const string ACCOUNT_DELETION_GALLERY_TEXT = nameof(ACCOUNT_DELETION_GALLERY_TEXT);
	public const string ACCOUNT_DELETION_DELETE_BUTTON = nameof(ACCOUNT_DELETION_DELETE_BUTTON);
	public const string ACCOUNT_DELETION_TAKE_ME_BACK_BUTTON = nameof(ACCOUNT_DELETION_TAKE_ME_BACK_BUTTON);

	private const string PAGE_TITLE = "Account Deletion";
	/// <summary>
	/// Added to every element this class opens so the isolated CSS selectors match them. The raw
	/// icon markup repeats the same attribute literally.
	/// </summary>
	private const string CSS_SCOPE = "b-jubdu4gjx5";

	#endregion
	
	#region Lifecycle


	/// <summary>
	/// Adds nothing beyond the base class's initialization.
	/// </summary>
	protected override void OnInitialized()
	{
		base.OnInitialized();
	}

	#endregion

	#region Rendering

	/// <summary>
	/// Sequence numbers are hard-coded per call site so Blazor's diffing can match frames between
	/// renders. They must stay constant and ascending, not computed at runtime.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<PageTitle>(0);
		// The title is a constant, not a localized string.
		builder.AddComponentParameter(1, nameof(PageTitle.ChildContent), (RenderFragment)(title => title.AddContent(0, PAGE_TITLE)));
		builder.CloseComponent();

		// Sends the same title to whichever SectionOutlet is named page-title.
		builder.OpenComponent<SectionContent>(2);
		builder.AddComponentParameter(3, nameof(SectionContent.SectionName), "page-title");
		builder.AddComponentParameter(4, nameof(SectionContent.ChildContent), (RenderFragment)(title => title.AddContent(0, PAGE_TITLE)));
		builder.CloseComponent();

		builder.OpenComponent<PageError>(5);
		// The method group becomes a RenderFragment, so BuildContent runs whenever PageError
		// renders its child content.
		builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildContent);
		builder.CloseComponent();
	}

	private void BuildContent(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "container p-0 m-0 mb-5 pb-4 mx-auto");
		builder.AddAttribute(2, "data-testid", AutomationExtensions.GetAutomationId(this, ACCOUNT_DELETION_CONTAINER_AUTOMATION_ID));
		// A true value renders the hidden attribute and false omits it, so the whole page body
		// disappears while the view model is busy.
		builder.AddAttribute(3, "hidden", ViewModel.IsBusy);
		builder.AddAttribute(4, CSS_SCOPE);

		builder.OpenElement(5, "div");
		builder.AddAttribute(6, "class", "row justify-content-center container-bottom-padding mb-2");
		builder.AddAttribute(7, CSS_SCOPE);

		builder.OpenElement(8, "div");
		builder.AddAttribute(9, "class", "container col-md-6 p-0 m-0");
		builder.AddAttribute(10, CSS_SCOPE);

		builder.OpenElement(11, "div");
		builder.AddAttribute(12, "class", "card card-surface-1 w-100 p-2");
		builder.AddAttribute(13, "style", "width: 18rem;");
		builder.AddAttribute(14, CSS_SCOPE);

		builder.OpenElement(15, "div");
		builder.AddAttribute(16, "class", "p-2");
		builder.AddAttribute(17, CSS_SCOPE);
		// BuildText opens a region at 18 and 19, so its inner numbering restarts at 0 without
		// clashing with this method.
		BuildText(builder, 18, "card-text text-big m-0 mb-2", ACCOUNT_DELETION_TEXT, "AccountDeletionText");
		BuildText(builder, 19, "card-text text-medium m-0", ACCOUNT_DELETION_SUB_TEXT, "AccountDeletionSubText");
		builder.CloseElement();

		// Arguments are the column class, raw icon markup, then an automation id and resource key
		// for the title and the same pair for the text. The subscription row uses col-12 and the
		// others use col-10.
		BuildDeletionItem(builder, 20, "col-12",
			"<i class=\"material-icons-outlined me-2 menu-icon align-self-start\" style=\"padding:5px; margin-top: 5px;\" b-jubdu4gjx5>card_membership</i>",
			ACCOUNT_DELETION__SUBSCRIPTION_TEXT, "AccountDeletionSubscriptionPlanTitle",
			ACCOUNT_DELETION__SUBSCRIPTION_SUB_TEXT, "AccountDeletionSubscriptionPlanText");

		BuildDeletionItem(builder, 21, "col-10",
			"<i class=\"material-icons-outlined me-2 menu-icon align-self-start\" style=\"padding:5px; margin-top: 5px;\" b-jubdu4gjx5>account_circle</i>",
			ACCOUNT_DELETION__PROFILE_TEXT, "Profile",
			ACCOUNT_DELETION__PROFILE_SUB_TEXT, "AccountDeletionProfileText");

		BuildDeletionItem(builder, 22, "col-10",
			"<div style=\"padding: 5px\" b-jubdu4gjx5><div class=\"gallery-icon me-2 align-self-start\" alt=\"Library Icon\" style=\"width:24px;height:24px; padding:5px; margin-top: 5px;\" b-jubdu4gjx5></div></div>",
			ACCOUNT_DELETION_GALLERY_TEXT, "Gallery",
			ACCOUNT_DELETION_GALLERY_SUB_TEXT, "AccountDeletionGalleryText");

		// Closes the card opened at 11 and the column opened at 8.
		builder.CloseElement();
		builder.CloseElement();

		// The button bar sits inside the row but outside the card; fixed-bottom pins it to the
		// viewport.
		builder.OpenElement(23, "div");
		builder.AddAttribute(24, "class", "container container-md fixed-bottom m-0 mb-4 btn-background w-100");
		builder.AddAttribute(25, CSS_SCOPE);

		builder.OpenComponent<Button>(26);
		builder.AddComponentParameter(27, "ButtonStyle", ButtonStyle.destructive);
		builder.AddComponentParameter(28, "AutomationId", AutomationExtensions.GetAutomationId(this, ACCOUNT_DELETION_DELETE_BUTTON));
		builder.AddComponentParameter(29, "ButtonText", Loc!["AccountDeletionDeleteButtonText"].Value);
		// Passing this as the receiver makes Blazor re-render this component after the handler
		// runs.
		builder.AddComponentParameter(30, "OnButtonClick", EventCallback.Factory.Create(this, () => ViewModel.HandleAccountDeletion()));
		builder.CloseComponent();

		builder.OpenComponent<Button>(31);
		builder.AddComponentParameter(32, "ButtonStyle", ButtonStyle.primary);
		builder.AddComponentParameter(33, "ButtonText", Loc!["AccountDeletionTakeMeBackButtonText"].Value);
		builder.AddComponentParameter(34, "AutomationId", AutomationExtensions.GetAutomationId(this, ACCOUNT_DELETION_TAKE_ME_BACK_BUTTON));
		builder.AddComponentParameter(35, "OnButtonClick", EventCallback.Factory.Create(this, () => ViewModel.HandleCustomBack()));
		builder.CloseComponent();

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Emits one list row with an icon and a title and text pair. The region gives the row its own
	/// sequence space, so it can be called at 20, 21 and 22 without duplicate numbers.
	/// </summary>
	private void BuildDeletionItem(RenderTreeBuilder builder, int sequence, string columnClass, string iconMarkup,
		string titleAutomationId, string titleKey, string textAutomationId, string textKey)
	{
		builder.OpenRegion(sequence);
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "list-group-item list-group-item-action d-flex align-items-center");
		builder.AddAttribute(2, CSS_SCOPE);
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", $"{columnClass} d-flex align-items-center");
		builder.AddAttribute(5, CSS_SCOPE);
		// Inserted as raw markup, so it must be well-formed HTML and carry the scope attribute
		// itself.
		builder.AddMarkupContent(6, iconMarkup);
		builder.OpenElement(7, "div");
		builder.AddAttribute(8, "class", "d-flex flex-column");
		builder.AddAttribute(9, CSS_SCOPE);
		BuildText(builder, 10, "card-text text-big m-0", titleAutomationId, titleKey);
		BuildText(builder, 11, "card-text text-medium m-0", textAutomationId, textKey);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseRegion();
	}

	/// <summary>
	/// Emits one localized paragraph with a test id, wrapped in a region so callers can place it at
	/// any sequence.
	/// </summary>
	private void BuildText(RenderTreeBuilder builder, int sequence, string cssClass, string automationId, string resourceKey)
	{
		builder.OpenRegion(sequence);
		builder.OpenElement(0, "p");
		builder.AddAttribute(1, "class", cssClass);
		builder.AddAttribute(2, "data-testid", AutomationExtensions.GetAutomationId(this, automationId));
		builder.AddAttribute(3, CSS_SCOPE);
		// AddContent writes escaped text, so HTML inside a resource value shows literally.
		builder.AddContent(4, Loc![resourceKey].Value);
		builder.CloseElement();
		builder.CloseRegion();
	}

	#endregion

	/// <summary>
	/// Sets the page to interactive WebAssembly rendering, and the false argument turns
	/// prerendering off so the page first renders on the client.
	/// </summary>
	private sealed class WebAssemblyRenderModeAttribute : RenderModeAttribute
	{
		public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(false);
	}
}

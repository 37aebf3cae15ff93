/*
 * Code-behind for the final summary page, reached at a route whose integer segment becomes PlanId.
 * During initialization it copies that route value onto the view model supplied by the
 * AuthenticatedComponent base, and it exposes fixed automation ids for the page's elements.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanSelection;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.PlanSelection;

[Route("/final-summary/{PlanId:int}")]
public partial class FinalSummary : AuthenticatedComponent<FinalSummaryViewModel>
{
	/// <summary>
	/// Public constants, so the markup and any other code that uses these ids share one string per
	/// element.
	/// </summary>
	public const string FINAL_SUMMARY_CONTAINER_AUTOMATION_ID = "final-summary-container";
	public const string CARD_DETAILS_AUTOMATION_ID = "card-details";
	public const string CARD_NAME_AUTOMATION_ID = "card-name";
	public const string CARD_NUMBER_AUTOMATION_ID = "card-number";
	public const string CARD_EXPIRY_AUTOMATION_ID = "card-expiry";
	public const string PLAN_DETAILS_AUTOMATION_ID = "plan-details";
	public const string PLAN_NAME_AUTOMATION_ID = "plan-name";
	public const string PLAN_DESCRIPTION_AUTOMATION_ID = "plan-description";
	public const string PLAN_DESCRIPTION_ADDITIONAL_AUTOMATION_ID = "plan-description-additional";
	public const string SUBSCRIPTION_TYPE_AUTOMATION_ID = "subscription-type";
	public const string SUBSCRIPTION_RENEWAL_AUTOMATION_ID = "subscription-renewal";
	public const string PAYMENT_INFORMATION_AUTOMATION_ID = "payment-information";
	public const string PRICE_AUTOMATION_ID = "plan-price";
	public const string PRORATED_PRICE_AUTOMATION_ID = "prorated-price";
	public const string COUPON_AMOUNT_AUTOMATION_ID = "coupon-amount";
	public const string TAX_AUTOMATION_ID = "tax-amount";
	public const string TOTAL_AUTOMATION_ID = "total-amount";
	public const string COUPON_INPUT_AUTOMATION_ID = "coupon-input";
	public const string COUPON_VALIDATE_BUTTON_AUTOMATION_ID = "coupon-validate-button";
	public const string TOTAL_PAY_TODAY_AUTOMATION_ID = "total-pay-today";
	public const string HUNT_PLANNING_SUBSCRIPTION_AUTOMATION_ID = "hunt-planning-subscription";
	public const string RECURRING_SUBSCRIPTION_CHECKBOX_AUTOMATION_ID = "recurring-subscription-checkbox";

	/// <summary>
	/// The :int route constraint means a request whose segment is not an integer does not match
	/// this route.
	/// </summary>
	[Parameter]
	public int PlanId { get; set; }

	protected override void OnInitialized()
	{
		// PlanId is copied before base.OnInitialized runs, so the base's initialization already
		// sees it. OnInitialized runs once per component instance, so a later change to PlanId on
		// the same instance is not copied here.
		ViewModel.PlanId = PlanId;
		base.OnInitialized();
	}

	/// <summary>
	/// The framework's dependency injection fills this property, so it is set before OnInitialized
	/// runs.
	/// </summary>
	[Inject] private IStringLocalizer<Resources.App> Loc { get; set; }
}

/*
 * Shows the plan information page for the plan id taken from the URL. The id is copied into the
 * view model once, at initialization. The page is then built by hand with a render tree builder.
 * The two title texts are always emitted. The two cards appear only once the view model is no
 * longer busy: one holds the current subscription name with change and cancel buttons, the other
 * the count reset value. Both buttons call the view model's navigation methods directly.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.HuntPlanning;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.HuntPlanning.PlanInfo
{
	/// <summary>
	/// The int constraint means a path whose last segment is not an integer does not match this
	/// route, so PlanId always arrives as a parsed integer.
	/// </summary>
	[Route("/manage-subscriptions/hunt-plan-info/{PlanId:int}")]
	[WebAssemblyWithoutPrerendering]
	public class HuntPlanningInfo : AuthenticatedComponent<HuntPlanInfoViewModel>
	{
		[Inject]
		private IStringLocalizer<App> Loc { get; set; }
		[Parameter]
		public int PlanId { get; set; }

		/// <summary>
		/// These public ids are passed through GetAutomationId to build the data-testid attributes
		/// rendered in BuildPlanCards.
		/// </summary>
		public const string HP_PLAN_INFO_CONTAINER_AUTOMATION_ID = "hp-plan-info-container";
		public const string HP_PLAN_INFO_CURRENT_PLAN_AUTOMATION_ID = "hp-plan-info-current-plan";

		public const string HP_PLAN_INFO_COUNT_RESET_AUTOMATION_ID = "hp-plan-info-count-reset";
		public const string HP_PLAN_INFO_CANCEL_BUTTON_AUTOMATION_ID = "hp-plan-info-cancel-button";
		public const string HP_PLAN_INFO_CHANGE_BUTTON_AUTOMATION_ID = "hp-plan-info-change-button";
		/// <summary>
		/// OnInitialized runs once per component instance, so the id is copied when the page is
		/// first created; it is set before the base call so any initialization done there already
		/// sees it.
		/// </summary>
		protected override void OnInitialized()
		{
			ViewModel.PlanId = PlanId;
			base.OnInitialized();
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// Sequence numbers are fixed per source position so Blazor's diff can match frames
			// between renders; gaps between them are harmless. PageTitle sets the document title,
			// while SectionContent fills the layout outlet named "page-title" with the same
			// localized text.
			builder.OpenComponent<PageTitle>(0);
			builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Loc["PlanInfo"].Value)));
			builder.CloseComponent();

			builder.OpenComponent<SectionContent>(4);
			builder.AddComponentParameter(5, "SectionName", "page-title");
			builder.AddAttribute(6, "ChildContent", (RenderFragment)(section => section.AddContent(7, Loc["PlanInfo"].Value)));
			builder.CloseComponent();

			// While the view model reports busy, only the two titles render; the cards appear on a
			// later render once IsBusy is false.
			if (ViewModel.IsBusy)
			{
				return;
			}

			builder.OpenComponent<PageError>(8);
			builder.AddAttribute(9, "ChildContent", (RenderFragment)BuildPlanCards);
			builder.CloseComponent();
		}

		/// <summary>
		/// Builds two stacked cards inside a centred half-width column; every OpenElement is
		/// matched by a CloseElement, and the runs of closes unwind the nesting in reverse order.
		/// </summary>
		private void BuildPlanCards(RenderTreeBuilder builder)
		{
			builder.OpenElement(10, "div");
			builder.AddAttribute(11, "class", "row justify-content-center container-bottom-padding mb-2");
			builder.AddAttribute(12, "data-testid", this.GetAutomationId(HP_PLAN_INFO_CONTAINER_AUTOMATION_ID));
			builder.OpenElement(14, "div");
			builder.AddAttribute(15, "class", "col-md-6 p-0 m-0");

			builder.OpenElement(17, "div");
			builder.AddAttribute(18, "class", "card card-surface-1 w-100 mb-2");
			builder.AddAttribute(19, "style", "width: 18rem;");
			builder.OpenElement(21, "div");
			builder.AddAttribute(22, "class", "p-2");
			builder.OpenElement(24, "div");
			builder.AddAttribute(25, "class", "row p-2");

			builder.OpenElement(27, "div");
			builder.AddAttribute(28, "class", "col-md-8 text-start");
			builder.OpenElement(30, "p");
			builder.AddAttribute(31, "class", "card-text text-medium m-0");
			builder.AddAttribute(32, "data-testid", this.GetAutomationId(HP_PLAN_INFO_CURRENT_PLAN_AUTOMATION_ID));
			builder.AddContent(34, ViewModel.SubscriptionName);
			builder.CloseElement();
			builder.OpenElement(36, "p");
			builder.AddAttribute(37, "class", "card-text text-medium-white-64 m-0");
			builder.AddContent(39, Loc["CurrentPlan"].Value);
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(41, "div");
			builder.AddAttribute(42, "class", "button-wrapper buttons-padding p-2 mt-2");
			builder.OpenElement(44, "button");
			builder.AddAttribute(45, "class", "btn btn-primary rounded-pill w-100");
			// Passing this as the receiver makes Blazor re-render the component after the handler
			// finishes; the factory accepts both this lambda and the method group used on the
			// cancel button.
			builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.NavigateToChangePlan()));
			builder.AddAttribute(47, "data-testid", this.GetAutomationId(HP_PLAN_INFO_CHANGE_BUTTON_AUTOMATION_ID));
			builder.AddContent(49, Loc["ChangePlan"].Value);
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(51, "div");
			builder.AddAttribute(52, "class", "button-wrapper");
			builder.OpenElement(54, "button");
			builder.AddAttribute(55, "class", "btn btn-secondary rounded-pill w-100");
			builder.AddAttribute(56, "data-testid", this.GetAutomationId(HP_PLAN_INFO_CANCEL_BUTTON_AUTOMATION_ID));
			builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToCancelPlan));
			builder.AddContent(59, Loc["CancelPlan"].Value);
			builder.CloseElement();
			builder.CloseElement();

			// These three calls close the row, the padding div and the first card, in that order.
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(61, "div");
			builder.AddAttribute(62, "class", "card card-surface-1 w-100 mb-2");
			builder.AddAttribute(63, "style", "width: 18rem;");
			builder.OpenElement(65, "div");
			builder.AddAttribute(66, "class", "p-2");
			builder.OpenElement(68, "div");
			builder.AddAttribute(69, "class", "row p-2");
			builder.OpenElement(71, "div");
			builder.AddAttribute(72, "class", "col-md-8 text-start");
			builder.OpenElement(74, "p");
			builder.AddAttribute(75, "class", "card-text text-small m-0");
			builder.AddContent(77, Loc["CountResetIn"].Value);
			builder.CloseElement();
			builder.OpenElement(79, "p");
			builder.AddAttribute(80, "class", "card-text text-medium m-0");
			builder.AddAttribute(81, "data-testid", this.GetAutomationId(HP_PLAN_INFO_COUNT_RESET_AUTOMATION_ID));
			// The count and the unit are added as two content frames, so a value of 12 renders as
			// "12 Days".
			builder.AddContent(83, ViewModel.CounterResetValue);
			builder.AddContent(84, " Days");
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			// These calls close the half-width column and then the outer centred row opened at the
			// start.
			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// Nested attribute behind [WebAssemblyWithoutPrerendering]: the false argument turns
		/// prerendering off, so the page renders only once it runs interactively in the browser.
		/// </summary>
		private sealed class WebAssemblyWithoutPrerenderingAttribute : RenderModeAttribute
		{
			public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(false);
		}
	}
}

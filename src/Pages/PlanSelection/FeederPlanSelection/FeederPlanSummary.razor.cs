/*
 * Shows the summary of one feeder subscription plan at /feeder-plan-summary/{PlanId}, running in
 * WebAssembly without prerendering. At initialization the route's PlanId is copied into the view
 * model, which supplies the selected plan, its display labels and NextStep. BuildRenderTree always
 * publishes the page title, then renders nothing more until the view model is not busy and has a
 * selected plan. BuildPageContent then lays out a checked card of plan details from
 * BuildPlanDetails, an unchecked card of today's charge from BuildChargeDetails, and a fixed Next
 * button.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.SimpleCard;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.PlanSelection.FeederPlanSelection
{
    /// <summary>
    /// The :int constraint means only integer segments match this route; the router binds the
    /// matched value to the PlanId parameter.
    /// </summary>
    [Route("/feeder-plan-summary/{PlanId:int}")]
    [FeederPlanSummary.WebAssemblyWithoutPrerenderAttribute]
    public class FeederPlanSummary : AuthenticatedComponent<FeederPlanSummaryViewModel>
    {
        /// <summary>
        /// GetAutomationId turns these constants into data-testid values; tests locate the
        /// container, title, plan type, price label, usage details, price, annual saving and Next
        /// button by these exact strings.
        /// </summary>
        public const string FEEDER_PLAN_SUMMARY_CONTAINER_AUTOMATION_ID = "plan-summary-container";
        public const string FEEDER_PLAN_SUMMARY_TITLE_AUTOMATION_ID = "plan-summary-title";
        public const string PLAN_TYPE_AUTOMATION_ID = "plan-type";
        public const string PLAN_PRICE_LABEL_AUTOMATION_ID = "plan-price-label";
        public const string FEEDAR_USAGE_DETAILS_AUTOMATION_ID = "feedar-usage-details";
        public const string PLAN_PRICE_AUTOMATION_ID = "plan-price";
        public const string ANNUAL_SAVING_AUTOMATION_ID = "annual-saving";
        public const string FEEDER_PLAN_NEXT_BUTTON_AUTOMATION_ID = "next-button";

        /// <summary>
        /// Every emitted element carries this as a valueless attribute so scoped styles match. The
        /// literal markup strings below repeat the same value inline, so a change here must also be
        /// made in those strings.
        /// </summary>
        private const string CSS_SCOPE = "b-90bgc11o0z";

        /// <summary>
        /// Set by the router from the URL segment and read only once, in OnInitialized.
        /// </summary>
        [Parameter]
        public int PlanId { get; set; }

        [Inject]
        private IStringLocalizer<App> Loc { get; set; }

        /// <summary>
        /// Runs once per component instance. PlanId is copied into the view model before
        /// base.OnInitialized, so any base initialization already sees the route value; a later
        /// PlanId change on the same instance is not copied.
        /// </summary>
        protected override void OnInitialized()
        {
            ViewModel.PlanId = PlanId;
            base.OnInitialized();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "AuthenticationHandler");
            builder.AddAttribute(1, CSS_SCOPE);
            builder.CloseElement();

            // The title section is published before the guard, so the heading appears even while
            // the plan is still loading.
            builder.OpenComponent<SectionContent>(3);
            builder.AddComponentParameter(4, "SectionName", "page-title");
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(title => title.AddContent(6, Loc["PlanSummary"].Value)));
            builder.CloseComponent();

            // Nothing else renders while the view model is busy or until SelectedSubscriptionPlan
            // is set. This guard is what lets the builders below dereference
            // SelectedSubscriptionPlan without their own null checks.
            if (ViewModel.IsBusy || ViewModel.SelectedSubscriptionPlan == null)
            {
                return;
            }

            // The body goes to PageError as child content, so PageError controls whether it is
            // shown.
            builder.OpenComponent<PageError>(7);
            builder.AddComponentParameter(8, "ChildContent", (RenderFragment)BuildPageContent);
            builder.CloseComponent();
        }

        private void BuildPageContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "container p-0 m-0 mb-5 pb-4 mx-auto");
            builder.AddAttribute(11, "hidden", ViewModel.IsBusy);
            builder.AddAttribute(12, "data-testid", this.GetAutomationId(FEEDER_PLAN_SUMMARY_CONTAINER_AUTOMATION_ID));
            builder.AddAttribute(13, CSS_SCOPE);

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "row justify-content-center");
            builder.AddAttribute(16, CSS_SCOPE);
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "col-md-6 p-0 m-0");
            builder.AddAttribute(19, CSS_SCOPE);
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "page-title");
            builder.AddAttribute(22, "data-testid", this.GetAutomationId(FEEDER_PLAN_SUMMARY_TITLE_AUTOMATION_ID));
            builder.AddAttribute(23, CSS_SCOPE);
            builder.AddContent(24, Loc["SelectedPlan"].Value);
            builder.AddContent(25, ":");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // First card: marked checked, titled with the plan's DisplayDescription, with its body
            // supplied by BuildPlanDetails.
            builder.OpenComponent<SimpleCard<SubscriptionPlan>>(27);
            builder.AddComponentParameter(28, "Item", ViewModel.SelectedSubscriptionPlan);
            builder.AddComponentParameter(29, "IsChecked", true);
            builder.AddComponentParameter(30, "Title", ViewModel.SelectedSubscriptionPlan.DisplayDescription);
            builder.AddComponentParameter(31, "CardContent", (RenderFragment)BuildPlanDetails);
            builder.CloseComponent();

            // Second card: the same plan item, unchecked, with its body supplied by
            // BuildChargeDetails.
            builder.OpenComponent<SimpleCard<SubscriptionPlan>>(69);
            builder.AddComponentParameter(70, "Item", ViewModel.SelectedSubscriptionPlan);
            builder.AddComponentParameter(71, "IsChecked", false);
            builder.AddComponentParameter(72, "Title", "Today's Charge");
            builder.AddComponentParameter(73, "CardContent", (RenderFragment)BuildChargeDetails);
            builder.CloseComponent();

            builder.OpenElement(102, "div");
            builder.AddAttribute(103, "class", "container m-0 mx-auto fixed-bottom buttons-container");
            builder.AddAttribute(104, CSS_SCOPE);
            builder.OpenElement(105, "div");
            builder.AddAttribute(106, "class", "row justify-content-center");
            builder.AddAttribute(107, CSS_SCOPE);
            builder.OpenElement(108, "div");
            builder.AddAttribute(109, "class", "col-md-6 m-0");
            builder.AddAttribute(110, CSS_SCOPE);
            builder.OpenElement(111, "button");
            // Next stays disabled while ViewModel.PlanId is 0, for example on
            // /feeder-plan-summary/0, because OnInitialized copies the route value in unchanged.
            builder.AddAttribute(112, "disabled", ViewModel.PlanId == 0);
            // NextStep returns a Task, which the framework awaits when the click is dispatched
            // through this component.
            builder.AddAttribute(113, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(ViewModel.NextStep)));
            builder.AddAttribute(114, "class", "btn btn-primary rounded-pill mt-3 mb-3 w-100");
            builder.AddAttribute(115, "data-testid", this.GetAutomationId(FEEDER_PLAN_NEXT_BUTTON_AUTOMATION_ID));
            builder.AddAttribute(116, CSS_SCOPE);
            builder.AddContent(117, Loc["Next"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Renders three single-column rows: the subscription type label, the price label and the
        /// feeder usage details, each text taken as-is from the view model.
        /// </summary>
        private void BuildPlanDetails(RenderTreeBuilder builder)
        {
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "row");
            builder.AddAttribute(34, CSS_SCOPE);
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "col");
            builder.AddAttribute(37, CSS_SCOPE);
            builder.OpenElement(38, "p");
            builder.AddAttribute(39, "class", "card-text card-subscription-type m-0");
            builder.AddAttribute(40, "data-testid", this.GetAutomationId(PLAN_TYPE_AUTOMATION_ID));
            builder.AddAttribute(41, CSS_SCOPE);
            builder.AddContent(42, ViewModel.SubscriptionTypeLabel);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "row");
            builder.AddAttribute(46, CSS_SCOPE);
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "col d-flex align-items-center");
            builder.AddAttribute(49, CSS_SCOPE);
            builder.OpenElement(50, "p");
            builder.AddAttribute(51, "class", "card-title me-1 mb-0");
            builder.AddAttribute(52, "data-testid", this.GetAutomationId(PLAN_PRICE_LABEL_AUTOMATION_ID));
            builder.AddAttribute(53, CSS_SCOPE);
            builder.AddContent(54, ViewModel.SubcriptionPriceLabel);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "row");
            builder.AddAttribute(58, CSS_SCOPE);
            builder.OpenElement(59, "div");
            builder.AddAttribute(60, "class", "col");
            builder.AddAttribute(61, CSS_SCOPE);
            builder.OpenElement(62, "p");
            builder.AddAttribute(63, "class", "card-text card-description m-0");
            builder.AddAttribute(64, "data-testid", this.GetAutomationId(FEEDAR_USAGE_DETAILS_AUTOMATION_ID));
            builder.AddAttribute(65, CSS_SCOPE);
            builder.AddContent(66, ViewModel.FeederUsageDetails);
            // Raw markup bypasses the builder's attribute calls, so the line break carries the
            // scope attribute written directly into the string.
            builder.AddMarkupContent(67, "<br b-90bgc11o0z>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The price row is always rendered; the annual-savings row is added only for annual plans.
        /// </summary>
        private void BuildChargeDetails(RenderTreeBuilder builder)
        {
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "row");
            builder.AddAttribute(76, CSS_SCOPE);
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "col d-flex align-items-center");
            builder.AddAttribute(79, CSS_SCOPE);
            builder.OpenElement(80, "p");
            builder.AddAttribute(81, "class", "card-title me-1 mb-0");
            builder.AddAttribute(82, "data-testid", this.GetAutomationId(PLAN_PRICE_AUTOMATION_ID));
            builder.AddAttribute(83, CSS_SCOPE);
            // The amount sits between a literal dollar sign and " USD": a Price of 10 renders as
            // "$10 USD", followed by a static "(plus tax)" line.
            builder.AddContent(84, "$");
            builder.AddContent(85, (object)ViewModel.SelectedSubscriptionPlan.Price);
            builder.AddContent(86, " USD");
            builder.CloseElement();
            // Inserted as raw HTML, so its class list and scope attribute are fixed in the string
            // and are not affected by the CSS_SCOPE constant.
            builder.AddMarkupContent(88, "<p class=\"card-text mb-0 text-white\" b-90bgc11o0z>(plus tax)</p>");
            builder.CloseElement();
            builder.CloseElement();

            // For a plan that is not annual, the charge card shows only the price and the tax
            // note.
            if (ViewModel.SelectedSubscriptionPlan.IsAnnual)
            {
                builder.OpenElement(89, "div");
                builder.AddAttribute(90, "class", "row");
                builder.AddAttribute(91, CSS_SCOPE);
                builder.OpenElement(92, "div");
                builder.AddAttribute(93, "class", "col");
                builder.AddAttribute(94, CSS_SCOPE);
                builder.OpenElement(95, "p");
                builder.AddAttribute(96, "class", "card-text card-description m-0");
                builder.AddAttribute(97, "data-testid", this.GetAutomationId(ANNUAL_SAVING_AUTOMATION_ID));
                builder.AddAttribute(98, CSS_SCOPE);
                // AnnualSavingInformationSummary arrives fully formatted from the view model and
                // is written out unchanged.
                builder.AddContent(99, ViewModel.AnnualSavingInformationSummary);
                builder.AddMarkupContent(100, "<br b-90bgc11o0z>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Fixes this page's render mode to interactive WebAssembly with prerendering disabled, so
        /// the summary is only rendered in the browser.
        /// </summary>
        private sealed class WebAssemblyWithoutPrerenderAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(false);
        }
    }
}

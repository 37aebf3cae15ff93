/*
 * Shows a summary of one HP subscription plan, chosen by the integer route segment, with a Next
 * button that continues the flow through the view model. OnInitialized copies PlanId into the view
 * model before base initialization runs. BuildRenderTree always sets the page title. It renders
 * RenderSummary inside PageError only once the view model is not busy and has a
 * SelectedSubscriptionPlan. RenderSummary lays out one card with name, price per period,
 * description and subscription type, each tagged with a data-testid built from the public
 * constants. The page runs only as interactive WebAssembly without prerendering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.PlanSelection.HPSubscriptionSelection
{
    /// <summary>
    /// The :int constraint limits the route to integer segments; non-numeric values never reach
    /// this page, but 0 and negative numbers do.
    /// </summary>
    [Route("/hp-plan-summary/{PlanId:int}")]
    [WebAssemblyWithoutPrerendering]
    public class HPSubscriptionSummary : AuthenticatedComponent<HPSubscriptionSummaryViewModel>
    {
        /// <summary>
        /// These are public so other code can build the same data-testid values; each one is passed
        /// through GetAutomationId before it is written.
        /// </summary>
        public const string HP_SUBSCRIPTION_SUMMARY_CONTAINER_AUTOMATION_ID = "hp-subscription-summary-container";
        public const string HP_SUBSCRIPTION_SUMMARY_TITLE_AUTOMATION_ID = "hp-subscription-summary-title";
        public const string HP_SUBSCRIPTION_NAME_AUTOMATION_ID = "hp-subscription-name";
        public const string HP_SUBSCRIPTION_PRICE_AUTOMATION_ID = "hp-subscription-price";
        public const string HP_SUBSCRIPTION_DESCRIPTION_AUTOMATION_ID = "hp-subscription-description";
        public const string HP_SUBSCRIPTION_TYPE_AUTOMATION_ID = "hp-subscription-type";
        public const string HP_SUBSCRIPTION_NEXT_BUTTON_AUTOMATION_ID = "next-button";
        public const string HP_SUBSCRIPTION_SUMMARY_CARD_AUTOMATION_ID = "hp-subscription-card";

        /// <summary>
        /// Added as a valueless attribute to each element rendered here, so this component's
        /// isolated CSS rules match them.
        /// </summary>
        private const string CssScope = "b-c7lcpzbl4v";

        /// <summary>
        /// Bound from the route segment and read only in OnInitialized.
        /// </summary>
        [Parameter]
        public int PlanId { get; set; }

        [Inject]
        private IStringLocalizer<Resources.App> Loc { get; set; } = null!;

        protected override void OnInitialized()
        {
            // The route value is copied before base.OnInitialized runs, so the view model already
            // holds it at that point.
            ViewModel.PlanId = PlanId;
            base.OnInitialized();
        }

        /// <summary>
        /// Sequence numbers 0 to 94 form one series across BuildRenderTree and RenderSummary, each
        /// fixed to a source position for diffing; new frames need unused numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "AuthenticationHandler");
            builder.AddAttribute(1, CssScope);
            builder.CloseElement();
            builder.AddMarkupContent(2, "\n\n");

            builder.OpenComponent<SectionContent>(3);
            builder.AddComponentParameter(4, "SectionName", "page-title");
            // The localized "PlanSummary" text goes into the section named page-title, which is
            // shown outside this component's own markup.
            builder.AddAttribute(5, "ChildContent", new RenderFragment(title => title.AddContent(6, Loc["PlanSummary"].Value)));
            builder.CloseComponent();

            // Until loading ends and a plan is present, only the title renders: there is no
            // PageError, no card and no Next button. If SelectedSubscriptionPlan stays null for a
            // PlanId, the page stays blank below the title.
            if (ViewModel.IsBusy || ViewModel.SelectedSubscriptionPlan == null)
            {
                return;
            }

            builder.OpenComponent<PageError>(7);
            builder.AddAttribute(8, "ChildContent", new RenderFragment(RenderSummary));
            builder.CloseComponent();
        }

        private void RenderSummary(RenderTreeBuilder builder)
        {
            // This is non-null because BuildRenderTree passes this fragment only when
            // SelectedSubscriptionPlan was set during that render.
            var plan = ViewModel.SelectedSubscriptionPlan;

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "container p-0 m-0 mb-5 pb-4 mx-auto");
            builder.AddAttribute(11, "hidden", ViewModel.IsBusy);
            builder.AddAttribute(12, "data-testid", this.GetAutomationId(HP_SUBSCRIPTION_SUMMARY_CONTAINER_AUTOMATION_ID));
            builder.AddAttribute(13, CssScope);

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "row justify-content-center");
            builder.AddAttribute(16, CssScope);

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "col-md-6 p-0 m-0");
            builder.AddAttribute(19, CssScope);

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "row");
            builder.AddAttribute(22, CssScope);
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "page-title");
            builder.AddAttribute(25, "data-testid", this.GetAutomationId(HP_SUBSCRIPTION_SUMMARY_TITLE_AUTOMATION_ID));
            builder.AddAttribute(26, CssScope);
            builder.AddContent(27, Loc["SelectedPlans"].Value);
            builder.AddContent(28, ":");
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(29, "\n\n                    ");

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "card card-surface-1 w-100 mb-2");
            builder.AddAttribute(32, "data-testid", this.GetAutomationId(HP_SUBSCRIPTION_SUMMARY_CARD_AUTOMATION_ID));
            builder.AddAttribute(33, "style", "width: 18rem;");
            builder.AddAttribute(34, CssScope);

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "p-3");
            builder.AddAttribute(37, CssScope);

            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "row ");
            builder.AddAttribute(40, CssScope);
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "d-flex justify-content-between w-100");
            builder.AddAttribute(43, CssScope);

            builder.OpenElement(44, "p");
            builder.AddAttribute(45, "class", "card-text text-big m-0");
            builder.AddAttribute(46, "data-testid", this.GetAutomationId(HP_SUBSCRIPTION_NAME_AUTOMATION_ID));
            builder.AddAttribute(47, CssScope);
            builder.AddContent(48, plan.Name);
            builder.CloseElement();

            builder.AddMarkupContent(49, "\n                                    ");

            builder.OpenElement(50, "p");
            builder.AddAttribute(51, "class", "card-text text-medium-96 m-0");
            builder.AddAttribute(52, "data-testid", this.GetAutomationId(HP_SUBSCRIPTION_PRICE_AUTOMATION_ID));
            builder.AddAttribute(53, CssScope);
            // Annual plans show AnnualPrice and others show Price, formatted as currency with no
            // decimals in the current culture. For example, 9.99 in en-US becomes "$10".
            builder.AddContent(54, (plan.IsAnnual ? plan.AnnualPrice : plan.Price).ToString("c0"));
            builder.OpenElement(55, "span");
            builder.AddAttribute(56, "class", "text-small");
            builder.AddAttribute(57, CssScope);
            builder.AddContent(58, "/");
            // The period suffix is chosen from the same IsAnnual flag as the price, so an annual
            // plan reads as an amount plus "/yr." and any other plan as an amount plus "/mo.".
            builder.AddContent(59, plan.IsAnnual ? "yr." : "mo.");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(60, "\n\n\t\t\t\t\t        ");

            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "row ");
            builder.AddAttribute(63, CssScope);
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "d-flex justify-content-between w-100");
            builder.AddAttribute(66, CssScope);

            builder.OpenElement(67, "p");
            builder.AddAttribute(68, "class", "card-text text-medium m-0");
            builder.AddAttribute(69, "data-testid", this.GetAutomationId(HP_SUBSCRIPTION_DESCRIPTION_AUTOMATION_ID));
            builder.AddAttribute(70, CssScope);
            builder.AddContent(71, plan.Description);
            builder.CloseElement();

            builder.AddMarkupContent(72, "\n                                    ");

            builder.OpenElement(73, "p");
            builder.AddAttribute(74, "class", "card-text text-xs m-0");
            builder.AddAttribute(75, "data-testid", this.GetAutomationId(HP_SUBSCRIPTION_TYPE_AUTOMATION_ID));
            builder.AddAttribute(76, CssScope);
            // The type label comes from the view model rather than from the plan object.
            builder.AddContent(77, ViewModel.SubscriptionTypeLabel);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(78, "\n\n            ");

            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "container m-0 mx-auto fixed-bottom buttons-container");
            builder.AddAttribute(81, CssScope);
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "row justify-content-center");
            builder.AddAttribute(84, CssScope);
            builder.OpenElement(85, "div");
            builder.AddAttribute(86, "class", "col-md-6 m-0");
            builder.AddAttribute(87, CssScope);

            builder.OpenElement(88, "button");
            // The button is disabled only when PlanId is 0, which the int route constraint still
            // allows. When PlanId is not 0, Blazor omits the attribute.
            builder.AddAttribute(89, "disabled", ViewModel.PlanId == 0);
            // Clicking Next hands control to the view model's NextStep; this component does not
            // navigate itself.
            builder.AddAttribute(90, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NextStep));
            builder.AddAttribute(91, "class", "btn btn-primary rounded-pill mt-3 mb-3 w-100");
            builder.AddAttribute(92, "data-testid", this.GetAutomationId(HP_SUBSCRIPTION_NEXT_BUTTON_AUTOMATION_ID));
            builder.AddAttribute(93, CssScope);
            builder.AddContent(94, Loc["Next"].Value);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// This page's render mode: the component mounts only in the browser after the WebAssembly
        /// runtime starts, with no prerendered first pass.
        /// </summary>
        private sealed class WebAssemblyWithoutPrerenderingAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
        }
    }
}

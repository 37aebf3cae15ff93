/*
 * Renders the plan selection page at /hp-plan-selection: a localized page title pushed into a
 * named section, then a heading, an "Advanced" card, a "Starter" card and a comparison component,
 * all wrapped in PageError. Every price, plan id and selection is read from the inherited
 * ViewModel, and the page holds no state of its own. Picking an Advanced radio option writes the
 * chosen id back into ViewModel.SelectedAdvancedPlan, and the Select buttons hand control to the
 * ViewModel's NavigateToSummaryWithAdvanced or NavigateToSummaryWithStarter. The nested attribute
 * makes the page run interactively on WebAssembly in the browser, with no prerendered HTML.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Sections;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanSelection.HPSubscriptionSelection;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.HuntPlanning;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.PlanSelection.HPSubscriptionSelection
{
    /// <summary>
    /// The route template has no parameters, so the page is reached only by this exact path and
    /// takes no values from the URL.
    /// </summary>
    [Route("/hp-plan-selection")]
    [HPSubscriptionSelection.WebAssemblyWithoutPrerenderingAttribute]
    public class HPSubscriptionSelection : AuthenticatedComponent<HPSubscriptionSelectionViewModel>
    {
        /// <summary>
        /// The framework sets injected properties before the component renders, so null! only
        /// quiets the nullable warning for the moment between construction and injection. Each
        /// Loc["key"] call in BuildRenderTree returns a LocalizedString, which is rendered as its
        /// text.
        /// </summary>
        [Inject] private IStringLocalizer<App> Loc { get; set; } = null!;

        /// <summary>
        /// These identifiers are public constants, so code outside this class can refer to the same
        /// values. Each one reaches the markup only through AutomationExtensions.GetAutomationId
        /// together with this component, and the result becomes the element's data-testid.
        /// </summary>
        public const string HP_PLAN_SELECTION_RADIO_GROUP_AUTOMATION_ID = "hp-plan-selection-radio-group";
        public const string HP_PLAN_SELECTION_CONTAINER_AUTOMATION_ID = "hp-plan-selection-container";
        public const string HP_PLAN_SELECTION_TITLE_AUTOMATION_ID = "hp-plan-selection-title";
        public const string HP_PLAN_SELECTION_SUBTITLE_AUTOMATION_ID = "hp-plan-selection-subtitle";
        public const string HP_PLAN_SELECTION_RADIO_GROUP_FIRST_OPTION_AUTOMATION_ID = "hp-plan-selection-radio-group-first-option";
        public const string HP_PLAN_SELECTION_RADIO_GROUP_SECOND_OPTION_AUTOMATION_ID = "hp-plan-selection-radio-group-second-option";
        public const string HP_PLAN_SELECTION_BUTTON_ADVANCED_AUTOMATION_ID = "hp-plan-selection-button-advanced";
        public const string HP_PLAN_SELECTION_BUTTON_STARTER_AUTOMATION_ID = "hp-plan-selection-button-starter";
        public const string HP_PLAN_SELECTION_TITLE_ADVANCED_AUTOMATION_ID = "hp-plan-selection-title-advanced";
        public const string HP_PLAN_SELECTION_TITLE_STARTER_AUTOMATION_ID = "hp-plan-selection-title-starter";
        public const string HP_PLAN_SELECTION_COMPARISON_COMPONENT_CONTAINER_AUTOMATION_ID = "hp-plan-selection-comparison-component-container";
    

        /// <summary>
        /// The markup is built with RenderTreeBuilder in document order, so each Open call must be
        /// matched by a Close call in the same nesting order. The integer passed to each call is a
        /// sequence number that Blazor's diffing uses to match frames between renders. Each number
        /// must stay a fixed literal for its call site and be unique within this method, even
        /// inside the nested lambdas. New calls need new numbers, and existing numbers should not
        /// be reused for different content.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // SectionContent sends its child content to any SectionOutlet that has the same
            // SectionName, so the localized "Plans" text shows up wherever the layout places the
            // "page-title" outlet rather than here in the page body.
            __builder.OpenComponent<SectionContent>(0);
            __builder.AddComponentParameter(1, "SectionName", "page-title");
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.AddContent(3, Loc["Plans"]);
            }));
            __builder.CloseComponent();
            // Markup content strings are inserted as literal text, which keeps the whitespace
            // between sibling elements.
            __builder.AddMarkupContent(4, "\n  \n    ");
            // Everything else on the page is passed to PageError as its ChildContent, so that
            // component decides where, or whether, this body appears.
            __builder.OpenComponent<PageError>(5);
            __builder.AddAttribute(6, "ChildContent", (RenderFragment)((__builder2) => {
                // While ViewModel.IsBusy is true, the fragment returns before emitting anything,
                // so the page body is empty until the view model clears the flag and the page
                // re-renders.
                if (ViewModel.IsBusy) return;
                __builder2.OpenElement(7, "div");
                __builder2.AddAttribute(8, "class", "container p-0 m-0 mb-5 pb-4 mx-auto");
                __builder2.AddAttribute(9, "data-testid", AutomationExtensions.GetAutomationId((ComponentBase)this, HP_PLAN_SELECTION_CONTAINER_AUTOMATION_ID));
                __builder2.AddAttribute(10, "b-w4wtx5jvlr");
                __builder2.OpenElement(11, "div");
                __builder2.AddAttribute(12, "class", "row row-margin justify-content-center");
                __builder2.AddAttribute(13, "b-w4wtx5jvlr");
                __builder2.OpenElement(14, "div");
                __builder2.AddAttribute(15, "class", "col-md-6 p-0 m-0");
                __builder2.AddAttribute(16, "b-w4wtx5jvlr");
                __builder2.OpenElement(17, "div");
                __builder2.AddAttribute(18, "class", "page-title");
                __builder2.AddAttribute(19, "data-testid", AutomationExtensions.GetAutomationId((ComponentBase)this, HP_PLAN_SELECTION_TITLE_AUTOMATION_ID));
                __builder2.AddAttribute(20, "b-w4wtx5jvlr");
                __builder2.AddContent(21, Loc["HuntPlanningSubscriptions"]);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(22, "\n                    ");
                __builder2.OpenElement(23, "div");
                __builder2.AddAttribute(24, "class", "page-subtitle");
                __builder2.AddAttribute(25, "data-testid", AutomationExtensions.GetAutomationId((ComponentBase)this, HP_PLAN_SELECTION_SUBTITLE_AUTOMATION_ID));
                __builder2.AddAttribute(26, "b-w4wtx5jvlr");
                __builder2.AddContent(27, Loc["SeparateSubscriptionDescription"]);
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(28, "\n            ");
                // The second row holds the Advanced card. It contains the card title, then a radio
                // group that wraps both price options and the card's Select button.
                __builder2.OpenElement(29, "div");
                __builder2.AddAttribute(30, "class", "row row-margin justify-content-center");
                __builder2.AddAttribute(31, "b-w4wtx5jvlr");
                __builder2.OpenElement(32, "div");
                __builder2.AddAttribute(33, "class", "card advanced-height col-md-6 p-0 m-0 d-flex flex-column");
                __builder2.AddAttribute(34, "b-w4wtx5jvlr");
                __builder2.OpenElement(35, "div");
                __builder2.AddAttribute(36, "class", "d-flex justify-content-between align-items-center mb-3");
                __builder2.AddAttribute(37, "b-w4wtx5jvlr");
                __builder2.OpenElement(38, "div");
                __builder2.AddAttribute(39, "b-w4wtx5jvlr");
                __builder2.OpenElement(40, "div");
                __builder2.AddAttribute(41, "class", "card-title mb-0");
                __builder2.AddAttribute(42, "data-testid", AutomationExtensions.GetAutomationId((ComponentBase)this, HP_PLAN_SELECTION_TITLE_ADVANCED_AUTOMATION_ID));
                __builder2.AddAttribute(43, "b-w4wtx5jvlr");
                __builder2.AddContent(44, Loc["Advanced"]);
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(45, "\n                    ");
                // The radio group is generic over int, so its value and each option's Value must
                // be int. It binds two ways to ViewModel.SelectedAdvancedPlan through the Value,
                // ValueChanged and ValueExpression parameters set below.
                __builder2.OpenComponent<InputRadioGroup<int>>(46);
                __builder2.AddComponentParameter(47, "Name", "AdvancedPlanOption");
                __builder2.AddAttribute(48, "data-testid", AutomationExtensions.GetAutomationId((ComponentBase)this, HP_PLAN_SELECTION_RADIO_GROUP_AUTOMATION_ID));
                // The option whose Value equals this number is shown as checked. If
                // SelectedAdvancedPlan matches neither MockAdvancedPlanId1 nor
                // MockAdvancedPlanId2, neither radio is checked.
                __builder2.AddComponentParameter(49, "Value", ViewModel.SelectedAdvancedPlan);
                // When the user picks an option, the callback assigns the picked option's Value to
                // ViewModel.SelectedAdvancedPlan. Because the receiver is this component, the page
                // re-renders afterward and the new choice flows back in through Value.
                __builder2.AddComponentParameter(50, "ValueChanged", EventCallback.Factory.Create<int>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.SelectedAdvancedPlan = __value, ViewModel.SelectedAdvancedPlan)));
                // ValueExpression tells the input which model property it is bound to, so it must
                // point at the same property as Value and ValueChanged.
                __builder2.AddComponentParameter(51, "ValueExpression", (System.Linq.Expressions.Expression<Func<int>>)(() => ViewModel.SelectedAdvancedPlan));
                // The two options are built inside the group's ChildContent because InputRadio
                // components register with their nearest enclosing InputRadioGroup. A radio placed
                // outside this fragment would not join the group.
                __builder2.AddComponentParameter(52, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenElement(53, "div");
                    __builder3.AddAttribute(54, "class", "d-flex");
                    __builder3.AddAttribute(55, "b-w4wtx5jvlr");
                    __builder3.OpenElement(56, "div");
                    __builder3.AddAttribute(57, "class", "flex-grow-1");
                    __builder3.AddAttribute(58, "b-w4wtx5jvlr");
                    __builder3.OpenElement(59, "label");
                    __builder3.AddAttribute(60, "class", "form-check-label py-1 px-0");
                    // The label's for attribute and the radio's id below both come from
                    // MockAdvancedPlanId1. With an id of 7, for example, both render as "7", so
                    // clicking anywhere on the label selects this radio.
                    __builder3.AddAttribute(61, "for", ViewModel.MockAdvancedPlanId1);
                    __builder3.AddAttribute(62, "b-w4wtx5jvlr");
                    __builder3.OpenElement(63, "div");
                    __builder3.AddAttribute(64, "class", "d-flex m-0 align-items-center w-100");
                    __builder3.AddAttribute(65, "b-w4wtx5jvlr");
                    __builder3.OpenElement(66, "div");
                    __builder3.AddAttribute(67, "class", "col-auto");
                    __builder3.AddAttribute(68, "b-w4wtx5jvlr");
                    __builder3.OpenElement(69, "div");
                    __builder3.AddAttribute(70, "class", "form-check ps-4 ms-2");
                    __builder3.AddAttribute(71, "b-w4wtx5jvlr");
                    // The first option carries the yearly offer: it shows MockAdvancedPricePerYear
                    // with the localized "PerYear" suffix, then MockAdvancedCalculationPerMonth as
                    // a subtitle.
                    __builder3.OpenComponent<InputRadio<int>>(72);
                    __builder3.AddAttribute(73, "data-testid", AutomationExtensions.GetAutomationId((ComponentBase)this, HP_PLAN_SELECTION_RADIO_GROUP_FIRST_OPTION_AUTOMATION_ID));
                    __builder3.AddComponentParameter(74, "Value", ViewModel.MockAdvancedPlanId1);
                    __builder3.AddAttribute(75, "class", "form-check-input");
                    // The cast to object picks the attribute overload that takes any value, and
                    // the int is written into the id attribute as its text.
                    __builder3.AddAttribute(76, "id", (object) ViewModel.MockAdvancedPlanId1);
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(77, "\n                                        ");
                    __builder3.OpenElement(78, "div");
                    __builder3.AddAttribute(79, "class", "col p-0");
                    __builder3.AddAttribute(80, "b-w4wtx5jvlr");
                    __builder3.OpenElement(81, "div");
                    __builder3.AddAttribute(82, "class", "folder-name");
                    __builder3.AddAttribute(83, "b-w4wtx5jvlr");
                    __builder3.AddContent(84, ViewModel.MockAdvancedPricePerYear);
                    __builder3.AddContent(85, " ");
                    __builder3.OpenElement(86, "span");
                    __builder3.AddAttribute(87, "class", "period-text");
                    __builder3.AddAttribute(88, "b-w4wtx5jvlr");
                    __builder3.AddContent(89, Loc["PerYear"]);
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(90, "\n                                            ");
                    __builder3.OpenElement(91, "div");
                    __builder3.AddAttribute(92, "class", "subtitle-option");
                    __builder3.AddAttribute(93, "b-w4wtx5jvlr");
                    // The subtitle is printed exactly as the view model gives it, and no
                    // arithmetic is done here.
                    __builder3.AddContent(94, ViewModel.MockAdvancedCalculationPerMonth);
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(95, "\n                                ");
                    // The second option follows the same pairing: label for and radio id both use
                    // MockAdvancedPlanId2, and it shows MockAdvancedPricePerMonth with the
                    // "PerMonth" suffix and no subtitle.
                    __builder3.OpenElement(96, "label");
                    __builder3.AddAttribute(97, "class", "form-check-label py-1 px-0");
                    __builder3.AddAttribute(98, "for", ViewModel.MockAdvancedPlanId2);
                    __builder3.AddAttribute(99, "b-w4wtx5jvlr");
                    __builder3.OpenElement(100, "div");
                    __builder3.AddAttribute(101, "class", "d-flex m-0 align-items-center w-100");
                    __builder3.AddAttribute(102, "b-w4wtx5jvlr");
                    __builder3.OpenElement(103, "div");
                    __builder3.AddAttribute(104, "class", "col-auto");
                    __builder3.AddAttribute(105, "b-w4wtx5jvlr");
                    __builder3.OpenElement(106, "div");
                    __builder3.AddAttribute(107, "class", "form-check ps-4 ms-2");
                    __builder3.AddAttribute(108, "b-w4wtx5jvlr");
                    __builder3.OpenComponent<InputRadio<int>>(109);
                    __builder3.AddAttribute(110, "data-testid", AutomationExtensions.GetAutomationId((ComponentBase)this, HP_PLAN_SELECTION_RADIO_GROUP_SECOND_OPTION_AUTOMATION_ID));
                    __builder3.AddComponentParameter(111, "Value", ViewModel.MockAdvancedPlanId2);
                    __builder3.AddAttribute(112, "class", "form-check-input");
                    __builder3.AddAttribute(113, "id", (object) ViewModel.MockAdvancedPlanId2);
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(114, "\n                                        ");
                    __builder3.OpenElement(115, "div");
                    __builder3.AddAttribute(116, "class", "col p-0");
                    __builder3.AddAttribute(117, "b-w4wtx5jvlr");
                    __builder3.OpenElement(118, "div");
                    __builder3.AddAttribute(119, "class", "folder-name");
                    __builder3.AddAttribute(120, "b-w4wtx5jvlr");
                    __builder3.AddContent(121, ViewModel.MockAdvancedPricePerMonth);
                    __builder3.AddContent(122, " ");
                    __builder3.OpenElement(123, "span");
                    __builder3.AddAttribute(124, "class", "period-text");
                    __builder3.AddAttribute(125, "b-w4wtx5jvlr");
                    __builder3.AddContent(126, Loc["PerMonth"]);
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(127, "\n                            \n                            ");
                    // The Advanced Select button sits inside the radio group's child content, next
                    // to the options it commits.
                    __builder3.OpenElement(128, "div");
                    __builder3.AddAttribute(129, "class", "col-auto d-flex flex-column justify-content-center button-margin");
                    __builder3.AddAttribute(130, "b-w4wtx5jvlr");
                    __builder3.OpenElement(131, "div");
                    __builder3.AddAttribute(132, "class", "col-md-6 m-0");
                    __builder3.AddAttribute(133, "b-w4wtx5jvlr");
                    __builder3.OpenElement(134, "button");
                    __builder3.AddAttribute(135, "class", "btn btn-primary rounded-pill mt-3 mb-3 w-30");
                    // The click handler gets no argument from this markup, so
                    // NavigateToSummaryWithAdvanced has to read the chosen option from the view
                    // model, where the radio group stored it in SelectedAdvancedPlan.
                    __builder3.AddAttribute(136, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.NavigateToSummaryWithAdvanced));
                    __builder3.AddAttribute(137, "data-testid", AutomationExtensions.GetAutomationId((ComponentBase)this, HP_PLAN_SELECTION_BUTTON_ADVANCED_AUTOMATION_ID));
                    __builder3.AddAttribute(138, "b-w4wtx5jvlr");
                    __builder3.AddContent(139, Loc["Select"]);
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                }));
                // This closes the radio group component. The next two CloseElement calls close the
                // Advanced card and its row, in reverse order of opening.
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(140, "\n            ");
                // The third row holds the Starter card, which has no options to choose from. It
                // shows one price and one button.
                __builder2.OpenElement(141, "div");
                __builder2.AddAttribute(142, "class", "row row-margin justify-content-center ");
                __builder2.AddAttribute(143, "b-w4wtx5jvlr");
                __builder2.OpenElement(144, "div");
                __builder2.AddAttribute(145, "class", "card starter-height col-md-6 p-0 m-0 d-flex flex-column");
                __builder2.AddAttribute(146, "b-w4wtx5jvlr");
                __builder2.OpenElement(147, "div");
                __builder2.AddAttribute(148, "class", "d-flex justify-content-between align-items-center mb-3");
                __builder2.AddAttribute(149, "b-w4wtx5jvlr");
                __builder2.OpenElement(150, "div");
                __builder2.AddAttribute(151, "b-w4wtx5jvlr");
                __builder2.OpenElement(152, "div");
                __builder2.AddAttribute(153, "class", "card-title mb-0");
                __builder2.AddAttribute(154, "data-testid", AutomationExtensions.GetAutomationId((ComponentBase)this, HP_PLAN_SELECTION_TITLE_STARTER_AUTOMATION_ID));
                __builder2.AddAttribute(155, "b-w4wtx5jvlr");
                __builder2.AddContent(156, Loc["Starter"]);
                __builder2.AddContent(157, " ");
                // The title line is built from four parts in order: localized "Starter", a space,
                // ViewModel.MockStarterPrice, a space, then the "PerMonth" suffix in its own span.
                __builder2.AddContent(158, ViewModel.MockStarterPrice);
                __builder2.AddContent(159, " ");
                __builder2.OpenElement(160, "span");
                __builder2.AddAttribute(161, "class", "period-text");
                __builder2.AddAttribute(162, "b-w4wtx5jvlr");
                __builder2.AddContent(163, Loc["PerMonth"]);
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(164, "\n\n                        ");
                // The button is wired to ViewModel.NavigateToSummaryWithStarter, and it also
                // carries the btn-disabled class and the disabled attribute set below.
                __builder2.OpenElement(165, "button");
                __builder2.AddAttribute(166, "class", "btn btn-primary rounded-pill mt-2 w-30 button-margin btn-disabled");
                __builder2.AddAttribute(167, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.NavigateToSummaryWithStarter));
                // While the disabled attribute is present, the browser does not dispatch clicks
                // from this button, so the onclick callback above does not run from user clicks.
                __builder2.AddAttribute(168, "disabled", "true");
                __builder2.AddAttribute(169, "data-testid", AutomationExtensions.GetAutomationId((ComponentBase)this, HP_PLAN_SELECTION_BUTTON_STARTER_AUTOMATION_ID));
                __builder2.AddAttribute(170, "b-w4wtx5jvlr");
                __builder2.AddContent(171, Loc["Select"]);
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(172, "\n            ");
                // The last row hosts OfferingComparisonComponent with no parameters, so whatever
                // it shows comes from that component alone and not from this page's view model.
                __builder2.OpenElement(173, "div");
                __builder2.AddAttribute(174, "class", "row row-margin justify-content-center");
                __builder2.AddAttribute(175, "data-testid", AutomationExtensions.GetAutomationId((ComponentBase)this, HP_PLAN_SELECTION_COMPARISON_COMPONENT_CONTAINER_AUTOMATION_ID));
                __builder2.AddAttribute(176, "b-w4wtx5jvlr");
                __builder2.OpenElement(177, "div");
                __builder2.AddAttribute(178, "class", "col-md-6 p-0 m-0");
                __builder2.AddAttribute(179, "b-w4wtx5jvlr");
                __builder2.OpenComponent<OfferingComparisonComponent>(180);
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }));
            // This closes PageError. The first fragment added one SectionContent and the body is
            // inside PageError, so the page's own output area gets only these two components plus
            // the whitespace between them.
            __builder.CloseComponent();
        }

        /// <summary>
        /// The attribute subclasses RenderModeAttribute only to supply a fixed Mode, and it is
        /// private because only the class it is nested in applies it.
        /// </summary>
        private sealed class WebAssemblyWithoutPrerenderingAttribute : RenderModeAttribute
        {
            /// <summary>
            /// Each read of Mode returns a new InteractiveWebAssemblyRenderMode with prerender set
            /// to false, so the server sends no HTML for this page. It first renders in the browser
            /// once the WebAssembly runtime has loaded.
            /// </summary>
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
        }
    }
}

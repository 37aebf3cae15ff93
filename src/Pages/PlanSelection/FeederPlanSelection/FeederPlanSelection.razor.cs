/*
 * Renders the feeder plan selection page, running only in the browser as interactive WebAssembly
 * with no prerendering. BuildRenderTree sets the page title through a section and hands the body
 * to PageError as RenderContent. RenderContent shows nothing while the view model is busy, a
 * localized error when the device is invalid, and otherwise a radio group of plan cards with a
 * fixed bottom button. RenderPlans emits one card per plan, and RenderSavings fills each card's
 * footer. All state lives on the view model: the radio group writes SelectedPlan, the cards and
 * the button text read it, and the button calls NavigateToSummary.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.DevicePlanSelectionCard;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.PlanSelection.FeederPlanSelection
{
    [Route("/activate-device/feeder")]
    [WebAssemblyWithoutPrerendering]
    public class FeederPlanSelection : AuthenticatedComponent<FeederPlanSelectionViewModel>
    {
        /// <summary>
        /// Added as a valueless attribute to each element this component renders itself, so its
        /// isolated CSS rules apply to them; it is never passed to child components such as the
        /// plan cards.
        /// </summary>
        private const string CssScope = "b-hb5olp42qa";

        [Inject]
        private IStringLocalizer<Resources.App> Loc { get; set; } = null!;

        /// <summary>
        /// Sequence numbers form one series across BuildRenderTree and the fragments it uses (0 to
        /// 77), each tied to one source position; the diff matches frames by them, so new frames
        /// need unused numbers rather than a renumbering.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SectionContent>(0);
            builder.AddComponentParameter(1, "SectionName", "page-title");
            // The localized "Plans" text goes into the section named page-title and appears
            // wherever that section is shown, not inside this component's markup.
            builder.AddAttribute(2, "ChildContent", new RenderFragment(title => title.AddContent(3, Loc["Plans"].Value)));
            builder.CloseComponent();

            builder.AddMarkupContent(4, "\r\n\r\n    ");

            builder.OpenComponent<PageError>(5);
            builder.AddAttribute(6, "ChildContent", new RenderFragment(RenderContent));
            builder.CloseComponent();
        }

        private void RenderContent(RenderTreeBuilder builder)
        {
            // While loading, PageError gets empty content and only the page title is visible.
            if (ViewModel.IsBusy)
            {
                return;
            }

            // An invalid device replaces the whole selection UI with a localized message, and the
            // early return keeps the radio group and the button out of the tree.
            if (!ViewModel.IsDeviceValid)
            {
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "container p-0 m-0 mx-auto");
                builder.AddAttribute(9, "hidden", ViewModel.IsBusy);
                builder.AddAttribute(10, CssScope);
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "row justify-content-center");
                builder.AddAttribute(13, CssScope);
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "col-md-6 p-0 m-0");
                builder.AddAttribute(16, CssScope);
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "page-title");
                builder.AddAttribute(19, CssScope);
                builder.AddContent(20, Loc["ErrorDeviceValidation"].Value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                return;
            }

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "container p-0 m-0 mb-5 pb-4 mx-auto");
            builder.AddAttribute(23, "hidden", ViewModel.IsBusy);
            builder.AddAttribute(24, CssScope);

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "row justify-content-center");
            builder.AddAttribute(27, CssScope);
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "col-md-6 p-0 m-0");
            builder.AddAttribute(30, CssScope);
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "page-title");
            builder.AddAttribute(33, CssScope);
            builder.AddContent(34, Loc["ChoosePlanFeeder"].Value);
            builder.AddContent(35, ":");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(36, "\r\n            ");

            // Value, ValueChanged and ValueExpression together form the two-way binding to
            // SelectedPlan; the expression identifies the bound field for the input's field
            // identifier.
            Expression<Func<int>> selectedPlanExpression = () => ViewModel.SelectedPlan;
            builder.OpenComponent<InputRadioGroup<int>>(37);
            builder.AddComponentParameter(38, "data-testid", this.GetAutomationId("feeder-plan-selection-radio-group"));
            builder.AddComponentParameter(39, "Value", ViewModel.SelectedPlan);
            // Because this component is the callback's receiver, picking a plan re-renders this
            // page, so the card highlight and the plan text on the button update.
            builder.AddComponentParameter(40, "ValueChanged", EventCallback.Factory.Create<int>(this, value => ViewModel.SelectedPlan = value));
            builder.AddComponentParameter(41, "ValueExpression", selectedPlanExpression);
            builder.AddComponentParameter(42, "ChildContent", new RenderFragment(RenderPlans));
            builder.CloseComponent();

            builder.AddMarkupContent(60, "\r\n            ");

            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "container m-0 mx-auto fixed-bottom buttons-container");
            builder.AddAttribute(63, CssScope);
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "row justify-content-center");
            builder.AddAttribute(66, CssScope);
            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "col-md-6 m-0 ");
            builder.AddAttribute(69, CssScope);

            builder.OpenElement(70, "button");
            // The button continues the flow through the view model; this page does no navigation
            // itself.
            builder.AddAttribute(71, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToSummary));
            builder.AddAttribute(72, "data-testid", this.GetAutomationId("feeder-plan-choose-button"));
            builder.AddAttribute(73, "class", "btn btn-primary rounded-pill mt-3 mb-3 w-100");
            builder.AddAttribute(74, CssScope);
            builder.AddContent(75, Loc["Choose"].Value);
            builder.AddContent(76, " ");
            // Shows the description of the plan whose Id equals SelectedPlan. If none matches, for
            // example SelectedPlan is 0 and no plan has Id 0, the null adds no text and the button
            // reads only the localized "Choose" and a space.
            builder.AddContent(77, ViewModel.Plans.FirstOrDefault(m => m.Id == ViewModel.SelectedPlan)?.DisplayDescription);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void RenderPlans(RenderTreeBuilder builder)
        {
            foreach (var plan in ViewModel.Plans)
            {
                // Every card uses sequence 43 and no key, so on re-render cards are matched by
                // their position in Plans; after a reorder, a card instance shows whichever plan
                // now sits at its index.
                builder.OpenComponent<DevicePlanSelectionCard<FeederDevicePlanModel>>(43);
                builder.AddComponentParameter(44, "Item", plan);
                // Recomputed on every render. One card is highlighted when exactly one plan Id
                // equals SelectedPlan, and none when nothing matches.
                builder.AddComponentParameter(45, "IsSelected", ViewModel.SelectedPlan == plan.Id);
                // The lambda captures the foreach variable, which is a fresh variable on each
                // iteration, so each footer renders its own plan's savings.
                builder.AddComponentParameter(46, "CardFooter", new RenderFragment(badge => RenderSavings(badge, plan)));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Fills the card's CardFooter slot with a savings badge for the given plan.
        /// </summary>
        private void RenderSavings(RenderTreeBuilder builder, FeederDevicePlanModel plan)
        {
            // If SavedPercentage is null, no badge is rendered and the card's CardFooter stays
            // empty.
            if (!plan.SavedPercentage.HasValue)
            {
                return;
            }

            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "d-flex align-items-start");
            builder.AddAttribute(49, CssScope);
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "me-3 mb-1");
            builder.AddAttribute(52, CssScope);
            builder.OpenElement(53, "span");
            builder.AddAttribute(54, "class", "badge primary rounded-pill m-0");
            builder.AddAttribute(55, CssScope);
            builder.AddContent(56, Loc["Save"].Value);
            builder.AddContent(57, " ");
            // A SavedPercentage of 15 renders as the localized Save text, a space, 15 and "%", for
            // example "Save 15%".
            builder.AddContent(58, plan.SavedPercentage);
            builder.AddContent(59, "%");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// This page's render mode: the component mounts only after the WebAssembly runtime starts
        /// in the browser, with no server-rendered first pass.
        /// </summary>
        private sealed class WebAssemblyWithoutPrerenderingAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
        }
    }
}

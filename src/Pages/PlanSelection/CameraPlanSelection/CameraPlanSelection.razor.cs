/*
 * Renders the camera plan chooser at /activate-device/camera in the browser through WebAssembly,
 * without server prerendering, and draws all data and actions from the ViewModel of its
 * authenticated base component. BuildRenderTree always fills the page-title section and hands the
 * body to PageError as child content. BuildPageContent then renders nothing while the view model
 * is busy, an error message when the device is invalid, or otherwise the full chooser. The chooser
 * passes billing-cycle tab changes and radio selections back into the view model, draws one card
 * per displayed plan through BuildPlanCards and BuildPlanBadges, and wires the bottom button to
 * ChoosePlan.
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
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.TabToggle;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.DevicePlanSelectionCard;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.PlanSelection.CameraPlanSelection
{
    [Route("/activate-device/camera")]
    [CameraPlanSelection.WebAssemblyWithoutPrerenderAttribute]
    public class CameraPlanSelection : AuthenticatedComponent<CameraPlanSelectionViewModel>
    {

        /// <summary>
        /// GetAutomationId turns these constants into data-testid attribute values, so tests find
        /// the title, subtitle, badges, button and containers by these exact strings; changing a
        /// value changes the selector tests must use.
        /// </summary>
        public const string CAMERA_PLAN_SELECTION_TITLE_AUTOMATION_ID = "camera-plan-selection-title";
        public const string CAMERA_PLAN_SELECTION_SUBTITLE_AUTOMATION_ID = "camera-plan-selection-subtitle";
        public const string SAVED_PERCENTAGE_AUTOMATION_ID = "saved-percentage";
        public const string ACCENT_TEXT_AUTOMATION_ID = "accent-text";
        public const string CAMERA_PLAN_CHOOSE_BUTTON_AUTOMATION_ID = "camera-plan-choose-button";
        public const string CAMERA_PLAN_SELECTION_CONTAINER_AUTOMATION_ID = "camera-plan-selection-container";
        public const string CAMERA_PLAN_SELECTION_ERROR_AUTOMATION_ID = "camera-plan-error-container";
        public const string DEVICE_PLAN_CARD_AUTOMATION_ID = "device-plan-card";

        /// <summary>
        /// Added as a valueless attribute to every element this component emits; styles scoped to
        /// this component only match elements that carry it, so any new element needs it as well.
        /// </summary>
        private const string CSS_SCOPE = "b-ms1ir0wc6s";

        /// <summary>
        /// Supplied by dependency injection; every fixed piece of visible text on the page is
        /// looked up here by resource key rather than written inline.
        /// </summary>
        [Inject]
        private IStringLocalizer<App> Loc { get; set; }

        /// <summary>
        /// The sequence numbers passed to the builder identify each call site for render diffing,
        /// so each number must stay tied to its line; new lines need fresh numbers, and existing
        /// ones should not be renumbered.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The title is published to the "page-title" section before any busy or validity
            // check, so the heading shows even while the view model is loading or the device is
            // invalid.
            builder.OpenComponent<SectionContent>(0);
            builder.AddComponentParameter(1, "SectionName", "page-title");
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(title => title.AddContent(3, Loc["Plans"].Value)));
            builder.CloseComponent();

            // BuildPageContent is passed as PageError's child content rather than rendered
            // directly, so PageError decides where and whether the body appears.
            builder.OpenComponent<PageError>(5);
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildPageContent);
            builder.CloseComponent();
        }

        private void BuildPageContent(RenderTreeBuilder builder)
        {
            // While the view model is busy the body stays empty; the checks below run on the next
            // render after IsBusy changes.
            if (ViewModel.IsBusy)
            {
                return;
            }

            // An invalid device ends rendering here with only a centered, localized error message;
            // no tabs, plan cards or choose button are emitted.
            if (!ViewModel.IsDeviceValid)
            {
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "row justify-content-center");
                builder.AddAttribute(9, "data-testid", this.GetAutomationId(CAMERA_PLAN_SELECTION_ERROR_AUTOMATION_ID));
                builder.AddAttribute(10, CSS_SCOPE);
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "col-md-6 p-0 m-0");
                builder.AddAttribute(13, CSS_SCOPE);
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "page-title text-center");
                builder.AddAttribute(16, CSS_SCOPE);
                builder.AddContent(17, Loc["ErrorDeviceValidation"].Value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                return;
            }

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "container p-0 m-0 mb-5 pb-4 mx-auto");
            builder.AddAttribute(20, "data-testid", this.GetAutomationId(CAMERA_PLAN_SELECTION_CONTAINER_AUTOMATION_ID));
            builder.AddAttribute(21, CSS_SCOPE);

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "row justify-content-center");
            builder.AddAttribute(24, CSS_SCOPE);
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "col-md-6 p-0 m-0");
            builder.AddAttribute(27, CSS_SCOPE);
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "page-title");
            builder.AddAttribute(30, "data-testid", this.GetAutomationId(CAMERA_PLAN_SELECTION_TITLE_AUTOMATION_ID));
            builder.AddAttribute(31, CSS_SCOPE);
            builder.AddContent(32, Loc["ChoosePlan"].Value);
            builder.CloseElement();
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "page-subtitle");
            builder.AddAttribute(36, "data-testid", this.GetAutomationId(CAMERA_PLAN_SELECTION_SUBTITLE_AUTOMATION_ID));
            builder.AddAttribute(37, CSS_SCOPE);
            builder.AddContent(38, Loc["UnlimitedStorageDescription"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // TabToggle works in ints, so BillingCycle is cast to int for ActiveTab and cast back
            // in OnTabChanged; the values in TabOptions must therefore line up with BillingCycle's
            // underlying values.
            builder.OpenComponent<TabToggle>(40);
            builder.AddComponentParameter(41, "OnTabChanged", EventCallback.Factory.Create<int>(this, selectedValue =>
            {
                ViewModel.SelectBillingCycle((BillingCycle)selectedValue);
            }));
            builder.AddComponentParameter(42, "ActiveTab", (int)ViewModel.SelectedBillingCycle);
            builder.AddComponentParameter(43, "OptionList", ViewModel.TabOptions);
            builder.CloseComponent();

            // The radio group holds a plan Id: Value reads ViewModel.SelectedPlan, ValueChanged
            // writes the chosen Id back, and ValueExpression points at the same property so the
            // input can identify the field it is bound to.
            builder.OpenComponent<InputRadioGroup<int>>(45);
            builder.AddComponentParameter(46, "Value", ViewModel.SelectedPlan);
            builder.AddComponentParameter(47, "ValueChanged", EventCallback.Factory.Create<int>(this, value =>
            {
                ViewModel.SelectedPlan = value;
            }));
            builder.AddComponentParameter(48, "ValueExpression", (Expression<Func<int>>)(() => ViewModel.SelectedPlan));
            // BuildPlanCards is the group's child content, so every plan card is rendered inside
            // this radio group.
            builder.AddComponentParameter(49, "ChildContent", (RenderFragment)BuildPlanCards);
            builder.CloseComponent();

            // The choose button sits in a fixed-bottom bar; its onclick calls
            // ViewModel.ChoosePlan, with this component as the event receiver.
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "container m-0 mx-auto fixed-bottom buttons-container");
            builder.AddAttribute(79, CSS_SCOPE);
            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "row justify-content-center");
            builder.AddAttribute(82, CSS_SCOPE);
            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "col-md-6 m-0 ");
            builder.AddAttribute(85, CSS_SCOPE);
            builder.OpenElement(86, "button");
            builder.AddAttribute(87, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(ViewModel.ChoosePlan)));
            builder.AddAttribute(88, "class", "btn btn-primary rounded-pill mt-3 mb-3 w-100");
            builder.AddAttribute(89, "data-testid", this.GetAutomationId(CAMERA_PLAN_CHOOSE_BUTTON_AUTOMATION_ID));
            builder.AddAttribute(90, CSS_SCOPE);
            builder.AddContent(91, Loc["Choose"].Value);
            builder.AddContent(92, " ");
            // Appends the name of the plan whose Id equals SelectedPlan: with plans of Id 1 and 3
            // and SelectedPlan 3, the label is the localized Choose text, a space, then plan 3's
            // name. If no plan matches, FirstOrDefault returns null, ?. yields null, and only the
            // Choose text and the space appear.
            builder.AddContent(93, ViewModel.DisplayedPlans.FirstOrDefault(m => m.Id == ViewModel.SelectedPlan)?.Name);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Emits one DevicePlanSelectionCard per entry in DisplayedPlans, in list order; an empty
        /// list emits no cards. The same sequence numbers repeat on every iteration, and the
        /// renderer matches cards by their position.
        /// </summary>
        private void BuildPlanCards(RenderTreeBuilder builder)
        {
            foreach (DevicePlanModel plan in ViewModel.DisplayedPlans)
            {
                builder.OpenComponent<DevicePlanSelectionCard<DevicePlanModel>>(50);
                builder.AddComponentParameter(51, "Item", plan);
                // IsSelected is true only for a card whose Id equals SelectedPlan, which keeps
                // each card's highlight in step with the radio group's value.
                builder.AddComponentParameter(52, "IsSelected", ViewModel.SelectedPlan == plan.Id);
                builder.AddComponentParameter(53, "ShowCanadaPricing", ViewModel.ShowCanadaPricing);
                // The footer lambda captures the loop variable plan, which C# scopes to each
                // iteration, so every card's badges describe its own plan.
                builder.AddComponentParameter(54, "CardFooter", (RenderFragment)(badges => BuildPlanBadges(badges, plan)));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Builds one card footer: an optional savings badge followed by the accent-text badge,
        /// both inside a single flex row.
        /// </summary>
        private void BuildPlanBadges(RenderTreeBuilder builder, DevicePlanModel plan)
        {
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "d-flex align-items-start");
            builder.AddAttribute(57, CSS_SCOPE);

            // The savings badge appears only when SavedPercentage has a value; for 20 it reads the
            // localized Save text, a space, then "20%".
            if (plan.SavedPercentage.HasValue)
            {
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "class", "me-3 mb-1");
                builder.AddAttribute(60, CSS_SCOPE);
                builder.OpenElement(61, "span");
                builder.AddAttribute(62, "class", "badge primary rounded-pill m-0");
                builder.AddAttribute(63, "data-testid", this.GetAutomationId(SAVED_PERCENTAGE_AUTOMATION_ID));
                builder.AddAttribute(64, CSS_SCOPE);
                builder.AddContent(65, Loc["Save"].Value);
                builder.AddContent(66, " ");
                builder.AddContent(67, (object)plan.SavedPercentage);
                builder.AddContent(68, "%");
                builder.CloseElement();
                builder.CloseElement();
            }

            // The accent badge is always emitted, even when DisplayAccentText is null or empty; in
            // that case the span is simply empty.
            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", "me-3 mb-1");
            builder.AddAttribute(71, CSS_SCOPE);
            builder.OpenElement(72, "span");
            builder.AddAttribute(73, "class", "badge secondary rounded-pill m-0 pl-1");
            builder.AddAttribute(74, "data-testid", this.GetAutomationId(ACCENT_TEXT_AUTOMATION_ID));
            builder.AddAttribute(75, CSS_SCOPE);
            builder.AddContent(76, plan.DisplayAccentText);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// A nested attribute that fixes this page's render mode to interactive WebAssembly with
        /// prerendering turned off, so the component only runs in the browser.
        /// </summary>
        private sealed class WebAssemblyWithoutPrerenderAttribute : RenderModeAttribute
        {
            /// <summary>
            /// The false argument is the prerender flag; a new mode object is built on each read.
            /// </summary>
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(false);
        }
    }
}

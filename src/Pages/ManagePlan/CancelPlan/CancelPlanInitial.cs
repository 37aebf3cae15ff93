/*
 * Routable Blazor page that starts a plan cancellation, rendered in the browser through
 * WebAssembly without prerendering. It copies the route's subscription id and the optional "app"
 * query value into the view model from its AuthenticatedComponent base. Each render publishes the
 * localized "CancelPlan" title to the page-title section. Once the view model is not busy and
 * holds a CancelPlanModel, it renders an explanation, one support card for each support schedule
 * and a bottom-fixed Cancel Plan button that calls ViewModel.CancelPlan.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.CancelPlanSupportCard;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManagePlan.CancelPlan
{
    [Route("/cancel-plan/{SubscriptionId:long}")]
    [CancelPlanInitial.WebAssemblyRenderMode]
    public class CancelPlanInitial : AuthenticatedComponent<CancelPlanInitialViewModel>
    {
        public const string CANCEL_INITIAL_PAGE_AUTOMATION_ID = "cancel-initial-page";
        public const string CANCEL_INITIAL_TITLE_AUTOMATION_ID = "cancel-initial-title";
        public const string CANCEL_INITIAL_SUBTITLE_AUTOMATION_ID = "cancel-initial-subtitle";
        public const string CANCEL_PLAN_BUTTON_AUTOMATION_ID = "cancel-initial-button";

        /// <summary>
        /// Bound from the query string key "app". When the key is absent the framework assigns
        /// null, despite the default! initializer.
        /// </summary>
        [SupplyParameterFromQuery(Name = "app")]
        public string AppType { get; set; } = default!;

        [Parameter]
        public long SubscriptionId { get; set; }

        [Inject]
        private IStringLocalizer<ELLEDEX.Blazor.Consumer.Site.Client.Resources.App> Loc { get; set; } = default!;

        protected override void OnInitialized()
        {
            ViewModel.SubscriptionId = SubscriptionId;
            // Both values are set before base.OnInitialized, so any loading the base class starts
            // can already use them.
            ViewModel.AppType = AppType;
            base.OnInitialized();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SectionContent>(0);
            builder.AddComponentParameter(1, "SectionName", "page-title");
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(title => title.AddContent(3, Loc["CancelPlan"].Value)));
            builder.CloseComponent();

            // Until the view model is idle and CancelPlanModel is loaded, only the title renders.
            // That check covers the null-forgiving access in BuildPage.
            if (ViewModel.IsBusy == false && ViewModel.CancelPlanModel != null)
            {
                builder.OpenComponent<PageError>(4);
                builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildPage);
                builder.CloseComponent();
            }
        }

        private void BuildPage(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container p-0 m-0 mb-5 pb-3 mx-auto");
            // BuildPage is supplied only when IsBusy was false, so this attribute hides the
            // container only if the view model turns busy while PageError is still rendering this
            // fragment.
            builder.AddAttribute(2, "hidden", ViewModel.IsBusy);
            AddTestId(builder, 3, CANCEL_INITIAL_PAGE_AUTOMATION_ID);

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row justify-content-center");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-md-6 p-0 m-0 mb-2");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "page-title");
            AddTestId(builder, 10, CANCEL_INITIAL_TITLE_AUTOMATION_ID);
            builder.AddContent(11, Loc["DidYouKnow"].Value);
            builder.CloseElement();
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "page-subtitle");
            AddTestId(builder, 14, CANCEL_INITIAL_SUBTITLE_AUTOMATION_ID);
            builder.AddContent(15, Loc["CancelPlanDescription"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Renders one card for each schedule, in list order. An empty list renders no cards,
            // and a null list would throw. Without @key, the cards are matched to earlier renders
            // by position only.
            foreach (var support in ViewModel.CancelPlanModel!.SupportSchedules)
            {
                builder.OpenComponent<CancelPlanSupportCard>(20);
                builder.AddComponentParameter(21, "SupportSchedule", support);
                builder.CloseComponent();
            }

            builder.OpenElement(30, "div");
            // Fixed to the bottom of the viewport, independent of how many support cards are above
            // it.
            builder.AddAttribute(31, "class", "container m-0 mx-auto fixed-bottom buttons-container");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "row justify-content-center");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "col-md-6 m-0");
            builder.OpenElement(36, "button");
            builder.AddAttribute(37, "class", "btn btn-primary rounded-pill mt-3 mb-3 w-100");
            // Creating the callback with this as the receiver makes the page re-render once
            // CancelPlan has finished.
            builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CancelPlan));
            AddTestId(builder, 39, CANCEL_PLAN_BUTTON_AUTOMATION_ID);
            builder.AddContent(40, Loc["CancelPlan"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Closes the outer container opened at sequence 0. The button block above closed its
            // own four elements.
            builder.CloseElement();
        }

        private void AddTestId(RenderTreeBuilder builder, int sequence, string automationId)
        {
            builder.AddAttribute(sequence, "data-testid", this.GetAutomationId(automationId));
        }

        private sealed class WebAssemblyRenderModeAttribute : RenderModeAttribute
        {
            /// <summary>
            /// Disables prerendering for this page, so its first render happens only in the
            /// browser.
            /// </summary>
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(false);
        }
    }
}

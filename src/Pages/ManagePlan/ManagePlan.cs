/*
 * Renders the subscription-management page for the subscription id in the route, building its
 * render tree by hand rather than from Razor markup. Every render emits the page title and the
 * "page-title" section content. Beyond that, the view model's state decides what is shown: nothing
 * more while busy or before a subscription is loaded, an undo-cancellation panel when a
 * cancellation can be undone, and otherwise a menu of plan actions. Each menu entry's click
 * handler calls into the view model, and whether the video and image entries appear depends on
 * flags on the current subscription.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManagePlan
{
    /// <summary>
    /// The ":long" constraint means a segment that does not parse as a long does not match this
    /// route, so SubscriptionId is only ever set to a numeric value.
    /// </summary>
    [Route("/manage-plan/{SubscriptionId:long}")]
    [ManagePlan.InteractiveWebAssemblyNoPrerender]
    public class ManagePlan : AuthenticatedComponent<ViewModels.ManagePlan.ManagePlanViewModel>
    {
        /// <summary>
        /// Each automation id is passed through GetAutomationId and written as a data-testid
        /// attribute.
        /// </summary>
        public const string MANAGE_PLAN_CONTAINER_AUTOMATION_ID = "manage-plan-container";
        public const string UNDO_CANCELLATION_AUTOMATION_ID = "undo-cancellation-menu";
        public const string PENDING_CANCELLATION_AUTOMATION_ID = "pending-cancellation-flag";
        public const string CHANGE_PLAN_MENU_AUTOMATION_ID = "change-plan-menu";
        public const string CANCEL_PLAN_MENU_AUTOMATION_ID = "cancel-plan-menu";
        public const string BUY_VIDEO_MENU_AUTOMATION_ID = "buy-video-menu";
        public const string BUY_IMAGE_MENU_AUTOMATION_ID = "buy-image-menu";

        private const string MENU_ITEM_CLASS = "list-group-item list-group-item-action d-flex align-items-center py-3";
        /// <summary>
        /// This is MENU_ITEM_CLASS plus the "undo-cancellation-menu" marker class. It styles both
        /// the pending-cancellation banner and the undo link.
        /// </summary>
        private const string UNDO_CANCELLATION_MENU_CLASS = "list-group-item list-group-item-action d-flex align-items-center py-3 undo-cancellation-menu";
        /// <summary>
        /// Chevron column appended after the icon-and-text column of every menu item.
        /// </summary>
        private const string NAVIGATE_NEXT_MARKUP = "<div class=\"col-2 d-flex align-items-center justify-content-end\"><i class=\"material-icons\">navigate_next</i></div>";

        [Inject]
        private IStringLocalizer<Resources.App> Loc { get; set; }

        [Parameter]
        public long SubscriptionId { get; set; }

        protected override void OnInitialized()
        {
            // Assigned before base.OnInitialized() runs, so the id is already on the view model by
            // the time the base initialization executes.
            ViewModel.SubscriptionId = SubscriptionId;
            base.OnInitialized();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The titles are rendered before any early return, so the heading appears even while
            // busy or with no subscription loaded.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, Loc["ManagePlan"])));
            builder.CloseComponent();

            builder.OpenComponent<SectionContent>(2);
            builder.AddComponentParameter(3, "SectionName", "page-title");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(section => section.AddContent(0, Loc["ManagePlan"])));
            builder.CloseComponent();

            // While busy, or while no subscription is loaded, the page shows only the titles.
            if (ViewModel.IsBusy)
            {
                return;
            }

            if (ViewModel.CurrentDeviceSubscription == null)
            {
                return;
            }

            // The undo panel takes precedence and returns early, so a subscription with an
            // undoable cancellation never shows the change/cancel/buy menu.
            if (ViewModel.CurrentDeviceSubscription.CanUndoCancellation)
            {
                // The region gives the helper's own sequence numbers a separate scope, so its 0..7
                // do not collide with the numbers used in this method.
                builder.OpenRegion(5);
                BuildContainer(builder, "row justify-content-center px-1", BuildUndoCancellationMenu);
                builder.CloseRegion();
                return;
            }

            // Only the plan menu is wrapped in PageError; the undo panel is rendered without it.
            builder.OpenComponent<PageError>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => BuildContainer(content, "row justify-content-center", BuildPlanMenu)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds three nested divs: a centered container tagged with the container automation id,
        /// a row whose class the caller chooses, and a half-width column on medium screens. The
        /// caller's fragment is placed inside the column.
        /// </summary>
        private void BuildContainer(RenderTreeBuilder builder, string rowClass, RenderFragment content)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container p-0 m-0 mx-auto");
            builder.AddAttribute(2, "data-testid", this.GetAutomationId(MANAGE_PLAN_CONTAINER_AUTOMATION_ID));
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", rowClass);
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "col-md-6 p-0 m-0");
            builder.AddContent(7, content);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders two list groups. The first is a non-clickable banner with an info icon and the
        /// pending-cancellation message. The second is a single clickable undo item.
        /// </summary>
        private void BuildUndoCancellationMenu(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "list-group mb-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", UNDO_CANCELLATION_MENU_CLASS);
            builder.AddAttribute(4, "data-testid", this.GetAutomationId(PENDING_CANCELLATION_AUTOMATION_ID));
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "col-10 d-flex align-items-center");
            builder.AddMarkupContent(7, "<i class=\"material-icons menu-icon me-3 undo-cancellation-icon\">info</i>");
            builder.AddContent(8, Loc["PendingCancellationStatusMessage"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "list-group");
            builder.OpenRegion(11);
            // The lambda ignores the mouse event and calls ViewModel.UndoCancellation.
            BuildMenuItem(builder,
                EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => ViewModel.UndoCancellation()),
                UNDO_CANCELLATION_MENU_CLASS,
                UNDO_CANCELLATION_AUTOMATION_ID,
                "<img src=\"icons/undo.svg\" class=\"me-3 undo-cancellation-icon\">",
                "UndoPendingCancellation");
            builder.CloseRegion();
            builder.CloseElement();
        }

        /// <summary>
        /// The change-plan and cancel-plan items are always present. The buy-videos and buy-images
        /// items depend on subscription flags, so the list holds two to four items.
        /// </summary>
        private void BuildPlanMenu(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "list-group");

            builder.OpenRegion(2);
            BuildMenuItem(builder,
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavToChangePlan),
                MENU_ITEM_CLASS,
                CHANGE_PLAN_MENU_AUTOMATION_ID,
                "<i class=\"material-icons menu-icon me-3\">change_circle</i>",
                "ChangePlan");
            builder.CloseRegion();

            builder.OpenRegion(3);
            BuildMenuItem(builder,
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavToCancelPlan),
                MENU_ITEM_CLASS,
                CANCEL_PLAN_MENU_AUTOMATION_ID,
                "<i class=\"material-icons menu-icon me-3\">cancel</i>",
                "CancelPlan");
            builder.CloseRegion();

            // The buy-videos item appears only when the current subscription reports
            // CanUploadVideo.
            if (ViewModel.CurrentDeviceSubscription.CanUploadVideo)
            {
                builder.OpenRegion(4);
                BuildMenuItem(builder,
                    EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavToPurchaseVideos),
                    MENU_ITEM_CLASS,
                    BUY_VIDEO_MENU_AUTOMATION_ID,
                    "<i class=\"material-icons menu-icon me-3\">video_library</i>",
                    "BuyMoreVideos");
                builder.CloseRegion();
            }

            // Both conditions must hold. For example, IsUnlimited false and IsFeeder false shows
            // the buy-images item, while either flag being true hides it.
            if (!ViewModel.CurrentDeviceSubscription.IsUnlimited && !ViewModel.IsFeeder)
            {
                builder.OpenRegion(5);
                BuildMenuItem(builder,
                    EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavToPurchaseImages),
                    MENU_ITEM_CLASS,
                    BUY_IMAGE_MENU_AUTOMATION_ID,
                    "<i class=\"material-icons menu-icon me-3\">photo_library</i>",
                    "BuyMoreImages");
                builder.CloseRegion();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Renders one NavLink carrying the click callback, CSS class and data-testid. Its child
        /// content is the icon markup and localized text in a ten-column div, followed by the
        /// chevron. The textKey is looked up through the localizer, not displayed directly.
        /// </summary>
        private void BuildMenuItem(RenderTreeBuilder builder, EventCallback<MouseEventArgs> onClick, string cssClass, string automationId, string iconMarkup, string textKey)
        {
            builder.OpenComponent<NavLink>(0);
            builder.AddComponentParameter(1, "onclick", onClick);
            builder.AddComponentParameter(2, "class", cssClass);
            builder.AddComponentParameter(3, "data-testid", this.GetAutomationId(automationId));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(0, "div");
                content.AddAttribute(1, "class", "col-10 d-flex align-items-center");
                // The icon markup is emitted as raw markup, not encoded text.
                content.AddMarkupContent(2, iconMarkup);
                content.AddContent(3, Loc[textKey]);
                content.CloseElement();
                content.AddMarkupContent(4, NAVIGATE_NEXT_MARKUP);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Render-mode attribute used on this page; each read of Mode returns a new
        /// InteractiveWebAssemblyRenderMode with prerendering turned off.
        /// </summary>
        private sealed class InteractiveWebAssemblyNoPrerenderAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
        }
    }
}

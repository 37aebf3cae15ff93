/*
 * Renders a Blazor card for one device's subscription plan. The header holds links to buy images
 * or videos and a dropdown to change or cancel the plan. The body shows plan name, cycle dates and
 * usage with progress bars, plus a button for a pending plan change and a notice for a pending
 * cancellation. OnParametersSet must work out the usage percentages before BuildRenderTree reads
 * them. The markup is built by hand with fixed sequence numbers. Item is required, but its
 * Subscription may be null, and every branch checks for that.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.ProgressBar;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage
{
    /// <summary>
    /// TItem is constrained to DeviceModel, so the casts of Item to DeviceModel below are upcasts.
    /// The parent's undo callback gets the device as a DeviceModel, not as TItem.
    /// </summary>
    public class DevicePlanInformationCard<TItem> : ComponentBase where TItem : DeviceModel
    {
        /// <summary>
        /// Only HandleDowngradePlanAsync uses this, to show the plan-change dialog.
        /// </summary>
        [Inject]
        private IDialogService DialogService { get; set; }
        /// <summary>
        /// These constants are base automation ids passed to AutomationExtensions.GetAutomationId.
        /// The header buttons add a suffix with the device id. The downgrade and undo ids are
        /// passed without a suffix.
        /// </summary>
        public const string DROP_DOWN_MANAGE_PLAN_BUTTON = "manage-plan-button";
        public const string CHANGE_PLAN_BUTTON_ACTION_OPTION = "change-plan-action";
        public const string CANCEL_PLAN_BUTTON_ACTION_OPTION = "cancel-plan-action";
        public const string BUY_IMAGES_BUTTON_AUTOMATION_ID = "buy-images";
        public const string BUY_VIDEOS_BUTTON_AUTOMATION_ID = "buy-videos";
        public const string BUTTON_DEVICE_PLAN_DOWNGRADE_AUTOMATION_ID = "btn-device-downgrade-plan-popup";
        public const string BUTTON_UNDO_CANCELLATION_AUTOMATION_ID = "btn-undo-cancellation";

        [Parameter, EditorRequired] public required TItem Item { get; set; }
        [Parameter] public EventCallback<DeviceModel> OnUndoClicked { get; set; }
        /// <summary>
        /// Localizer and Loc resolve the same IStringLocalizer&lt;App&gt; type. The dialog body and
        /// the render tree both use them.
        /// </summary>
        [Inject] protected IStringLocalizer<App> Localizer { get; set; } = null!;
        [Inject] private IConfiguration Configuration { get; set; } = null!;
        [Inject] private IStringLocalizer<App> Loc { get; set; } = null!;

        /// <summary>
        /// Only OnParametersSet sets these, and only when a subscription exists. If a later Item
        /// has no subscription, they keep their last values, but they are rendered only when a
        /// subscription exists.
        /// </summary>
        public int UsedImagesPercentage { get; set; }
        public int UsedVideosPercentage { get; set; }

        protected override void OnParametersSet()
        {
            if (Item.Subscription != null)
            {
                // These are recomputed on every parameter set, so the progress bars follow counts
                // from a new or updated Item.
                UsedImagesPercentage = PercentageHelper.CalculateUsagePercentage(Item.Subscription.TotalImagesUsed, Item.Subscription.TotalImagesAvailable);
                UsedVideosPercentage = PercentageHelper.CalculateUsagePercentage(Item.Subscription.TotalVideoUsed, Item.Subscription.TotalVideosAvailable);
            }
            base.OnParametersSet();
        }

        /// <summary>
        /// Passed to ProgressBar as its CustomStyle delegate. The threshold is inclusive: 89 gives
        /// "default", and 90 or 100 give the error colour variable.
        /// </summary>
        protected string SelectStyle(int percentage)
        {
            if (percentage >= 90)
                return "var(--err-40)";

            return "default";
        }

        /// <summary>
        /// Builds the dialog body as one HTML string from localized labels plus the pending plan
        /// name and effective date. With no subscription, both values interpolate as empty text.
        /// The method returns a Task so that EventCallback.Factory.Create can bind it to the
        /// button's onclick. It finishes as soon as the dialog is shown.
        /// </summary>
        public async Task HandleDowngradePlanAsync()
        {
            var contentText = $@"
            <div class='w-100'>
                <div style='display: block;' class='mb-3'>
                    {Localizer["PlanChangePendingBody"]}
                </div>
                <div style='display: block;' class='mb-3'>
                    <p style='display: inline; color: var(--white-96); font-weight: 500;'>{Loc["PlanPending"]}:</p> {Item.Subscription?.DowngradePlanName}
                </div>
                <div style='display: block;'>
                   <p style='display: inline; color: var(--white-96); font-weight: 500;'>{Loc["EffectiveDate"]}:</p> {DateConverter.ConvertDate(Item.Subscription?.DowngradeEffectiveDate, "ELLEDEX/DD/YYYY HH:mmA UTC", Configuration, true)}
                </div>
            </div>";

            // The dialog title reuses the same localized text as the button that opens it, with a
            // single OK button and the web layout.
            DialogService.ShowDialog(contentText, Localizer["PlanChangePending"], Services.DialogService.MessageButton.OK, null, Services.DialogService.LayoutType.Web);
            await Task.CompletedTask;
        }

        public void UndoClicked()
        {
            // The card only raises the callback with the device. Undoing the cancellation is left
            // to the parent that supplied OnUndoClicked.
            OnUndoClicked.InvokeAsync((DeviceModel)Item);
        }

        private string BuildChangePlanUrl()
        {
            // PlanType "F" selects the feeder path. Every other value, including a missing
            // subscription, selects camera. Example: PlanType "F" and SubscriptionId 42 give
            // "/change-plan/feeder/42?app=web".
            var planPath = (((DeviceModel)Item)?.Subscription?.PlanType == "F") ? "feeder" : "camera";
            return $"/change-plan/{planPath}/{((DeviceModel)Item)?.Subscription?.SubscriptionId}?app=web";
        }

        private string BuildCancelPlanUrl()
        {
            // Same pattern as the change-plan URL, without a plan-type segment. The render tree
            // adds this link only when a subscription exists, so the id segment is filled in.
            return $"/cancel-plan/{((DeviceModel)Item)?.Subscription?.SubscriptionId}?app=web";
        }

        private string BuildBuyImagesUrl()
        {
            // Rendered only inside the buy-images branch, which requires a subscription.
            return $"/purchase-images/{((DeviceModel)Item)?.Subscription?.SubscriptionId}?app=web";
        }

        private string BuildBuyVideosUrl()
        {
            // Rendered only inside the buy-videos branch, which requires a subscription through
            // noCancellationPending.
            return $"/purchase-videos/{((DeviceModel)Item)?.Subscription?.SubscriptionId}?app=web";
        }

        /// <summary>
        /// Each sequence number is a constant tied to one call site, so Blazor's diff can match
        /// frames across renders. Gaps are allowed. A new call needs its own unused number, even
        /// inside a branch.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var subscription = Item.Subscription;
            // Only a subscription without a cancellation date counts: a device with no subscription
            // gets no buy or manage-plan links, which all need a subscription id.
            var noCancellationPending = subscription != null && subscription.EndOnDate == null;
            // Appended to the header automation ids, for example DeviceId 7 gives "-7".
            var deviceSuffix = "-" + Item.DeviceId.ToString();

            // Three wrappers open here: row, column and card. They stay open until the four closes
            // at the end of the method.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row justify-content-center");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col p-0 m-0 device-info-card");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card my-1 pb-3 w-100");
            builder.AddAttribute(8, "style", "width: 18rem;");

            // Header with title and plan actions
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "card-header border-0 mx-3");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "row align-items-start");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "col title d-flex align-items-center justify-content-between py-2 ms-3 mb-2");
            builder.AddContent(19, Loc["PlanInformation"].Value);
            builder.CloseElement();
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "col-md-6 col-lg-3 col-xl-3 col-xxl-2 text-end");

            // The comparison "== false" is false for a null subscription, because null is not
            // false. That makes the later PlanType access safe. Images can be bought only on a
            // limited plan that is not type "F", when no cancellation is pending.
            if (subscription?.IsUnlimited == false && subscription.PlanType != "F" && noCancellationPending)
            {
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "row px-2 py-1");
                builder.OpenElement(27, "a");
                builder.AddAttribute(28, "class", "btn btn-primary rounded-pill");
                builder.AddAttribute(29, "href", BuildBuyImagesUrl());
                builder.AddAttribute(30, "data-testid", AutomationExtensions.GetAutomationId(this, BUY_IMAGES_BUTTON_AUTOMATION_ID, deviceSuffix));
                builder.AddContent(32, Loc["BuyImages"].Value);
                builder.CloseElement();
                builder.CloseElement();
            }

            // Video purchase depends on the device's CanUploadVideo rather than on the plan. It is
            // hidden without a subscription or while a cancellation is pending.
            if (Item.CanUploadVideo && noCancellationPending)
            {
                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "class", "row px-2 py-1");
                builder.OpenElement(36, "a");
                builder.AddAttribute(37, "class", "btn btn-primary rounded-pill");
                builder.AddAttribute(38, "href", BuildBuyVideosUrl());
                builder.AddAttribute(39, "data-testid", AutomationExtensions.GetAutomationId(this, BUY_VIDEOS_BUTTON_AUTOMATION_ID, deviceSuffix));
                builder.AddContent(41, Loc["BuyVideos"].Value);
                builder.CloseElement();
                builder.CloseElement();
            }

            // The dropdown relies on Bootstrap's data-bs-toggle. The menu's aria-labelledby points
            // at the button id "dmbManagePlan".
            if (noCancellationPending)
            {
                builder.OpenElement(42, "div");
                builder.AddAttribute(43, "class", "row");
                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "dropdown px-2 py-1");
                builder.OpenElement(48, "button");
                builder.AddAttribute(49, "class", "btn btn-primary rounded-pill dropdown-toggle w-100 d-flex justify-content-center align-items-center");
                builder.AddAttribute(50, "type", "button");
                builder.AddAttribute(51, "id", "dmbManagePlan");
                builder.AddAttribute(52, "data-testid", AutomationExtensions.GetAutomationId(this, DROP_DOWN_MANAGE_PLAN_BUTTON, deviceSuffix));
                builder.AddAttribute(53, "data-bs-toggle", "dropdown");
                builder.AddAttribute(54, "aria-expanded", "false");
                builder.AddContent(56, Loc["ManagePlan"].Value);
                builder.CloseElement();
                builder.OpenElement(58, "ul");
                builder.AddAttribute(59, "class", "dropdown-menu rounded mt-1 p-0");
                builder.AddAttribute(60, "aria-labelledby", "dmbManagePlan");
                builder.OpenElement(62, "li");
                builder.OpenElement(64, "a");
                builder.AddAttribute(65, "class", "d-flex align-items-center dropdown-item rounded-top py-2");
                builder.AddAttribute(66, "href", BuildChangePlanUrl());
                builder.AddAttribute(67, "data-testid", AutomationExtensions.GetAutomationId(this, CHANGE_PLAN_BUTTON_ACTION_OPTION, deviceSuffix));
                builder.AddMarkupContent(69, "<i class=\"material-icons me-2\">change_circle</i> ");
                builder.AddContent(70, Loc["ChangePlan"].Value);
                builder.CloseElement();
                builder.CloseElement();
                // A raw hr is placed between the two list items to separate the change and cancel
                // options.
                builder.AddMarkupContent(71, "<hr class=\"m-0\">");
                builder.OpenElement(72, "li");
                builder.OpenElement(74, "a");
                builder.AddAttribute(75, "class", "d-flex align-items-center dropdown-item rounded-bottom py-2");
                builder.AddAttribute(76, "href", BuildCancelPlanUrl());
                builder.AddAttribute(77, "data-testid", AutomationExtensions.GetAutomationId(this, CANCEL_PLAN_BUTTON_ACTION_OPTION, deviceSuffix));
                builder.AddMarkupContent(79, "<i class=\"material-icons me-2\">cancel</i> ");
                builder.AddContent(80, Loc["CancelPlan"].Value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // These close, in order, the action column, the header row and the card header.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Body with plan details and usage
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "card-body p-0 mx-3");
            builder.OpenElement(85, "div");
            builder.AddAttribute(86, "class", "row");

            builder.OpenElement(88, "div");
            builder.AddAttribute(89, "class", "col-6");
            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "mb-1");
            builder.AddContent(94, Loc["CurrentPlan"].Value);
            builder.AddMarkupContent(95, ": ");
            builder.OpenElement(96, "span");
            builder.AddAttribute(97, "class", "card-label");
            // With no subscription, the span renders empty.
            builder.AddContent(99, subscription?.PlanName);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(101, "div");
            builder.AddAttribute(102, "class", "mb-1");
            builder.AddContent(104, Loc["CycleDates"].Value);
            builder.AddMarkupContent(105, ": ");
            builder.OpenElement(106, "span");
            builder.AddAttribute(107, "class", "card-label");
            // Both ends are produced only when a subscription exists. Without one, the span shows
            // just " - ".
            builder.AddContent(109, subscription == null ? null : DateExtensions.GetCycleDates(subscription.CycleStartDate));
            builder.AddContent(110, " - ");
            builder.AddContent(111, subscription == null ? null : DateExtensions.GetCycleDates(subscription.CycleEndDate));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "class", "col-6");
            // The usage column has content only for PlanType "L". For any other type, or with no
            // subscription, the col-6 stays empty.
            if (subscription != null && subscription.PlanType == "L")
            {
                builder.OpenElement(116, "div");
                builder.AddAttribute(117, "class", "mb-1 me-2 pe-4");
                builder.AddContent(119, Loc["PlanUsage"].Value);
                builder.AddMarkupContent(120, ": ");
                // An unlimited plan shows the used image count against localized "unlimited" text
                // and renders no progress bar.
                if (subscription.IsUnlimited)
                {
                    builder.OpenElement(121, "span");
                    builder.AddAttribute(122, "class", "card-label");
                    builder.AddContent(124, subscription.TotalImagesUsed);
                    builder.AddContent(125, " ");
                    builder.AddContent(126, Loc["CommonOf"].Value);
                    builder.AddContent(127, " ");
                    builder.AddContent(128, Loc["PlanUsageTotalImagesUnlimited"].Value);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(129, "span");
                    builder.AddAttribute(130, "class", "card-label");
                    builder.AddContent(132, subscription.TotalImagesUsed);
                    builder.AddContent(133, " ");
                    builder.AddContent(134, Loc["CommonOf"].Value);
                    builder.AddContent(135, " ");
                    builder.AddContent(136, subscription.TotalImagesAvailable);
                    builder.AddContent(137, " ");
                    builder.AddContent(138, Loc["Images"].Value);
                    builder.CloseElement();
                    // The bar gets the percentage computed in OnParametersSet, and SelectStyle
                    // decides its colour. For example, 95 percent uses the error colour.
                    builder.OpenComponent<ProgressBar>(140);
                    builder.AddComponentParameter(141, "Percentage", UsedImagesPercentage);
                    builder.AddComponentParameter(142, "CustomStyle", new Func<int, string>(SelectStyle));
                    builder.CloseComponent();
                }
                builder.CloseElement();

                // Video usage appears under an "L" plan whenever the device can upload video,
                // whether or not the plan is unlimited. Unlike the image line, it has no unit
                // label after the total.
                if (Item.CanUploadVideo)
                {
                    builder.OpenElement(143, "div");
                    builder.AddAttribute(144, "class", "mb-1 me-2 pe-4");
                    builder.AddContent(146, Loc["VideoPlanUsage"].Value);
                    builder.AddMarkupContent(147, ": ");
                    builder.OpenElement(148, "span");
                    builder.AddAttribute(149, "class", "card-label");
                    builder.AddContent(151, subscription.TotalVideoUsed);
                    builder.AddContent(152, " ");
                    builder.AddContent(153, Loc["CommonOf"].Value);
                    builder.AddContent(154, " ");
                    builder.AddContent(155, subscription.TotalVideosAvailable);
                    builder.CloseElement();
                    builder.OpenComponent<ProgressBar>(157);
                    builder.AddComponentParameter(158, "Percentage", UsedVideosPercentage);
                    builder.AddComponentParameter(159, "CustomStyle", new Func<int, string>(SelectStyle));
                    builder.CloseComponent();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();

            builder.OpenElement(161, "div");
            builder.AddAttribute(162, "class", "col-9");
            // The plan-change button appears whenever a downgrade plan name is set, whether or not
            // a cancellation is pending. Clicking it runs HandleDowngradePlanAsync, which shows
            // the name and effective date.
            if (!string.IsNullOrEmpty(subscription?.DowngradePlanName))
            {
                builder.OpenElement(164, "div");
                builder.AddAttribute(165, "class", "mb-1");
                builder.OpenElement(167, "button");
                builder.AddAttribute(168, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleDowngradePlanAsync));
                builder.AddAttribute(169, "data-testid", AutomationExtensions.GetAutomationId(this, BUTTON_DEVICE_PLAN_DOWNGRADE_AUTOMATION_ID));
                builder.AddAttribute(170, "class", "btn btn-secondary rounded-pill mt-2 mb-3 d-flex align-items-center");
                builder.AddAttribute(171, "style", "white-space: nowrap;");
                builder.AddMarkupContent(173, "<i class=\"material-icons me-1\" style=\"font-size: 16px;\">autorenew</i> ");
                builder.AddContent(174, Loc["PlanChangePending"].Value);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            // This closes the details row. The body div stays open so the cancellation row below
            // is placed inside it.
            builder.CloseElement();

            // Pending cancellation
            builder.OpenElement(176, "div");
            builder.AddAttribute(177, "class", "row");
            builder.OpenElement(179, "div");
            builder.AddAttribute(180, "class", "col");
            // For a device with a subscription, this block is the opposite of
            // noCancellationPending. A set EndOnDate hides the header actions and shows this
            // notice instead.
            if (subscription != null && subscription.EndOnDate.HasValue)
            {
                builder.OpenElement(182, "div");
                builder.AddAttribute(183, "class", "mb-1 py-2 mt-3");
                builder.AddAttribute(184, "style", "color: var(--err-50);");
                builder.AddContent(186, Loc["PendingCancellation"].Value);
                builder.AddMarkupContent(187, ": ");
                builder.OpenElement(188, "span");
                // The end date uses a shorter format than the dialog's effective date, and passes
                // false instead of true as the last flag.
                builder.AddContent(190, DateConverter.ConvertDate(subscription.EndOnDate, "ELLEDEX/DD/YY", Configuration, false));
                builder.CloseElement();
                // Undo is offered only when the subscription allows it. The click goes through
                // UndoClicked to the parent's OnUndoClicked.
                if (subscription.CanUndoCancellation)
                {
                    builder.OpenElement(191, "button");
                    builder.AddAttribute(192, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UndoClicked));
                    builder.AddAttribute(193, "class", "btn btn-undo-primary rounded-pill ms-2 ms-sm-3");
                    builder.AddAttribute(194, "data-testid", AutomationExtensions.GetAutomationId(this, BUTTON_UNDO_CANCELLATION_AUTOMATION_ID));
                    builder.AddContent(196, Loc["Undo"].Value);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            // These close, in order, the card body, the card, the column and the outer row opened
            // at the start.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}

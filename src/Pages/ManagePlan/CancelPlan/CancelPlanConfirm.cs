/*
 * Routable Blazor page for confirming a plan cancellation, rendered only in the browser through
 * WebAssembly with prerendering turned off. On initialization it copies the route's subscription
 * id into the view model that the AuthenticatedComponent base supplies, and all later state is
 * read from that view model. Each render places the localized "ConfirmCancellation" title into the
 * page-title section. The body is built only after the view model is no longer busy and holds a
 * CancellationConfirmationDetailsModel. It shows either a hunt-planning summary or a device
 * summary, then the details text and action buttons whose clicks call view-model methods. Most
 * elements carry a data-testid built from the public automation-id constants.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManagePlan.CancelPlan
{
    [Route("/cancel-plan/confirm-cancellation/{SubscriptionId:long}")]
    [CancelPlanConfirm.WebAssemblyRenderMode]
    public class CancelPlanConfirm : AuthenticatedComponent<CancelPlanConfirmViewModel>
    {
        /// <summary>
        /// Public so that tests can locate elements by these ids; each one is passed through
        /// AddTestId rather than written to the markup directly.
        /// </summary>
        public const string CANCEL_CONFIRM_PAGE_AUTOMATION_ID = "cancel-confirm-page";
        public const string CANCEL_PLAN_AND_REMOVE_DEVICE_AUTOMATION_ID = "cancel-plan-and-remove-device";
        public const string CANCEL_PLAN_AUTOMATION_ID = "cancel-plan";
        public const string KEEP_PLAN_AUTOMATION_ID = "keep-plan";
        public const string CANCEL_CONFIRM_TITLE_AUTOMATION_ID = "cancel-confirm-title";
        public const string CANCEL_CONFIRM_MODEM_IMAGE_AUTOMATION_ID = "modem-image";
        public const string CANCEL_CONFIRM_DEVICE_NAME_AUTOMATION_ID = "device-name";
        public const string CANCEL_CONFIRM_DEVICE_SERIAL_AUTOMATION_ID = "device-serial";
        public const string CANCEL_CONFIRM_END_DATE_AUTOMATION_ID = "subscription-end-date";
        public const string CANCEL_CONFIRM_DETAILS_AUTOMATION_ID = "cancellation-details";

        [Parameter]
        public long SubscriptionId { get; set; }

        [Inject]
        private IStringLocalizer<ELLEDEX.Blazor.Consumer.Site.Client.Resources.App> Loc { get; set; } = default!;

        protected override void OnInitialized()
        {
            // The route value is copied before base.OnInitialized runs, so any initialization the
            // base class starts already sees the subscription id.
            ViewModel.SubscriptionId = SubscriptionId;
            base.OnInitialized();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SectionContent>(0);
            builder.AddComponentParameter(1, "SectionName", "page-title");
            // The title fragment is a separate render fragment, so its sequence number 3 is
            // counted apart from this method's own sequence numbers. The title is rendered even
            // while the view model is busy, which means it appears before the details have loaded.
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(title => title.AddContent(3, Loc["ConfirmCancellation"].Value)));
            builder.CloseComponent();

            // While the view model is busy or the details model is still null, only the title
            // section renders. This guard is what makes the null-forgiving access to
            // CancellationConfirmationDetailsModel inside BuildPage valid.
            if (ViewModel.IsBusy == false && ViewModel.CancellationConfirmationDetailsModel != null)
            {
                builder.OpenComponent<PageError>(4);
                builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildPage);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Emits the page body as the child content of PageError. Its sequence numbers start again
        /// at 0 because it is its own render fragment. The two branches below use separate ranges
        /// (20s and 40s), so the diff treats the hunt-planning summary and the device summary as
        /// different content.
        /// </summary>
        private void BuildPage(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container p-0 m-0 mx-auto");
            AddTestId(builder, 2, CANCEL_CONFIRM_PAGE_AUTOMATION_ID);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row justify-content-center");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "col-md-6 p-0 m-0");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row justify-content-center px-2 py-3");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "page-title");
            AddTestId(builder, 11, CANCEL_CONFIRM_TITLE_AUTOMATION_ID);
            builder.AddContent(12, "Almost finished!");
            builder.CloseElement();
            builder.CloseElement();

            // Comparing with true sends every other value to the device branch, including null if
            // the property is nullable.
            if (ViewModel.IsHuntPlanningSubscription == true)
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "row justify-content-center");
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "col px-4");
                builder.OpenElement(24, "div");
                // The device-name automation id also serves as the element's CSS class.
                builder.AddAttribute(25, "class", CANCEL_CONFIRM_DEVICE_NAME_AUTOMATION_ID);
                AddTestId(builder, 26, CANCEL_CONFIRM_DEVICE_NAME_AUTOMATION_ID);
                builder.AddContent(27, Loc["HuntPlanning"].Value);
                builder.CloseElement();
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "page-subtitle");
                AddTestId(builder, 30, CANCEL_CONFIRM_END_DATE_AUTOMATION_ID);
                builder.AddContent(31, Loc["Subscription End Date: "].Value);
                builder.AddContent(32, ViewModel.EndDateMock);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "row justify-content-center px-4");
                builder.OpenElement(42, "div");
                builder.AddAttribute(43, "class", "col-2 p-0 m-0 mb-2");
                builder.OpenElement(44, "div");
                builder.AddAttribute(45, "class", "px-1 pt-1");
                builder.OpenElement(46, "img");
                // The image source, the device name and the ID come straight from the view model.
                // This branch does not read the details model.
                builder.AddAttribute(47, "src", ViewModel.ModemImage);
                builder.AddAttribute(48, "alt", "Modem Image");
                builder.AddAttribute(49, "class", "img-fluid");
                AddTestId(builder, 50, CANCEL_CONFIRM_MODEM_IMAGE_AUTOMATION_ID);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(51, "div");
                builder.AddAttribute(52, "class", "col-10 p-0 m-0 mb-2 ps-1");
                builder.OpenElement(53, "div");
                builder.AddAttribute(54, "class", CANCEL_CONFIRM_DEVICE_NAME_AUTOMATION_ID);
                AddTestId(builder, 55, CANCEL_CONFIRM_DEVICE_NAME_AUTOMATION_ID);
                builder.AddContent(56, ViewModel.DeviceName);
                builder.CloseElement();
                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "class", "page-subtitle");
                AddTestId(builder, 59, CANCEL_CONFIRM_DEVICE_SERIAL_AUTOMATION_ID);
                builder.AddContent(60, "ID #: ");
                builder.AddContent(61, ViewModel.DeviceMEID);
                builder.CloseElement();
                builder.OpenElement(62, "div");
                builder.AddAttribute(63, "class", "page-subtitle");
                AddTestId(builder, 64, CANCEL_CONFIRM_END_DATE_AUTOMATION_ID);
                builder.AddContent(65, Loc["Subscription End Date: "].Value);
                builder.AddContent(66, ViewModel.EndDate);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Inserted as raw markup rather than built with OpenElement, so it forms a single
            // frame.
            builder.AddMarkupContent(70, "<hr class=\"mx-2\" />");

            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "row justify-content-center");
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "col px-4");
            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", "page-subtitle pb-3");
            AddTestId(builder, 77, CANCEL_CONFIRM_DETAILS_AUTOMATION_ID);
            // Safe to dereference only because BuildRenderTree checked this model for null before
            // passing BuildPage to PageError.
            builder.AddContent(78, ViewModel.CancellationConfirmationDetailsModel!.BodyText);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "row justify-content-center");

            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "col-md-12 m-0 py-2");
            builder.OpenElement(84, "button");
            builder.AddAttribute(85, "class", "btn btn-secondary rounded-pill w-100");
            // Because the callback is created with this as its receiver, the component re-renders
            // after the async view-model method completes.
            builder.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CancelSubscriptionAndRemoveDeviceAsync));
            AddTestId(builder, 87, CANCEL_PLAN_AND_REMOVE_DEVICE_AUTOMATION_ID);
            // In Blazor a false boolean attribute is omitted and true renders a bare hidden
            // attribute. The button therefore stays in the DOM and is only hidden when
            // CanRemoveDevice is false.
            builder.AddAttribute(88, "hidden", !ViewModel.CancellationConfirmationDetailsModel!.CanRemoveDevice);
            builder.AddContent(89, Loc["Cancel Plan and Remove Device"].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "class", "col-md-12 m-0 py-2");
            builder.OpenElement(92, "button");
            builder.AddAttribute(93, "class", "btn btn-secondary rounded-pill w-100");
            builder.AddAttribute(94, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CancelSubscriptionAsync));
            AddTestId(builder, 95, CANCEL_PLAN_AUTOMATION_ID);
            builder.AddContent(96, Loc["CancelPlan"].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "col-md-12 m-0 py-2");
            builder.OpenElement(102, "button");
            builder.AddAttribute(103, "class", "btn btn-primary rounded-pill w-100");
            builder.AddAttribute(104, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.KeepSubscriptionPlan));
            AddTestId(builder, 105, KEEP_PLAN_AUTOMATION_ID);
            builder.AddContent(106, Loc["KeepPlan"].Value);
            builder.CloseElement();
            builder.CloseElement();

            if (ViewModel.RetryCancellation == true)
            {
                builder.OpenElement(110, "div");
                builder.AddAttribute(111, "class", "col-md-12 m-0 py-2");
                builder.OpenElement(112, "button");
                builder.AddAttribute(113, "class", "btn btn-primary rounded-pill w-100");
                builder.AddAttribute(114, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.KeepSubscriptionPlan));
                AddTestId(builder, 115, KEEP_PLAN_AUTOMATION_ID);
                builder.AddContent(116, Loc["KeepPlan"].Value);
                builder.CloseElement();
                builder.CloseElement();
            }

            // Closes, from the inside out, the button row opened at sequence 80 and the column,
            // row and container divs opened at 5, 3 and 0.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Every test id goes through GetAutomationId, so the constants above are never written to
        /// data-testid directly.
        /// </summary>
        private void AddTestId(RenderTreeBuilder builder, int sequence, string automationId)
        {
            builder.AddAttribute(sequence, "data-testid", this.GetAutomationId(automationId));
        }

        /// <summary>
        /// Applied to the page as [CancelPlanConfirm.WebAssemblyRenderMode]. Passing false to
        /// InteractiveWebAssemblyRenderMode disables prerendering, so nothing is rendered on the
        /// server and the first render happens in the browser.
        /// </summary>
        private sealed class WebAssemblyRenderModeAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(false);
        }
    }
}

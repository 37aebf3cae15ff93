/*
 * Renders the confirmation page for a subscription plan change by building the Blazor render tree
 * in code. The route's SubscriptionId is copied into the view model during OnInitialized.
 * BuildRenderTree always emits the page and section titles, and stops there while the view model
 * is busy. Otherwise it draws a card with device, plan change and confirmation sections, then a
 * bottom bar whose confirm and cancel buttons call view model handlers. Small helpers open
 * elements with a class and the scope attribute, and each uses a fixed block of sequence numbers,
 * so the numbers passed by callers skip past those blocks.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanSelection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManagePlan.ChangePlan
{

    /// <summary>
    /// The :long constraint means a segment that does not parse as a long does not match this
    /// route.
    /// </summary>
    [Route("/change-plan-confirmation/{SubscriptionId:long}")]
    [ChangePlanConfirmation.WebAssemblyWithoutPrerendering]
    public class ChangePlanConfirmation : AuthenticatedComponent<ChangePlanConfirmationViewModel>
    {
        /// <summary>
        /// Filled from the route segment of the same name.
        /// </summary>
        [Parameter]
        public long SubscriptionId { get; set; }

        [Inject]
        private IStringLocalizer<Site.Client.Resources.App> Loc { get; set; }


        /// <summary>
        /// Each of these ids is passed through GetAutomationId to build a data-testid attribute.
        /// They are public, so code outside the component can use the same values.
        /// </summary>
        public const string DEVICE_LABEL_AUTOMATION_ID = "device-label";
        public const string MODEM_IMAGE_AUTOMATION_ID = "modem-image";
        public const string DEVICE_NAME_AUTOMATION_ID = "device-name";
        public const string MODEM_TYPE_AUTOMATION_ID = "modem-type";
        public const string DEVICE_MEID_AUTOMATION_ID = "device-meid";

        public const string PLAN_CHANGE_LABEL_AUTOMATION_ID = "plan-change-details-label";
        public const string PLAN_NAME_AUTOMATION_ID = "plan-name";
        public const string PLAN_DESCRIPTION_TYPE_AUTOMATION_ID = "plan-description";
        public const string SUBSCRIPTION_TYPE_AUTOMATION_ID = "subscription-type";
        public const string SUBSCRIPTION_RENEWAL_AUTOMATION_ID = "subscription-renewal";

        public const string CONFIRMATION_LABEL_AUTOMATION_ID = "confirmation-label";
        public const string CONFIRMATION_TEXT_AUTOMATION_ID = "confirmation-text";

        public const string BUTTON_CHANGE_PLAN_CONFIRMATION_AUTOMATION_ID = "btn-change-plan-confirmation-success";
        public const string BUTTON_CANCEL_CHANGE_PLAN_AUTOMATION_ID = "btn-change-plan-confirmation-cancel";

        /// <summary>
        /// Added as a valueless attribute on each element so Blazor's scoped CSS selectors match.
        /// The same text is joined into the raw hr markup below.
        /// </summary>
        private const string CssScope = "b-8n6t6v7pmz";

        protected override void OnInitialized()
        {
            // Assigned before base.OnInitialized runs, so anything the base initialization does
            // can already read the id.
            ViewModel.SubscriptionId = SubscriptionId;
            base.OnInitialized();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            // The localizer indexer returns a LocalizedString, and the cast takes its value.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, (string)Loc["ConfirmPlanChange"])));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n");
            // Fills any SectionOutlet named page-title with the same localized text as the browser
            // title.
            builder.OpenComponent<SectionContent>(4);
            builder.AddComponentParameter(5, "SectionName", "page-title");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(section => section.AddContent(7, (string)Loc["ConfirmPlanChange"])));
            builder.CloseComponent();

            // While busy, only the two titles are part of this render, and the card and buttons
            // are left out.
            if (ViewModel.IsBusy)
            {
                return;
            }

            // Sequence numbers are fixed per call site and rise through the method. OpenScoped
            // takes three (8, 9, 10), so the next call starts at 11.
            OpenScoped(builder, 8, "div", "container p-0 m-0 mb-5 pb-4 mx-auto");
            OpenScoped(builder, 11, "div", "row justify-content-center");
            OpenScoped(builder, 14, "div", "card col-md-6 p-0 m-0");

            // Device
            OpenScoped(builder, 17, "div", "p-2");
            OpenScoped(builder, 20, "div", "row p-2");
            // AddText takes sequence numbers 23 to 27, so the next number is 28. The CloseElement
            // that follows closes the row p-2 div.
            AddText(builder, 23, "p", "card-text section-title m-0", DEVICE_LABEL_AUTOMATION_ID, Loc["Device"]);
            builder.CloseElement();
            builder.AddMarkupContent(28, "\n                    ");
            OpenScoped(builder, 29, "div", "row justify-content-center px-4");
            OpenScoped(builder, 32, "div", "col-2 p-0 m-0 mb-2");
            OpenTagged(builder, 35, "div", "px-1 pt-1", MODEM_IMAGE_AUTOMATION_ID);
            builder.OpenElement(39, "img");
            builder.AddAttribute(40, "src", ViewModel.ModemImage);
            builder.AddAttribute(41, "alt", "Modem Image");
            builder.AddAttribute(42, "class", "img-fluid");
            // Passing only a name adds the scope attribute with no value.
            builder.AddAttribute(43, CssScope);
            builder.CloseElement();
            // Closes the image wrapper and then the col-2 column. The row opened above stays open
            // for the col-10 column.
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(44, "\n                        ");
            OpenScoped(builder, 45, "div", "col-10 p-0 m-0 mb-2 ps-2");
            // The device-name id serves both as the CSS class and as the test id.
            AddText(builder, 48, "div", DEVICE_NAME_AUTOMATION_ID, DEVICE_NAME_AUTOMATION_ID, ViewModel.DeviceModel);
            builder.AddMarkupContent(53, "\n                            ");
            AddText(builder, 54, "div", "page-subtitle", MODEM_TYPE_AUTOMATION_ID, ViewModel.ModemType);
            builder.AddMarkupContent(59, "\n                            ");
            OpenTagged(builder, 60, "div", "page-subtitle", DEVICE_MEID_AUTOMATION_ID);
            // Label, literal and MEID are added as separate frames. With a label of ID and an MEID
            // of 123, the text reads "ID #: 123".
            builder.AddContent(64, (string)Loc["IDLabel"]);
            builder.AddContent(65, " #: ");
            builder.AddContent(66, ViewModel.DeviceMEID);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // The last of these closes the device section's p-2 div.
            builder.CloseElement();
            // The hr is raw markup, so the scope attribute is joined into the string instead of
            // being added with AddAttribute.
            builder.AddMarkupContent(67, "\n\n                <hr class=\"my-0\" " + CssScope + ">\n                ");

            // Plan change details
            OpenScoped(builder, 68, "div", "p-2");
            OpenScoped(builder, 71, "div", "row p-2");
            AddText(builder, 74, "p", "card-text section-title m-0", PLAN_CHANGE_LABEL_AUTOMATION_ID, Loc["PlanChangeDetails"]);
            builder.CloseElement();
            builder.AddMarkupContent(79, "\n\n                    ");
            OpenScoped(builder, 80, "div", "row p-2");
            OpenTagged(builder, 83, "p", "card-text text-big m-0", PLAN_NAME_AUTOMATION_ID);
            // If SelectedPlan is null, this renders nothing, and only the space and the localized
            // Plan word appear.
            builder.AddContent(87, ViewModel.SelectedPlan?.DisplayName);
            builder.AddContent(88, " ");
            builder.AddContent(89, (string)Loc["Plan"]);
            builder.CloseElement();
            builder.AddMarkupContent(90, "\n                        ");
            AddText(builder, 91, "p", "card-text text-medium m-0", PLAN_DESCRIPTION_TYPE_AUTOMATION_ID, ViewModel.SelectedPlan?.DisplayDescription);
            // Closes the row that holds the plan name and description.
            builder.CloseElement();
            builder.AddMarkupContent(96, "\n\n\n                    ");
            OpenScoped(builder, 97, "div", "row p-2");
            AddText(builder, 100, "p", "card-text text-big m-0", SUBSCRIPTION_TYPE_AUTOMATION_ID, ViewModel.SubscriptionTypeLabel);
            builder.AddMarkupContent(105, "\n                        ");
            AddText(builder, 106, "p", "card-text text-medium m-0", SUBSCRIPTION_RENEWAL_AUTOMATION_ID, ViewModel.SubscriptionRenewalLabel);
            builder.CloseElement();
            // Closes the subscription row and then the plan change section.
            builder.CloseElement();
            builder.AddMarkupContent(111, "\n\n                <hr class=\"my-0\" " + CssScope + ">\n\n                ");

            // Confirmation
            OpenScoped(builder, 112, "div", "p-2");
            OpenScoped(builder, 115, "div", "row p-2");
            AddText(builder, 118, "p", "card-text section-title m-0", CONFIRMATION_LABEL_AUTOMATION_ID, Loc["Confirmation"]);
            builder.CloseElement();
            builder.AddMarkupContent(123, "\n\n                    ");
            OpenScoped(builder, 124, "div", "row p-2");
            AddText(builder, 127, "p", "card-text text-medium m-0", CONFIRMATION_TEXT_AUTOMATION_ID, ViewModel.ConfirmationText);
            builder.CloseElement();
            builder.CloseElement();
            // These close the card and its row but leave the outermost container open. The button
            // bar below is nested inside that container, and the method's final CloseElement
            // closes it.
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(132, "\n        ");

            // Buttons
            OpenScoped(builder, 133, "div", "container m-0 mx-auto fixed-bottom buttons-container");
            OpenScoped(builder, 136, "div", "row justify-content-center");
            OpenScoped(builder, 139, "div", "col-md-6 p-0 m-0  flex-row-reverse justify-content-end");
            OpenScoped(builder, 142, "div", "d-flex flex-row-reverse");
            OpenScoped(builder, 145, "div", "pe-2");
            // The component is passed as the callback receiver, so the component is re-rendered
            // after the handler finishes, including after the awaited async confirm handler.
            AddButton(builder, 148,
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.HandleChangePlanConfirmAsync),
                BUTTON_CHANGE_PLAN_CONFIRMATION_AUTOMATION_ID, "btn btn-primary rounded-pill mt-3 mb-3 ", Loc["YesConfirm"]);
            builder.CloseElement();
            builder.AddMarkupContent(154, "\n                        ");
            OpenScoped(builder, 155, "div", "pe-2");
            AddButton(builder, 158,
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.HandleChangePlanCancel),
                BUTTON_CANCEL_CHANGE_PLAN_AUTOMATION_ID, "btn btn-secondary rounded-pill mt-3 mb-3 ", Loc["Cancel"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Uses sequence, sequence+1 and sequence+2, and leaves the element open, so the caller
        /// must close it.
        /// </summary>
        private static void OpenScoped(RenderTreeBuilder builder, int sequence, string element, string cssClass)
        {
            builder.OpenElement(sequence, element);
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, CssScope);
        }

        /// <summary>
        /// Uses sequence through sequence+3 and leaves the element open. The data-testid value is
        /// whatever GetAutomationId returns for the given id.
        /// </summary>
        private void OpenTagged(RenderTreeBuilder builder, int sequence, string element, string cssClass, string automationId)
        {
            builder.OpenElement(sequence, element);
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, "data-testid", this.GetAutomationId(automationId));
            builder.AddAttribute(sequence + 3, CssScope);
        }

        /// <summary>
        /// Uses sequence through sequence+4 and closes its own element. For example, a call at 23
        /// ends at 27.
        /// </summary>
        private void AddText(RenderTreeBuilder builder, int sequence, string element, string cssClass, string automationId, string text)
        {
            OpenTagged(builder, sequence, element, cssClass, automationId);
            builder.AddContent(sequence + 4, text);
            builder.CloseElement();
        }

        /// <summary>
        /// Uses sequence through sequence+5 and closes the button itself. The onclick attribute
        /// receives the EventCallback directly, not a string.
        /// </summary>
        private void AddButton(RenderTreeBuilder builder, int sequence, EventCallback<MouseEventArgs> onClick, string automationId, string cssClass, string text)
        {
            builder.OpenElement(sequence, "button");
            builder.AddAttribute(sequence + 1, "onclick", onClick);
            builder.AddAttribute(sequence + 2, "data-testid", this.GetAutomationId(automationId));
            builder.AddAttribute(sequence + 3, "class", cssClass);
            builder.AddAttribute(sequence + 4, CssScope);
            builder.AddContent(sequence + 5, text);
            builder.CloseElement();
        }

        /// <summary>
        /// Render-mode attribute applied to this component, so it runs interactively on WebAssembly
        /// with prerendering turned off. A new mode object is created on each read of Mode.
        /// </summary>
        private sealed class WebAssemblyWithoutPrerenderingAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
        }
    }
}

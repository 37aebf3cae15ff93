/*
 * Renders the receipt page for the plan id taken from the route, and runs only as interactive
 * WebAssembly with prerendering off. The route value is copied into the view model at
 * initialization. The page title is emitted on every render, but the receipt body waits until the
 * view model is not busy and has a selected plan with a non-zero Id. The body is built by hand as
 * a render tree: device details for device activations only, then plan lines, then a payment
 * breakdown from the preview cost, then a fixed Next button that calls the view model's Return.
 * Each helper wraps its output in a region, so its inner sequence numbers restart at zero without
 * clashing with the caller's.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanSelection;
namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.PlanSelection;

/// <summary>
/// The int constraint means a non-numeric segment such as /receipt/abc does not match this route.
/// </summary>
[Route("/receipt/{PlanId:int}")]
[Receipt.WebAssemblyNoPrerenderAttribute]
public class Receipt : AuthenticatedComponent<ReceiptViewModel>
{
    /// <summary>
    /// Each of these public constants is passed through GetAutomationId to build a data-testid
    /// value, so tests can locate the matching element.
    /// </summary>
    public const string MODEM_IMAGE_AUTOMATION_ID = "modem-image";
    public const string DEVICE_NAME_AUTOMATION_ID = "device-name";
    public const string DEVICE_SN_AUTOMATION_ID = "device-sn";
    public const string DEVICE_MEID_AUTOMATION_ID = "device-meid";
    public const string PLAN_DETAILS_AUTOMATION_ID = "plan-details";
    public const string PLAN_NAME_AUTOMATION_ID = "plan-name";
    public const string PLAN_DESCRIPTION_AUTOMATION_ID = "plan-description";
    public const string PLAN_DESCRIPTION_ADDITIONAL_AUTOMATION_ID = "plan-description-additional";
    public const string SUBSCRIPTION_TYPE_AUTOMATION_ID = "subscription-type";
    public const string SUBSCRIPTION_RENEWAL_AUTOMATION_ID = "subscription-renewal";
    public const string PAYMENT_INFORMATION_AUTOMATION_ID = "payment-information";
    public const string PRICE_AUTOMATION_ID = "plan-price";
    public const string PRORATED_PRICE_AUTOMATION_ID = "prorated-price";
    public const string COUPON_AMOUNT_AUTOMATION_ID = "coupon-amount";
    public const string TAX_AUTOMATION_ID = "tax-amount";
    public const string TOTAL_AUTOMATION_ID = "total-amount";
    public const string BUTTON_RECEIPT_NEXT_AUTOMATION_ID = "btn-receipt-next";
    public const string HUNT_PLANNING_SUBSCRIPTION_AUTOMATION_ID = "hunt-planning-subscription";

    /// <summary>
    /// The total row uses the same classes as the other amounts plus font-weight-bold, and also
    /// gets TotalStyle for a larger font.
    /// </summary>
    private const string AmountClass = "card-text text-big m-0";
    private const string TotalClass = "card-text text-big m-0 font-weight-bold";
    private const string TotalStyle = "font-size: 1.25rem;";

    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = null!;

    [Parameter]
    public int PlanId { get; set; }

    /// <summary>
    /// Copies the route parameter into the view model before the base initialization runs, so the
    /// view model already holds the plan id by then.
    /// </summary>
    protected override void OnInitialized()
    {
        ViewModel.PlanId = PlanId;

        base.OnInitialized();
    }

    /// <summary>
    /// The title is written twice: once to the document title through PageTitle, and once into the
    /// section named page-title.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Loc["Receipt"].Value)));
        builder.CloseComponent();

        // SectionContent fills whichever SectionOutlet uses the same SectionName, so the header
        // shows the localized title even while the body is still hidden.
        builder.OpenComponent<SectionContent>(3);
        builder.AddComponentParameter(4, "SectionName", "page-title");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(title => title.AddContent(6, Loc["Receipt"].Value)));
        builder.CloseComponent();

        // An Id of 0 means no plan has been selected yet, so only the titles render until loading
        // finishes and a later render passes this check.
        if (ViewModel.IsBusy || ViewModel.SelectedSubscriptionPlan.Id == 0)
        {
            return;
        }

        // RenderReceipt is handed over as PageError's child content instead of being rendered
        // directly here.
        builder.OpenComponent<PageError>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)RenderReceipt);
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers below are literals unique within this method; the device block and the
    /// helpers use regions, so their own numbering starting at 0 stays separate from these.
    /// </summary>
    private void RenderReceipt(RenderTreeBuilder builder)
    {
        // PreviewCost may be null; every use goes through ?. so each amount then renders as empty
        // text rather than throwing.
        var cost = ViewModel.PreviewCost;
        var plan = ViewModel.SelectedSubscriptionPlan;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container p-0 m-0 mb-5 pb-4 mx-auto");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row justify-content-center");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "card col-md-6 p-0 m-0");

        // Device details appear only for a device activation; otherwise the label line below is
        // shown instead.
        if (ViewModel.IsDeviceActivation)
        {
            builder.OpenRegion(6);
            RenderDevice(builder);
            builder.CloseRegion();
        }

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "p-2");
        AddSectionTitle(builder, 9, Loc["SelectedPlans"].Value, null);
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "row p-2");
        // Only outside device activation does the plan list get a leading upper-case label line.
        if (!ViewModel.IsDeviceActivation)
        {
            AddPlanLine(builder, 12, "card-text text-small m-0 text-uppercase", HUNT_PLANNING_SUBSCRIPTION_AUTOMATION_ID, Loc["HuntPlanningSubscription"].Value);
        }
        AddPlanLine(builder, 13, "card-text text-big m-0", PLAN_NAME_AUTOMATION_ID, plan.DisplayFullName);
        AddPlanLine(builder, 14, "card-text text-medium m-0", PLAN_DESCRIPTION_AUTOMATION_ID, plan.DisplayDescription);
        AddPlanLine(builder, 15, "card-text text-medium m-0", PLAN_DESCRIPTION_ADDITIONAL_AUTOMATION_ID, plan.AdditionalDescription);
        AddPlanLine(builder, 16, "card-text text-medium m-0", SUBSCRIPTION_RENEWAL_AUTOMATION_ID, ViewModel.SubscriptionRenewalLabel);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(17, "<hr class=\"my-0\">");

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "p-2");
        AddSectionTitle(builder, 20, Loc["PaymentInformation"].Value, PAYMENT_INFORMATION_AUTOMATION_ID);
        // The "c" format uses the current culture's currency symbol and decimals, so 12.5 becomes
        // "$12.50" under en-US.
        AddAmountRow(builder, 21, Loc["PlansTotal"].Value, PRICE_AUTOMATION_ID, cost?.Price.ToString("c"), AmountClass, null);
        // A null cost turns the condition into null, which ?? maps to false, so no prorated row is
        // shown.
        if (cost?.IsProrated ?? false)
        {
            AddAmountRow(builder, 22, Loc["ProratedPrice"].Value, PRORATED_PRICE_AUTOMATION_ID, cost?.PreviewProratedPrice.ToString("c"), AmountClass, null);
        }
        // The comparison is lifted over nullable values, so a null cost or a null AmountOff gives
        // false and the coupon row is skipped.
        if (cost?.AmountOff > 0)
        {
            // The minus sign is added by hand: an AmountOff of 5 shows as "-$5.00" under en-US.
            AddAmountRow(builder, 23, Loc["Coupon"].Value, COUPON_AMOUNT_AUTOMATION_ID, "-" + cost?.AmountOff?.ToString("c"), AmountClass, null);
        }
        AddAmountRow(builder, 24, Loc["Tax"].Value, TAX_AUTOMATION_ID, cost?.Tax.ToString("c"), AmountClass, null);
        AddAmountRow(builder, 25, Loc["TodayTotal"].Value, TOTAL_AUTOMATION_ID, cost?.PreviewTotal.ToString("c"), TotalClass, TotalStyle);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "container m-0 mx-auto fixed-bottom buttons-container");
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "row justify-content-center");
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "col-md-6 m-0");
        builder.OpenElement(32, "button");
        // Blazor writes the disabled attribute only when this is true, so the button is clickable
        // for any non-zero PlanId.
        builder.AddAttribute(33, "disabled", ViewModel.PlanId == 0);
        builder.AddAttribute(34, "class", "btn btn-primary rounded-pill mt-3 mb-3 w-100");
        builder.AddAttribute(35, "data-testid", this.GetAutomationId(BUTTON_RECEIPT_NEXT_AUTOMATION_ID));
        // Binding the callback with this as receiver makes the component re-render after Return
        // finishes.
        builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Return));
        builder.AddContent(37, Loc["Next"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Called inside region 6 of RenderReceipt, so the sequence numbers 0 to 32 here are local to
    /// that region.
    /// </summary>
    private void RenderDevice(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "p-2");
        // The device section title carries no test id because a null automationId is passed.
        AddSectionTitle(builder, 2, Loc["Device"].Value, null);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row justify-content-center px-4");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "col-2 p-0 m-0 mb-2");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "px-1 pt-1");
        builder.OpenElement(9, "img");
        builder.AddAttribute(10, "src", ViewModel.ModemImage);
        builder.AddAttribute(11, "alt", "Modem Image");
        builder.AddAttribute(12, "class", "img-fluid");
        builder.AddAttribute(13, "data-testid", this.GetAutomationId(MODEM_IMAGE_AUTOMATION_ID));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "col-10 p-0 m-0 mb-2 ps-2");
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", DEVICE_NAME_AUTOMATION_ID);
        builder.AddAttribute(18, "data-testid", this.GetAutomationId(DEVICE_NAME_AUTOMATION_ID));
        builder.AddContent(19, ViewModel.DeviceModel);
        builder.CloseElement();
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "page-subtitle");
        builder.AddAttribute(22, "data-testid", this.GetAutomationId(DEVICE_SN_AUTOMATION_ID));
        builder.AddContent(23, Loc["SerialLabel"].Value);
        builder.AddContent(24, ": ");
        builder.AddContent(25, ViewModel.DeviceSerialNumber);
        builder.CloseElement();
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "page-subtitle");
        builder.AddAttribute(28, "data-testid", this.GetAutomationId(DEVICE_MEID_AUTOMATION_ID));
        builder.AddContent(29, Loc["IDLabel"].Value);
        builder.AddContent(30, ": ");
        builder.AddContent(31, ViewModel.DeviceMEID);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(32, "<hr class=\"my-0\">");
    }

    /// <summary>
    /// Wraps the title in a region at the caller's sequence number, so several calls from one
    /// method can reuse the inner numbers 0 to 5.
    /// </summary>
    private void AddSectionTitle(RenderTreeBuilder builder, int sequence, string title, string? automationId)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row p-2");
        builder.OpenElement(2, "p");
        builder.AddAttribute(3, "class", "card-text section-title m-0");
        // The data-testid attribute is written only when an automation id is supplied.
        if (automationId != null)
        {
            builder.AddAttribute(4, "data-testid", this.GetAutomationId(automationId));
        }
        builder.AddContent(5, title);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Each call emits one paragraph with a test id; a null text still produces an empty paragraph,
    /// so the element is always present for tests.
    /// </summary>
    private void AddPlanLine(RenderTreeBuilder builder, int sequence, string cssClass, string automationId, string? text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "p");
        builder.AddAttribute(1, "class", cssClass);
        builder.AddAttribute(2, "data-testid", this.GetAutomationId(automationId));
        builder.AddContent(3, text);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The label and the amount share the same class and style; a null style or amount leaves the
    /// attribute or the text out of the output.
    /// </summary>
    private void AddAmountRow(RenderTreeBuilder builder, int sequence, string label, string automationId, string? amount, string cssClass, string? style)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row p-2");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex justify-content-between w-100");
        builder.OpenElement(4, "p");
        builder.AddAttribute(5, "class", cssClass);
        // Blazor drops an attribute whose value is null, so ordinary rows get no style attribute
        // at all.
        builder.AddAttribute(6, "style", style);
        builder.AddContent(7, label);
        builder.AddContent(8, ":");
        builder.CloseElement();
        builder.OpenElement(9, "p");
        builder.AddAttribute(10, "class", cssClass);
        builder.AddAttribute(11, "style", style);
        builder.AddAttribute(12, "data-testid", this.GetAutomationId(automationId));
        builder.AddContent(13, amount);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Applied to Receipt through its class attribute, this sets the component's render mode.
    /// </summary>
    private sealed class WebAssemblyNoPrerenderAttribute : RenderModeAttribute
    {
        /// <summary>
        /// Passing false turns prerendering off, so the component renders only once it is running
        /// in the browser; each read creates a new mode instance.
        /// </summary>
        public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(false);
    }
}

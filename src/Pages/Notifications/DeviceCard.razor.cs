/*
 * Renders one selectable device as a clickable label wrapping a card that shows the device name,
 * MEID, type and two notification-status icons with hover tooltips. The label's for attribute
 * targets a hidden InputRadio whose id is the same Device.Id. A click on the card therefore checks
 * that radio inside the enclosing radio group and also runs HandleClick, which passes Device up
 * through OnDeviceSelected. IsSelected only switches the card's CSS class; the parent decides
 * which card is selected.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Notifications;

public class DeviceCard : ComponentBase
{
    /// <summary>
    /// Prefix for each card's data-testid; GetOptionAutomationId appends the item id, so id 7 gives
    /// label-option-7.
    /// </summary>
    public const string LABEL_OPTION_AUOTMATION_ID = "label-option";

    /// <summary>
    /// Valueless attribute put on every element this component emits, so the component's scoped
    /// styles match them.
    /// </summary>
    private const string CssScope = "b-bgpwlkcwiz";

    public static string GetOptionAutomationId(int itemId) => $"{LABEL_OPTION_AUOTMATION_ID}-{itemId}";
    
    [Inject] private IStringLocalizer<Resources.App> Loc { get; set; } = null!;

    [Parameter, EditorRequired] public required DeviceInfo Device { get; set; }
    [Parameter, EditorRequired] public required bool IsSelected { get; set; }
    [Parameter] public EventCallback<DeviceInfo> OnDeviceSelected { get; set; }

    /// <summary>
    /// Does nothing when no parent handler is bound; otherwise forwards the whole DeviceInfo to the
    /// parent's callback.
    /// </summary>
    async Task HandleClick()
    {
        if (OnDeviceSelected.HasDelegate)
        {
            await Task.Run(async () => await OnDeviceSelected.InvokeAsync(Device));
        }
    }

    /// <summary>
    /// Wrapping the localized text in MarkupString makes tooltip resources render as HTML instead
    /// of escaped text.
    /// </summary>
    public MarkupString GetHintText(string key) => new(Loc[key]);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "label");
        builder.AddAttribute(1, "class", "form-check-label py-1 px-0");
        builder.AddAttribute(2, "for", Device.Id);
        builder.AddAttribute(3, "data-testid", GetOptionAutomationId(Device.Id));
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClick));
        builder.AddAttribute(5, CssScope);

        // Each OpenScopedElement call uses three sequence numbers (element, class, scope
        // attribute), which is why the calls step by three: 6, 9, 12, 15, then content at 18.
        OpenScopedElement(builder, 6, "div", (IsSelected ? "card card-selected" : "card") + " mb-1");
        OpenScopedElement(builder, 9, "div", "card-body pb-2");

        OpenScopedElement(builder, 12, "div", "row");
        OpenScopedElement(builder, 15, "div", "col pb-1");
        builder.AddContent(18, Device.DeviceName);
        builder.CloseElement();
        builder.CloseElement();

        OpenScopedElement(builder, 19, "div", "row pb-1");
        OpenScopedElement(builder, 22, "div", "col message");
        builder.AddContent(25, Loc["MEID"].Value);
        builder.AddContent(26, ": ");
        builder.AddContent(27, Device.MEID);
        builder.CloseElement();
        builder.CloseElement();

        OpenScopedElement(builder, 28, "div", "row pb-1");
        OpenScopedElement(builder, 31, "div", "col message");
        builder.AddContent(34, Loc["Type"].Value);
        builder.AddContent(35, ": ");
        builder.AddContent(36, Device.DeviceType);
        builder.CloseElement();
        builder.CloseElement();

        OpenScopedElement(builder, 37, "div", "form-check");
        // The radio stays hidden but must exist: it is the label's for target, and checking it
        // moves the group's value to this card.
        builder.AddAttribute(40, "style", "display:none");
        builder.OpenComponent<InputRadio<int>>(41);
        // Value is the modem id, the int that DeviceList binds on the group; the id attribute
        // repeats Device.Id so the label's for points here.
        builder.AddComponentParameter(42, "Value", Device.ModemId);
        builder.AddAttribute(43, "id", Device.Id);
        builder.AddAttribute(44, "class", "form-check-input");
        builder.AddAttribute(45, "value", Device.ModemId);
        builder.CloseComponent();
        builder.CloseElement();

        OpenScopedElement(builder, 46, "div", "row align-items-center");
        // Each tooltip sits in its own region, so the two calls only need sequences 49 and 50 here
        // while both reuse 0 to 17 inside.
        RenderTooltip(builder, 49, "material-icons  " + (Device.HasDeviceNotifications ? "icon-enabled" : "icon-disabled"), "notifications", "DeviceNotificationTooltip");
        RenderTooltip(builder, 50, "material-icons material-symbols-outlined  " + (Device.HasSmartTagNotifications ? "icon-enabled" : "icon-disabled"), "visibility", "SmartTagNotificationTooltip");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderTooltip(RenderTreeBuilder builder, int sequence, string iconClass, string icon, string hintKey)
    {
        // The region starts a fresh sequence-number space, so the numbers below only need to be
        // unique within one tooltip.
        builder.OpenRegion(sequence);

        OpenScopedElement(builder, 0, "div", "col-sm-1");
        OpenScopedElement(builder, 3, "div", "tooltip-container");
        OpenScopedElement(builder, 6, "button", "btn btn-transparent");
        builder.AddAttribute(9, "type", "button");
        OpenScopedElement(builder, 10, "span", iconClass);
        builder.AddContent(13, icon);
        builder.CloseElement();
        builder.CloseElement();

        OpenScopedElement(builder, 14, "div", "tooltip-text");
        builder.AddContent(17, GetHintText(hintKey));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseRegion();
    }

    private static void OpenScopedElement(RenderTreeBuilder builder, int sequence, string elementName, string cssClass)
    {
        // Takes three sequence numbers: sequence for the element, sequence + 1 for class and
        // sequence + 2 for the scope attribute; callers must leave that gap.
        builder.OpenElement(sequence, elementName);
        builder.AddAttribute(sequence + 1, "class", cssClass);
        builder.AddAttribute(sequence + 2, CssScope);
    }
}

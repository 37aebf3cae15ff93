/*
 * Shows the devices as a scrollable list of DeviceCard components inside an InputRadioGroup<int>
 * whose value is SelectedDeviceId, which holds a modem id. Clicking a card sends that device's
 * ModemId to the parent through OnDeviceSelected, while the group's ValueChanged writes the new
 * value into SelectedDeviceId here.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Notifications;

public class DeviceList : ComponentBase
{
    public const string DEVICES_LIST_CONTAINER = "messages-List-container";
    public const string DEVICES_RADIO_GROUP_AUTOMATION_ID = "messages-radio-group";

    private const string CssScope = "b-7jkf1s0odf";

    /// <summary>
    /// Cards are emitted in list order; an empty list renders an empty radio group.
    /// </summary>
    [Parameter] public required List<DeviceInfo> Devices { get; set; } = new();
    [Parameter] public EventCallback<int> OnDeviceSelected { get; set; }
    [Parameter] public int SelectedDeviceId { get; set; }

    /// <summary>
    /// Turns the card's DeviceInfo into its ModemId before calling the parent; with no handler
    /// bound, nothing happens.
    /// </summary>
    async Task OnSelected(DeviceInfo device)
    {
        if (OnDeviceSelected.HasDelegate)
        {
            await Task.Run(async () => await OnDeviceSelected.InvokeAsync(device.ModemId));
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "scrollable-message-list");
        builder.AddAttribute(5, "data-testid", this.GetAutomationId(DEVICES_LIST_CONTAINER));
        builder.AddAttribute(6, CssScope);

        builder.OpenComponent<InputRadioGroup<int>>(7);
        builder.AddComponentParameter(8, "Name", this.GetAutomationId(DEVICES_RADIO_GROUP_AUTOMATION_ID));
        builder.AddComponentParameter(9, "Value", SelectedDeviceId);
        // The group is bound by hand: ValueChanged only updates this component's own
        // SelectedDeviceId, and ValueExpression gives the input component the expression it
        // requires for the bound value.
        builder.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<int>(this, value => SelectedDeviceId = value));
        builder.AddComponentParameter(11, "ValueExpression", (Expression<Func<int>>)(() => SelectedDeviceId));
        builder.AddComponentParameter(12, "ChildContent", (RenderFragment)RenderDevices);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderDevices(RenderTreeBuilder builder)
    {
        foreach (DeviceInfo device in Devices)
        {
            // Every card reuses sequence numbers 0 to 3 and has no key, so cards are matched to
            // the previous render by position.
            builder.OpenComponent<DeviceCard>(0);
            builder.AddComponentParameter(1, nameof(DeviceCard.Device), device);
            // A card is highlighted when its ModemId equals SelectedDeviceId, the same value its
            // radio input carries.
            builder.AddComponentParameter(2, nameof(DeviceCard.IsSelected), SelectedDeviceId == device.ModemId);
            builder.AddComponentParameter(3, nameof(DeviceCard.OnDeviceSelected), EventCallback.Factory.Create<DeviceInfo>(this, OnSelected));
            builder.CloseComponent();
        }
    }
}

/*
 * Renders one schedule as a card with an on/off toggle, the schedule name, seven day chips, a
 * start–end time range and, on non-mobile browsers, an Edit button. After the first render the
 * component asks the browser helper whether it is on mobile and renders again, so the Edit button
 * is present until that answer arrives. The toggle flips Enabled on the shared Schedule object and
 * then tells the parent through ScheduleSettingChanged. Clicks on the schedule body or the Edit
 * button raise OnEdit.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Components;

using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.DeviceSettings;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public class ScheduleComponent : ComponentBase
{
    public const string EDIT_BUTTON_AUTOMATION_ID = "btn-edit-schedule";
    /// <summary>
    /// Each day id is passed with this component to AutomationExtensions.GetAutomationId to build
    /// that chip's data-testid.
    /// </summary>
    public readonly string SUNDAY_AUTOMATION_ID = "sunday";
    public readonly string MONDAY_AUTOMATION_ID = "monday";
    public readonly string TUESDAY_AUTOMATION_ID = "tuesday";
    public readonly string WEDNESDAY_AUTOMATION_ID = "wednesday";
    public readonly string THURSDAY_AUTOMATION_ID = "thursday";
    public readonly string FRIDAY_AUTOMATION_ID = "friday";
    public readonly string SATURDAY_AUTOMATION_ID = "saturday";

    [Inject]
    private IStringLocalizer<App> Loc { get; set; }
    [Inject]
    private IBrowserHelper _browserHelper { get; set; }

    [Parameter]
    public ScheduleSettingModel Schedule { get; set; }

    [Parameter]
    public EventCallback OnEdit { get; set; }

    [Parameter]
    public EventCallback ScheduleSettingChanged { get; set; }
    public bool IsMobile { get; private set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // OnAfterRenderAsync does not re-render by itself, so StateHasChanged is needed for
            // the Edit button to disappear on mobile.
            IsMobile = await _browserHelper.IsMobile();
            StateHasChanged();
        }
        await base.OnAfterRenderAsync(firstRender);
    }

    private String GetDayClass(bool isSelected)
    {
        return isSelected ? "selected-day" : "unselected-day";
    }

    /// <summary>
    /// Both strings must parse, with the current culture, for the range to be formatted. If Start
    /// fails, End is not parsed at all. For example "14:30" and "16:00" give "2:30 PM - 4:00 PM",
    /// because formatting uses the invariant culture's 12-hour pattern. A null or unparsable value
    /// gives the fixed placeholder.
    /// </summary>
    public string GetFormatedTime()
    {
        if (DateTime.TryParse(Schedule.Start, out DateTime startTime) && DateTime.TryParse(Schedule.End, out DateTime endTime))
        {
            string formattedStart = startTime.ToString("h:mm tt", CultureInfo.InvariantCulture);
            string formattedEnd = endTime.ToString("h:mm tt", CultureInfo.InvariantCulture);

            return $"{formattedStart} - {formattedEnd}";
        }

        return "00:00 - 00:00";
    }

    public async Task ToggleSchedule()
    {
        // The Schedule parameter is changed in place, so the parent sees the new value through the
        // same object before the callback runs.
        Schedule.Enabled = !Schedule.Enabled;
        if (ScheduleSettingChanged.HasDelegate)
        {
            await ScheduleSettingChanged.InvokeAsync();
        }
    }

    public void EditSchedule()
    {
        // The task from InvokeAsync is not awaited, so this returns before the parent's handler
        // finishes.
        OnEdit.InvokeAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col mb-4");
        builder.AddAttribute(2, "role", "button");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "mb-2");
        builder.OpenElement(5, "button");
        builder.AddAttribute(6, "class", $"btn btn-toggle {(Schedule.Enabled ? "active" : "")} mx-2");
        builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleSchedule));
        builder.AddMarkupContent(8, "<span class=\"toggle-switch\"></span>");
        builder.CloseElement();
        builder.AddMarkupContent(9, "\r\n        ");
        builder.AddContent(10, Schedule.Name);
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n    ");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "row");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "schedule-container col col-md-10 p-2");
        // The Edit button is a sibling of this container, not a child, so one button click raises
        // OnEdit only once.
        builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EditSchedule));
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "row");
        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "col-6");

        // The array order sets the display order, from Sunday to Saturday.
        var days = new (string AutomationId, bool IsSelected, string ResourceKey)[]
        {
            (SUNDAY_AUTOMATION_ID, Schedule.Sunday, "SundayShort"),
            (MONDAY_AUTOMATION_ID, Schedule.Monday, "MondayShort"),
            (TUESDAY_AUTOMATION_ID, Schedule.Tuesday, "TuesdayShort"),
            (WEDNESDAY_AUTOMATION_ID, Schedule.Wednesday, "WednesdayShort"),
            (THURSDAY_AUTOMATION_ID, Schedule.Thursday, "ThursdayShort"),
            (FRIDAY_AUTOMATION_ID, Schedule.Friday, "FridayShort"),
            (SATURDAY_AUTOMATION_ID, Schedule.Saturday, "SaturdayShort"),
        };

        for (int i = 0; i < days.Length; i++)
        {
            // Each iteration gets its own region, so the inner sequence numbers 0–4 can repeat per
            // day without clashing with the outer numbers 0–30 during diffing.
            builder.OpenRegion(21);
            // The whitespace separator goes only between chips, not before the first one.
            if (i > 0)
            {
                builder.AddMarkupContent(0, "\r\n                    ");
            }
            builder.OpenElement(1, "span");
            builder.AddAttribute(2, "data-testid", AutomationExtensions.GetAutomationId(this, days[i].AutomationId));
            builder.AddAttribute(3, "class", GetDayClass(days[i].IsSelected));
            builder.AddContent(4, Loc[days[i].ResourceKey].Value);
            builder.CloseElement();
            builder.CloseRegion();
        }

        builder.CloseElement();
        builder.AddMarkupContent(22, "\r\n                ");
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "col text-end align-content-center");
        builder.AddContent(25, GetFormatedTime());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // IsMobile is false until the first-render check completes.
        if (!IsMobile)
        {
            builder.OpenElement(26, "button");
            builder.AddAttribute(27, "class", "col btn btn-edit-primary rounded-pill m-auto ms-2");
            builder.AddAttribute(28, "data-testid", AutomationExtensions.GetAutomationId(this, EDIT_BUTTON_AUTOMATION_ID));
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EditSchedule));
            builder.AddContent(30, Loc["Edit"].Value);
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}

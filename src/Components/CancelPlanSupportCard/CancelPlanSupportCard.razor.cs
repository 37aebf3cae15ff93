using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.CancelPlanSupportCard;

/// <summary>
/// Cancel Plan component class to display support chat and calling on the cancel plan
/// </summary>
public partial class CancelPlanSupportCard
{
    /// <summary>
    ///     Resource accessor for localizing strings
    /// </summary>
    [Inject] IStringLocalizer<App> Loc { get; set; } = default!;

    /// <summary>
    /// Test ids are built from these constants through GetAutomationId in the markup. Renaming one
    /// changes the data-testid that tests look for.
    /// </summary>
    public const string SUPPORT_TYPE_AUTOMATION_ID = "support-type";
    public const string WEEKDAYS_SUPPORT_SCHEDULE_AUTOMATION_ID = "weekdays-support-schedule";
    public const string WEEKEND_SUPPORT_SCHEDULE_AUTOMATION_ID = "weekend-support-schedule";
    public const string SUPPORT_CALL_BUTTON_AUTOMATION_ID = "support-call-button";
    public const string SUPPORT_CHAT_BUTTON_AUTOMATION_ID = "support-chat-button";
    [Parameter, EditorRequired]
    public required SupportScheduleModel SupportSchedule { get; set; }
}

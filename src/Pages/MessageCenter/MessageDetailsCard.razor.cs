/*
 * Backs the detail view of one message. It exposes automation ids, a format for the received time,
 * the body rendered as raw HTML, and a time zone name taken from configuration during
 * initialization. A delete click hands the message to the parent's OnMessageDeleted callback.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.MessageCenter;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.MessageCenter;

public partial class MessageDetailsCard : ComponentBase
{
    public const string MESSAGE_DETAILS_AUTOMATION_ID = "message-details";
    /// <summary>
    /// Gives full weekday and month names, the day without a leading zero, a 12-hour clock with an
    /// AM/PM designator, and a literal "at" between date and time.
    /// </summary>
    public const string MESSAGE_RECEIVED_FORMAT = "dddd, MMMM d, yyyy 'at' h:mm tt";

    public const string MESSAGE_DETAILS_DELETE_AUTOMATION_ID = "message-details-delete";
    public const string MESSAGE_DETAILS_TITLE_AUTOMATION_ID = "message-details-title";

    /// <summary>
    /// Holds the local zone's standard name until OnInitialized replaces it with the standard name
    /// of the configured zone.
    /// </summary>
    public string TimeZone = TimeZoneInfo.Local.StandardName;

    public static string GetMessageDetailsAutomationId(int itemId) => $"{MESSAGE_DETAILS_AUTOMATION_ID}-{itemId}";

    [Parameter]
    public required CenterMessage Message { get; set; }

    [Parameter]
    public EventCallback<CenterMessage> OnMessageDeleted { get; set; }

    [Inject]
    private IConfiguration Configuration { get; set; } = default!;

    [Inject]
    private IStringLocalizer<Resources.App> Loc { get; set; } = default!;

    public MarkupString MessagBodyAsHtml
    {
        get { return (MarkupString)Message.Body; }
    }

    protected override void OnInitialized()
    {
        // FindSystemTimeZoneById throws when the configured id is unknown on the host, which makes
        // initialization fail. StandardName never gives the daylight-saving name.
        TimeZone = TimeZoneInfo.FindSystemTimeZoneById(Configuration.GetTimeZone()).StandardName;
        base.OnInitialized();
    }

    private async Task HandleDelete(MouseEventArgs e)
    {
        // With no handler bound, a delete click does nothing.
        if (OnMessageDeleted.HasDelegate)
        {
            await OnMessageDeleted.InvokeAsync(Message);
        }
    }
}

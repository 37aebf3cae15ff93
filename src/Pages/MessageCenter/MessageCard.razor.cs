/*
 * Backs a clickable message card. It exposes automation ids, renders the message body as raw HTML,
 * and raises OnRendered once after the first render. A click passes the message to the parent's
 * selection callback when one is bound, and on mobile it then runs ToggleDescription. The card
 * counts as expanded only when the IsSelected and IsMobile parameters are both true.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models.MessageCenter;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.MessageCenter;

public partial class MessageCard : ComponentBase
{
    public const string LABEL_OPTION_AUTOMATION_ID = "label-option";
    public const string MESSAGE_CARD_TITLE_AUTOMATION_ID = "message-card-title";
    public const string MESSAGE_CARD_EXPANDED_AUTOMATION_ID = "message-card-expanded-description";
    public const string MESSAGE_CARD_PREVIEW_AUTOMATION_ID = "message-card-preview-description";
    public const string MESSAGE_CARD_READ_ICON_AUTOMATION_ID = "message-card-read-icon";
    public const string MESSAGE_CARD_UNREAD_ICON_AUTOMATION_ID = "message-card-unread-icon";

    private bool isSelected;

    /// <summary>
    /// Appends the item id with a hyphen, so item 7 gives "label-option-7" and each option gets a
    /// distinct automation id.
    /// </summary>
    public static string GetOptionAutomationId(int itemId) => $"{LABEL_OPTION_AUTOMATION_ID}-{itemId}";

    [Parameter]
    public EventCallback OnRendered { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Only the first render raises OnRendered, so a parent that counts these calls sees one
        // call per card instance.
        if (firstRender)
        {
            await OnRendered.InvokeAsync();
        }
    }

    [Parameter]
    public required CenterMessage Message { get; set; }

    [Parameter, EditorRequired]
    public required bool IsSelected { get; set; }

    /// <summary>
    /// On desktop a selected card never reports expanded, because both flags must be true.
    /// </summary>
    public bool IsExpanded => this.IsSelected && IsMobile;

    [Parameter, EditorRequired]
    public required bool IsMobile { get; set; }

    [Parameter]
    public EventCallback<CenterMessage> OnMessageSelected { get; set; }

    [Inject]
    private IConfiguration Configuration { get; set; } = default!;

    public MarkupString MessagBodyAsHtml
    {
        // Casting to MarkupString makes Blazor emit the body as HTML instead of encoding it as
        // text.
        get { return (MarkupString)Message.Body; }
    }

    private async Task HandleClick()
    {
        if (OnMessageSelected.HasDelegate)
        {
            // The selection callback is awaited here, so the mobile step below starts only after
            // it completes.
            await Task.Run(async () => { await OnMessageSelected.InvokeAsync(Message); });
        }
        if (this.IsMobile)
        {
            await this.ToggleDescription();
        }
    }

    private async Task ToggleDescription()
    {
        // Waits 500 ms only when the card is not yet expanded; an expanded card returns at once.
        if (!this.IsExpanded)
        {
            await Task.Delay(500);
        }
    }
}

/*
 * Shows one toast at a time at the bottom of the page, fed by the notification service's
 * MessageReceived event. The component subscribes in OnInitialized and unsubscribes in Dispose.
 * Each message replaces the current one and starts its own timer, which clears the toast only if
 * that same message is still showing. Action buttons close the toast before running their action.
 * After the first render, the browser helper decides whether the toast column is narrower or
 * wider.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;

public class Notification : ComponentBase, IDisposable
{
    private const string CssScope = "b-7nex31c1tp";
    /// <summary>
    /// Starts as true, so the first render uses the mobile column width until OnAfterRenderAsync
    /// sets the value. The new value takes effect on the next render.
    /// </summary>
    public bool IsMobile { get; private set; } = true;
    private NotificationMessage? currentNotificationMessage = null;

    #region Rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With no message, the component renders nothing.
        if (currentNotificationMessage == null)
        {
            return;
        }

        // Toasts with action buttons stay visible longer and use a different style.
        var hasActionButtons = currentNotificationMessage.ActionButtons != null && currentNotificationMessage.ActionButtons.Length != 0;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container fixed-bottom toast-padding");
        builder.AddAttribute(2, CssScope);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row toast-alignment");
        builder.AddAttribute(5, CssScope);
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", (IsMobile ? "col-md-6" : "col-md-8") + " p-0 m-0");
        builder.AddAttribute(8, CssScope);
        builder.OpenElement(9, "div");
        // The longer style class goes with the roughly 15-second timer in ShowNotification, and
        // the shorter one with the roughly 5-second timer.
        builder.AddAttribute(10, "class", hasActionButtons ? "toast toast-15 m-3" : "toast toast-5 m-3");
        builder.AddAttribute(11, "role", "alert");
        builder.AddAttribute(12, "aria-live", "assertive");
        builder.AddAttribute(13, "aria-atomic", "true");
        builder.AddAttribute(14, "style", "display: block;");
        builder.AddAttribute(15, CssScope);
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "d-flex");
        builder.AddAttribute(18, CssScope);
        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "toast-label " + GetLabelClass(currentNotificationMessage.MessageType));
        builder.AddAttribute(21, CssScope);
        builder.CloseElement();
        builder.AddMarkupContent(22, "\n                        ");
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "toast-body");
        builder.AddAttribute(25, CssScope);
        builder.AddContent(26, currentNotificationMessage.Message);
        // Only null is checked here, so an empty array still renders an empty actions container.
        if (currentNotificationMessage.ActionButtons != null)
        {
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "toast-actions");
            builder.AddAttribute(29, CssScope);
            foreach (var actionButton in currentNotificationMessage.ActionButtons)
            {
                builder.OpenElement(30, "button");
                builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    // The toast is cleared and re-rendered before the action runs, so an action
                    // that shows a new notification is not hidden by this one.
                    currentNotificationMessage = null;
                    StateHasChanged();
                    actionButton.Action.Invoke();
                }));
                builder.AddAttribute(32, CssScope);
                builder.AddContent(33, actionButton.Caption);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
    #endregion

    #region Lifecycle Methods
    protected override void OnInitialized()
    {
        NotificationService.MessageReceived += ShowNotification;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Asked once, after the first render.
            IsMobile = await _browserHelper.IsMobile();
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    #endregion Methods
    #region Class Methods
    /// <summary>
    /// async void because it is attached to an event. Exceptions thrown here are not returned to
    /// the service that raised the event.
    /// </summary>
    private async void ShowNotification(NotificationMessage message)
    {
        currentNotificationMessage = message.Copy();
        currentNotificationMessage.Message = message.Message;
        StateHasChanged();

        // Set the Timer Interval.
        int timerInterval = (message.ActionButtons == null || message.ActionButtons.Length == 0) ? 4990 : 14990;
        System.Timers.Timer timer = new (timerInterval);
        // Reference identity ties this timer to this message. If message B arrives before A's
        // timer fires, A's timer finds B showing and leaves it alone.
        var shownMessage = currentNotificationMessage;

        // When there's no interaction, we want to remove the toast after the time left on the timer.
        timer.Elapsed += async (sender, args) =>
        {
            // The handler runs on a timer thread. InvokeAsync below moves the re-render onto the
            // renderer's context.
            if (currentNotificationMessage == shownMessage)
            {
                currentNotificationMessage = null;
            }
            // Disposing the timer inside its own handler stops it from firing again.
            timer.Dispose();
            // Need to ensure the UI refreshes.
            await InvokeAsync(StateHasChanged);
        };

        timer.Start();
    }

    public void Dispose()
    {
        // Without this, the service would keep a reference to this component and call
        // ShowNotification after it is gone.
        NotificationService.MessageReceived -= ShowNotification;
    }

    #endregion

    #region Injected Properties
    [Inject]
    private IJSRuntime JSRuntime { get; set; } = null!;

    [Inject]
    private INotificationService NotificationService { get; set; } = null!;

    [Inject]
    private IBrowserHelper _browserHelper { get; set; } = null!;
    #endregion

    /// <summary>
    /// Maps each message type to its colour class. An unknown type gives an empty string, so the
    /// label keeps only its base class.
    /// </summary>
    private string GetLabelClass(MessageType messageType){
        return messageType switch
        {
            MessageType.Error => "red",
            MessageType.Warning => "yellow",
            MessageType.Information => "blue",
            MessageType.Success => "green",
            _ => string.Empty,
        };
    }
}

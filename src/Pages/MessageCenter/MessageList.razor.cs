/*
 * Backs the scrolling message list. A selection is passed to the view model and then the list
 * rerenders. Each child card's first-render notice is counted. When the count matches the view
 * model's list size, the JavaScript function initializeScroll receives the scroll container and a
 * .NET reference. Script can then call LoadMessageBatch to fetch more messages, and Dispose
 * releases that reference.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models.MessageCenter;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.MessageCenter;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.MessageCenter;

public partial class MessageList : AuthenticatedComponent<MessageListViewModel>
{
    public const string MESSAGES_LIST_CONTAINER = "messages-List-container";
    public const string MESSAGES_RADIO_GROUP_AUTOMATION_ID = "messages-radio-group";
    public const string MESSAGES_LIST_AUTOMATION_ID = "messages-list";

    [Inject]
    private IStringLocalizer<Resources.App> Loc { get; set; } = default!;

    private ElementReference scrollContainer;
    private DotNetObjectReference<MessageList>? dotNetRef;
    private bool isScrollInitialized;
    private int _renderedChildCount;

    [Inject]
    private IJSRuntime JSRuntime { get; set; } = default!;


    private async Task OnSelected(CenterMessage message)
    {
        await this.ViewModel.HandleMessageSelectedAsync(message);
        // Rerenders after the view model has finished, so the list shows the new selection.
        StateHasChanged();
    }

    private async Task ChildRendered()
    {
        _renderedChildCount++;

        // With 10 messages, the tenth notice starts initialization. The flag keeps later notices
        // from starting it again.
        if (_renderedChildCount == ViewModel.MessageList.Count && !isScrollInitialized)
        {
            dotNetRef = DotNetObjectReference.Create(this);

            await JSRuntime.InvokeVoidAsync("initializeScroll", scrollContainer, dotNetRef);

            isScrollInitialized = true;
        }
    }
    /// <summary>
    /// Exposed to script through dotNetRef, so JavaScript can ask the view model for another batch.
    /// </summary>
    [JSInvokable]
    public void LoadMessageBatch()
    {
        ViewModel.LoadMessageBatch();
    }

    public override void Dispose()
    {
        // The reference is null unless scrolling was initialized, hence the null-conditional.
        dotNetRef?.Dispose();
        base.Dispose();
    }
}

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;

/// <summary>
/// Scroll container that asks its parent for more items when the JS handler calls back into
/// TriggerLoadMore.
/// </summary>
public class InfiniteScrollContainer : ComponentBase, IDisposable
{
    private const string CssScope = "b-n43vs6p65s";
    private ElementReference scrollContainer = default;
    private DotNetObjectReference<InfiniteScrollContainer>? objRef;

    /// <summary>
    /// Child content of the InfiniteScrollContainer.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Determines if there are more items to load.
    /// </summary>
    [Parameter]
    public bool HasMoreItems { get; set; } = true;

    /// <summary>
    /// CSS class to specify the height of the container.
    /// </summary>
    [Parameter]
    public string HeightClass { get; set; } = string.Empty;

    /// <summary>
    /// Not a parameter. A new id is made per instance, so several containers on one page get
    /// distinct DOM ids.
    /// </summary>
    public Guid ContainerId { get; set; } = Guid.NewGuid();

    /// <summary>
    /// Callback invoked when more items should be loaded.
    /// </summary>
    [Parameter]
    public EventCallback OnLoadMore { get; set; }

    /// <summary>
    /// The current load state of this InfiniteScrollContainer.
    /// </summary>
    [Parameter]
    public bool IsLoading { get; set; }

    #region Injected Properties
    [Inject]
    private IJSRuntime JS { get; set; } = null!;
    #endregion

    #region Rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "infinite-scroll-container " + HeightClass);
        builder.AddAttribute(2, "id", ContainerId);
        builder.AddAttribute(3, CssScope);
        builder.AddElementReferenceCapture(4, element => scrollContainer = element);
        builder.AddContent(5, ChildContent);
        builder.CloseElement();
    }
    #endregion

    #region Lifecycle Methods
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Registers the JS scroll handler once. The DotNetObjectReference lets the script call
        // TriggerLoadMore on this instance.
        if (firstRender)
        {
            // Pass the DotNetObjectReference to JavaScript to allow this container to load more when needed.
            objRef = DotNetObjectReference.Create(this);
            await JS.InvokeVoidAsync("addInfiniteScrollHandler", scrollContainer, objRef);
        }
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Trigger the load more event when the container is scrolled into view.
    /// </summary>
    [JSInvokable]
    public async Task TriggerLoadMore()
    {
        // Skips a request while one is in flight. Once HasMoreItems is false, the next callback
        // detaches the handler instead of loading.
        if (!IsLoading && HasMoreItems)
        {
            // Notify the parent component that we need to load more items
            await OnLoadMore.InvokeAsync();
            // Re-renders so ChildContent reflects whatever the parent added during OnLoadMore.
            StateHasChanged();
        }
        else if (!HasMoreItems)
        {
            // There is no more data to load, remove the scroll handler.
            await JS.InvokeVoidAsync("removeInfiniteScrollHandler", scrollContainer);
        }
    }

    /// <summary>
    /// Dispose of all resources
    /// </summary>
    public void Dispose()
    {
        // The call is not awaited because Dispose is synchronous. The handler removal is fired
        // without waiting for its result.
        JS.InvokeVoidAsync("removeInfiniteScrollHandler", scrollContainer);
        objRef?.Dispose();
    }
    #endregion
}

/*
 * Renders a clickable gallery card with a thumbnail, a title, an optional description and an
 * optional options button, and raises the caller's callbacks when the card or the button is
 * clicked. The thumbnail starts as a placeholder image. After the first render, and again whenever
 * the gallery state service reports a "CoverPhoto" change naming this card's Identifier, a URL is
 * passed to the JavaScript function loadImage along with the img element's generated id. The
 * component subscribes to the service in OnInitialized and drops that subscription in Dispose.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components;
public class CollectionItemComponent : ComponentBase, IDisposable
{
    /// <summary>
    /// Added as a bare attribute to every element and inlined into the markup strings, so that
    /// scoped CSS rules match the elements built here.
    /// </summary>
    private const string CssScope = "b-143sp7dizo";

    [Parameter]
    public required string Identifier { get; set; }

    [Parameter]
    public string ThumbnailUrl { get; set; } = string.Empty;

    [Parameter]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public Dictionary<string, string>? Description { get; set; }

    [Parameter]
    public string? DescriptionString { get; set; }

    [Parameter]
    public bool IsOptionButtonVisible { get; set; } = true;

    [Parameter]
    public bool IsAdding { get; set; }

    [Parameter]
    public EventCallback OnCollectionItemClick { get; set; }

    [Parameter]
    public EventCallback OnOptionButtonClick { get; set; }

    /// <summary>
    /// A new GUID for each instance keeps the id distinct when many cards share a page, so each
    /// loadImage call names a single card's img.
    /// </summary>
    private string ThumbnailImageId { get; set; } = $"thumbnail_{Guid.NewGuid()}";

    [Inject]
    public required IJSRuntime JSRuntime { get; set; }

    [Inject]
    public IGalleryStateService GalleryStateService { get; set; } = default!;

    private DotNetObjectReference<CollectionItemComponent>? _dotNetHelper;
    private bool isImageLoaded;

    protected override void OnInitialized() {
        GalleryStateService.OnChange += OnGalleryStateChange;
    }

    public void Dispose() {
        GalleryStateService.OnChange -= OnGalleryStateChange;
    }

    /// <summary>
    /// Only the "CoverPhoto" key is handled, and the null-conditional chain leaves the card
    /// unchanged when there is no entry or no item. For example, if the stored cover photo's item
    /// has Identifier "a1", only the card whose Identifier is "a1" reloads. It uses that stored
    /// item's ThumbnailUrl, not this card's parameter.
    /// </summary>
    private void OnGalleryStateChange(string key) {
        if (key == "CoverPhoto") {
            var coverPhotoInfo = GalleryStateService.GetData<CoverPhotoInfo>(key);
            if (coverPhotoInfo?.CollectionItem?.Identifier == Identifier) {
                JSRuntime.InvokeVoidAsync("loadImage", ThumbnailImageId, coverPhotoInfo.CollectionItem.ThumbnailUrl);
                StateHasChanged();
            }
        }
    }

    /// <summary>
    /// The img element with ThumbnailImageId must already be in the DOM, so loading waits until
    /// after the first render. Later changes to ThumbnailUrl are not reloaded here, and an empty
    /// URL keeps the placeholder.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender) {
        if (firstRender && !string.IsNullOrEmpty(ThumbnailUrl)) {
            await JSRuntime.InvokeVoidAsync("loadImage", ThumbnailImageId, ThumbnailUrl);
        }
    }

    /// <summary>
    /// The HasDelegate check skips the call when the parent bound no handler.
    /// </summary>
    private async Task HandleItemClick() {
        if (OnCollectionItemClick.HasDelegate) {
            await OnCollectionItemClick.InvokeAsync();
        }
    }

    private async Task HandleOptionButtonClick() {
        if (OnOptionButtonClick.HasDelegate) {
            await OnOptionButtonClick.InvokeAsync();
        }
    }

    /// <summary>
    /// Each sequence number belongs to one source position, so the diff can match frames across
    /// renders. Keep these numbers fixed when editing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "thumbnail-card mb-3");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleItemClick));
        builder.AddAttribute(3, CssScope);

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "d-flex flex-column flex-sm-row gap-3 align-items-start flex-grow-1");
        builder.AddAttribute(6, CssScope);

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "thumbnail order-sm-0 " + (IsAdding ? "adding-border" : ""));
        builder.AddAttribute(9, CssScope);
        // In adding mode no img carries ThumbnailImageId. Only the other branch renders the
        // element whose id is passed to loadImage.
        if (IsAdding) {
            builder.AddMarkupContent(10, $"<img class=\"thumbnail-image\" src=\"images/add-thumbnail.svg\" alt=\"Add Thumbnail\" {CssScope}>");
        } else {
            builder.OpenElement(11, "img");
            builder.AddAttribute(12, "id", ThumbnailImageId);
            builder.AddAttribute(13, "class", "thumbnail-image");
            builder.AddAttribute(14, "src", "images/empty-thumbnail.svg");
            builder.AddAttribute(15, "alt", "Thumbnail Image");
            builder.AddAttribute(16, CssScope);
            builder.CloseElement();
        }
        builder.AddMarkupContent(17, $"<div class=\"thumbnail-overlay\" {CssScope}></div>");
        builder.CloseElement();
        builder.AddMarkupContent(18, "\n        ");

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "py-2 pe-4 order-1");
        builder.AddAttribute(21, CssScope);

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "title");
        builder.AddAttribute(24, CssScope);
        builder.AddContent(25, Title);
        builder.CloseElement();
        builder.AddMarkupContent(26, "\n            ");

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "description");
        builder.AddAttribute(29, CssScope);
        // Description takes priority over DescriptionString. Each entry becomes one row in
        // enumeration order, and the key with ": " appears only when the key is non-empty. For
        // example, {"Size": "3", "": "note"} renders "Size: 3" and then "note".
        if (Description != null) {
            foreach (var entry in Description) {
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, CssScope);
                if (!string.IsNullOrEmpty(entry.Key)) {
                    builder.OpenElement(32, "span");
                    builder.AddAttribute(33, "class", "text-nowrap");
                    builder.AddAttribute(34, CssScope);
                    builder.AddContent(35, entry.Key);
                    builder.AddContent(36, ": ");
                    builder.CloseElement();
                }
                builder.OpenElement(37, "span");
                builder.AddAttribute(38, "class", "text-nowrap");
                builder.AddAttribute(39, CssScope);
                builder.AddContent(40, entry.Value);
                builder.CloseElement();
                builder.CloseElement();
            }
        } else if (!string.IsNullOrEmpty(DescriptionString)) {
            builder.OpenElement(41, "span");
            builder.AddAttribute(42, CssScope);
            builder.AddContent(43, DescriptionString);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        if (IsOptionButtonVisible) {
            builder.OpenElement(44, "button");
            builder.AddAttribute(45, "class", "btn btn-link ms-auto p-1 mt-1 order-1 shadow-none");
            builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleOptionButtonClick));
            // Stopping propagation keeps a button click from also reaching the card's onclick, so
            // only OnOptionButtonClick runs.
            builder.AddEventStopPropagationAttribute(47, "onclick", true);
            builder.AddAttribute(48, CssScope);
            builder.AddMarkupContent(49, $"<img src=\"images/options-button.svg\" alt=\"Options\" class=\"option-icon\" {CssScope}>");
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}

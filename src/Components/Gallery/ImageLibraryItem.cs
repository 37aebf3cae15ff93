using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery;

/// <summary>
/// Thumbnail tile for one library item. The img starts on a placeholder SVG and the real picture is
/// fetched by the "loadImage" JS function after the first render, using the item Id as the element
/// id.
/// </summary>
public class ImageLibraryItem : ComponentBase
{
    [Inject]

    protected IStringLocalizer<App> Localizer { get; set; } = default!;
    /// <summary>
    /// Gets or sets the JS runtime interface.
    /// </summary>
    /// <remarks>
    /// This property is initialized via dependency injection.
    /// In Blazor, JSInterop is used to call JavaScript functions from C# and vice versa.
    /// </remarks>
    [Inject]
    public required IJSRuntime JSRuntime { get; set; }

    /// <summary>
    /// Represents an image library item with properties such as video, test image, tamper, and on demand.
    /// </summary>
    [Parameter]
    public LibraryItem Image { get; set; } = default!;

    // Id and URL of the picture last handed to "loadImage" for this element.
    private string? loadedImageKey;

    /// <summary>
    /// Constructs the image URL based on the LibraryItem object and parameters.
    /// </summary>
    /// <param name="item">The LibraryItem object.</param>
    /// <returns>The constructed image URL.</returns>
    public string GetImageUrl(LibraryItem item)
    {
        // Asks for a 400x225 (16:9) thumbnail; this appends a query string, so ImageUrl must not
        // already carry one.
        return $"{item.ImageUrl}?w=400&h=225";
    }

    /// <summary>
    /// This method is called after rendering the component.
    /// </summary>
    /// <param name="firstRender">Indicates if it is the first render of the component.</param>
    /// <remarks>
    /// If it is the first render or the image changed, and an image is provided, it loads the image using JavaScript interop.
    /// </remarks>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs on the first render and whenever Image points to another item or picture, so the
        // element never keeps the previous item's thumbnail.
        string? imageKey = Image == null ? null : Image.Id + "|" + GetImageUrl(Image);
        if (firstRender || imageKey != loadedImageKey)
        {
            if (Image != null)
            {
                loadedImageKey = imageKey;
                // Must run after render because the script looks up the img by the id set in
                // BuildRenderTree; Image.Id and that id must stay equal.
                await JSRuntime.InvokeVoidAsync("loadImage", Image.Id, GetImageUrl(Image));
            }
        }
    }
    /// <summary>
    /// This method is called when the component's parameters are set.
    /// </summary>
    protected override void OnParametersSet()
    {
        // Recomputed on every parameter set so a change in PendingRequestIds switches the top-left
        // icon, for example to or from the clock.
        TopLeftMediaTagSource = GetTopLeftMediaTagSource();
    }

    /// <summary>
    /// Returns the bottom-right text for the image item.
    /// </summary>
    /// <returns>
    /// The translated "MediaTagTest" string if the image is a test image.
    /// The translated "MediaTagTamper" string if the image is a tamper.
    /// The translated "MediaTagOnDemand" string if the image is on demand.
    /// Empty string otherwise.
    /// </returns>
    public string GetBottomRightText()
    {
        if (Image == null)
        {
            return string.Empty;
        }

        // Test takes priority over tamper, and tamper over on-demand; only one tag is ever shown.
        // A null IsTestImage counts as not a test image.
        if (Image.IsTestImage.HasValue == true)
        {
            if (Image.IsTestImage!.Value == true)
            {
                return Localizer["MediaTagTest"];
            }
        }
        if (Image.IsTamper == true)
        {
            return Localizer["MediaTagTamper"];
        }

        if (Image.IsOnDemand == true)
        {
            return Localizer["MediaTagOnDemand"];
        }

        return string.Empty;
    }

    /// <summary>
    /// Represents the source for the top-left media tag.
    /// </summary>
    public string TopLeftMediaTagSource { get; set; } = string.Empty;

    /// <summary>
    /// Order matters: type "H" always wins, even when pending. A "T" video shows play only when not
    /// pending; otherwise a pending item shows the clock.
    /// </summary>
    public string GetTopLeftMediaTagSource()
    {
        if (Image == null)
        {
            return string.Empty;
        }

        // Ids compare exactly, with the set's default ordinal comparer, so the Id casing must
        // match the pending list.
        bool isPendingRequest = PendingRequestIds.Contains(Image.Id);
        
        if (Image.Type == "H") // it is archive
        {
            return "images/highRes.svg";
        }
        else if(Image.IsVideo && Image.Type == "T" && !isPendingRequest)
        {
            return "images/play-circle.svg";
        }

        if (isPendingRequest == true)
        {
            return "images/clock.svg";
        }

        return string.Empty;
    }
    /// <summary>
    /// Represents a HashSet of strings used to store pending request IDs.
    /// </summary>
    [Parameter]
    public HashSet<string> PendingRequestIds { get; set; } = new HashSet<string>();

    /// <summary>
    /// Renders the thumbnail with its overlay and media tags.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "image-item");
        builder.AddAttribute(2, "b-eg3i6jjjln");
        builder.OpenElement(3, "img");
        // Image is dereferenced here without a null check, so a null Image throws during render
        // even though the helper methods tolerate null.
        builder.AddAttribute(4, "id", Image.Id);
        builder.AddAttribute(5, "class", "main-image");
        builder.AddAttribute(6, "src", "images/empty-thumbnail.svg");
        builder.AddAttribute(7, "alt", "Thumbnail Image");
        builder.AddAttribute(8, "b-eg3i6jjjln");
        builder.CloseElement();
        builder.AddMarkupContent(9, "\r\n    <div class=\"image-overlay\" b-eg3i6jjjln></div>\r\n\r\n        \r\n    ");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "media-tags-container");
        builder.AddAttribute(12, "b-eg3i6jjjln");

        if (Image.IsFavorite)
        {
            builder.AddMarkupContent(13, "<img src=\"images/favorite.svg\" alt=\"Favorite\" class=\"media-tag-svg medium-shadow bottom-left\" b-eg3i6jjjln>");
        }

        // GetBottomRightText is evaluated twice per render, once to decide and once to write the
        // text.
        if (!string.IsNullOrEmpty(GetBottomRightText()))
        {
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "rounded-container bottom-right");
            builder.AddAttribute(16, "b-eg3i6jjjln");
            builder.OpenElement(17, "span");
            builder.AddAttribute(18, "class", "rounded-container-text");
            builder.AddAttribute(19, "b-eg3i6jjjln");
            builder.AddContent(20, GetBottomRightText());
            builder.CloseElement();
            builder.CloseElement();
        }

        if (!string.IsNullOrEmpty(TopLeftMediaTagSource))
        {
            builder.OpenElement(21, "img");
            builder.AddAttribute(22, "src", TopLeftMediaTagSource);
            builder.AddAttribute(23, "class", "media-tag-svg small-shadow top-left");
            builder.AddAttribute(24, "b-eg3i6jjjln");
            builder.CloseElement();
        }

        // Only "V" items get the centred play overlay, while "T" videos get the small top-left
        // play tag instead.
        if (Image.IsVideo && Image.Type == "V")
        {
            builder.AddMarkupContent(25, "<div class=\"play-icon-container\" b-eg3i6jjjln><img src=\"images/play.svg\" alt=\"Play\" class=\"play-tag-svg center\" b-eg3i6jjjln></div>");
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}

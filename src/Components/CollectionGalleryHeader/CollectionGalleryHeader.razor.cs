/*
 * Shows a collection header whose thumbnail is drawn by the JavaScript "loadImage" function,
 * addressed by a per-instance element id. OnInitialized subscribes to the shared gallery state's
 * change event and Dispose removes that handler, so the two must stay paired or the service keeps
 * calling a disposed component. The first render loads the ThumbnailUrl parameter. Later images
 * arrive only through "CoverPhoto" state changes whose item identifier matches this header's
 * Identifier.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.CollectionGalleryHeader;

public partial class CollectionGalleryHeader : IDisposable
{
    /// <summary>
    ///     Resource accessor for localizing strings
    /// </summary>
    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = default!;

    [Parameter] public string ThumbnailUrl { get; set; } = string.Empty;
    [Parameter] public string Title { get; set; } = string.Empty;
    [Parameter] public string? Description { get; set; }
    [Parameter, EditorRequired] public required string Identifier { get; set; }
    [Parameter] public EventCallback OnEditClick { get; set; }

    [Inject] public required IJSRuntime JSRuntime { get; set; }
    [Inject] public IGalleryStateService GalleryStateService { get; set; } = default!;

    /// <summary>
    /// A new Guid per instance keeps element ids distinct when several headers render on one page.
    /// </summary>
    private string ThumbnailImageId { get; set; } = $"thumbnail_{Guid.NewGuid()}";

    protected override void OnInitialized()
    {
        GalleryStateService.OnChange += OnGalleryStateChange;
    }

    public void Dispose()
    {
        GalleryStateService.OnChange -= OnGalleryStateChange;
    }

    private void OnGalleryStateChange(string key)
    {
        if (key == "CoverPhoto")
        {
            var coverPhotoState = GalleryStateService.GetData<CoverPhotoInfo>(key);
            var coverPhotoItemId = coverPhotoState?.CollectionItem?.Identifier;

            // A missing state or item makes coverPhotoItemId null, so this fails unless Identifier
            // is null, which guards the null-forgiving accesses below.
            if (coverPhotoItemId == Identifier)
            {
                JSRuntime.InvokeVoidAsync("loadImage", ThumbnailImageId, coverPhotoState!.CollectionItem!.DetailsThumbnailUrl);
            }
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender && !string.IsNullOrEmpty(ThumbnailUrl))
        {
            await JSRuntime.InvokeVoidAsync("loadImage", ThumbnailImageId, ThumbnailUrl);
        }
    }

    private async Task HandleEditClick()
    {
        if (OnEditClick.HasDelegate)
        {
            await OnEditClick.InvokeAsync();
        }
    }


}

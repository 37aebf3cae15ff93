/*
 * Fetches the collections shared with the user and turns each into a gallery item named after its
 * owner. Collections with no modified date come first, and the rest follow from most recently
 * modified. Thumbnails and the shared-date description are set only when the server provides the
 * matching data.
 */
using System.Linq;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;

public class SharedGalleriesCollectionViewModel: CollectionViewModel
{
    public SharedGalleriesCollectionViewModel(IProgressService progressService, INavigationManager navigationManager, IBrowserHelper browserHelper, ICoreConsumerApiClient consumerClient,  IStringLocalizer<App> localizer) 
        : base(progressService, navigationManager, browserHelper, consumerClient, localizer)
    {
    }
    
    protected override async Task LoadData()
    {
        var data = await _consumerClient.GetSharedCollectionsAsync();
        // OrderBy on a bool puts false before true, so undated collections lead, and dated ones
        // then sort newest first. For example, dates null, 1 Mar and 5 Mar come out as null, 5
        // Mar, 1 Mar.
        var filtered = data.SharedCollections.OrderBy(x => x.ModifiedOn.HasValue).ThenByDescending(x => x.ModifiedOn);

        var items = filtered.Select(album => new SharedGalleryCollectionItemModel
        {
            Id = album.OwnerUserId,
            Identifier = album.OwnerUserId.ToString(),
            ThumbnailUrl =  !string.IsNullOrEmpty(album.CoverPhoto) ? GalleryHelper.BuildThumbnailUrl(album.CoverPhoto) : null, 
            DetailsThumbnailUrl = !string.IsNullOrEmpty(album.CoverPhoto) ? GalleryHelper.BuildDetailsThumbnailUrl(album.CoverPhoto) : null,
            
            Title = $"{_localizer["SharedBy"]} {album.FirstName} {album.LastName[0]}.",
            DetailsTitle = $"{album.FirstName} {album.LastName[0]}.",
            Description = album.ModifiedOn.HasValue ? 
                new Dictionary<string, string>() { { _localizer["SharedDate"], album.ModifiedOn.Value.LocalDateTime.ToShortDateLocal()}} : null,
            IsOptionButtonVisible = true,
            IsAdding = false,
            Devices = album.Devices
        });
        

        Items = items;
    } 
    
}

/*
 * Loads the user's smart tags from the consumer API and turns each one into a collection item for
 * display. The tag name serves as both identifier and title. Thumbnail URLs and the last-modified
 * description are filled in only when the server supplies the matching data.
 */
using System.Linq;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery.Collections;

public class SmartTagsCollectionViewModel: CollectionViewModel
{
    public SmartTagsCollectionViewModel(IProgressService progressService, INavigationManager navigationManager, IBrowserHelper browserHelper, ICoreConsumerApiClient consumerClient,  IStringLocalizer<App> localizer) 
        : base(progressService, navigationManager, browserHelper, consumerClient, localizer)
    {
    }
    
    protected override async Task LoadData()
    {
        var response = await _consumerClient.GetIRTagsAsync();
        // For example, a tag with CoverPhoto "x.jpg" gets ThumbnailUrl "x.jpg?w=216&h=120" and
        // DetailsThumbnailUrl "x.jpg?w=330&h=212". A tag with no cover photo gets null for both,
        // and one with no ModifiedOn gets a null Description.
        Items = response.IRTags.Select(tag => new CollectionItemModel
        {
            Identifier = tag.Name,
            ThumbnailUrl = string.IsNullOrEmpty(tag.CoverPhoto) 
                ? null 
                : GalleryHelper.BuildThumbnailUrl(tag.CoverPhoto) ?? "",
            DetailsThumbnailUrl = !string.IsNullOrEmpty(tag.CoverPhoto) 
                ? GalleryHelper.BuildDetailsThumbnailUrl(tag.CoverPhoto) 
                : null,
            Title = tag.Name,
            Description = tag.ModifiedOn.HasValue ? new Dictionary<string, string>
                { { _localizer["LastModified"], tag.ModifiedOn.Value.LocalDateTime.ToShortDateLocal() } } : null,
            IsOptionButtonVisible = true,
            IsAdding = false
        });
    }
}

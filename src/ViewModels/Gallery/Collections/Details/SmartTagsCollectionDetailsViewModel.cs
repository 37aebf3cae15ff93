/*
 * When the selected smart-tag collection has no details thumbnail but images are loaded,
 * SetDefaultPicture picks an image and saves it to the server as the collection's cover. It then
 * refreshes the item's thumbnails, modified date and description from the server's reply, and
 * hands the item and image to the gallery state service. SetExtraParameters limits the image
 * search to the tag named by the collection's title.
 */
using System.Linq;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApiV2;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery.Collections.Details;

public class SmartTagsCollectionDetailsViewModel : CollectionDetailsViewModel
{
    public SmartTagsCollectionDetailsViewModel(IProgressService progressService, INavigationManager navigationManager,
        IBrowserHelper browserHelper, ICoreConsumerApiClient consumerClient, IStringLocalizer<App> localizer,
        IGalleryStateService galleryStateService, ICoreConsumerApiClientV2 consumerClientV2, JsConsole jsConsole): base(progressService, navigationManager,
        browserHelper, consumerClient, localizer, galleryStateService, consumerClientV2, jsConsole)
    {
    }
    
   
    protected override async Task SetDefaultPicture()
    {
        // Both checks must pass. An existing cover is never replaced, and with no grouped images
        // there is nothing to choose from.
        if (string.IsNullOrEmpty(SelectedItem.DetailsThumbnailUrl) 
            && GroupedImages.Any())
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // GetLatestImage indexes GroupedImages by its newest date key, so the Any() check
            // above keeps it from being called on an empty dictionary.
            var image = GetLatestImage();
            var imageUrl = image.ImageUrl.EscapeURLPathAndQuery();

            await _jsConsole.LogAsync("SetDefaultPicture: " + imageUrl);

                    // The tag is identified to the server by SelectedItem.Title, so the title must
                    // be the tag name.
                    var response = await _consumerClient.UpdateIrTagCoverPhotoAsync(new IRTagCollectionRequest
                    {
                        Name = SelectedItem.Title,
                        CoverPhoto = imageUrl
                    });
                    // Both thumbnail URLs are built from the cover photo the server returns, not
                    // from the local imageUrl.
                    SelectedItem.DetailsThumbnailUrl = GalleryHelper.BuildDetailsThumbnailUrl(response.CoverPhoto);
                    SelectedItem.ThumbnailUrl = GalleryHelper.BuildThumbnailUrl(response.CoverPhoto);
                    SelectedItem.ModifiedOn = response.ModifiedOn;
                    BuildDescription(SelectedItem);
                    // The entry is stored under the key "CoverPhoto" together with the chosen
                    // image.
                    _galleryStateService.SetData("CoverPhoto",
                        new CoverPhotoInfo(SelectedItem, image));
        }
    }

    protected override void SetExtraParameters(ImageSearchParameters parameters)
    {
        // The collection title doubles as the tag id, so the search returns only images carrying
        // this tag.
        parameters.IrTagIds = [SelectedItem.Title];
    }
}

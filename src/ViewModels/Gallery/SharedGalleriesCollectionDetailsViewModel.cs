/*
 * Shows the images of a gallery shared with the user and sets a cover for it when it has none.
 * SetExtraParameters limits searches to the camera ids of the shared item's devices and flags the
 * search as a shared gallery. SetDefaultPicture sends the newest image's camera, with the item's
 * Id as owner, to UpdateCoverPhotoAsync. It updates the thumbnails only on success.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery
{
    using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
    using ELLEDEX.Blazor.Consumer.Site.Client.Services;
    using ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery;
    using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
    using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
    using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApiV2;
    using Microsoft.Extensions.Localization;

    public class SharedGalleriesCollectionDetailsViewModel : CollectionDetailsViewModel
    {
        #region Constructors

        public SharedGalleriesCollectionDetailsViewModel(
            IProgressService progressService,
            INavigationManager navigationManager,
            IBrowserHelper browserHelper,
            ICoreConsumerApiClient consumerClient,
            IStringLocalizer<Resources.App> localizer,
            IGalleryStateService galleryStateService,
            ICoreConsumerApiClientV2 consumerClientV2,
            JsConsole jsConsole)
            : base(progressService, navigationManager, browserHelper, consumerClient, localizer, galleryStateService, consumerClientV2, jsConsole)
        {
        }

        #endregion Constructors

        #region Methods

        protected override async Task SetDefaultPicture()
        {
            // Runs only when no details thumbnail exists and grouped images are loaded, so
            // GetLatestImage always has an image.
            if (string.IsNullOrEmpty(SelectedItem.DetailsThumbnailUrl)
                && GroupedImages.Any())
            {
                var latestImage = GetLatestImage();
                var latestImageUri = UrlHelper.EscapeURLPathAndQuery(latestImage.ImageUrl);
                // The cover is set per camera, so when the latest image has no CameraId nothing is
                // logged or sent.
                if (latestImage.CameraId.HasValue)
                {
                    await _jsConsole.LogAsync($"SetDefaultPicture: {latestImageUri}");

                    // SelectedItem.Id is sent as the owner user id, so for this view an item's Id
                    // identifies the sharing user.
                    var updateCoverPhotoResponse = await _consumerClient.UpdateCoverPhotoAsync(new UpdateCoverPhotoRequest
                    {
                        CameraId = latestImage.CameraId.Value,
                        OwnerUserId = SelectedItem.Id,
                        CoverPhoto = latestImageUri
                    });
                    if (updateCoverPhotoResponse.Success)
                    {
                        // Unlike albums and saved filters, ModifiedOn and the description are left
                        // unchanged here.
                        SelectedItem.DetailsThumbnailUrl = GalleryHelper.BuildDetailsThumbnailUrl(latestImageUri);
                        SelectedItem.ThumbnailUrl = GalleryHelper.BuildThumbnailUrl(latestImageUri);

                        _galleryStateService.SetData("CoverPhoto", new CoverPhotoInfo(SelectedItem, latestImage));
                    }
                }
            }
        }

        protected override void SetExtraParameters(ImageSearchParameters parameters)
        {
            // An item that is null or not a SharedGalleryCollectionItemModel leaves the parameters
            // untouched.
            if (SelectedItem != null
                && SelectedItem is SharedGalleryCollectionItemModel model_)
            {
                // Every device's CameraId is included, duplicates as well; an item with no devices
                // yields an empty list, which replaces any camera ids already set.
                var cameraIds = model_.Devices.Select(item => item.CameraId).ToList();
                parameters.CameraIds = cameraIds;
                parameters.IsSharedGallery = true;
            }
        }

        #endregion Methods
    }
}

/*
 * Picks and saves a cover photo for an album whose details view opens without one, and limits the
 * album's image search to that album. When SetDefaultPicture runs and the album lacks a details
 * thumbnail, the most recent loaded image becomes the cover through either the favorites endpoint
 * or the regular album endpoint. The album the server returns then drives the refreshed
 * thumbnails, modified date and description. SetExtraParameters narrows each image search by
 * passing the album's Id as the only tag id.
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

    public class MyAlbumsCollectionDetailsViewModel : CollectionDetailsViewModel
    {
        #region Constructors

        public MyAlbumsCollectionDetailsViewModel(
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
            // Runs only when no details thumbnail is set and at least one grouped image is loaded,
            // so an existing cover is never replaced and GetLatestImage is reached only when there
            // is an image.
            if (string.IsNullOrEmpty(SelectedItem.DetailsThumbnailUrl)
                && GroupedImages.Any())
            {
                var latestImage = GetLatestImage();
                var latestImageUri = UrlHelper.EscapeURLPathAndQuery(latestImage.ImageUrl);

                await _jsConsole.LogAsync($"SetDefaultPicture: {latestImageUri}");

                Album updatedAlbum = new Album();
                // The favorites album is edited without an id, while a regular album is edited by
                // Id and resends its current Title as the name alongside the new cover.
                if (SelectedItem.IsFavorite)
                {
                    updatedAlbum = await _consumerClient.EditFavoritesAlbumAsync(new EditFavoritesAlbumRequest
                    {
                        CoverPhoto = latestImageUri
                    });
                }
                else
                {
                    updatedAlbum = await _consumerClient.EditAlbumAsync(SelectedItem.Id, new EditAlbumRequest
                    {
                        AlbumName = SelectedItem.Title,
                        CoverPhoto = latestImageUri
                    });
                }

                // Thumbnails and ModifiedOn come from the returned album rather than from
                // latestImageUri, so the item reflects what the server stored.
                SelectedItem.DetailsThumbnailUrl = GalleryHelper.BuildDetailsThumbnailUrl(updatedAlbum.CoverPhoto);
                SelectedItem.ThumbnailUrl = GalleryHelper.BuildThumbnailUrl(updatedAlbum.CoverPhoto);
                SelectedItem.ModifiedOn = updatedAlbum.ModifiedOn;
                BuildDescription(SelectedItem);

                // Stores the updated item and the chosen image under the "CoverPhoto" key of the
                // gallery state service, after the item's fields are set.
                _galleryStateService.SetData("CoverPhoto", new CoverPhotoInfo(SelectedItem, latestImage));
            }
        }

        protected override void SetExtraParameters(ImageSearchParameters parameters)
        {
            if (SelectedItem != null)
            {
                // Replaces any tag ids already on the parameters; with no selected item they are
                // left as they are.
                parameters.TagIds = new List<int> { SelectedItem.Id };
            }
        }

        #endregion Methods
    }
}

/*
 * Drives the details view of a saved filter: it applies the stored filter to image searches and
 * gives a filter without a cover one taken from its newest image. SetExtraParameters copies each
 * stored criterion from the item's SearchParameters onto the outgoing ImageSearchParameters,
 * reformatting the two time bounds to hours and minutes. SetDefaultPicture saves the chosen cover
 * through EditSavedSearchAsync. It updates the local item only when the response reports success.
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

    public class SavedFiltersCollectionDetailsViewModel : CollectionDetailsViewModel
    {
        #region Constructors

        public SavedFiltersCollectionDetailsViewModel(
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
            // Skips items that already have a details thumbnail and views with no grouped images,
            // so GetLatestImage is reached only when there is an image.
            if (string.IsNullOrEmpty(SelectedItem.DetailsThumbnailUrl)
                && GroupedImages.Any())
            {
                var latestImage = GetLatestImage();
                var latestImageUri = UrlHelper.EscapeURLPathAndQuery(latestImage.ImageUrl);

                await _jsConsole.LogAsync($"SetDefaultPicture: {latestImageUri}");

                // The saved search is resent with its current Id and Title alongside the new cover
                // photo.
                var editSavedSearchResponse = await _consumerClient.EditSavedSearchAsync(new EditSavedSearchParameters
                {
                    Id = SelectedItem.Id,
                    Name = SelectedItem.Title,
                    CoverPhoto = latestImageUri
                });
                // On failure the item keeps its empty thumbnails and no cover info is stored, so
                // the guard above lets the same attempt run again the next time this method is
                // called.
                if (editSavedSearchResponse.Success)
                {
                    // Thumbnails are built from the locally escaped URI, since only Success is
                    // read from the response.
                    SelectedItem.DetailsThumbnailUrl = GalleryHelper.BuildDetailsThumbnailUrl(latestImageUri);
                    SelectedItem.ThumbnailUrl = GalleryHelper.BuildThumbnailUrl(latestImageUri);
                    // ModifiedOn is set to today's local date at midnight rather than to a server
                    // value, before BuildDescription rebuilds the description.
                    SelectedItem.ModifiedOn = DateTime.Today;
                    BuildDescription(SelectedItem);
                    _galleryStateService.SetData("CoverPhoto", new CoverPhotoInfo(SelectedItem, latestImage));
                }
            }
        }

        protected override void SetExtraParameters(ImageSearchParameters parameters)
        {
            // With no selected item or no stored criteria, the parameters are left as they were
            // built before this call.
            if (SelectedItem == null || SelectedItem.SearchParameters == null)
            {
                return;
            }

            // Each criterion is copied as stored, overwriting whatever the parameter already held.
            parameters.HighRes = SelectedItem.SearchParameters.HighRes;

            parameters.CameraIds = SelectedItem.SearchParameters.CameraIds;
            parameters.FolderIds = SelectedItem.SearchParameters.FolderIds;
            parameters.TagIds = SelectedItem.SearchParameters.TagIds;
            parameters.IrTagIds = SelectedItem.SearchParameters.IrTagIds;
            parameters.Ratings = SelectedItem.SearchParameters.Ratings;

            parameters.MoonPhases = SelectedItem.SearchParameters.MoonPhases;
            parameters.TemperatureLow = SelectedItem.SearchParameters.TemperatureLow;
            parameters.TemperatureHigh = SelectedItem.SearchParameters.TemperatureHigh;
            parameters.PressureLow = SelectedItem.SearchParameters.PressureLow;
            parameters.PressureHigh = SelectedItem.SearchParameters.PressureHigh;

            parameters.Flash = SelectedItem.SearchParameters.Flash;
            parameters.DateLow = SelectedItem.SearchParameters.DateLow;
            parameters.DateHigh = SelectedItem.SearchParameters.DateHigh;
            // Times are reformatted as 24-hour "HH:mm", so a stored "19:05:30" becomes "19:05"; a
            // value that does not parse, including null or empty, leaves the parameter's existing
            // value.
            if (DateTimeOffset.TryParse(SelectedItem.SearchParameters.TimeLow, out var timeLow))
            {
                parameters.TimeLow = timeLow.ToString("HH:mm");
            }
            if (DateTimeOffset.TryParse(SelectedItem.SearchParameters.TimeHigh, out var timeHigh))
            {
                parameters.TimeHigh = timeHigh.ToString("HH:mm");
            }
        }

        #endregion Methods
    }
}

/*
 * Loads the user's albums into collection items for the albums list, with a "new album" tile in
 * front. LoadData fetches all albums, sorts them, and maps each to a CollectionItemModel with
 * thumbnail URLs and a localized last-modified description. It then publishes the same sequence to
 * both Items and AllItems.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery
{
    using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
    using ELLEDEX.Blazor.Consumer.Site.Client.Services;
    using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
    using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
    using Microsoft.Extensions.Localization;

    public class MyAlbumsCollectionViewModel : CollectionViewModel
    {
        #region Constructors

        public MyAlbumsCollectionViewModel(
            IProgressService progressService,
            INavigationManager navigationManager,
            Shared.IBrowserHelper browserHelper,
            ICoreConsumerApiClient consumerClient,
            IStringLocalizer<Resources.App> localizer)
            : base(progressService, navigationManager, browserHelper, consumerClient, localizer)
        {
        }

        #endregion Constructors

        #region Methods

        protected override async Task LoadData()
        {
            var response = await _consumerClient.GetAlbumsAsync("", null);
            // The adding tile has no Id and no option button; IsAdding sets it apart from real
            // albums.
            var newAlbum = new CollectionItemModel
            {
                Title = _localizer["NewAlbum"],
                IsOptionButtonVisible = false,
                IsAdding = true,
            };
            // Because false sorts before true, favorites come first, then undated albums before
            // dated ones, then by name; for favorite "Z", undated "B" and dated "A" the order is
            // Z, B, A.
            var data = response.Albums.OrderBy(album => !album.IsFavorite).ThenBy(album => album.ModifiedOn.HasValue).ThenBy(album => album.Name).Select(album =>
            {
                var model = new CollectionItemModel
                {
                    Id = album.AlbumId,
                    Identifier = album.AlbumId.ToString(),
                    ThumbnailUrl = !string.IsNullOrEmpty(album.CoverPhoto) ? GalleryHelper.BuildThumbnailUrl(album.CoverPhoto) : null,
                    DetailsThumbnailUrl = !string.IsNullOrEmpty(album.CoverPhoto) ? GalleryHelper.BuildDetailsThumbnailUrl(album.CoverPhoto) : null,
                    Title = album.Name,
                    Description = album.ModifiedOn == null ? null : new Dictionary<string, string>
                    {
                        { _localizer["LastModified"], DateFormatter.ToShortDateLocal(album.ModifiedOn.Value.LocalDateTime) }
                    },
                    IsOptionButtonVisible = !album.IsFavorite,
                    IsAdding = false,
                    IsFavorite = album.IsFavorite
                };
                return model;
            });
            // data is a deferred LINQ query, so each enumeration of Items or AllItems runs the
            // sort and Select again and builds new model objects.
            Items = data.Prepend(newAlbum);
            AllItems = data.Prepend(newAlbum);
        }

        #endregion Methods
    }
}

/*
 * Builds the saved-filter list shown to the user. LoadData fetches every saved search, orders it,
 * and maps each entry to a CollectionItemModel whose SearchParameters Mapster produces from the
 * saved search, so the details view model can later replay the filter. A "new saved filter" tile
 * is put first and the result is assigned to Items.
 */
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery
{
    public class SavedFiltersCollectionViewModel : CollectionViewModel
    {
        #region Constructors

        public SavedFiltersCollectionViewModel(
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
            var savedSearchesResponse = await _consumerClient.ListSavedSearchesAsync();
            // The adding tile has no id and no option button; IsAdding sets it apart from stored
            // filters.
            var addSavedFilter = new CollectionItemModel
            {
                Title = _localizer["NewSavedFilter"],
                IsOptionButtonVisible = false,
                IsAdding = true,
            };
            // Undated filters sort before dated ones because false orders before true, then by
            // name; for undated "Z" and dated "A" the order is Z, A.
            var data = savedSearchesResponse.SavedSearches.OrderBy(savedFilter => savedFilter.ModifiedOn.HasValue).ThenBy(savedFilter => savedFilter.Name).Select(savedFilter =>
            {
                var model = new CollectionItemModel
                {
                    Id = savedFilter.Id ?? 0,
                    Identifier = savedFilter.Id?.ToString() ?? Guid.NewGuid().ToString(),
                    ThumbnailUrl = !string.IsNullOrEmpty(savedFilter.CoverPhoto) ? GalleryHelper.BuildThumbnailUrl(savedFilter.CoverPhoto) : null,
                    DetailsThumbnailUrl = !string.IsNullOrEmpty(savedFilter.CoverPhoto) ? GalleryHelper.BuildDetailsThumbnailUrl(savedFilter.CoverPhoto) : null,
                    Title = savedFilter.Name,
                    Description = savedFilter.ModifiedOn == null ? null : new Dictionary<string, string>
                    {
                        { _localizer["LastModified"], DateFormatter.ToShortDateLocal(savedFilter.ModifiedOn.Value.LocalDateTime) }
                    },
                    IsOptionButtonVisible = true,
                    IsAdding = false,
                    SearchParameters = savedFilter.Adapt<ImageSearchParametersModel>()
                };
                return model;
            });
            // Only Items is set here.
            Items = data.Prepend(addSavedFilter);
        }

        #endregion Methods
    }
}

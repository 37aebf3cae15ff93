/*
 * Detail view for one deer census collection, paging through the images that fall inside a
 * survey's area and dates and carry the chosen deer tags. When SelectedItem is a
 * DeerCensusCollectionItemModel, each page request looks up the user's survey by its SurveyId,
 * keeps the infrared tags that match the deer types the survey includes, and builds a geospatial
 * search. In every other case an empty parameter set is sent. After the first render, if the item
 * has no details thumbnail and images are loaded, the newest image is saved as the survey's cover
 * photo and published through the gallery state service.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery.Collections;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.AnimalSurveyApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApiV2;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;

public class DeerCensusCollectionDetailsViewModel
    : ImageCollectionBaseViewModel<ImageSearchGeospatialPagingParameters>,
    ICollectionDetailsViewModel
{
    protected readonly IAnimalSurveyApiClient _animalSurveyClient;
    protected readonly IGalleryStateService _galleryStateService;
    protected readonly JsConsole _jsConsole;
    public CollectionItemModel? SelectedItem { get; set; }

    public DeerCensusCollectionDetailsViewModel(
        IProgressService progressService,
        INavigationManager navigationManager,
        IBrowserHelper browserHelper,
        ICoreConsumerApiClient consumerClient,
        IStringLocalizer<App> localizer,
        IAnimalSurveyApiClient animalSurveyClient,
        IGalleryStateService galleryStateService,
        ICoreConsumerApiClientV2 consumerClientV2,
        JsConsole jsConsole)
        : base(consumerClient, consumerClientV2, progressService, navigationManager, browserHelper)
    {
        _animalSurveyClient = animalSurveyClient;
        _galleryStateService = galleryStateService;
        _jsConsole = jsConsole;
    }

    protected override async Task<ImageSearchGeospatialPagingParameters> SetParametersAsync(int pageIndex)
    {
        var parameters = new ImageSearchGeospatialPagingParameters();
        // The pattern match also rejects a null SelectedItem, which falls through to the empty
        // parameter set.
        if (SelectedItem is DeerCensusCollectionItemModel deerCensusCollectionItemModel)
        {
            var surveyId = deerCensusCollectionItemModel.SurveyId;

            return await AddAnimalCensusTagFilterAsync(surveyId, pageIndex);
        }
        return await Task.FromResult(parameters);
    }

    protected override async Task<ImageSearchResponse> LoadDataAsync(ImageSearchGeospatialPagingParameters parameters)
    {
        // Uses the geospatial paging endpoint, unlike the plain image search used by the generic
        // detail view.
        return await _consumerClientV2.ImageSearchGeospatialPagingAsync(parameters);
    }

    public override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (firstRender)
        {
            // Runs once per instance, after the base has handled the first render.
            await SetDefaultPicture();
        }
    }

    public void SetSelectedItem(CollectionItemModel? selectedItem)
    {
        SelectedItem = selectedItem;
    }

    private async Task SetDefaultPicture()
    {
        // SelectedItem is assumed to be non-null here. A cover is picked only when the item has no
        // details thumbnail yet and at least one image group is loaded.
        if (string.IsNullOrEmpty(SelectedItem!.DetailsThumbnailUrl) && GroupedImages.Any())
        {
            var image = GetLatestImage();

            // The escaped URL is the single string that is logged, saved as the cover and used for
            // both thumbnail URLs.
            string cp = UrlHelper.EscapeURLPathAndQuery(image.ImageUrl);
            await _jsConsole.LogAsync("SetDefaultPicture: " + cp);

            // The cast assumes SelectedItem is a DeerCensusCollectionItemModel.
            var res = await _animalSurveyClient.UpdateAnimalSurveyCoverPhotoAsync(new UpdateAnimalSurveyCoverPhotoRequest { SurveyId = ((DeerCensusCollectionItemModel)SelectedItem).SurveyId, CoverPhoto = cp });
            // The item's thumbnails and the shared state change only when the update returns a
            // response; a null response leaves everything as it was.
            if (res is not null)
            {
                SelectedItem!.DetailsThumbnailUrl = GalleryHelper.BuildDetailsThumbnailUrl(cp);
                SelectedItem.ThumbnailUrl = GalleryHelper.BuildThumbnailUrl(cp);

                // Stored under the CoverPhoto key together with the chosen image, so readers of
                // that key get both the item and its new cover image.
                _galleryStateService.SetData("CoverPhoto", new CoverPhotoInfo(SelectedItem, image));
            }
        }
    }

    private async Task<ImageSearchGeospatialPagingParameters> AddAnimalCensusTagFilterAsync(string surveyId, int pageIndex)
    {
        // The user's full survey list is fetched on every page request and then searched by id.
        var surveys = await _animalSurveyClient.GetUserSurveysAsync();

        if (surveys.Surveys is not null)
        {

            // Ids are compared as strings because the item keeps SurveyId as a string.
            var survey = surveys.Surveys.Where(s => s.SurveyId.ToString() == surveyId).FirstOrDefault();
            if (survey is null)
            {
                // An unknown survey id yields an empty parameter set rather than an error.
                return new ImageSearchGeospatialPagingParameters();
            }

            // && binds tighter than ||, so Doe tags are always kept, while Buck and Fawn tags also
            // need IncludeBuck or IncludeFawn. For example, a survey with IncludeBuck true and
            // IncludeFawn false keeps Doe and Buck tags and drops Fawn tags.
            var tags = (await _consumerClient.GetIRTagsAsync()).IRTags
                .Where(tag =>
                    tag.Name!.Contains("Doe", StringComparison.OrdinalIgnoreCase)
                    || tag.Name!.Contains("Buck", StringComparison.OrdinalIgnoreCase) && survey.IncludeBuck
                    || tag.Name!.Contains("Fawn", StringComparison.OrdinalIgnoreCase) && survey.IncludeFawn)
                .Select(tag => tag.Name)
                .ToList();

            // If no tag matches, no filter is built and the empty parameter set below is returned.
            if (tags.Count > 0)
            {

                // Survey dates are turned into local times. The BufferSize page size and the
                // newest-first order match the other collection search.
                var parameters = new ImageSearchGeospatialPagingParameters()
                {
                    DateHigh = survey.EndDate.LocalDateTime,
                    DateLow = survey.StartDate.LocalDateTime,
                    IrTagIds = tags!,
                    SearchAreaCoordinates = survey.AreaCoordinates,
                    PageSize = BufferSize,
                    PageIndex = pageIndex,
                    Order = ImageSortOrder.SetDescending
                };
                return parameters;
            }
        }

        // Also reached when the survey list is null.
        return new ImageSearchGeospatialPagingParameters();
    }
}

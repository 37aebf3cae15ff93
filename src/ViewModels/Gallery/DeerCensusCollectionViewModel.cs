/*
 * Lists the user's deer census collections as gallery items. LoadData fetches the animal survey
 * collections during initialization, sorts them, maps each one to a DeerCensusCollectionItemModel
 * and assigns the sequence to Items. A cover photo gets the size query w=216&h=120 for the list
 * thumbnail and w=330&h=212 for the details thumbnail; without a cover photo, both are null.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.AnimalSurveyApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;
public class DeerCensusCollectionViewModel : CollectionViewModel
{
    protected readonly IAnimalSurveyApiClient _animalSurveyClient;

    public DeerCensusCollectionViewModel(
        IProgressService progressService,
        INavigationManager navigationManager,
        IBrowserHelper browserHelper,
        ICoreConsumerApiClient consumerClient,
        IAnimalSurveyApiClient animalSurveyClient,
        IStringLocalizer<App> localizer) : base(progressService, navigationManager, browserHelper, consumerClient, localizer)
    {
        _animalSurveyClient = animalSurveyClient;
    }

    protected override async Task LoadData()
    {
        // OrderBy on a bool puts false before true, so collections without ModifiedOn come first
        // and the rest follow, newest modification first. For example, one unmodified collection
        // and two modified at times 1 and 3 come out as unmodified, 3, 1.
        var collections = (await _animalSurveyClient.GetAnimalSurveyCollectionsAsync()).AnimalSurveyCollections
            .OrderBy(collection => collection.ModifiedOn != null)
            .ThenByDescending(collection => collection.ModifiedOn)
            .Select(collection => new DeerCensusCollectionItemModel()
            {
                Id = collection.AnimalSurveyCollectionId,
                Identifier = collection.AnimalSurveyCollectionId.ToString(),
                ThumbnailUrl = !string.IsNullOrEmpty(collection.CoverPhoto) ? collection.CoverPhoto + "?w=216&h=120" : null,
                DetailsThumbnailUrl = !string.IsNullOrEmpty(collection.CoverPhoto) ? collection.CoverPhoto + "?w=330&h=212" : null,
                Title = $"{collection.SurveyStartDate.ToShortDateLocal()} - {collection.SurveyEndDate.ToShortDateLocal()}",
                Description = new Dictionary<string, string?> {
                    { "", collection.SurveyName },
                    { _localizer["CreatedOn"], collection.SurveyCreatedOnDate.ToShortDateLocal() }
                },
                IsOptionButtonVisible = true,
                IsAdding = false,
                SurveyId = collection.SurveyId
            });

        // The query is deferred, so every enumeration of Items reruns the mapping and creates new
        // item objects. A change made to one enumerated item is not seen on the next pass.
        Items = collections;
    }
}

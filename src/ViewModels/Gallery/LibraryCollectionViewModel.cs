/*
 * Loads the main library from the V2 image search. Every page uses the same fixed filter ranges
 * and newest-taken-first order, and only the page index changes.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApiV2;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;



public class LibraryCollectionViewModel: ImageCollectionBaseViewModel<ImageSearchParameters>
{
    public LibraryCollectionViewModel(ICoreConsumerApiClient consumerClient, IProgressService progressService, INavigationManager navigationManager, IBrowserHelper browserHelper, ICoreConsumerApiClientV2 consumerClientV2
        ) : base(consumerClient, consumerClientV2, progressService, navigationManager, browserHelper)
    {
    }
    
    /// <summary>
    /// The V2 client is used here, not the V1 client that is also passed to the base.
    /// </summary>
    protected override async Task<ImageSearchResponse> LoadDataAsync(ImageSearchParameters parameters)
    {
        return await _consumerClientV2.ImageSearchAsync(parameters);
    }

    protected override Task<ImageSearchParameters> SetParametersAsync(int pageIndex)
    {
        // PageSize matches BufferSize (48), so one page fills the base class's buffer.
        return Task.FromResult(new ImageSearchParameters
        {
            TemperatureLow = -20,
            TemperatureHigh = 120,
            PressureLow = 25f,
            PressureHigh = 32f,
            PageSize = BufferSize,
            PageIndex = pageIndex,
            Order = ImageSortOrder.TakenDescending
        });
    }
}

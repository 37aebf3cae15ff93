/*
 * Abstract base for a collection's detail view that pages through images with the V2 image search.
 * Each page request builds ImageSearchParameters from fixed temperature and pressure ranges, the
 * base page size and a newest-first order. It then hands them to SetExtraParameters so a subclass
 * can add filters, and LoadDataAsync sends the result. After the first render, a subclass-supplied
 * SetDefaultPicture runs once. A cover-photo callback can arrive as a component parameter.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery.Collections;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApiV2;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;

public abstract class CollectionDetailsViewModel : ImageCollectionBaseViewModel<ImageSearchParameters>, ICollectionDetailsViewModel
{
    protected readonly JsConsole _jsConsole;
    protected readonly IStringLocalizer<App> _localizer;
    protected readonly IGalleryStateService _galleryStateService;
    public CollectionItemModel? SelectedItem { get; set; }
    /// <summary>
    /// Filled only in SetParametersAsync(ParameterView) when a parameter with this name is passed;
    /// otherwise it keeps its default, empty value.
    /// </summary>
    protected EventCallback<CollectionItemModel> OnCoverPhotoUpdated { get; private set; }

    public CollectionDetailsViewModel(
        IProgressService progressService,
        INavigationManager navigationManager,
        IBrowserHelper browserHelper,
        ICoreConsumerApiClient consumerClient,
        IStringLocalizer<App> localizer,
        IGalleryStateService galleryStateService,
        ICoreConsumerApiClientV2 consumerClientV2,
        JsConsole jsConsole) : base(consumerClient, consumerClientV2, progressService, navigationManager, browserHelper)
    {
        _localizer = localizer;
        _galleryStateService = galleryStateService;
        _jsConsole = jsConsole;
    }

    public void SetSelectedItem(CollectionItemModel? selectedItem)
    {
        SelectedItem = selectedItem;
    }

    public override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // Only on the first render, so the default picture is chosen once per instance and not
        // again on each re-render.
        if (firstRender)
        {
            await SetDefaultPicture();
        }
    }

    protected abstract Task SetDefaultPicture();

    protected override Task<ImageSearchParameters> SetParametersAsync(int pageIndex)
    {
        // The search ranges are fixed: temperature from -20 to 120 and pressure from 25 to 32.
        // Only the page index varies between calls.
        var parameters = new ImageSearchParameters
        {
            TemperatureLow = -20,
            TemperatureHigh = 120,
            PressureLow = 25,
            PressureHigh = 32,
            PageSize = BufferSize,
            PageIndex = pageIndex,
            Order = ImageSortOrder.SetDescending
        };

        // Runs after the defaults are set, so an override can replace any of them as well as add
        // its own filters.
        SetExtraParameters(parameters);

        return Task.FromResult(parameters);
    }

    protected override async Task<ImageSearchResponse> LoadDataAsync(ImageSearchParameters parameters)
    {
        return await _consumerClientV2.ImageSearchAsync(parameters);
    }

    /// <summary>
    /// Empty hook; overriding it is how a derived detail view narrows the search.
    /// </summary>
    protected virtual void SetExtraParameters(ImageSearchParameters parameters)
    {

    }

    public async override Task SetParametersAsync(ParameterView parameters)
    {
        // The base handles the parameters first. The callback is then looked up by name, so the
        // parent must pass it under exactly the name OnCoverPhotoUpdated.
        await base.SetParametersAsync(parameters);
        if (parameters.TryGetValue<EventCallback<CollectionItemModel>>(nameof(OnCoverPhotoUpdated), out var value))
            OnCoverPhotoUpdated = value;
    }

    protected virtual void BuildDescription(CollectionItemModel collectionItemModel)
    {
        // Description is null when the item has no modification time. Otherwise it holds one
        // entry, keyed by the localized LastModified label, whose value is the modification time
        // shown as a local short date.
        collectionItemModel.Description = collectionItemModel.ModifiedOn == null ? null : new()
        {
            { _localizer["LastModified"], collectionItemModel.ModifiedOn.Value.LocalDateTime.ToShortDateLocal()! }
        };
    }
}

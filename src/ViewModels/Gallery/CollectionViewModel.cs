/*
 * Abstract base for gallery pages that list collections. During loading initialization it awaits
 * LoadData, which subclasses override to fill Items, and only then runs the base initialization.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;

public abstract class CollectionViewModel : WebViewModel
{
    protected readonly ICoreConsumerApiClient _consumerClient;
    protected readonly IStringLocalizer<App> _localizer;

    public IEnumerable<CollectionItemModel>? Items { get; set; }
    /// <summary>
    /// Nothing in this class assigns AllItems; subclasses decide whether to keep an unfiltered list
    /// alongside Items.
    /// </summary>
    public IEnumerable<CollectionItemModel>? AllItems { get; set; }

    public CollectionViewModel(IProgressService progressService,
        INavigationManager navigationManager,
        IBrowserHelper browserHelper,
        ICoreConsumerApiClient consumerCLient,
        IStringLocalizer<App> localizer) : base(progressService, navigationManager, browserHelper)
    {
        _consumerClient = consumerCLient;
        _localizer = localizer;
    }

    public override async Task OnInitializedWithLoadingAsync()
    {
        // Awaited before the base call, so Items is already filled when the base initialization
        // runs.
        await LoadData();
        await base.OnInitializedWithLoadingAsync();
    }

    protected virtual Task LoadData() => Task.CompletedTask;

    /// <summary>
    /// Does nothing by default; an override can react to the search text, for example by narrowing
    /// Items.
    /// </summary>
    public virtual void HandleSearchChanged(string? searchText)
    {
    }
}

/*
 * Holds the plan details shown on a hunt plan info page and the navigation away from it. Each
 * property raises a change notification only when its value actually differs. Initialization sets
 * fixed values. Cancelling clears one local-storage key and then navigates to the cancellation
 * confirmation for the current plan id.
 */
using Blazored.LocalStorage;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using IProgressService = ELLEDEX.Blazor.Consumer.Site.Client.Services.IProgressService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.HuntPlanning;

public class HuntPlanInfoViewModel : AuthenticatedBaseViewModel
{
    private readonly ICoreSubscriptionApiClient _subscriptionClient;
    private readonly ICoreConsumerApiClient _coreConsumerApiClient;
    private readonly IStringLocalizer<App> _localizer;
    private readonly ILocalStorageService _localStorageService;
    private int _planId;
    private string _subscriptionName = string.Empty;
    private int _counterResetValue;

    /// <summary>
    /// Used to build the cancellation URL; with the default of 0, that URL ends in /0.
    /// </summary>
    public int PlanId
    {
        get => _planId;
        set
        {
            if (_planId != value)
            {
                _planId = value;
                OnPropertyChanged();
            }
        }
    }

    public string SubscriptionName
    {
        get => _subscriptionName;
        set
        {
            if(_subscriptionName != value)
            {
                _subscriptionName = value;
                OnPropertyChanged();
            }
        }
    }

    public int CounterResetValue
    {
        get => _counterResetValue;
        set
        {
            if(_counterResetValue != value)
            {
                _counterResetValue = value;
                OnPropertyChanged();
            }
        }
    }

    public HuntPlanInfoViewModel(ICoreSubscriptionApiClient subscriptionClient,
        ICoreConsumerApiClient coreConsumerApiClient,
        IProgressService progressService,
        IStringLocalizer<App> localizer,
        INavigationManager navigationManager,
        IBrowserHelper browserHelper,
        ILocalStorageService localStorageService)
        : base(progressService, navigationManager, browserHelper)
    {
        _subscriptionClient = subscriptionClient;
        _coreConsumerApiClient = coreConsumerApiClient;
        _localizer = localizer;
        _localStorageService = localStorageService;
    }

    public override async Task OnInitializedWithLoadingAsync()
    {
        // The field is written directly, so no change notification is raised for
        // CounterResetValue, unlike SubscriptionName on the next line.
        _counterResetValue = 23;
        SubscriptionName = "Advanced";
    }

    public void NavigateToChangePlan()
    {
    }

    public async Task NavigateToCancelPlan()
    {
        // The key is removed only if it exists; the navigation below happens either way.
        if (await _localStorageService.ContainKeyAsync("Meid"))
        {
            await _localStorageService.RemoveItemAsync("Meid");
        }
        // The plan id comes from the backing field, so it is whatever PlanId was last set to.
        _navigationManager.NavigateTo($"/cancel-plan/confirm-cancellation/{_planId}", forceLoad: true);
    }

    /// <summary>
    /// Back always goes to the subscriptions management page, whatever page came before, and true
    /// is returned to the caller.
    /// </summary>
    public override bool HandleCustomBack()
    {
        _navigationManager.NavigateTo("/manage-subscriptions", forceLoad: true);
        return true;
    }
}

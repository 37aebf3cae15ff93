/*
 * Shows the summary for one feeder plan, identified by PlanId, and routes to payment.
 * Initialization loads the active feeder plans, device details and an optional "app" layout flag
 * from local storage, picks the plan matching PlanId, and then checks whether a credit card is on
 * file. Changing SelectedSubscriptionPlan triggers the annual savings calculation through the
 * OnPropertyChanged override, which reads _activePlans, so the list has to be filled before the
 * plan is assigned. PlanId also has to be set before initialization. NextStep goes to payment when
 * a card exists and to the billing address otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using Mapster;
using Microsoft.Extensions.Localization;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

public class FeederPlanSummaryViewModel : AuthenticatedBaseViewModel
{
    private readonly ILocalStorageService _localStorageService;
    protected SubscriptionPlan _selectedSubscriptionPlan;
    private int _planId;
    private readonly INotificationService _notificationService;
    private readonly ICoreSubscriptionApiClient _subscriptionClient;
    private readonly IStringLocalizer<App> _localizer;
    private bool _hasCardOnFile;
    /// <summary>
    /// Holds the feeder plans loaded during initialization; it is cleared before each refill so
    /// that repeated loads do not duplicate entries.
    /// </summary>
    private readonly List<DevicePlan> _activePlans = new();
    private string _deviceSerial = string.Empty;
    private string _deviceMeid = string.Empty;
    /// <summary>
    /// Null when no "app" value was stored; HandleCustomBack then leaves the app parameter off the
    /// back link.
    /// </summary>
    private DialogService.LayoutType? _layoutType;
    private double _annualSavings;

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

    public SubscriptionPlan SelectedSubscriptionPlan
    {
        get => _selectedSubscriptionPlan;
        set
        {
            _selectedSubscriptionPlan = value;
            OnPropertyChanged();
        }
    }

    public double AnnualSavings
    {
        get => _annualSavings;
        set
        {
            if (_annualSavings != value)
            {
                _annualSavings = value;
                OnPropertyChanged();
                // AnnualSavingInformationSummary is derived from this value, so bindings to it
                // must be told to refresh as well.
                OnPropertyChanged(nameof(AnnualSavingInformationSummary));
            }
        }
    }

    /// <summary>
    /// For example, an annual plan priced 99.99 renders "$99.99 USD/" followed by the localized
    /// "Year" text.
    /// </summary>
    public string SubcriptionPriceLabel => $"${SelectedSubscriptionPlan.Price} USD/{SubscriptionPricePeriodLabel}";
    public string SubscriptionTypeLabel => SelectedSubscriptionPlan.IsAnnual ? _localizer["Annually"] : _localizer["Monthly"];  
    public string SubscriptionPricePeriodLabel => SelectedSubscriptionPlan.IsAnnual ? _localizer["Year"] : _localizer["Month"];    
    public string AnnualSavingInformationSummary => _localizer["Savings", AnnualSavings];
    public string FeederUsageDetails => _localizer["FeederUsageDetails"];

    public FeederPlanSummaryViewModel(INotificationService notificationService, ICoreSubscriptionApiClient subscriptionClient, 
        IProgressService progressService, IStringLocalizer<App> localizer, 
        INavigationManager navigationManager, ILocalStorageService localStorageService, IBrowserHelper browserHelper)
        : base(progressService, navigationManager, browserHelper)
    {
        _notificationService = notificationService;
        _subscriptionClient = subscriptionClient;
        _localizer = localizer;
        // At this point PlanId is 0, so the change hook runs but computes no savings.
        SelectedSubscriptionPlan = new SubscriptionPlan();
        _localStorageService = localStorageService;
    }

    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // Recalculates savings whenever a new plan is assigned through the property setter.
        if (propertyName == nameof(SelectedSubscriptionPlan))
        {
            SubscriptionPlanChanged();
        }
    }

    public override async Task OnInitializedWithLoadingAsync()
    {
        try
        {
            var activePlanResponse = await _subscriptionClient.GetActiveDevicePlansAsync("F");
            if (activePlanResponse.Success)
            {
                var serial = await _localStorageService.GetItemAsync<string>("SerialNumber");
                _deviceSerial = serial;
                var meid = await _localStorageService.GetItemAsync<string>("Meid");
                _deviceMeid = meid;
                var app = await _localStorageService.GetItemAsync<string>("app");
                if (!string.IsNullOrEmpty(app))
                {
                    // Only a case-insensitive match of "Web" gives the Web layout; any other
                    // non-empty value gives Mobile.
                    _layoutType = string.Equals(app, DialogService.LayoutType.Web.ToString(), StringComparison.OrdinalIgnoreCase) ? DialogService.LayoutType.Web : DialogService.LayoutType.Mobile;
                }

                _activePlans.Clear();
                _activePlans.AddRange(activePlanResponse.DataPlans);
                // Without a match the empty plan set in the constructor stays selected, and no
                // savings are shown.
                var currentActivePlan = _activePlans.FirstOrDefault(p => p.Id == PlanId);
                if (currentActivePlan != null)
                {
                    // _activePlans is already filled here, so the savings hook triggered by this
                    // assignment can find the monthly plan.
                    SelectedSubscriptionPlan = currentActivePlan.Adapt<SubscriptionPlan>();
                }
            }
            
            // The card check runs even when the plan request failed. A 404 from either exception
            // type means no card is on file, and other errors are rethrown to the outer catch,
            // which shows the plan error message.
            try
            {
                var actualCreditCardOnFile = await _subscriptionClient.GetCreditCardOnFileAsync();
                if (actualCreditCardOnFile is { Success: true } &&
                    !string.IsNullOrEmpty(actualCreditCardOnFile.Last4))
                {
                    _hasCardOnFile = true;
                }
            }
            catch (ApiException<ProblemDetails> ex)
            {
                if (ex?.Result?.Status == 404)
                {
                    _hasCardOnFile = false;
                }
                else
                {
                    throw;
                }
            }
            catch (HttpRequestException exp)
            {
                if (exp.StatusCode.Equals(HttpStatusCode.NotFound))
                {
                    _hasCardOnFile = false;
                }
                else
                {
                    throw;
                }
            }
        }
        catch (Exception )
        {
            _notificationService.ShowError(_localizer["SelectedPlanErrorMessage"]);
        }
    }

    private void SubscriptionPlanChanged()
    {
        // Savings only apply when the selected plan is annual and a real PlanId is set.
        if (_selectedSubscriptionPlan != null && _selectedSubscriptionPlan.IsAnnual && _activePlans != null && PlanId > 0)
        {
            // Finds the monthly plan that names this annual plan as its AnnualPlanId.
            var monthlyCurrentPlan = _activePlans.FirstOrDefault(p => p.AnnualPlanId == PlanId && !p.IsAnnual);
            if (monthlyCurrentPlan != null)
            {
                // For example, monthly 9.99 and annual 99.99 give 9.99 × 12 − 99.99 = 19.89.
                AnnualSavings = Math.Round(((monthlyCurrentPlan.Price * 12) - _selectedSubscriptionPlan.Price), 2);
            }
        }
    }

    public override bool HandleCustomBack()
    {
        // With the Web layout this adds "&app=Web" to the back link.
        var layoutQueryParam = _layoutType.HasValue
            ? $"&app={_layoutType}"
            : string.Empty;
        // Serial and MEID come from local storage and are inserted into the query string as
        // stored.
        var navigateUrl = $"/activate-device/feeder?serialNumber={_deviceSerial}&meid={_deviceMeid}{layoutQueryParam}";
        _navigationManager.NavigateTo(navigateUrl, false, true);
        return true;
    }

    public async Task NextStep()
    {
        if (_hasCardOnFile)
        {
            // This flag is set only when a card exists; no false value is written otherwise.
            await _localStorageService.SetItemAsync("USE_CARD_ON_FILE", true);
        }

        var url = _hasCardOnFile ? $"/payment/{PlanId}" : $"/billing-address/{PlanId}";
        _navigationManager.NavigateTo(url, false, true);
    }
}

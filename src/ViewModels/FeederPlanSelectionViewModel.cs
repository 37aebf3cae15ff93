/*
 * Loads the active feeder plans, turns each into a display model with a saved percentage for
 * annual plans, and keeps the user's chosen plan id in local storage so that the choice survives
 * page reloads. On initialization the stored id is restored into SelectedPlan. RetrieveDataAsync
 * fills Plans with annual plans first and, when no choice is stored, selects the first annual
 * plan. NavigateToSummary then carries the chosen id in the summary route.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using Mapster;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels
{
    public class FeederPlanSelectionViewModel : DeviceValidationViewModel
    {
        public const string FEEDER_PLAN_RADIO_GROUP_AUTOMATION_ID = "feeder-plan-selection-radio-group";
        public const string FEEDER_PLAN_CHOOSE_BUTTON_AUTOMATION_ID = "feeder-plan-choose-button";
        
        private readonly ICoreSubscriptionApiClient _subscriptionService;
        /// <summary>
        /// Plan id the user picked; zero means no choice yet, and RetrieveDataAsync replaces it
        /// with a default.
        /// </summary>
        private int _selectedPlan { get; set; }
        private ICollection<FeederDevicePlanModel> _plans { get; set; } = new List<FeederDevicePlanModel>();

        public FeederPlanSelectionViewModel(ICoreSubscriptionApiClient subscriptionService,
            IValidationHelper deviceValidationHelper,
            INavigationManager navigationManager,
            ILocalStorageService localStorageService,
            INotificationService notificationService,
            IProgressService progressService,
            IStringLocalizer<App> localizer,
            IBrowserHelper browserHelper)
            : base(notificationService, deviceValidationHelper, navigationManager, localStorageService, progressService, localizer, browserHelper)
        {
            _subscriptionService = subscriptionService;
        }

        public int SelectedPlan
        {
            get => _selectedPlan;
            set
            {
                _selectedPlan = value;
                OnPropertyChanged(nameof(SelectedPlan));
                // Save it in the local storage.
                _localStorageService.SetItemAsync("selectedFeederPlan", value);
            }
        }

        public ICollection<FeederDevicePlanModel> Plans
        {
            get => _plans;
            set
            {
                _plans = value;
                OnPropertyChanged(nameof(Plans));
            }
        }

        public override async Task OnInitializedWithLoadingAsync()
        {
            // A stored value of zero is treated as no choice when the plans load.
            var storedPlan = await _localStorageService.GetItemAsync<int>("selectedFeederPlan");
            SelectedPlan = storedPlan;
            await base.OnInitializedWithLoadingAsync();
        }

        protected override async Task RetrieveDataAsync()
        {
            try
            {
                ShowProgressIndicator("Loading...");
                // "F" selects feeder plans; the same code is written to storage as DeviceType
                // below, but only when the request succeeds.
                var activePlanResponse = await _subscriptionService.GetActiveDevicePlansAsync("F");
                if (activePlanResponse.Success)
                {
                    await _localStorageService.SetItemAsync("DeviceType", "F");
                    // Sorting a bool descending puts annual plans (true) before monthly ones
                    // (false).
                    foreach (var dataPlan in activePlanResponse.DataPlans.OrderByDescending(m => m.IsAnnual))
                    {
                        var feederDataPlan = dataPlan.Adapt<FeederDevicePlanModel>();
                        // Finds the monthly plan whose AnnualPlanId points at this annual plan and
                        // computes the discount against it; if no such plan exists, FirstOrDefault
                        // passes null. Monthly plans always get null.
                        feederDataPlan.SavedPercentage = dataPlan.IsAnnual ? SubscriptionHelper.CalculateAnnualDiscountPercentage(activePlanResponse.DataPlans.FirstOrDefault(m => m.AnnualPlanId == dataPlan.Id)) : null;
                        Plans.Add(feederDataPlan);
                    }
                    
                    if (SelectedPlan == 0)
                    {
                        // Because annual plans come first, this is the first plan in the list; if
                        // there are no annual plans it stays 0.
                        SelectedPlan = Plans.FirstOrDefault(dataPlan => dataPlan.IsAnnual)?.Id ?? 0;
                    }
                }
            }
            finally
            {
                HideProgressIndicator();
            }
        }

        public override bool HandleCustomBack()
        {
            _navigationManager.NavigateTo($"/activate-device", false, true);
            // Returns true after navigating here, so the view model handles the back action
            // itself.
            return true;
        }
        
        /// <summary>
        /// With no selection this navigates to "/feeder-plan-summary/0".
        /// </summary>
        public void NavigateToSummary() => _navigationManager.NavigateTo($"/feeder-plan-summary/{SelectedPlan}", false, true);
    }
}

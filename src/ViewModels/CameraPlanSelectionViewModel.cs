/*
 * Lets the user pick a camera plan and a billing cycle, then sends them to a summary page for that
 * plan. Initialization restores the last plan id and cycle from local storage, and turns on Canada
 * pricing only when the "app-canada" feature is enabled and the account's declared country is
 * "CA". RetrieveDataAsync loads the "L" plans and maps each one into plans. It then fills
 * DisplayedPlans with the plans for the current cycle and picks one of them. The SelectedPlan and
 * SelectedBillingCycle setters write every change back to local storage, so a later visit can
 * restore the choice. Switching cycles keeps the same list position, not the same plan id.
 */
using Blazored.LocalStorage;
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.ServerServices;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels
{
    public class CameraPlanSelectionViewModel : DeviceValidationViewModel
    {
        /// <summary>
        /// Holds every mapped plan, annual and monthly alike. displayedPlans is the subset for the
        /// current cycle.
        /// </summary>
        private ICollection<DevicePlanModel> plans;
        private IEnumerable<DevicePlanModel> displayedPlans;
        /// <summary>
        /// Stores a plan Id, not a list index. Zero is treated as no selection.
        /// </summary>
        private int selectedPlan;
        private bool _showCanadaPricing;
        private BillingCycle selectedBillingCycle;
        /// <summary>
        /// One tab per BillingCycle value. The label key is "Billed" plus the enum name, so
        /// Annually looks up "BilledAnnually". Value carries the enum's integer so a tab maps back
        /// to its cycle.
        /// </summary>
        public IEnumerable<TabOptionModel> TabOptions => Enum.GetValues(typeof(BillingCycle)).Cast<BillingCycle>().Select(value => new TabOptionModel
        {
            Label = _localizer[$"Billed{Enum.GetName(typeof(BillingCycle), value)}"] ?? string.Empty,
            Value = (int)value
        });

        public IEnumerable<DevicePlanModel> DisplayedPlans
        {
            get => displayedPlans;
            set
            {
                displayedPlans = value;
                OnPropertyChanged("DisplayedPlans");
            }
        }

        public int SelectedPlan
        {
            get => selectedPlan;
            set
            {
                selectedPlan = value;
                // The storage write is started but not awaited, so the property change is raised
                // before the write finishes.
                _localStorageService.SetItemAsync("selectedCameraPlan", value);
                OnPropertyChanged("SelectedPlan");
            }
        }
        
        public bool ShowCanadaPricing
        {
            get => _showCanadaPricing;
            set
            {
                // Raises the change notification only when the value actually differs.
                if (_showCanadaPricing != value)
                {
                    _showCanadaPricing = value;
                    OnPropertyChanged("ShowCanadaPricing");
                }
            }
        }

        public BillingCycle SelectedBillingCycle
        {
            get => selectedBillingCycle;
            set
            {
                selectedBillingCycle = value;
                _localStorageService.SetItemAsync("selectedCameraBillingCycle", value);
                OnPropertyChanged("SelectedBillingCycle");
            }
        }

        private ICoreSubscriptionApiClient _coreSubscriptionApiClient;
        private IUserService _userService;
        private ICoreConsumerApiClient _coreConsumerApiClient;
        public CameraPlanSelectionViewModel(INotificationService notificationService, ICoreSubscriptionApiClient coreSubscriptionApiClient, IValidationHelper deviceValidationHelper, INavigationManager navigationManager, ILocalStorageService localStorageService, IProgressService progressService, IStringLocalizer<App> localizer, IBrowserHelper browserHelper, IUserService userService, ICoreConsumerApiClient coreConsumerApiClient)
            : base(notificationService, deviceValidationHelper, navigationManager, localStorageService, progressService, localizer, browserHelper)
        {
            _coreSubscriptionApiClient = coreSubscriptionApiClient;
            _userService = userService;
            _coreConsumerApiClient = coreConsumerApiClient;
            plans = new List<DevicePlanModel>();
            displayedPlans = new DevicePlanModel[0];
        }

        public override async Task OnInitializedWithLoadingAsync()
        {
            int selectedCameraPlan = await _localStorageService.GetItemAsync<int>("selectedCameraPlan");
            // A stored value of 0 later makes InitPlans fall back to the default position.
            SelectedPlan = selectedCameraPlan;
            BillingCycle selectedCameraBillingCycle = await _localStorageService.GetItemAsync<BillingCycle>("selectedCameraBillingCycle");
            // A stored cycle of 0 counts as unset and falls back to Annually.
            SelectedBillingCycle = ((selectedCameraBillingCycle != 0) ? selectedCameraBillingCycle : BillingCycle.Annually);
            UserDetailsResponse accountDetails = await _userService.GetAccountDetailsAsync();
            bool isCanadaFeature = await _coreConsumerApiClient.Feature2Async("app-canada");
            // If the account details are null, the country test fails and Canada pricing stays
            // off.
            ShowCanadaPricing = isCanadaFeature && accountDetails?.DeclaredCountry == "CA";
            await base.OnInitializedWithLoadingAsync();
        }

        protected override async Task RetrieveDataAsync()
        {
            ShowProgressIndicator("Loading...");
            var planResponse = await _coreSubscriptionApiClient.GetAllDevicePlansAsync("L");
            // Sorting by price descending means list indexes run from the most to the least
            // expensive plan within each cycle.
            var cameraPlans = from x in planResponse.DataPlans
                              orderby x.Price descending
                              select x;
            await _localStorageService.SetItemAsync("DeviceType", "L");
            foreach (DevicePlan dataPlan in cameraPlans)
            {
                // The whole sorted sequence is passed in so an annual plan can find its monthly
                // counterpart.
                DevicePlanModel cameraPlan = GetPlanDetails(cameraPlans, dataPlan);
                plans.Add(cameraPlan);
            }

            // Must run after plans is filled, because it filters and indexes that list.
            InitPlans();
            HideProgressIndicator();
        }

        private void InitPlans()
        {
            SetDisplayedPlans(SelectedBillingCycle);
            // Index 1 is the second-priciest plan of the cycle. A stored id that is not in the
            // current cycle gives IndexOf -1, which also resets to 1. ElementAt needs the filtered
            // list to have an element at that index.
            int indexSelectedPlan = 1;
            if (SelectedPlan != 0)
            {
                indexSelectedPlan = DisplayedPlans.Select((DevicePlanModel x) => x.Id).ToList().IndexOf(SelectedPlan);
                if (indexSelectedPlan < 0)
                {
                    indexSelectedPlan = 1;
                }
            }
            SelectedPlan = DisplayedPlans.ElementAt(indexSelectedPlan).Id;
        }

        private DevicePlanModel GetPlanDetails(IOrderedEnumerable<DevicePlan> cameraPlans, DevicePlan dataPlan)
        {
            DevicePlanModel devicePlanModel = dataPlan.Adapt<DevicePlanModel>();
            DevicePlanModel obj = devicePlanModel;
            // The monthly counterpart is the non-annual plan whose AnnualPlanId points at this
            // annual plan, and SubscriptionHelper derives the saved percentage from it. Monthly
            // plans get null.
            double? savedPercentage = (dataPlan.IsAnnual ? SubscriptionHelper.CalculateAnnualDiscountPercentage(cameraPlans.FirstOrDefault((DevicePlan m) => m.AnnualPlanId == dataPlan.Id && !m.IsAnnual), 0) : null);
            obj.SavedPercentage = savedPercentage;
            devicePlanModel.Description = GetFeatures(dataPlan);
            if (devicePlanModel.IsAnnual)
            {
                // An annual plan takes its monthly counterpart's accent text only when a
                // counterpart exists; otherwise it keeps the value mapped by Adapt.
                DevicePlan matchingMonthly = cameraPlans.FirstOrDefault((DevicePlan m) => m.AnnualPlanId == dataPlan.Id && !m.IsAnnual);
                if (matchingMonthly != null)
                {
                    devicePlanModel.DisplayAccentText = matchingMonthly.DisplayAccentText;
                }
            }

            return devicePlanModel;
        }

        /// <summary>
        /// A negative ImageCount means unlimited images. For ImageCount 500 and VideoCount 10 this
        /// gives "500 &lt;Images&gt;, &lt;VideoPerMonth formatted with 10&gt;", and VideoCount 0
        /// adds no video entry. Names containing "Standard" get extra text appended with no
        /// separator.
        /// </summary>
        private string GetFeatures(DevicePlan dataPlan)
        {
            List<string> features = new List<string>();
            if (dataPlan.ImageCount < 0)
            {
                features.Add(_localizer["UnlimitedImages"]);
            }
            else
            {
                features.Add($"{dataPlan.ImageCount} {_localizer["Images"]}");
            }

            if (dataPlan.VideoCount > 0)
            {
                features.Add(_localizer["VideoPerMonth", dataPlan.VideoCount]);
            }

            string result = string.Join(", ", features);
            if (dataPlan.Name.Contains("Standard"))
            {
                result += _localizer["AdditionalForPurchase"];
            }

            return result;
        }

        /// <summary>
        /// Keeps the list position across a cycle switch. If the second monthly plan is selected,
        /// IndexOf returns 1 and the second annual plan becomes selected.
        /// </summary>
        public void SelectBillingCycle(BillingCycle billingCycle)
        {
            int indexSelectedPlan = 1;
            if (DisplayedPlans != null && SelectedPlan != 0)
            {
                indexSelectedPlan = DisplayedPlans.Select((DevicePlanModel x) => x.Id).ToList().IndexOf(SelectedPlan);
            }

            // DisplayedPlans is a lazy Where over plans, so it is evaluated again each time it is
            // enumerated.
            SetDisplayedPlans(billingCycle);
            SelectedPlan = DisplayedPlans.ElementAt(indexSelectedPlan).Id;
        }

        /// <summary>
        /// A cycle other than Annually or Monthly leaves DisplayedPlans unchanged but still records
        /// the cycle.
        /// </summary>
        private void SetDisplayedPlans(BillingCycle billingCycle)
        {
            switch (billingCycle)
            {
                case BillingCycle.Annually:
                    DisplayedPlans = plans.Where((DevicePlanModel x) => x.IsAnnual);
                    break;
                case BillingCycle.Monthly:
                    DisplayedPlans = plans.Where((DevicePlanModel x) => !x.IsAnnual);
                    break;
            }

            SelectedBillingCycle = billingCycle;
        }

        public override bool HandleCustomBack()
        {
            // replace: true swaps the current history entry instead of adding one. Returning true
            // reports that back was handled here.
            _navigationManager.NavigateTo("/activate-device", forceLoad: false, replace: true);
            return true;
        }

        public void ChoosePlan()
        {
            // Passes the selected plan Id as a path segment.
            _navigationManager.NavigateTo($"/camera-plan-summary/{SelectedPlan}", forceLoad: false, replace: true);
        }
    }
}

/*
 * Serves as the shared base for change-plan pages, where T is the plan model and U the device
 * model. Initialization reads the "app" query value into LayoutType and stores it in local storage
 * as "web" or "mobile". Derived classes load _userDevices, Plans and _subscription and implement
 * HandleChangePlan. Changing SubscriptionId goes through the OnPropertyChanged override, which
 * runs DeviceIdChanged to find the matching device and map it into SelectedDevice. CurrentPlan,
 * SelectedPlan and CanChangePlan are computed from Plans on each read. The navigation methods send
 * web layouts to the dashboard and mobile layouts to deep links or the manage-plan route.
 */
using Blazored.LocalStorage;
using Mapster;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using System.Runtime.CompilerServices;
using System.Web;
using static ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManagePlan
{
    public abstract class ChangePlanViewModel<T,U> : BaseViewModel
            where T : DevicePlanModel
            where U : DeviceModel
    {
        protected readonly INotificationService _notificationService;
        protected readonly ICoreSubscriptionApiClient _subscriptionClient;
        protected readonly ICoreConsumerApiClient _coreConsumerApiClient;
        protected readonly IDialogService _dialogService;
        protected readonly IStringLocalizer<App> _localizer;
        protected readonly ILocalStorageService _localStorageService;
        /// <summary>
        /// Filled by derived classes; while it is empty, DeviceIdChanged finds nothing and
        /// SelectedDevice keeps its value.
        /// </summary>
        protected List<Device> _userDevices = new();

        protected ICollection<T> _plans { get; set; } = new List<T>();
        protected ActiveModemSubscription? _subscription;
        /// <summary>
        /// Writing this field directly bypasses the DeviceIdChanged hook, which only the
        /// SubscriptionId setter triggers.
        /// </summary>
        protected long _subscriptionId;

        protected int _selectedPlanId { get; set; }
        protected U _selectedDevice;

        public ChangePlanViewModel(INotificationService notificationService,
            ICoreConsumerApiClient coreConsumerApiClient,
            ICoreSubscriptionApiClient subscriptionClient,
            IProgressService progressService,
            IDialogService dialogService,
            INavigationManager navigationManager,
            IStringLocalizer<App> localizer,
            ILocalStorageService localStorageService,
            IBrowserHelper browserHelper) : base(progressService, navigationManager, browserHelper)
        {
            _notificationService = notificationService;
            _subscriptionClient = subscriptionClient;
            _coreConsumerApiClient = coreConsumerApiClient;
            _dialogService = dialogService;
            _localizer = localizer;
            _localStorageService = localStorageService;
        }

        public long SubscriptionId
        {
            get => _subscriptionId;
            set
            {
                // Assigning the same id raises no notification, so no device lookup runs either.
                if (_subscriptionId != value)
                {
                    _subscriptionId = value;
                    OnPropertyChanged();
                }
            }
        }

        public int SelectedPlanId
        {
            get => _selectedPlanId;
            set
            {
                // Unlike SubscriptionId, this setter notifies on every assignment, even when the
                // value is unchanged.
                _selectedPlanId = value;
                OnPropertyChanged();
            }
        }

        public T CurrentPlan
        {
            // Matches on the subscription's PelsavanPlanId, so this is null until _subscription is
            // loaded or when the active plan is not in Plans, despite the non-null return type.
            get => Plans.FirstOrDefault(dataPlan => dataPlan.Id == _subscription?.PelsavanPlanId)!;
        }

        public T SelectedPlan
        {
            // Null when SelectedPlanId is 0 or names a plan that is not in Plans.
            get => Plans.FirstOrDefault(dataPlan => dataPlan.Id == SelectedPlanId)!;
        }

        public U SelectedDevice
        {
            get => _selectedDevice;
            set
            {
                _selectedDevice = value;
                OnPropertyChanged();
            }
        }

        public bool CanChangePlan
        {
            // With current plan 5 and selection 5 this is false, and with selection 7 it is true.
            // If CurrentPlan is null, null never equals an int, so the result is true.
            get => CurrentPlan?.Id != SelectedPlanId;
        }

        public ICollection<T> Plans
        {
            get => _plans;
            set
            {
                // Only replacing the collection notifies; adding items to the existing collection
                // raises nothing.
                _plans = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Keeps its default value when the URL has no "app" parameter.
        /// </summary>
        public LayoutType LayoutType { get; protected set; }

        public override async Task OnInitializedWithLoadingAsync()
        {
            var queryParams = HttpUtility.ParseQueryString(new Uri(_navigationManager.Uri).Query);
            if (queryParams != null && queryParams?["app"] is not null)
            {
                // "web" selects Web, and any other present value, including an empty one, selects
                // Mobile.
                LayoutType = queryParams?["app"] == "web" ? LayoutType.Web : LayoutType.Mobile;
            }

            // Written on every initialization, so the stored value always follows the current
            // LayoutType.
            await _localStorageService.SetItemAsync("app", LayoutType == LayoutType.Web ? "web" : "mobile");

            // The base call runs after LayoutType is set, so anything it does sees the final
            // layout.
            await base.OnInitializedWithLoadingAsync();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // This works because the SubscriptionId setter passes its own name through
            // CallerMemberName.
            if (propertyName == nameof(SubscriptionId))
            {
                DeviceIdChanged();
            }
        }

        protected virtual void DeviceIdChanged()
        {
            // Devices without a subscription are skipped through the null-conditional, and when
            // several match, the first one wins.
            var device = _userDevices.FirstOrDefault(c => c.Subscription?.SubscriptionId == SubscriptionId);

            if (device is not null)
            {
                // Mapster builds a new U from the Device, and the setter then raises the
                // SelectedDevice notification.
                SelectedDevice = device.Adapt<U>();
            }
        }

        public abstract void HandleChangePlan();

        public void NavigateToManagePlan()
        {
            if (LayoutType == LayoutType.Web)
            {
                _navigationManager.NavigateTo("/dashboard", false, true);
            }
            else
            {
                // The mobile layout returns to the app through the keep-plan deep link.
                _navigationManager.OpenDeepLink(RedirectToMobileWorkflow.GetKeepPlanPath(true));
            }
        }

        public void UndoCancelPlan()
        {
            if (LayoutType == LayoutType.Web)
            {
                _navigationManager.NavigateTo("/dashboard", false, true);
            }
            else
            {
                // The mobile layout returns to the app through the cancel-change-plan deep link.
                _navigationManager.OpenDeepLink(RedirectToMobileWorkflow.GetCancelChangePlanPath(true));
            }
        }
        public override bool HandleCustomBack()
        {
            if (LayoutType == LayoutType.Web)
            {
                _navigationManager.NavigateTo("/dashboard", false, true);
            }
            else
            {
                // On mobile, back stays in the site and goes to the manage-plan page for the same
                // subscription.
                _navigationManager.NavigateTo($"/manage-plan/{SubscriptionId}", false, true);
            }

            return true;
        }
    }
}

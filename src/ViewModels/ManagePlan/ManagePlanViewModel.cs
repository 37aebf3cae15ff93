/*
 * Drives the manage-plan page for one subscription, identified by SubscriptionId. Initialization
 * stores a bearer token in local storage, taken from the bound query property or from the URL
 * itself. It then loads the active subscription, maps it into CurrentDeviceSubscription and sets
 * IsFeeder from the plan type. Undoing a cancellation calls the subscription API and shows a
 * dialog whose callback hides the undo option. The navigation methods build routes from
 * SubscriptionId, and the change-plan route picks feeder or camera from IsFeeder.
 */
using Blazored.LocalStorage;
using Mapster;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using System.Web;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManagePlan
{
    public class ManagePlanViewModel : AuthenticatedBaseViewModel
    {
        private readonly ILocalStorageService _localStorageService;
        private readonly ICoreConsumerApiClient consumerClient;
        private readonly INotificationService notificationService;
        private readonly IStringLocalizer<App> localizer;
        private readonly IDialogService dialogService;
        private readonly ICoreSubscriptionApiClient subscriptionApi;
        private DeviceSubscriptionModel? currentDeviceSubscription;

        [SupplyParameterFromQuery(Name = "token")]
        public string? BearerToken { get; set; }
        /// <summary>
        /// Must be set before initialization, because GetCurrentDevice reads it to fetch the
        /// subscription.
        /// </summary>
        public long SubscriptionId { get; set; }
        /// <summary>
        /// Set in GetCurrentDevice; stays false, and so selects the camera route, until the
        /// subscription has loaded.
        /// </summary>
        public bool IsFeeder { get; set; }

        public DeviceSubscriptionModel? CurrentDeviceSubscription
        {
            get => currentDeviceSubscription;
            set
            {
                currentDeviceSubscription = value;
                // Notifies on every assignment so the page re-renders with the loaded
                // subscription.
                OnPropertyChanged();
            }
        }

        public ManagePlanViewModel(
            ILocalStorageService localStorageService,
            IProgressService progressService,
            ICoreConsumerApiClient consumerClient,
            IStringLocalizer<App> localizer,
            INotificationService notificationService,
            IDialogService dialogService,
            ICoreSubscriptionApiClient subscriptionApi,
            INavigationManager navigationManager,
            IBrowserHelper browserHelper) : base(progressService, navigationManager, browserHelper)
        {
            _localStorageService = localStorageService;
            this.consumerClient = consumerClient;
            this.localizer = localizer;
            this.notificationService = notificationService;
            this.dialogService = dialogService;
            this.subscriptionApi = subscriptionApi;
        }

        public override async Task OnInitializedWithLoadingAsync()
        {
            // The bound property is checked first; when it is empty, the token is read directly
            // from the current URI instead.
            if (!string.IsNullOrEmpty(BearerToken))
            {
                // Kept in local storage under the MMBlazorBearerToken key.
                await _localStorageService.SetItemAsync("MMBlazorBearerToken", BearerToken);
            }
            else if (!string.IsNullOrEmpty(_navigationManager.Uri))
            {
                var queryParamsToken = HttpUtility.ParseQueryString(new Uri(_navigationManager.Uri).Query)?["token"];
                if (!string.IsNullOrEmpty(queryParamsToken))
                {
                    this.BearerToken = queryParamsToken;
                    await _localStorageService.SetItemAsync("MMBlazorBearerToken", queryParamsToken);
                }
            }

            // The subscription loads whether or not a token was found.
            await GetCurrentDevice();
        }

        public async Task UndoCancellation()
        {
            ShowProgressIndicator("Loading...");
            // Sends the id of the subscription already loaded into CurrentDeviceSubscription.
            var response = await subscriptionApi.UndoPendingCancellationAsync(new UndoPendingCancellationRequest()
            {
                ActiveModemSubscriptionId = CurrentDeviceSubscription.SubscriptionId,
            });
            HideProgressIndicator();

            // On success a dialog with an OK button is shown, and its callback runs after the
            // button is pressed; on failure a generic localized error is shown instead.
            if (response.Success)
            {
                dialogService.ShowDialog(localizer["UndoCancelPlanSuccessMessage"],
                                              localizer["UndoCancellationSuccess"],
                                              MessageButton.OK,
                                              SetUndoCancelationCallback,
                                              LayoutType.Mobile);
            }
            else
            {
                notificationService.ShowError(localizer["GenericErrorMessage"]);
            }
        }

        private async Task SetUndoCancelationCallback(ButtonType type)
        {
            // Hides the undo option locally without reloading the subscription. The notification
            // is raised by hand because changing a member of the model does not go through the
            // property setter.
            this.CurrentDeviceSubscription.CanUndoCancellation = false;
            OnPropertyChanged(nameof(CurrentDeviceSubscription));
            await Task.CompletedTask;
        }

        public override bool HandleCustomBack()
        {
            // Back goes to the plan-info page for the same subscription and returns true.
            _navigationManager.NavigateTo($"/plan-info/{SubscriptionId}", false, true);

            return true;
        }

        public void NavToChangePlan()
        {
            // For example, IsFeeder true with SubscriptionId 42 gives "/change-plan/feeder/42".
            _navigationManager.NavigateTo($"/change-plan/{(IsFeeder ? "feeder" : "camera")}/{SubscriptionId}", false, true);
        }
        public void NavToCancelPlan()
        {
            _navigationManager.NavigateTo($"/cancel-plan/{SubscriptionId}", false, true);
        }

        public void NavToPurchaseVideos()
        {
            _navigationManager.NavigateTo($"/purchase-videos/{SubscriptionId}", false, true);
        }

        public void NavToPurchaseImages()
        {
            _navigationManager.NavigateTo($"/purchase-images/{SubscriptionId}", false, true);
        }

        private async Task GetCurrentDevice()
        {
            var subscription = await subscriptionApi.ActiveModemSubscriptionAsync(this.SubscriptionId);
            // Mapster maps the response into a new DeviceSubscriptionModel, and the setter raises
            // the notification.
            this.CurrentDeviceSubscription = subscription.ActiveModemSubscription.Adapt<DeviceSubscriptionModel>();
            // A plan type of "F" marks a feeder, the same code used when fetching feeder plans.
            this.IsFeeder = this.CurrentDeviceSubscription.PelsavanPlan.Type == "F";
        }
    }
}

using Blazored.LocalStorage;

using Mapster;

using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanSelection
{
    /// <summary>
    /// Represents the view model for confirming a subscription plan change, including display and interaction logic
    /// for device and plan selection.
    /// </summary>
    /// <remarks>This class extends AuthenticatedBaseViewModel and is responsible for presenting information
    /// about the user's selected subscription plan and device, confirming plan changes, and handling navigation. It
    /// interacts with remote services to retrieve device and plan information and to process plan change requests. The
    /// ViewModel is typically used in conjunction with a UI component that collects user input for selecting and
    /// confirming subscription plan changes.</remarks>
    public class ChangePlanConfirmationViewModel : AuthenticatedBaseViewModel
    {
        private readonly INotificationService _notificationService;
        private readonly ICoreSubscriptionApiClient _subscriptionClient;
        private readonly ICoreConsumerApiClient _coreConsumerApiClient;
        private readonly ILocalStorageService _localStorageService;
        private readonly IStringLocalizer<App> _localizer;

        /// <summary>
        /// Initializes a new instance of the ChangePlanConfirmationViewModel class with the specified services and
        /// dependencies.
        /// </summary>
        /// <remarks>This view model is typically constructed by the application's dependency injection
        /// container. All parameters must be provided with valid implementations to ensure proper functionality of plan
        /// change confirmation workflows.</remarks>
        /// <param name="notificationService">The service used to send notifications related to plan change confirmation events.</param>
        /// <param name="subscriptionClient">The API client used to interact with subscription-related endpoints.</param>
        /// <param name="coreConsumerApiClient">The API client used to interact with core consumer endpoints.</param>
        /// <param name="localStorageService">The service used to store and retrieve values from local browser storage.</param>
        /// <param name="progressService">The service used to track and display progress of asynchronous operations.</param>
        /// <param name="localizer">The localization service used to retrieve localized strings for the user interface.</param>
        /// <param name="navigationManager">The service used to manage navigation between different views or pages in the application.</param>
        /// <param name="browserHelper">The helper for back button and lifecycle events.</param>
        public ChangePlanConfirmationViewModel(
            INotificationService notificationService,
            ICoreSubscriptionApiClient subscriptionClient,
            ICoreConsumerApiClient coreConsumerApiClient,
            ILocalStorageService localStorageService,
            IProgressService progressService,
            IStringLocalizer<App> localizer,
            INavigationManager navigationManager,
            IBrowserHelper browserHelper)
            : base(progressService, navigationManager, browserHelper)
        {
            // Marked busy from construction so the view treats it as loading until initialization
            // takes over.
            IsBusy = true;

            _notificationService = notificationService;
            _subscriptionClient = subscriptionClient;
            _coreConsumerApiClient = coreConsumerApiClient;
            _localStorageService = localStorageService;
            _localizer = localizer;
            // Starts as an empty plan so the label properties have an object to read before
            // loading; it is overwritten in initialization and may become null there.
            SelectedPlan = new SubscriptionPlan
            {
            };
        }

        /// <summary>
        /// Gets a value indicating whether the current application type is set to web.
        /// </summary>
        public bool IsWeb => AppType.Equals("web", StringComparison.OrdinalIgnoreCase);
        /// <summary>
        /// Defaults to mobile, so without an "app" value in local storage confirm and cancel hand
        /// control back to the app.
        /// </summary>
        public string AppType { get; set; } = "mobile";
        public string ModemImage { get; private set; }

        /// <summary>
        /// Gets the model number of the device associated with the current subscription.
        /// </summary>
        public string DeviceModel { get; private set; }

        /// <summary>
        /// Gets or sets the preview information for the upcoming payment.
        /// </summary>
        public ReceiptPaymentInfo PreviewCost { get; set; } = null;

        /// <summary>
        /// Gets or sets the unique identifier for the subscription.
        /// </summary>
        public long SubscriptionId { get; set; }

        /// <summary>
        /// Gets the subscription plan associated with the current ViewModel instance.
        /// </summary>
        public SubscriptionPlan SelectedPlan { get; private set; }
        public string ModemType { get; private set; }
        public string DeviceMEID { get; private set; }
        public string DeviceSerial { get; private set; }
        public string ConfirmationText { get; private set; }

        /// <summary>
        /// Gets a localized label indicating whether the subscription is annual or monthly.
        /// </summary>
        /// <remarks>The label is localized based on the current language settings and the subscription
        /// type. This property should be used for display purposes in the user interface.</remarks>
        public string SubscriptionTypeLabel => SelectedPlan is { IsAnnual: true } ? _localizer["YearlySubscription"] : _localizer["MonthlySubscription"];

        /// <summary>
        /// Gets a localized label indicating whether the subscription will renew automatically, either monthly or
        /// yearly.
        /// </summary>
        /// <remarks>The label is determined by the current subscription type and is suitable for display
        /// in localized user interfaces. This property is read-only.</remarks>
        public string SubscriptionRenewalLabel => SelectedPlan is { IsAnnual: true } ? _localizer["AutomaticallyRenewsYearly"] : _localizer["AutomaticallyRenewsMonthly"];

        private string _planType = string.Empty;

        public override async Task OnInitializedWithLoadingAsync()
        {
            var devices = await _coreConsumerApiClient.DevicesAsync();
            // Without devices or a matching device the method returns early, leaving AppType at
            // its default and SelectedPlan as the empty placeholder.
            if (devices == null || !devices.Devices.Any())
            {
                _notificationService.ShowError(_localizer["NoDevicesFound"]);
                return;
            }
            // Only the first device whose subscription id matches SubscriptionId is used.
            var deviceToAdapt = devices.Devices.FirstOrDefault(device => device.Subscription?.SubscriptionId == SubscriptionId);
            if (deviceToAdapt == null)
            {
                // Show Error Message
                _notificationService.ShowError(_localizer["DeviceNotFound"]);
                return;
            }
            var result = await _localStorageService.GetItemAsync<string>("app");
            AppType = result ?? "mobile";

            var device = deviceToAdapt.Adapt<DeviceModel>();
            ModemType = device.ModemType;
            DeviceMEID = deviceToAdapt.MEID;
            DeviceSerial = deviceToAdapt.SerialNumber;
            DeviceModel = device.DeviceName;
            ModemImage = DeviceHelper.GetModemImage(device.ModemType);
            // "F" marks a feeder, which changes both the plan description and the back route; null
            // becomes empty and counts as a camera.
            _planType = device.ModemTypeAllowedPlans ?? string.Empty;
            var selectedPlan = await _localStorageService.GetItemAsync<SubscriptionPlan>("ChangePlanSubscriptionDetails");
            // The plan chosen on the previous page is passed through local storage rather than the
            // route; a missing entry gives null and the error below.
            SelectedPlan = selectedPlan;
            if (SelectedPlan != null)
            {
                string imageText = string.Empty;

                // A negative image count means unlimited, e.g. -1 shows the localized unlimited
                // label while 25 shows "25 Images".
                if (SelectedPlan.ImageCount < 0)
                {
                    imageText = _localizer["UnlimitedImages"];
                }
                else
                {
                    imageText = $"{SelectedPlan.ImageCount} {_localizer["Images"]}";
                }
                SelectedPlan.DisplayDescription = _planType == "F"
                    ? _localizer["FeederPlanDescription"]
                    : $"{imageText} + {SelectedPlan.VideoCount} {_localizer["Videos"]}";
                // The preview call runs only when a plan was found; a null response leaves
                // ConfirmationText null.
                var response = await _subscriptionClient.PreviewPlanChangeAsync(SubscriptionId, SelectedPlan?.Id);
                ConfirmationText = response?.ConfirmationMessage;
            }
            else
            {
                _notificationService.ShowError(_localizer["SelectedPlanErrorMessage"]);
            }
        }

        /// <summary>
        /// Handles the confirmation of a plan change by submitting a request and updating the user interface based on
        /// the outcome.
        /// </summary>
        /// <remarks>This method displays a success or error message depending on the outcome of the plan
        /// change request. It also handles exceptions returned by the API and shows appropriate warning messages. The
        /// method must be called in an authenticated context.</remarks>
        /// <returns>A task that represents the asynchronous operation of confirming the plan change.</returns>
        /// <exception cref="ApiException{TResult}">Thrown if the API request fails with a ProblemDetails result, which is automatically handled and displayed as a
        /// warning message.</exception>
        public async Task HandleChangePlanConfirmAsync()
        {
            try
            {
                var response = await _subscriptionClient.ChangePlanAsync(new ChangePlanRequest
                {
                    SubscriptionId = this.SubscriptionId,
                    NewPlanId = SelectedPlan?.Id ?? 0
                });
                if (response.Success)
                {
                    _notificationService.ShowOperationSuccessful(_localizer["ChangePlanConfirmationSuccessful"]);
                    // Web users go back to the dashboard; the mobile app is handed control through
                    // a deep link to its change-plan screen.
                    if (IsWeb)
                    {
                        // Navigate back to the dashboard
                        _navigationManager.NavigateTo($"/dashboard", isBackNavigation: true);
                        return;
                    }
                    _navigationManager.OpenDeepLink(RedirectToMobileWorkflow.GetChangePlanPath(true));
                    return;
                }
                // The server's own message is shown first, with the localized text used only when
                // none is returned.
                _notificationService.ShowError(response.Message ?? _localizer["ChangePlanConfirmationError"]);
            }
            catch (Exception ex)
            {
                // Only problem-details errors that carry extra properties produce warnings; every
                // other failure shows the generic error.
                if (ex is ApiException<OpenApiClients.CoreSubscriptionApi.ProblemDetails> apiEx)
                {
                    if (apiEx?.Result?.AdditionalProperties != null)
                    {
                        var messages = apiEx.ParseApiResponseAdditionalProperties();
                        if (messages != null)
                        {
                            // One warning is shown per parsed entry, so several validation
                            // messages can appear together.
                            foreach (var kv in messages)
                            {
                                _notificationService.ShowWarning(kv.Value);
                            }
                            return;
                        }
                        _notificationService.ShowWarning(_localizer["ChangePlanConfirmationError"]);
                        return;
                    }
                }
                _notificationService.ShowError(_localizer["ChangePlanConfirmationError"]);
            }
        }

        /// <summary>
        /// Cancels the plan change operation and initiates navigation to the appropriate user interface.
        /// </summary>
        /// <remarks>If the application is running in a web context, navigation is performed to the
        /// dashboard. In non-web contexts, a mobile deep link is opened to return the user to the change plan section of
        /// the mobile application. This method does not require parameters and returns no value.</remarks>
        public void HandleChangePlanCancel()
        {
            if (IsWeb)
            {
                // Navigate back to the dashboard
                _navigationManager.NavigateTo($"/dashboard", isBackNavigation: true);
                return;
            }
            _navigationManager.OpenDeepLink(RedirectToMobileWorkflow.GetCancelChangePlanPath(true));
        }

        /// <summary>
        /// Returns to the camera or feeder plan list for the same subscription, and on web keeps
        /// app=web so that page stays in web mode.
        /// </summary>
        public override bool HandleCustomBack()
        {
            if (IsWeb)
            {
                _navigationManager.NavigateTo(
                    _planType == "F"
                    ? $"/change-plan/feeder/{SubscriptionId}?app=web"
                    : $"/change-plan/camera/{SubscriptionId}?app=web"
                    , isBackNavigation: true);
            }
            else
            {
                _navigationManager.NavigateTo(
                    _planType == "F"
                    ? $"/change-plan/feeder/{SubscriptionId}"
                    : $"/change-plan/camera/{SubscriptionId}"
                    , isBackNavigation: true);
            }
            return true;
        }
    }
}

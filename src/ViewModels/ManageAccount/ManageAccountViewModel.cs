/*
 * Shows the account page that a mobile deep link opens, and offers activation when the URL names a
 * device. The serialNumber and meid query values are read first, and the serial is checked through
 * the consumer API. Only a valid serial leads to fetching the modem type and opening the
 * activation dialog. The dialog's callback navigates to the feeder or camera activation route,
 * chosen by the modem's allowed plan types. The back button is hidden on this page, and going back
 * instead opens a deep link to the app through a JavaScript function.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using System.Web;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageAccount
{
    public class ManageAccountViewModel : WebViewModel
    {
        /// <summary>
        /// Filled from the query string during initialization; an empty string marks a missing
        /// value and blocks every API call.
        /// </summary>
        protected string _deviceSN = string.Empty;
        protected string _meid = string.Empty;
        private readonly IStringLocalizer<App> _localizer;
        private readonly ICoreConsumerApiClient _coreConsumerApiClient;
        private readonly INotificationService _notificationService;
        private readonly IActivateDeviceDialogService _activateDialogService;
        private readonly string _consumerScope;
        private IAccessTokenProvider _tokenProvider;
        private readonly IJSRuntime _jsRuntime;
        private string _deviceModel = string.Empty;

        [SupplyParameterFromQuery(Name = "token")]
        public string? BearerToken { get; set; }

        public string AppRedirectDeepLink { get; set; }

        public string DeviceModel
        {
            get => _deviceModel;
            set
            {
                _deviceModel = value;
                // Raises a change notification so bound views re-render with the model name.
                OnPropertyChanged(nameof(DeviceModel));
            }
        }

        public ManageAccountViewModel(IProgressService progressService, INotificationService notificationService,
                                      IValidationHelper deviceValidationHelper, IStringLocalizer<App> localizer,
                                      IAccessTokenProvider tokenProvider, IConfiguration config, 
                                      INavigationManager navigationManager, ICoreConsumerApiClient coreConsumerApiClient,
                                      IActivateDeviceDialogService activateDialogService, IBrowserHelper browserHelper, IJSRuntime jsRuntime) : base(progressService, navigationManager, browserHelper)
        {
            _localizer = localizer;
            _tokenProvider = tokenProvider;
            // A missing ConsumerScope setting becomes an empty string rather than null.
            _consumerScope = config["ConsumerScope"] ?? "";
            _coreConsumerApiClient = coreConsumerApiClient;
            _notificationService = notificationService;
            _activateDialogService = activateDialogService;
            _jsRuntime = jsRuntime;
            // Built once per instance. If DeepLink_Host is absent, string concatenation treats the
            // null as empty, so the link starts with "/?" followed by the cancel-workflow path.
            AppRedirectDeepLink = config["DeepLink_Host"] + "/?" + RedirectToMobileWorkflow.GetCancelWorkflowPath(true);
        }

        public override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The back button is cleared both locally and on the shared navigation manager on
            // first render, in addition to the same step during initialization.
            if (firstRender) {
                hasBackButton = false;
                _navigationManager.HasBackButton = false;
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        public override async Task OnInitializedWithLoadingAsync()
        {
            // Missing keys come back as null from the parsed collection, and the null-coalescing
            // below turns them into empty strings.
            var queryParams = HttpUtility.ParseQueryString(new Uri(_navigationManager.Uri).Query);

            _deviceSN = queryParams?["serialNumber"] ?? string.Empty;
            _meid = queryParams?["meid"] ?? string.Empty;
            hasBackButton = false;
            _navigationManager.HasBackButton = false;

            // Both values are required; with either one empty the page renders without a dialog.
            if (!string.IsNullOrEmpty(_deviceSN) && !string.IsNullOrEmpty(_meid))
            {
                try
                {
                    var serialIsValid = await _coreConsumerApiClient.ValidateSerialAsync(_deviceSN, _meid);

                    // A null response or an invalid serial skips the dialog silently, with no
                    // error notification.
                    if (serialIsValid != null && serialIsValid.IsValidSerial)
                    {
                        var modemTypeResponse = await _coreConsumerApiClient.GetModemTypeAsync(_deviceSN);

                        if (modemTypeResponse != null)
                        {
                            DeviceModel = modemTypeResponse.ModemType.Model;
                            // The lambda captures modemTypeResponse, and navigation happens only
                            // when the dialog service invokes the callback.
                            _activateDialogService.ShowComponentDialog(DeviceModel, _deviceSN, () => {
                                // AllowedPlanTypes "F" selects the feeder route, and any other
                                // value selects camera. For example, serial ABC with meid 123
                                // gives "/activate-device/feeder?serialNumber=ABC&meid=123".
                                _navigationManager.NavigateTo(modemTypeResponse.ModemType.AllowedPlanTypes == "F"
                                    ? GetFeederSubscriptionLink()
                                    : GetCameraSubscriptionLink()
                                    ,false,false);
                                });
                        }
                    }
                }
                catch (Exception e)
                {
                    // The message is shown to the user, and the exception is then rethrown so the
                    // caller still sees the failure.
                    _notificationService.ShowError(e.Message);
                    throw;
                }
            }
        }

        private string GetCameraSubscriptionLink()
        {
            return GetSubscriptionLink("camera");
        }
        private string GetFeederSubscriptionLink()
        {
            return GetSubscriptionLink("feeder");
        }

        private string GetSubscriptionLink(string deviceType)
        {
            return $"/activate-device/{deviceType}?serialNumber={_deviceSN}&meid={_meid}";
        }

        public async Task RetunToMobileAppAsync()
        {
            // Relies on a JavaScript function named openDeepLinkWithFallback being available to
            // the JS runtime.
            await _jsRuntime.InvokeVoidAsync("openDeepLinkWithFallback", AppRedirectDeepLink);
        }
        /// <summary>
        /// The deep-link call is started but not awaited, so true is returned at once.
        /// </summary>
        public override bool HandleCustomBack()
        {
            RetunToMobileAppAsync().ConfigureAwait(true);

            return true;
        }

        public void NavToProfile()
        {
            // HasBackButton is set before navigating so the destination page shows a back button,
            // the opposite of this page.
            _navigationManager.HasBackButton = true;
            _navigationManager.NavigateTo("/profile", false, true);
        }

        public void NavToManageSubscriptions()
        {
            _navigationManager.HasBackButton = true;
            _navigationManager.NavigateTo("/manage-subscriptions", false, true);
        }
    }
}

/*
 * Runs the QR scanning page. After the first render it loads a browser scanning script and starts
 * the scanner with a license key from configuration and a .NET object reference. The script uses
 * that reference to call ReceiveScanResult for each scan. A scan is parsed into a serial number
 * and modem ID, checked against the blocked prefixes and the consumer API, and on success leads to
 * the feeder or camera subscription page. Each rejection asks the script to resume scanning before
 * showing an error.
 */
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Authentication;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System.Collections.Specialized;
using System.Web;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using Microsoft.Extensions.Configuration;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceActivation
{
    public class QrCodeScannerViewModel : BaseViewModel
    {
        private readonly INavigationManager _navigationManager;
        private readonly IConfiguration _configuration;
        private readonly IJSRuntime _jsRuntime;
        private readonly INotificationService _notificationService;
        private readonly ICoreConsumerApiClient _coreConsumerApiClient;
        private readonly IStringLocalizer<App> _localizer;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Set once the scanner has started, and OnAfterRenderAsync skips the setup while it is
        /// true.
        /// </summary>
        private bool _isInitialized = false;

        /// <summary>
        /// Lets the browser script call back into this instance. It is created on the first render
        /// and released in Dispose.
        /// </summary>
        private DotNetObjectReference<QrCodeScannerViewModel> _dotNetHelper;
        private string _appType;
        /// <summary>
        /// One model is kept for the page's lifetime and each scan writes into it. A field missing
        /// from a scanned URL therefore keeps its value from an earlier scan.
        /// </summary>
        private ActivateDeviceModel DeviceData { get; set; }
        public string Result { get; set; }
        public bool IsValid { get; private set; }

        public QrCodeScannerViewModel(IProgressService progressService,
                                      INavigationManager navigationManager,
                                      IConfiguration configuration,
                                      IJSRuntime jsRuntime,
                                      INotificationService notificationService,
                                      ICoreConsumerApiClient client,
                                      IStringLocalizer<App> localizer,
                                      IBrowserHelper browserHelper,
                                      IDialogService dialogService) :
                                      base(progressService, navigationManager, browserHelper)
        {
            _navigationManager = navigationManager;
            _configuration = configuration;
            _jsRuntime = jsRuntime;
            _notificationService = notificationService;
            _coreConsumerApiClient = client;
            _localizer = localizer;
            _dialogService = dialogService;
            DeviceData = ActivateDeviceModel.Empty();
        }

        public override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender && !_isInitialized)
            {
                _dotNetHelper = DotNetObjectReference.Create(this);
                var licenseKey = _configuration["BlazorScanditKey"];

                // Both calls are awaited in order, so the script has finished loading before
                // initializeScanner runs.
                await _jsRuntime.InvokeVoidAsync("loadQrCodeScript", "scripts/barcodescanning.js");
                await _jsRuntime.InvokeVoidAsync("initializeScanner", licenseKey, _dotNetHelper);

                _isInitialized = true;
            }
        }

        /// <summary>
        /// Called from the browser script. A null result is ignored without resuming the scanner.
        /// </summary>
        [JSInvokable]
        public async void ReceiveScanResult(string scanData)
        {
            if (scanData != null)
            {
                Result = scanData;
                ParseQRScannedData(scanData);

                try
                {
                    DeviceData.SerialNumber = DeviceData.SerialNumber.TrimEnd();
                    DeviceData.ModemID = DeviceData.ModemID.TrimEnd();
                    // A scan that is not an absolute URL, or that lacks either value, is rejected
                    // here.
                    if (string.IsNullOrEmpty(DeviceData.SerialNumber) || string.IsNullOrEmpty(DeviceData.ModemID))
                    {
                        await _jsRuntime.InvokeVoidAsync("resumeScanning");
                        _notificationService.ShowError(_localizer["InvalidSerialModemCombo"]);
                        return;
                    }

                    // The same blocked serial prefixes as manual entry, refused with the same
                    // dialog before any API call.
                    if (DeviceData.SerialNumber.StartsWith("E1303", StringComparison.CurrentCulture)
                    || DeviceData.SerialNumber.StartsWith("13033", StringComparison.CurrentCulture))
                    {
                        await _jsRuntime.InvokeVoidAsync("resumeScanning");
                        _dialogService.ShowDialog(_localizer["SunsetDeviceText"], _localizer["ActivationNotProcessed"],
                        DialogService.MessageButton.OK, null, DialogService.LayoutType.Mobile);
                        return;
                    }

                    // Cleared before the API call, and only the catch block sets it back to true.
                    IsValid = false;
                    var response = await _coreConsumerApiClient.ValidateSerialAsync(DeviceData.SerialNumber, DeviceData.ModemID);
                    if (response != null && response.IsValidSerial)
                    {
                        await CanUserAddModem();
                    }
                    else
                    {
                        await _jsRuntime.InvokeVoidAsync("resumeScanning");
                        _notificationService.ShowError(_localizer["InvalidSerialModemCombo"]);
                    }
                }
                catch
                {
                    // Any exception in the checks or in navigation resumes scanning and shows the
                    // invalid-pair message.
                    await _jsRuntime.InvokeVoidAsync("resumeScanning");
                    _notificationService.ShowError(_localizer["InvalidSerialModemCombo"]);
                    IsValid = true;
                }
            }
        }

        public override void Dispose()
        {
            if (_dotNetHelper != null)
            {
                // Releases the script's handle to this instance before the base disposal.
                _dotNetHelper.Dispose();
            }
            base.Dispose();
        }

        public void ParseQRScannedData(string data)
        {
            Uri? uri = null;
            // Anything that is not an absolute URL clears both values.
            if (!Uri.TryCreate(data, UriKind.Absolute, out uri))
            {
                DeviceData.ModemID = string.Empty;
                DeviceData.SerialNumber = string.Empty;
                return;
            }

            // Two URL layouts are read. With a query, parameters named mi and sn are matched
            // ignoring case. With no query, path segments of the form mid=value and sn=value are
            // used. For example, ?SN=AB12&MI=990 and /sn=AB12/mid=990 both give serial AB12 and
            // modem ID 990.
            if (!string.IsNullOrEmpty(uri.Query))
            {
                NameValueCollection queryParameter = HttpUtility.ParseQueryString(uri.Query);
                foreach (var key in queryParameter.AllKeys)
                {
                    // AllKeys holds null for a parameter written without a name, such as a bare
                    // value, and those entries are skipped.
                    if (key == null)
                        continue;

                    switch (key.ToLower())
                    {
                        case "mi":
                            DeviceData.ModemID = queryParameter[key];
                            break;
                        case "sn":
                            DeviceData.SerialNumber = queryParameter[key];
                            break;
                    }
                }
            }
            else
            {
                var pathSegments = uri.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
                foreach (var segment in pathSegments)
                {
                    var keyValue = segment.Split('=');
                    // Segments without exactly one equals sign are ignored, so mid=a=b is skipped.
                    if (keyValue.Length == 2)
                    {
                        // Only the key is lowercased. The value keeps its case and is not
                        // URL-decoded here.
                        string keyPath = keyValue[0].ToLower();
                        string value = keyValue[1];

                        switch(keyPath)
                        {
                            case "mid":
                                DeviceData.ModemID = value;
                                break;
                            case "sn":
                                DeviceData.SerialNumber = value;
                                break;
                        }
                    }
                }
            }
        }

        public void NavigateToEnterManually()
        {
            _navigationManager.NavigateTo("/activate-manual-entry");
        }

        public override bool HandleCustomBack()
        {
            _navigationManager.NavigateTo("/activate-device");
            return true;
        }

        private async Task CanUserAddModem()
        {
            // A false result shows the server's message and resumes scanning, while true goes on
            // to look up the modem type.
            var response = await _coreConsumerApiClient.CanUserAddModemAsync(DeviceData.SerialNumber);
            if (!response.Result)
            {
                await _jsRuntime.InvokeVoidAsync("resumeScanning");
                _notificationService.ShowError(response.Message);
            }
            else
            {
                GetModemTypeResponse modemResponse = await _coreConsumerApiClient.GetModemTypeAsync(DeviceData.SerialNumber);
                if (modemResponse != null)
                {
                    // Exactly F selects the feeder page, and any other value selects the camera
                    // page. A successful navigation does not resume scanning.
                    if (modemResponse.ModemType.AllowedPlanTypes == "F")
                    {
                        _navigationManager.NavigateTo(GetFeederSubscriptionLink(), false, false);
                    }
                    else
                    {
                        _navigationManager.NavigateTo(GetCameraSubscriptionLink(), false, false);
                    }
                }
                else
                {
                    await _jsRuntime.InvokeVoidAsync("resumeScanning");
                    _notificationService.ShowError(_localizer["GenericErrorMessage"]);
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
            // For example, camera, serial AB12 and modem ID 990 give
            // /activate-device/camera?serialNumber=AB12&meid=990. The app part is added only when
            // _appType is non-empty.
            string appType = !string.IsNullOrEmpty(_appType) ? "&app=" + _appType : string.Empty;
            return $"/activate-device/{deviceType}?serialNumber={DeviceData.SerialNumber}&meid={DeviceData.ModemID}{appType}";
        }
    }
}

/*
 * Loads the customer's devices, keeps those whose status is Canceled for display, and lets the
 * user either remove one after a confirmation dialog or start reactivating it. OnInitializedAsync
 * must run first: it fills Devices and CanceledDevices, which RemoveDeviceAsync later edits in
 * place, and it calls a page script to choose the empty-state or normal page style. A
 * local-storage flag marks a reactivation in progress. ReactivateDevice writes that flag before
 * navigating to an activation page, and initialization clears it. API errors are shown through the
 * notification service.
 */
using System.Collections.ObjectModel;
using Blazored.LocalStorage;
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceSubscriptions
{
    public class CanceledDeviceSubscriptionsViewModel : AuthenticatedBaseViewModel
    {
        private readonly IStringLocalizer<App> _localizer;
        private readonly INotificationService _notificationService;
        private readonly ICoreConsumerApiClient _coreConsumerApiClient;
        private readonly ICoreSubscriptionApiClient _coreSubscriptionClient;
        private readonly IDialogService _dialogService;
        private readonly ILocalStorageService _localStorageService;
        private readonly IJSRuntime _jSRuntime;

        /// <summary>
        /// Starts as an empty list, so reads before OnInitializedAsync completes see no devices
        /// rather than null. The setter raises change notification, but in-place edits do not,
        /// which is why RemoveDeviceAsync raises it itself.
        /// </summary>
        private ICollection<DeviceInfoModel> canceledDevices = new List<DeviceInfoModel>();

        public ICollection<DeviceInfoModel> CanceledDevices
        {
            get => canceledDevices;
            set
            {
                canceledDevices = value;
                OnPropertyChanged(nameof(CanceledDevices));
            }
        }

        /// <summary>
        /// ReactivateDevice stores this value under the IsReactivating key. OnInitializedAsync
        /// deletes the key whenever it exists, whatever its value.
        /// </summary>
        private readonly string _isReactivatingTrue = "true";
        public ICollection<DeviceInfoModel> Devices { get; set; } = new List<DeviceInfoModel>();
        /// <summary>
        /// GetImageUrl returns this fallback image when a device has no modem type.
        /// </summary>
        private readonly string defaultCameraImageUrl = "images/camera-empty-state.svg";

        public CanceledDeviceSubscriptionsViewModel(IStringLocalizer<App> localizer, 
                                                    INotificationService notificationService, 
                                                    INavigationManager navigationManager, 
                                                    IBrowserHelper browserHelper, 
                                                    ICoreConsumerApiClient coreConsumerApiClient, 
                                                    IProgressService progressService, 
                                                    IDialogService dialogService,
                                                    ILocalStorageService localStorageService,
                                                    ICoreSubscriptionApiClient coreSubscriptionClient,
                                                    IJSRuntime jSRuntime) : base(progressService, navigationManager, browserHelper)
        {
            _coreConsumerApiClient = coreConsumerApiClient;
            _localizer = localizer;
            _notificationService = notificationService;
            _dialogService = dialogService;
            _localStorageService = localStorageService;
            _coreSubscriptionClient = coreSubscriptionClient;
            _jSRuntime = jSRuntime;
        }

        public override async Task OnInitializedAsync()
        {
            try
            {
                // The finally block hides this indicator on every path, including when an error is
                // rethrown.
                ShowProgressIndicator("Loading...");
                // Any reactivation flag left by ReactivateDevice is removed as soon as this view
                // model initializes.
                if(await _localStorageService.ContainKeyAsync("IsReactivating"))
                {
                    await _localStorageService.RemoveItemAsync("IsReactivating");
                }
                var devicesResponse = await _coreConsumerApiClient.DevicesAsync();
                Collection<DeviceInfoModel> devicesEntity = new();
                // Each API device is copied into a DeviceInfoModel. IsFeeder and IsCamera are then
                // set from the runtime subtype of the API object, and ReactivateDevice relies on
                // them to pick the activation route.
                foreach (var item in devicesResponse.Devices)
                {
                    var deviceItem = item.Adapt<DeviceInfoModel>();

                    if (item is FeederDevice)
                    {
                        deviceItem.IsFeeder = true;
                    }

                    if (item is CameraDevice)
                    {
                        deviceItem.IsCamera = true;
                    }

                    devicesEntity.Add(deviceItem);
                }
                Devices = devicesEntity;
                // The filter builds a new list that holds the same model objects as Devices, so
                // RemoveDeviceAsync can pass one instance to both lists.
                CanceledDevices = Devices.Where(d => d.Status == DeviceStatusType.Canceled).ToList();

                // The script call switches page styling: the empty-state style when there are no
                // canceled devices, the normal style otherwise.
                if (CanceledDevices.Count == 0)
                {
                    await _jSRuntime.InvokeVoidAsync("changeStyle.setEmpytStateStyle");
                }
                else
                {
                    await _jSRuntime.InvokeVoidAsync("changeStyle.setPageStyle");
                }

                await base.OnInitializedAsync();
            }
            catch (Exception ex)
            {
                // The message is shown and the exception rethrown, so the caller still sees the
                // failure.
                _notificationService.ShowError(ex.Message);
                throw;
            }
            finally
            {
                HideProgressIndicator();
            }
            
        }

        /// <summary>
        /// Returns the modem-specific image from DeviceHelper, or the empty-state camera image when
        /// modemType is null. An empty string is not null and still goes to DeviceHelper.
        /// </summary>
        public string GetImageUrl(string? modemType)
        {
            if (modemType is not null)
                return DeviceHelper.GetModemImage(modemType);

            return defaultCameraImageUrl;

        }

        /// <summary>
        /// Shows a confirmation dialog with localized Remove and Cancel labels. Only a Yes result
        /// calls RemoveDeviceAsync, and any exception it throws is caught inside the callback and
        /// shown as an error instead of escaping.
        /// </summary>
        public void RemoveDevice(DeviceInfoModel device)
        {
            var dialogOptions = new DialogOptions(
                new string[] { _localizer["Remove"], _localizer["Cancel"] },
                false
            );

            _dialogService.ShowDialog(
                _localizer["ConfirmRemoveDescription"],
                _localizer["ConfirmRemoveTitle"],
                MessageButton.YesNo,
                dialogOptions,
                async result =>
                {
                    if (result == ButtonType.Yes)
                    {
                        try
                        {
                            await RemoveDeviceAsync(device);
                        }
                        catch (Exception ex)
                        {
                            HideProgressIndicator();
                            _notificationService.ShowError(ex.Message);
                        }
                    }

                }, LayoutType.Mobile);
        }

        private async Task RemoveDeviceAsync(DeviceInfoModel device)
        {
            ShowProgressIndicator("Loading...");

            // If this call throws, the caller in RemoveDevice hides the progress indicator and
            // shows the error message.
            var result = await _coreSubscriptionClient.RemoveCancelledModemAsync(device.ModemId);

            HideProgressIndicator();

            // On success the device leaves both lists. The empty-state style is applied only when
            // the last canceled device goes, since the normal style is already in place otherwise.
            // OnPropertyChanged is raised by hand because Remove changes the list without passing
            // through the CanceledDevices setter.
            if (result.Success)
            {
                Devices.Remove(device);
                CanceledDevices.Remove(device);

                if (CanceledDevices.Count() == 0)
                {
                    await _jSRuntime.InvokeVoidAsync("changeStyle.setEmpytStateStyle");
                }

                OnPropertyChanged(nameof(CanceledDevices));
            }
            else
            {
                // A failed result that does not throw leaves both lists unchanged and shows a
                // generic localized error.
                _notificationService.ShowError(_localizer["GenericErrorMessage"]);
            }
        }

        /// <summary>
        /// Writes the reactivation flag first, then navigates by device kind. For example, a feeder
        /// with serial "A1" and MEID "B2" goes to
        /// "/activate-device/feeder?serialNumber=A1&amp;meid=B2&amp;app=web". A device that is
        /// neither feeder nor camera gets the flag but no navigation.
        /// </summary>
        public async Task ReactivateDevice(DeviceInfoModel device)
        {
            await _localStorageService.SetItemAsync<string>("IsReactivating", _isReactivatingTrue);

            if (device.IsFeeder)
            {
                var uri = $"/activate-device/feeder?serialNumber={device.SerialNumber}&meid={device.MEID}&app=web";
                _navigationManager.NavigateTo(uri, false, true);
            }
            else if(device.IsCamera)
            {
                var uri = $"/activate-device/camera?serialNumber={device.SerialNumber}&meid={device.MEID}&app=web";
                _navigationManager.NavigateTo(uri, false, true);
            }
        }

        /// <summary>
        /// Back navigation goes to the subscription management route in place of the default, and
        /// the method returns true.
        /// </summary>
        public override bool HandleCustomBack()
        {
            var uri = "/manage-subscriptions";
            _navigationManager.NavigateTo(uri, false, true);
            return true;
        }

        /// <summary>
        /// Sends the user to an external product page.
        /// </summary>
        public void NavToDevicesWebPage()
        {
            var uri = "https://www.products-vendor.example/products";
            _navigationManager.NavigateTo(uri, false, true);
        }
    }
}

/*
 * Loads the customer's devices and keeps those with an active or paused status that also have a
 * subscription, for a list of current device plans. OnInitializedAsync maps each API device to a
 * DeviceInfoModel, flags feeders and cameras, fills Devices and ActiveDevices, and tells a page
 * script which style to apply. The other methods build image URLs and navigate from the list to a
 * plan page, back to subscription management, or to an external product page.
 */
using System.Collections.ObjectModel;
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceSubscriptions
{
    public class DeviceSubscriptionsViewModel : AuthenticatedBaseViewModel
    {
        private readonly INotificationService _notificationService;
        private readonly ICoreConsumerApiClient _coreConsumerApiClient;
        private readonly IJSRuntime _jSRuntime;

        private ICollection<DeviceInfoModel> activeDevices = new List<DeviceInfoModel>();

        /// <summary>
        /// Has no initializer, so it stays null until OnInitializedAsync assigns it, while
        /// ActiveDevices starts as an empty list.
        /// </summary>
        public ICollection<DeviceInfoModel> Devices { get; set; }
        public ICollection<DeviceInfoModel> ActiveDevices
        {
            get => activeDevices;
            set
            {
                activeDevices = value;
                OnPropertyChanged(nameof(ActiveDevices));
            }
        }

        private readonly string defaultCameraImageUrl = "images/camera-empty-state.svg";

        public DeviceSubscriptionsViewModel(INotificationService notificationService, 
                                            INavigationManager navigationManager, 
                                            IBrowserHelper browserHelper, 
                                            ICoreConsumerApiClient coreConsumerApiClient, 
                                            IProgressService progressService,
                                            IJSRuntime jSRuntime) : base(progressService, navigationManager, browserHelper)
        {
            _coreConsumerApiClient = coreConsumerApiClient;
            _notificationService = notificationService;
            _jSRuntime = jSRuntime;
        }

        public override async Task OnInitializedAsync()
        {
            try
            {
                ShowProgressIndicator("Loading...");

                var devicesResponse = await _coreConsumerApiClient.DevicesAsync();
                Collection<DeviceInfoModel> devicesEntity = new();
                // Each device is copied with Adapt, then IsFeeder or IsCamera is set from the API
                // object's runtime type.
                foreach (var item in devicesResponse.Devices)
                {
                    var deviceItem = item.Adapt<DeviceInfoModel>();

                    if (item is FeederDevice)
                    {
                        deviceItem.IsFeeder = true;
                    }

                    if(item is CameraDevice)
                    {
                        deviceItem.IsCamera = true;
                    }

                    devicesEntity.Add(deviceItem);
                }
                Devices = devicesEntity;
                // Paused devices count as active here, so a customer with only paused devices does
                // not see the empty state; a device without a subscription has no plan to show.
                ActiveDevices = Devices.Where(d => (d.Status == DeviceStatusType.Active || d.Status == DeviceStatusType.Paused) && d.Subscription != null).ToList();

                // With no qualifying devices the script applies the empty-state style; otherwise
                // it applies the normal page style.
                if (ActiveDevices.Count == 0)
                {
                    await _jSRuntime.InvokeVoidAsync("changeStyle.setEmpytStateStyle");
                }
                else
                {
                    await _jSRuntime.InvokeVoidAsync("changeStyle.setPageStyle");
                }

                // The indicator is hidden here on success; when loading throws, the catch block
                // hides it.
                HideProgressIndicator();
                await base.OnInitializedAsync();
            }
            catch (Exception ex)
            {
                // Hides the indicator, shows the message, and rethrows so initialization still
                // fails for the caller.
                HideProgressIndicator();
                _notificationService.ShowError(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// A null modemType yields the empty-state camera image; any other value, including an
        /// empty string, is resolved by DeviceHelper.
        /// </summary>
        public string GetImageUrl(string? modemType)
        {
            if (modemType is not null)
                return DeviceHelper.GetModemImage(modemType);

            return defaultCameraImageUrl;           

        }


        /// <summary>
        /// Back navigation goes to subscription management, and the method returns true.
        /// </summary>
        public override bool HandleCustomBack()
        {
            var uri = "/manage-subscriptions";
            _navigationManager.NavigateTo(uri, false, true);
            return true;
        }

        /// <summary>
        /// The id is interpolated straight into the route: 42 gives "/plan-info/42", and null gives
        /// "/plan-info/".
        /// </summary>
        public void NavToDeviceManagePlan(long? subscriptionId)
        {

            var uri = $"/plan-info/{subscriptionId}";
            _navigationManager.NavigateTo(uri, false, true);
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

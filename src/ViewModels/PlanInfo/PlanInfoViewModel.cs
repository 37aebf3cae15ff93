/*
 * Loads and formats the plan details for one subscription. OnInitializedAsync fetches every device
 * from the consumer API and picks the one whose subscription matches SubscriptionId. It maps that
 * device to DeviceInfoModel and derives display strings for image usage, days remaining and
 * renewal date. Any failure, including no matching device, shows the exception message and
 * redirects to the device subscriptions list. Back returns to that list, and the manage-plan link
 * carries SubscriptionId in its route.
 */
using Mapster;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanInfo;

public class PlanInfoViewModel : AuthenticatedBaseViewModel
{
    /// <summary>
    /// Must be assigned before OnInitializedAsync runs, because it is the only key used to find the
    /// device.
    /// </summary>
    public long SubscriptionId { get; set; }
    private readonly ICoreConsumerApiClient _coreConsumerApiClient;
    private readonly INotificationService _notificationService;
    private IStringLocalizer<App> _localizer { get; set; }

    private DeviceInfoModel _device;
    public DeviceInfoModel Device
    {
        get => _device;
        set
        {
            _device = value;
            OnPropertyChanged(nameof(Device));
        }
    }

    private string _picturesUsed;
    public string PicturesUsed
    {
        get => _picturesUsed;
        set
        {
            _picturesUsed = value;
            OnPropertyChanged(nameof(PicturesUsed));
        }
    }

    private int? _daysRemaining;
    public int? DaysRemaining
    {
        get => _daysRemaining;
        set
        {
            _daysRemaining = value;
            OnPropertyChanged(nameof(DaysRemaining));
        }
    }

   private string _subscriptionRenewDate = string.Empty;
    public string SubscriptionRenewDate
    {
        get => _subscriptionRenewDate;
        set
        {
            _subscriptionRenewDate = value;
            OnPropertyChanged(nameof(SubscriptionRenewDate));
        }
    }

    public PlanInfoViewModel(IProgressService progressService, INavigationManager navigationManager, IBrowserHelper browserHelper, INotificationService notificationService, ICoreConsumerApiClient coreConsumerApiClient, IStringLocalizer<App> localizer)
        : base(progressService, navigationManager, browserHelper)
    {
        _coreConsumerApiClient = coreConsumerApiClient;
        _notificationService = notificationService;
        _localizer = localizer;
    }

    public override async Task OnInitializedAsync()
    {
        try
        {
            ShowProgressIndicator("Loading...");
            var devices = await _coreConsumerApiClient.DevicesAsync();
            // The first match wins if several devices share the subscription; a device with no
            // subscription yields null and never matches.
            var currentDevice = devices.Devices.FirstOrDefault(d => d.Subscription?.SubscriptionId == SubscriptionId);
            if (currentDevice == null)
            {
                throw new Exception("Device not found");
            }
            
            // The flags come from the runtime type of the API object, and they are set on the
            // backing field before Device is assigned, so one change notification carries the
            // complete model.
            _device = currentDevice.Adapt<DeviceInfoModel>();
            _device.IsFeeder = currentDevice is FeederDevice;
            _device.IsCamera = currentDevice is CameraDevice;
            Device = _device;
            
            // A device with a null Subscription throws here, and the catch below turns that into
            // an error message and a redirect.
            if (Device.Subscription.IsUnlimited)
            {
                // For example, 12 images used gives "12/ Unlimited" with the localized word; a
                // limited plan gives "12/50".
                PicturesUsed = $"{Device.Subscription.TotalImagesUsed}/ {_localizer["Unlimited"]}";
            }
            else
            {
                PicturesUsed = $"{Device.Subscription.TotalImagesUsed}/{Device.Subscription.TotalImagesAvailable}";
            }

            if (Device.Subscription.CycleEndDate is not null)
            {
                // DateTime.Parse follows the current culture; a string it cannot read throws into
                // the catch below.
                var endDate = DateTime.Parse(Device.Subscription.CycleEndDate);
                // Convert.ToInt32 rounds the fractional day count, so 2.6 days gives 3, and an end
                // date already passed gives a negative number. With no CycleEndDate, DaysRemaining
                // stays null and SubscriptionRenewDate stays empty.
                DaysRemaining = Convert.ToInt32((endDate - DateTime.Now).TotalDays);
                SubscriptionRenewDate = endDate.ToShortDateString();
            }
            // Base initialization runs only on the success path.
            await base.OnInitializedAsync();
        }
        catch(Exception ex)
        {
            _notificationService.ShowError(ex.Message);
            _navigationManager.NavigateTo("/device-subscriptions", false, true);
        }
        finally
        {
            // The indicator is hidden on success and after a redirect alike.
            HideProgressIndicator();
        }
    }
    
    public override bool HandleCustomBack()
    {
        // Back always goes to the subscriptions list and reports true.
        _navigationManager.NavigateTo("/device-subscriptions", false, true);
        return true;
    }

    public void NavToDeviceManagePlan()
    {
        _navigationManager.NavigateTo($"/manage-plan/{SubscriptionId}", false, true);
    }
}   

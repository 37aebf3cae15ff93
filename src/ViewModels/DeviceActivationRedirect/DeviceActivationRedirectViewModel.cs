/*
 * Checks a serial number and modem id pair with the consumer API when the view model initializes,
 * and routes the user on from there. A valid pair leads to a lookup of the modem type. That type
 * picks the feeder or camera activation route, and both values are carried in its query string. An
 * invalid pair shows an error and sends the user back to the activation entry page. SerialNumber
 * and ModemId are read at that moment, so they must be assigned before initialization; the
 * constructor starts both as empty strings.
 */
using System.Net;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceActivationRedirect;

public class DeviceActivationRedirectViewModel : WebViewModel
{
    private INotificationService _notificationService;
    private ICoreConsumerApiClient _coreConsumerApiClient;
    private IStringLocalizer<App> _localizer;

    private string? _modemId { get; set; }

    public string? ModemId
    {
        get => _modemId;
        set
        {
            _modemId = value;
            OnPropertyChanged("ModemId");
        }
    }

    private string? _serialNumber { get; set; }

    public string? SerialNumber
    {
        get => _serialNumber;
        set
        {
            _serialNumber = value;
            OnPropertyChanged("SerialNumber");
        }
    }

    public DeviceActivationRedirectViewModel(IProgressService progressService, INotificationService notificationService, INavigationManager navigationManager, ICoreConsumerApiClient client, IStringLocalizer<App> localizer, IBrowserHelper browserHelper) : base(progressService, navigationManager, browserHelper)
    {
        _notificationService = notificationService;
        _coreConsumerApiClient = client;
        _localizer = localizer;
        _modemId = string.Empty;
        _serialNumber = string.Empty;
    }

    public override async Task OnInitializedAsync()
    {
        try
        {
            ShowProgressIndicator("Loading...");
            var validationResponse = await _coreConsumerApiClient.ValidateSerialAsync(SerialNumber, ModemId);
            // A null response counts the same as IsValidSerial being false and takes the
            // error-and-redirect branch.
            if (validationResponse is not null && validationResponse.IsValidSerial)
            {
                var supportedDevice = await _coreConsumerApiClient.GetModemTypeAsync(SerialNumber);
                if (supportedDevice is not null)
                {
                    // Only an AllowedPlanTypes value of exactly "F" counts as a feeder; any other
                    // value, including null, takes the camera route.
                    bool isFeeder = supportedDevice.ModemType.AllowedPlanTypes == "F";
                    _navigationManager.NavigateTo(isFeeder ? GetFeederSubscriptionLink() : GetCameraSubscriptionLink(),false);
                }
                else
                {
                    // With no modem type returned, the error is shown and no navigation happens,
                    // so the user stays on this page.
                    _notificationService.ShowError(_localizer["GenericErrorMessage"]);
                }
            }
            else
            {
                _notificationService.ShowError(_localizer["InvalidSerialModemCombo"]);
                _navigationManager.NavigateTo("/activate-device?app=web",false, true);
            }
        }
        catch (HttpRequestException e)
        {
            // An Unauthorized response is swallowed without a message; any other HTTP failure
            // shows its message. In both cases initialization goes on to the base call.
            if (e.StatusCode != HttpStatusCode.Unauthorized)
            {
                _notificationService.ShowError(e.Message);
            }
        }
        catch (Exception e)
        {
            // Any other exception is shown and then rethrown, so the base initialization below is
            // skipped. The finally block still hides the indicator.
            _notificationService.ShowError(e.Message);
            throw;
        }
        finally
        {
            HideProgressIndicator();
        }

        await base.OnInitializedAsync();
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
        // For example, SerialNumber "S1", ModemId "M1" and deviceType "feeder" give
        // "/activate-device/feeder?serialNumber=S1&meid=M1".
        return $"/activate-device/{deviceType}?serialNumber={SerialNumber}&meid={ModemId}";
    }
}

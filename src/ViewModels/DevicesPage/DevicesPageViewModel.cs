/*
 * Backs the devices list page. On load it fetches the user's devices from the consumer API and
 * maps each one with Mapster into a DeviceModel. Three user actions work on a single DeviceModel
 * taken from that list: undoing a pending subscription cancellation after a confirm dialog,
 * requesting a firmware update when the battery is high enough, and opening the device's settings
 * page. The undo and update paths change the DeviceModel instances held in Devices directly, so
 * the page sees the new values without a reload.
 */
using System.Collections.ObjectModel;
using Mapster;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DevicesPage;

public class DevicesPageViewModel : WebViewModel
{
    private ICoreConsumerApiClient consumerApiClient { get; }
    private ICoreSubscriptionApiClient subscriptionApiClient { get; }
    private IConfiguration configuration { get; }
    private readonly IDialogService dialogService;
    private IStringLocalizer<App> localizer { get; }
    private INotificationService notificationService { get; }
    /// <summary>
    /// Has no initial value, so it stays null until OnInitializedWithLoadingAsync has finished.
    /// </summary>
    public ICollection<DeviceModel> Devices { get; set; }

    public DevicesPageViewModel(IProgressService progressService, INavigationManager navigationManager,
        ICoreConsumerApiClient coreConsumerApiClient, ICoreSubscriptionApiClient coreSubscriptionApiClient,
        IDialogService dialogService, IStringLocalizer<App> localizer, INotificationService notificationService,
        IBrowserHelper browserHelper, IConfiguration configuration) : base(progressService, navigationManager,
        browserHelper)
    {
        consumerApiClient = coreConsumerApiClient;
        subscriptionApiClient = coreSubscriptionApiClient;
        this.dialogService = dialogService;
        this.localizer = localizer;
        this.notificationService = notificationService;
        this.configuration = configuration;
    }

    public override async Task OnInitializedWithLoadingAsync()
    {
        var resp = await consumerApiClient.DevicesWithAppTimeAsync();
        var items = new Collection<DeviceModel>();
        // Devices whose DeviceType is null are dropped and never reach the page.
        foreach (var device in resp.Devices.Where(d => d.DeviceType is not null))
        {
            items.Add(device.Adapt<DeviceModel>());
        }

        // The whole collection is replaced only after every device has been mapped, so the page
        // never sees a half-filled list.
        Devices = items;
    }

    /// <summary>
    /// The device must carry a Subscription. The feeder dialog body reads Subscription.EndOnDate
    /// while being built, and that body is built for every device type, not only feeders.
    /// </summary>
    public async void HandleUndoClick(DeviceModel device)
    {
        var description = @$"
            <div class='w-100'>
                <div style='display: block' class='mb-3'>
                    {localizer["UndoPendingCancellationBody"]}
                </div>
                <div style='display: block' class='mb-3'>
                    {localizer["AreYouSure"]}
                </div>
            </div>";

        var feederDescription = @$"
            <div class='w-100'>
                <div style='display: block' class='mb-3'>
                    {localizer["UndoSubscriptionCancellation"] + DateConverter.ConvertDate(device.Subscription!.EndOnDate, "ELLEDEX/DD/YY", configuration, false)}
                </div>
            </div>";
        // The first label belongs to the Yes button and the second to No, matching the YesNo
        // button set passed below.
        var options = new DialogService.DialogOptions(new string[]
        {
            localizer["YesUndoCancellation"],
            localizer["StayCanceled"]
        }, IsMobile);
        // Only a DeviceType of exactly "feeder" gets the body that shows the end date; every other
        // type gets the generic body.
        dialogService.ShowDialog(device.DeviceType == "feeder" ? feederDescription : description,
            localizer["UndoPendingCancellation"],
            DialogService.MessageButton.YesNo, options, async result =>
            {
                // Only Yes starts the undo; No or closing the dialog leaves the subscription
                // unchanged.
                if (result == DialogService.ButtonType.Yes)
                {
                    await UndoCancellation(device);
                }
            });
    }

    private async Task UndoCancellation(DeviceModel device)
    {
        ShowProgressIndicator("Loading...");
        try
        {
            var resp = await subscriptionApiClient.UndoPendingCancellationAsync(new UndoPendingCancellationRequest
            {
                ActiveModemSubscriptionId = device.Subscription!.SubscriptionId
            });
            // The indicator is hidden when the call returns; an exception from the API hides it in
            // the catch below.
            HideProgressIndicator();
            // A failed response shows the generic error and leaves the device as it was, so the
            // undo option stays available.
            if (!resp.Success)
            {
                notificationService.ShowError(localizer["GenericErrorMessage"]);
            }
            else
            {
                // These changes are made on the same DeviceModel instance that sits in Devices, so
                // raising the change for "Devices" is enough to redraw the row.
                device.Subscription.EndOnDate = null;
                device.Subscription.CanUndoCancellation = false;
                OnPropertyChanged("Devices");
            }
        }
        catch (Exception)
        {
            // The indicator is hidden here too, so it does not stay on screen after a failed call.
            HideProgressIndicator();
            notificationService.ShowError(localizer["GenericErrorMessage"]);
        }
    }

    public async Task HandleFirmwareUpdateClickAsync(DeviceModel device)
    {
        // The check is strictly below 30, so a battery level of exactly 30 still goes ahead with
        // the update request.
        if (device.ModemBatteryLevel < 30)
        {
            dialogService.ShowInformationDialog(
                string.Join("<br>", localizer["DeviceFirmwareUpdateLowBatteryDescription1"],
                    localizer["DeviceFirmwareUpdateLowBatteryDescription2"],
                    localizer["DeviceFirmwareUpdateLowBatteryDescription3"]),
                localizer["DeviceFirmwareUpdateLowBatteryTitle"]);
        }
        else
        {
            var request = new AcceptSoftwareUpdateRequest { Id = device.ModemId };
            // If this call throws, the update version is not cleared, no dialog is shown, and the
            // exception goes back to the caller.
            await consumerApiClient.AcceptSoftwareUpdateAsync(request);
            // Clearing the version marks the device as having no pending update in the model that
            // the page displays.
            device.AvailableUpdateVersion = null;
            dialogService.ShowInformationDialog(
                string.Join("<br>", localizer["DeviceFirmwareUpdateRequestedDescription1"],
                    localizer["DeviceFirmwareUpdateRequestedDescription2"]),
                localizer["DeviceFirmwareUpdateRequestedTitle"]);
        }
    }

    public void NavToDeviceSettings(DeviceModel device)
    {
        // For example, DeviceId 7 and MEID "A1" give "/settings?deviceid=7&meid=A1".
        var url = $"/settings?deviceid={device.DeviceId}&meid={device.MEID}";
        _navigationManager.NavigateTo(url, false);
    }
}

/*
 * Shows the cancellation sections for the device tied to SubscriptionId and sends the user into
 * the section they pick. Initialization fetches the devices and copies the matching device's name,
 * modem type, MEID and cycle end date into properties and local storage. It then requests the
 * cancellation flow with that device's modem id and allowed plans, and keeps both the support
 * schedules and the full flow in CancelPlanModel. Next it reads the "app" key written by the
 * initial cancel page, falling back to "mobile". NavigateToCancellation stores the picked section,
 * and in the temporary case the reason as well, before navigating.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using Blazored.LocalStorage;
using Mapster;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

public class CancelPlanQuestionnaireViewModel : AuthenticatedBaseViewModel
{
    private readonly INotificationService notificationService;
    private readonly ICoreConsumerApiClient consumerClient;
    private CancelPlanModel cancelPlanModel;
    private readonly ILocalStorageService localStorageService;
    private readonly IStringLocalizer<App> localizer;
    public CancelPlanModel CancelPlanModel
    {
        get => cancelPlanModel;
        set
        {
            cancelPlanModel = value;
            OnPropertyChanged(nameof(CancelPlanModel));
        }
    }
    /// <summary>
    /// Holds the subscription's cycle end date as text, or an empty string when no device matches.
    /// </summary>
    public string SubscriptionEndDate { get; set; }

    public long SubscriptionId { get; set; }
    public string DeviceName { get; set; }
    public string ModemType { get; set; }
    public string MEID { get; set; }
    public string AppType { get; set; }

    public CancelPlanQuestionnaireViewModel(INotificationService notificationService, 
        ICoreConsumerApiClient consumerClient,
        ILocalStorageService localStorageService,
        IProgressService progressService,IStringLocalizer<App> localizer,
        INavigationManager navigationManager,
        IBrowserHelper browserHelper)
        : base(progressService, navigationManager, browserHelper)

    {
        this.notificationService = notificationService;
        this.consumerClient = consumerClient;
        this.localStorageService = localStorageService;
        this.localizer = localizer;
    }
    public override async Task OnInitializedWithLoadingAsync()
    {
        await GetCancellationFlowQuestionsAsync();

        // A missing "app" key yields "mobile", so HandleCustomBack then uses the route without a
        // query string.
        var appType = await localStorageService.GetItemAsync<string>("app");
        AppType = appType ?? "mobile";

    }
    /// <summary>
    /// For section "Temporary" and SubscriptionId 42, the route is
    /// /cancel-plan/confirm-cancellation/42 and "Temporary" is also stored as the cancellation
    /// reason. Any other section, for example "X", gives /cancel-plan-questionnaire/reason/X/42.
    /// </summary>
    public async Task NavigateToCancellation(string section, long subscriptionId)
    {
        await localStorageService.SetItemAsync("cancellationSection", section);
        bool isTemporary = section == "Temporary";
        string route = isTemporary ? $"/cancel-plan/confirm-cancellation/{SubscriptionId}" : $"/cancel-plan-questionnaire/reason/{section}/{SubscriptionId}";

        if (isTemporary)
        {
            await localStorageService.SetItemAsync("cancellationReason", "Temporary");
        }

            _navigationManager.NavigateTo(route, forceLoad: false, replace: true);
        
    }
    public async Task GetCancellationFlowQuestionsAsync()
    {
        var getDevicesResponse = await consumerClient.DevicesAsync();
        var currentDevice = getDevicesResponse.Devices.FirstOrDefault(device => device.Subscription?.SubscriptionId == SubscriptionId);

        var currentDeviceModel = currentDevice.Adapt<DeviceModel>();

        Console.WriteLine(currentDeviceModel);

        // Each value falls back to an empty string, so the storage writes below run even when no
        // device matched.
        SubscriptionEndDate = currentDeviceModel?.Subscription?.CycleEndDate ?? string.Empty;
        DeviceName = currentDeviceModel?.DeviceName ?? string.Empty;
        ModemType = currentDeviceModel?.ModemType ?? string.Empty;
        MEID = currentDeviceModel?.MEID ?? string.Empty;

        await localStorageService.SetItemAsync("deviceName", DeviceName);
        await localStorageService.SetItemAsync("modemType", ModemType);
        await localStorageService.SetItemAsync("Meid", MEID);

        await localStorageService.SetItemAsync("deviceName", DeviceName);
        await localStorageService.SetItemAsync("subscriptionEndDate", SubscriptionEndDate);

        // The missing-device warning comes after the storage writes, so empty values are already
        // stored by the time it shows.
        if (currentDeviceModel is null)
        {
            notificationService.ShowWarning(localizer["NoDevicesFound"]);
            return;
        }

        // Splits the comma-separated allowed plans into the request list; for example "A,B" gives
        // two entries.
        var allowedPlansList = currentDeviceModel?.ModemTypeAllowedPlans.Split(',');

        var cancellationStartRequest = new CancellationStartRequest()
        {
            ModemID = currentDeviceModel.ModemId,
            AllowedPlans = allowedPlansList == null ? new List<string>() : allowedPlansList.ToList()
        };

        var cancellationFlowQuestionsResponse = await consumerClient.GetCancellationFlowQuestionsV2Async(cancellationStartRequest);

        if (cancellationFlowQuestionsResponse is not null)
        {
            var section = cancellationFlowQuestionsResponse.CancellationFlow.Sections.FirstOrDefault();

            // Unlike the initial view model, this one maps the full CancellationFlow alongside the
            // support schedules.
            CancelPlanModel = new()
            {
                SupportSchedules = cancellationFlowQuestionsResponse.SupportSchedules.Adapt<List<SupportScheduleModel>>(),
                CancellationFlow = cancellationFlowQuestionsResponse.CancellationFlow.Adapt<CancellationFlowModel>()
                

            };

        }
    }
    /// <summary>
    /// Back goes to the initial cancel page. For a "web" session the query is appended, giving for
    /// example /cancel-plan/42?app=web; otherwise the route is /cancel-plan/42.
    /// </summary>
    public override bool HandleCustomBack()
    {
        var route = AppType == "web"
            ? $"/cancel-plan/{SubscriptionId}?{"app"}={"web"}"
            : $"/cancel-plan/{SubscriptionId}";

        _navigationManager.NavigateTo(route, forceLoad: false, replace: true);
        return true;
    }

}

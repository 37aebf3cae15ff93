/*
 * Loads the cancellation flow's support schedules for the device whose subscription matches
 * SubscriptionId, and routes the user out of the first cancel-plan page. On initialization it
 * fetches the device list and builds a CancellationStartRequest from the matching device. It keeps
 * the returned support schedules in CancelPlanModel, then writes AppType under the "app"
 * local-storage key, which the later cancel-plan view models read back. SubscriptionId and AppType
 * must be set before initialization, because the device lookup and the stored value depend on
 * them.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using System.Collections.Generic;
using Microsoft.Extensions.Localization;
using Blazored.LocalStorage;
using Mapster;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

public class CancelPlanInitialViewModel : AuthenticatedBaseViewModel
{
    public string AppType { get; set; }
    private readonly INotificationService notificationService;
    private CancelPlanModel cancelPlanModel;
    private readonly ILocalStorageService localStorageService;

    /// <summary>
    /// The setter raises OnPropertyChanged so that bound views re-render when a newly loaded model
    /// replaces the old one.
    /// </summary>
    public CancelPlanModel CancelPlanModel
    {
        get => cancelPlanModel;
        set
        {
            cancelPlanModel = value;
            OnPropertyChanged(nameof(CancelPlanModel));
        }
    }
    public long SubscriptionId { get; set; }

    private readonly ICoreConsumerApiClient consumerClient;
    private readonly IStringLocalizer<App> localizer;


    public CancelPlanInitialViewModel(INotificationService notificationService,
        ICoreConsumerApiClient consumerClient,
        IProgressService progressService,
        INavigationManager navigationManager,
        IStringLocalizer<App> localizer,
        ILocalStorageService localStorageService,
        IBrowserHelper browserHelper)
        : base(progressService, navigationManager , browserHelper)
    {
        this.notificationService = notificationService;
        this.consumerClient = consumerClient;
        this.localizer = localizer;
        this.localStorageService = localStorageService;
    }

    /// <summary>
    /// The "app" key is written after the fetch, so nothing is stored if the fetch throws. An early
    /// return for missing devices still lets the key be stored.
    /// </summary>
    public override async Task OnInitializedWithLoadingAsync()
    {
        await GetCancellationFlowQuestionsAsync();

        await localStorageService.SetItemAsync("app", AppType);

    }
    public async Task GetCancellationFlowQuestionsAsync()
    {
        try
        {
            var getDevicesResponse = await consumerClient.DevicesAsync();
            if (getDevicesResponse == null || !getDevicesResponse.Devices.Any())
            {
                notificationService.ShowWarning(localizer["NoDevicesFound"]);
                return;
            }

            // A device with no subscription yields a null id through ?. and so never matches.
            var device = getDevicesResponse.Devices.FirstOrDefault(x => x.Subscription?.SubscriptionId == SubscriptionId);
            if (device is null)
            {
                notificationService.ShowWarning(localizer["NoDevicesFound"]);
                return;
            }
           
            // ModemTypeAllowedPlans is a comma-separated string; for example "A,B" becomes the two
            // entries "A" and "B" in AllowedPlans.
            var allowedPlansList = device?.ModemTypeAllowedPlans.Split(',');
            
            var cancellationStartRequest = new CancellationStartRequest()
            {
               ModemID = device.ModemId,
               AllowedPlans =  allowedPlansList == null ? [] : allowedPlansList.ToList()
                
            };
            var cancellationFlowQuestionsResponse = await consumerClient.GetCancellationFlowQuestionsV2Async(cancellationStartRequest);

            if (cancellationFlowQuestionsResponse is not null)
            {
                var section = cancellationFlowQuestionsResponse.CancellationFlow.Sections.FirstOrDefault();

                // Only SupportSchedules is mapped here, so CancellationFlow stays unset on this
                // page's model.
                CancelPlanModel = new()
                {
                    SupportSchedules = cancellationFlowQuestionsResponse.SupportSchedules.Adapt<List<SupportScheduleModel>>(),
                };

            }
        }
        catch (Exception ex)
        {
            // The message is shown to the user and the exception is then rethrown, so the caller
            // still sees the failure.
            notificationService.ShowError(ex.Message);
            throw;
        }
    }

    /// <summary>
    /// A "web" session goes back to the dashboard. Any other AppType, including null, goes to the
    /// manage-plan page for this subscription. True is returned after navigating.
    /// </summary>
    public override bool HandleCustomBack()
    {
            if (AppType == "web")
            {
                _navigationManager.NavigateTo("/dashboard", forceLoad: false, replace: true);
            }
            else
            {
                _navigationManager.NavigateTo($"/manage-plan/{SubscriptionId}", forceLoad: false, replace: true);
            }
        return true;
    }
   
    /// <summary>
    /// Moves forward to the questionnaire page for the same subscription id.
    /// </summary>
    public void CancelPlan()
    {
        _navigationManager.NavigateTo($"/cancel-plan-questionnaire/{SubscriptionId}", forceLoad: false, replace: true);
    }
}

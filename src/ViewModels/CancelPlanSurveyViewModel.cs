/*
 * Presents the reason questions of one cancellation section and saves the user's answers before
 * moving on to the confirmation page. Initialization fetches the devices and requests the
 * cancellation flow for the device that matches SubscriptionId. Unless Section is "Temporary", it
 * finds the section whose DisplayName equals Section and copies its titles and questions into
 * Title, SubTitle, ListTitle and ReasonOptions. ContinueToCancel sends the stored flow back with
 * that section's questions replaced by ReasonOptions, records the chosen reason in local storage
 * and navigates on. AppType, read from the "app" key, decides whether keeping the plan returns to
 * the dashboard or opens a mobile deep link.
 */
using System.Threading.Tasks;
using Blazored.LocalStorage;
using System.Collections.Generic;
using System.Linq;
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

public class CancelPlanSurveyViewModel : AuthenticatedBaseViewModel
{
    private readonly INotificationService _notificationService;
    private readonly ICoreConsumerApiClient _consumerClient;
    protected readonly ILocalStorageService _localStorageService;
    public string Section { get; set; }
    public string Title { get; set; }
    public string SubTitle { get; set; }
    public string ListTitle { get; set; }
    private CancelPlanModel cancelPlanModel;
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
    /// <summary>
    /// Stays unset when Section is "Temporary" or matches no DisplayName. ContinueToCancel reads
    /// the Answer values of these options.
    /// </summary>
    public List<CancellationQuestionsModel> ReasonOptions { get; private set; }
    public CancellationFlowModel Flow { get; private set; }
    public string AppType { get; set; }


    public CancelPlanSurveyViewModel(INotificationService notificationService,
        ICoreConsumerApiClient consumerClient,
        ILocalStorageService localStorageService,
        IProgressService progressService,
        INavigationManager navigationManager,
        IBrowserHelper browserHelper)
        : base(progressService, navigationManager, browserHelper)
    {
        _notificationService = notificationService;
        _consumerClient = consumerClient;
        _localStorageService = localStorageService;
    }

    public override async Task OnInitializedWithLoadingAsync()
    {
        await GetCancellationFlowQuestionsAsync();

        var appType = await _localStorageService.GetItemAsync<string>("app");
        AppType = appType ?? "mobile";

    }
    public async Task GetCancellationFlowQuestionsAsync()
    {
        var devices = await _consumerClient.DevicesAsync();
        
        if (devices == null || !devices.Devices.Any())
         {
            // Returns before any flow request is made, leaving CancelPlanModel and ReasonOptions
            // unset.
            _notificationService.ShowWarning("NoDevicesFound");
            return;
         }

        var currentDevice = devices.Devices.FirstOrDefault(device => device.Subscription?.SubscriptionId == SubscriptionId);

        var currentDeviceModel = currentDevice.Adapt<DeviceModel>();
     
        // If no device matches and the adapted model is null, the ?. chain gives a null list, and
        // the request goes out with ModemID 0 and no allowed plans.
        var allowedPlansList = currentDeviceModel?.ModemTypeAllowedPlans.Split(',');
        var cancellationStartRequest = new CancellationStartRequest()
        {
            ModemID = currentDeviceModel?.ModemId ?? 0,
            AllowedPlans =   allowedPlansList == null ? [] : allowedPlansList.ToList()
        };
        var cancellationFlowQuestionsResponse = await _consumerClient.GetCancellationFlowQuestionsV2Async(cancellationStartRequest);

        if (cancellationFlowQuestionsResponse is not null)
        {
            CancelPlanModel = new()
            {
                SupportSchedules = cancellationFlowQuestionsResponse.SupportSchedules.Adapt<List<SupportScheduleModel>>(),
                CancellationFlow = cancellationFlowQuestionsResponse.CancellationFlow.Adapt<CancellationFlowModel>()


            };

            var sectionQuestions = CancelPlanModel.CancellationFlow.Sections;

            // For "Temporary" no section lookup runs, so Title, SubTitle, ListTitle and
            // ReasonOptions keep their earlier values, which are null on first load.
            if (Section != "Temporary")
            {
                // DisplayName must equal Section exactly (an ordinal, case-sensitive comparison),
                // and the first matching section wins.
                var foundQuestion = sectionQuestions.FirstOrDefault(question => question.DisplayName == Section);
                if (foundQuestion != null)
                {
                    var title = foundQuestion.Title;
                    var subTitle = foundQuestion.SubTitle;
                    var listTitle = foundQuestion.ListTitle;
                    ReasonOptions = foundQuestion.Questions.Adapt<List<CancellationQuestionsModel>>();
                    Title = title;
                    SubTitle = subTitle;
                    ListTitle = listTitle;
                }
            }
        }
    }

    public async Task ContinueToCancel()
    {
        try
        {
            ShowProgressIndicator("Loading...");
            // The long id is cast to int for the request field. The flow is rebuilt from the copy
            // loaded during initialization.
            var request = new SaveCancellationFlowRequest
            {
                SubscriptionId = (int)SubscriptionId,
                Flow = CancelPlanModel.CancellationFlow.Adapt<CancellationFlow>()
            };

            var section = request.Flow.Sections.FirstOrDefault(s => s.DisplayName == Section);

            if (section != null)
            {
                // Replacing the section's questions with ReasonOptions makes the saved flow carry
                // the answers held in this view model.
                section.Questions = ReasonOptions.Adapt<List<Question>>();
            }

            await _consumerClient.SaveCancellationFlowQuestionsAsync(request);

            if (section.Questions != null)
            {
                // The label of the first option with a non-null Answer is stored as
                // cancellationReason, for the confirmation step to pick up.
                var selectedOption = ReasonOptions.FirstOrDefault(q => q.Answer != null);
                await _localStorageService.SetItemAsync("cancellationReason", selectedOption.Label);

            }
            else 
            { 
                // When the section has no questions, the reason is recorded as "Temporary",
                // matching what the questionnaire page stores for that section.
                await _localStorageService.SetItemAsync("cancellationReason", "Temporary");
                
            }
            var route = $"/cancel-plan/confirm-cancellation/{SubscriptionId}";
            _navigationManager.NavigateTo(route, forceLoad: false, replace: true);
        }
        catch (Exception)
        {
            // Only this path hides the progress indicator; on success the page navigates away
            // without hiding it here.
            HideProgressIndicator();
            _notificationService.ShowError("SelectedPlanErrorMessage");
        }

    }
    /// <summary>
    /// Web sessions return to the dashboard. Otherwise control leaves through the keep-plan deep
    /// link from RedirectToMobileWorkflow.
    /// </summary>
    public void KeepSubscriptionPlan()
    {
        if (AppType == "web")
        {
            _navigationManager.NavigateTo("/dashboard", forceLoad: false, replace: true);
            return;
        }

        _navigationManager.OpenDeepLink(RedirectToMobileWorkflow.GetKeepPlanPath(true));
    }

    /// <summary>
    /// Back returns to the section list page for this subscription, without the app=web query that
    /// the questionnaire page's own back route adds.
    /// </summary>
    public override bool HandleCustomBack()
    {
       _navigationManager.NavigateTo($"/cancel-plan-questionnaire/{SubscriptionId}", forceLoad: false, replace: true);
        return true;
    }
}

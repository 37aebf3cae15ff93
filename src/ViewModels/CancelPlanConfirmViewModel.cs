/*
 * Runs the final confirmation step of cancelling a subscription plan. On load it reads the
 * cancellation reason and section and device details from browser local storage. With no Meid key
 * stored it treats the plan as a hunt planning subscription and shows fixed text; otherwise it
 * asks the consumer API for the confirmation text and whether the device may be removed. The
 * cancel methods call the subscription API (skipped for hunt planning) and show a dialog whose OK
 * leads to a web page or a mobile deep link. SubscriptionId is used by every request and route, so
 * it must be set before loading.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

public class CancelPlanConfirmViewModel : AuthenticatedBaseViewModel
{
    private readonly INotificationService _notificationService;
    private readonly ICoreConsumerApiClient _consumerClient;
    private readonly ICoreSubscriptionApiClient _subscriptionClient;
    private readonly IStringLocalizer<App> _localizer;
    private readonly ILocalStorageService _localStorageService;
    private readonly IDialogService _dialogService;
    /// <summary>
    /// The load and cancel error paths share this counter and only increment it, so it counts
    /// failures across both.
    /// </summary>
    private int retries;
    /// <summary>
    /// Kept from load so HandleCustomBack can rebuild the questionnaire route.
    /// </summary>
    private string _cancellationSection = string.Empty;

    public CancelPlanConfirmViewModel(
        INotificationService notificationService,
        ICoreConsumerApiClient consumerClient,
        ICoreSubscriptionApiClient subscriptionClient,
        IProgressService progressService,
        INavigationManager navigationManager,
        IStringLocalizer<App> localizer,
        ILocalStorageService localStorageService,
        IDialogService dialogService,
        IBrowserHelper browserHelper)
        : base(progressService, navigationManager, browserHelper)
    {
        _notificationService = notificationService;
        _consumerClient = consumerClient;
        _subscriptionClient = subscriptionClient;
        _localizer = localizer;
        _localStorageService = localStorageService;
        _dialogService = dialogService;
    }

    public CancellationConfirmationDetailsModel? CancellationConfirmationDetailsModel { get; private set; }
    public long SubscriptionId { get; set; }
    public string? DeviceName { get; private set; }
    public string? DeviceSerial { get; private set; }
    public string? DeviceMEID { get; private set; }
    public string? EndDate { get; private set; }
    public string? ModemImage { get; private set; }
    public bool RemoveDevice { get; private set; }
    public bool ShouldRemove { get; private set; }
    public string EndDateMock = "10/18/2024";
    public string? AppType { get; set; }
    public bool RetryCancellation { get; set; }
    public string PopUpAlertTitleMock = "All Done";
    public string PopUpAlertBodyMock = "You will receive a confirmation email. You will still have access to all features until the end of this billing cycle.";
    /// <summary>
    /// The "&amp;#10;" markers become &lt;br /&gt; line breaks when the text is rendered.
    /// </summary>
    public string CancellationConfirmationDetailsMock = "Keep in mind that you will still have access to all features until the end of this billing cycle. &#10; &#10;Cancellations can be undone up to 48 hours before the end of your billing cycle.";
    public bool IsHuntPlanningSubscription { get; set; }

    public override async Task OnInitializedWithLoadingAsync()
    {
        try
        {
            // Global error notification is suppressed while loading and re-enabled in finally on
            // every path.
            _notificationService.DisableErrorNotification();
            await GetCancellationConfirmationDetailsAsync();

            var appType = await _localStorageService.GetItemAsync<string>("app");
            // Without an "app" key the view assumes the mobile flow.
            AppType = appType ?? "mobile";
        }
        catch (Exception)
        {
            _notificationService.EnableErrorNotification();
            retries++;
            // Retry re-runs this whole load method.
            var retryButton = new ActionButton(_localizer["Retry"], OnInitializedWithLoadingAsync);
            if (retries == 1)
            {
                _notificationService.ShowError(_localizer["Subscription already has a pending cancellation. Please undo cancellation before proceeding"], retryButton);
            }

            var newBackButton = new ActionButton(_localizer["BackToApp"], async () =>
            {
                // During load ShouldRemove is still false unless a cancel was attempted earlier,
                // so this normally opens the plain cancel-plan path.
                _navigationManager.OpenDeepLink(ShouldRemove ? RedirectToMobileWorkflow.GetCancelPlanAndRemoveDevicePath(false) : RedirectToMobileWorkflow.GetCancelPlanPath(false));
                await Task.CompletedTask;
            });

            _notificationService.ShowError(_localizer["Subscription already has a pending cancellation. Please undo cancellation before proceeding"], newBackButton, retryButton);
        }
        finally
        {
            _notificationService.EnableErrorNotification();
        }
    }

    public async Task GetCancellationConfirmationDetailsAsync()
    {
        var cancellationReason = await _localStorageService.GetItemAsync<string>("cancellationReason");
        _cancellationSection = await _localStorageService.GetItemAsync<string>("cancellationSection");

        // A missing Meid key is what marks a hunt planning subscription. It also forces a
        // non-empty reason, so the fixed-text branch below always runs for it.
        bool hasMeid = await _localStorageService.ContainKeyAsync("Meid");
        if (!hasMeid)
        {
            IsHuntPlanningSubscription = true;
            cancellationReason = "huntPlanningTest";
        }

        // With a Meid present but no stored reason, nothing is loaded and the details model stays
        // null.
        if (!string.IsNullOrEmpty(cancellationReason))
        {
            if (IsHuntPlanningSubscription)
            {
                CancellationConfirmationDetailsModel = new CancellationConfirmationDetailsModel()
                {
                    CanRemoveDevice = false,
                    BodyText = (MarkupString)CancellationConfirmationDetailsMock.Replace("&#10;", "<br />"),
                };
            }
            else
            {
                // The request pairs the current SubscriptionId with the stored reason; the
                // response decides whether removing the device is offered.
                var cancellationConfirmationDetailsResponse = await _consumerClient.GetCancellationConfirmationDetailsAsync(new GetCancellationConfirmationDetailsRequest()
                {
                    ActiveModemSubscriptionId = SubscriptionId,
                    CancellationReason = cancellationReason,
                });

                if (cancellationConfirmationDetailsResponse != null)
                {
                    RemoveDevice = cancellationConfirmationDetailsResponse.CanRemoveDevice;
                    CancellationConfirmationDetailsModel = new CancellationConfirmationDetailsModel()
                    {
                        CanRemoveDevice = RemoveDevice,
                        BodyText = (MarkupString)cancellationConfirmationDetailsResponse.BodyText.Replace("&#10;", "<br />"),
                    };
                    DeviceName = await _localStorageService.GetItemAsync<string>("deviceName");

                    DeviceSerial = await _localStorageService.GetItemAsync<string>("SerialNumber");
                    DeviceMEID = await _localStorageService.GetItemAsync<string>("Meid");

                    var subscriptionEndDate = await _localStorageService.GetItemAsync<string>("subscriptionEndDate");
                    // EndDate stays null unless the stored value parses; a parsed value is shown
                    // in month/day/year order.
                    if (!string.IsNullOrEmpty(subscriptionEndDate) && DateTimeOffset.TryParse(subscriptionEndDate, out DateTimeOffset formattedEndDate))
                    {
                        EndDate = formattedEndDate.ToString("MM/dd/yyyy");
                    }
                }

                // This runs even when the API returned null; without a modemType key a generic
                // empty-state image is used.
                var modemType = await _localStorageService.GetItemAsync<string>("modemType");
                if (modemType != null)
                {
                    ModemImage = DeviceHelper.GetModemImage(modemType);
                }
                else
                {
                    ModemImage = "images/camera-empty-state.svg";
                }
            }
        }
    }

    private async Task CancelSubscriptionAsync(bool shouldRemove)
    {
        try
        {
            ShowProgressIndicator("Loading...");
            _notificationService.DisableErrorNotification();
            // Stored so the dialog callback and the error back button choose the deep link that
            // matches the chosen cancel variant.
            ShouldRemove = shouldRemove;
            if (IsHuntPlanningSubscription)
            {
                // For hunt planning no API call is made; the fixed dialog leads to the plan info
                // page.
                _dialogService.ShowDialog(PopUpAlertBodyMock, PopUpAlertTitleMock, DialogService.MessageButton.OK, NavigateToPlanInfoPageCallback, AppType == "web" ? DialogService.LayoutType.Web : DialogService.LayoutType.Mobile);
            }
            else
            {
                // The reason is read from local storage again at cancel time rather than reused
                // from load.
                var cancellationResponse = await _subscriptionClient.CancelAsync(SubscriptionId, new CancelRequest()
                {
                    CancellationReason = await _localStorageService.GetItemAsync<string>("cancellationReason"),
                    ShouldRemove = shouldRemove,
                });

                // When Success is false no dialog appears and no error is raised; finally still
                // hides the progress indicator.
                if (cancellationResponse.Success)
                {
                    _dialogService.ShowDialog(cancellationResponse.PopUp.AlertBody, cancellationResponse.PopUp.AlertTitle, DialogService.MessageButton.OK, NavigateToManagePlanPageCallback, AppType == "web" ? DialogService.LayoutType.Web : DialogService.LayoutType.Mobile);
                }
            }
        }
        catch (Exception)
        {
            _notificationService.EnableErrorNotification();
            retries++;
            // Retry calls back with the same shouldRemove value.
            var retryButton = new ActionButton(_localizer["Retry"], async () => await CancelSubscriptionAsync(shouldRemove));
            // Only the first counted failure gets the message with just Retry; later failures also
            // offer a deep link back to the app.
            if (retries == 1)
            {
                _notificationService.ShowError(_localizer["Subscription already has a pending cancellation. Please undo cancellation before proceeding"], retryButton);
            }
            else
            {
                var newBackButton = new ActionButton(_localizer["BackToApp"], async () =>
                {
                    _navigationManager.OpenDeepLink(ShouldRemove ? RedirectToMobileWorkflow.GetCancelPlanAndRemoveDevicePath(false) : RedirectToMobileWorkflow.GetCancelPlanPath(false));
                    await Task.CompletedTask;
                });

                _notificationService.ShowError(_localizer["Subscription already has a pending cancellation. Please undo cancellation before proceeding"], newBackButton, retryButton);
            }
        }
        finally
        {
            _notificationService.EnableErrorNotification();
            // Runs on every path, so the indicator shown at the start is always hidden.
            HideProgressIndicator();
        }
    }

    public async Task NavigateToPlanInfoPageCallback(DialogService.ButtonType type)
    {
        // Any button other than OK leaves the user on this page.
        if (type == DialogService.ButtonType.OK)
        {
            _navigationManager.NavigateTo($"/manage-subscriptions/hunt-plan-info/{SubscriptionId}", false, true);
        }

        await Task.CompletedTask;
    }

    private async Task NavigateToManagePlanPageCallback(DialogService.ButtonType type)
    {
        if (type == DialogService.ButtonType.OK)
        {
            // Only "web" goes to the dashboard. Any other value, including the default "mobile",
            // opens a deep link with true, where the error back buttons pass false.
            if (AppType == "web")
            {
                _navigationManager.NavigateTo("/dashboard", false, true);
            }
            else
            {
                _navigationManager.OpenDeepLink(ShouldRemove ? RedirectToMobileWorkflow.GetCancelPlanAndRemoveDevicePath(true) : RedirectToMobileWorkflow.GetCancelPlanPath(true));
            }
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Cancels while keeping the device.
    /// </summary>
    public Task CancelSubscriptionAsync()
    {
        return CancelSubscriptionAsync(false);
    }

    /// <summary>
    /// Cancels and asks the API to remove the device too.
    /// </summary>
    public Task CancelSubscriptionAndRemoveDeviceAsync()
    {
        return CancelSubscriptionAsync(true);
    }

    /// <summary>
    /// Leaves the flow to where the user came from without cancelling.
    /// </summary>
    public void KeepSubscriptionPlan()
    {
        // Hunt planning wins over the app type check, so a web hunt planning user returns to plan
        // info, not the dashboard.
        if (IsHuntPlanningSubscription)
        {
            _navigationManager.NavigateTo($"/manage-subscriptions/hunt-plan-info/{SubscriptionId}", false, true);
        }
        else if (AppType == "web")
        {
            _navigationManager.NavigateTo("/dashboard", false, true);
        }
        else
        {
            _navigationManager.OpenDeepLink(RedirectToMobileWorkflow.GetKeepPlanPath(true));
        }
    }

    public override bool HandleCustomBack()
    {
        if (IsHuntPlanningSubscription)
        {
            _navigationManager.NavigateTo($"/manage-subscriptions/hunt-plan-info/{SubscriptionId}", false, true);
        }
        else
        {
            // "Temporary" returns to the questionnaire start; any other section is put into the
            // route, e.g. section "Price" with id 42 gives
            // /cancel-plan-questionnaire/reason/Price/42.
            var redirectionURL = _cancellationSection == "Temporary" ? $"/cancel-plan-questionnaire/{SubscriptionId}" : $"/cancel-plan-questionnaire/reason/{_cancellationSection}/{SubscriptionId}";
            _navigationManager.NavigateTo(redirectionURL, false, true);
        }

        // Returns true on both branches.
        return true;
    }
}

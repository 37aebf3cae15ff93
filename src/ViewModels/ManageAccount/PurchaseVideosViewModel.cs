/*
 * Lets the user buy extra videos for the camera tied to SubscriptionId. Initialization requests
 * active cameras, the card on file and the "V" plans all at once. It stops with a NoDeviceFound
 * error if no camera matches SubscriptionId; otherwise it selects that camera, applies the card
 * and plans only when their responses report success, and requests each plan's price preview in
 * turn. SelectedCamera follows SubscriptionId through an OnPropertyChanged override, so later
 * changes to the id reselect the camera. BuyVideo records the plan id and opens a confirmation.
 * The Yes callback sends the purchase and shows either the server's error or a success dialog that
 * navigates away.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Mapster;

using Microsoft.Extensions.Localization;

using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;

using ActiveCamera = ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi.ActiveCamera;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageAccount;

public class PurchaseVideosViewModel : AuthenticatedBaseViewModel
{
    private readonly INotificationService _notificationService;
    private readonly ICoreSubscriptionApiClient _subscriptionClient;
    private readonly ICoreConsumerApiClient _coreConsumerApiClient;
    private readonly IDialogService _dialogService;
    private readonly IStringLocalizer<App> _localizer;
    private long _subscriptionId;
    /// <summary>
    /// Stays empty until initialization fills it, so a SubscriptionId change before then selects no
    /// camera.
    /// </summary>
    private List<ActiveCamera> _userDevices = new();
    private CreditCardInformationModel _creditCardInformation;
    private bool _isLoading;
    private string _creditCardNumber;
    private CameraDeviceModel _selectedCamera;
    public string AppType { get; set; }
    public ObservableCollection<VideoPurchasePlan> VideoPurchasePlans { get; set; } = new ObservableCollection<VideoPurchasePlan>();

    public PurchaseVideosViewModel(INotificationService notificationService,
        ICoreConsumerApiClient coreConsumerApiClient,
        ICoreSubscriptionApiClient subscriptionClient,
        IProgressService progressService,
        IDialogService dialogService,
        INavigationManager navigationManager,
        IStringLocalizer<App> localizer,
        IBrowserHelper browserHelper
    ) : base(progressService, navigationManager, browserHelper)
    {
        _notificationService = notificationService;
        _subscriptionClient = subscriptionClient;
        _coreConsumerApiClient = coreConsumerApiClient;
        _dialogService = dialogService;
        _localizer = localizer;
    }

    public long SubscriptionId
    {
        get => _subscriptionId;
        set
        {
            if (_subscriptionId != value)
            {
                _subscriptionId = value;
                OnPropertyChanged(nameof(SubscriptionId));
            }
        }
    }
    public CreditCardInformationModel CreditCardInformation
    {
        get => _creditCardInformation;
        set
        {
            if (_creditCardInformation != value)
            {
                _creditCardInformation = value;
                OnPropertyChanged(nameof(CreditCardInformation));
            }
        }
    }
    public bool IsLoading
    {
        get => _isLoading;
        set
        {
            _isLoading = value;
            OnPropertyChanged(nameof(IsLoading));
        }
    }
    public string CreditCardNumber
    {
        get => _creditCardNumber;
        set
        {
            if (_creditCardNumber != value)
            {
                _creditCardNumber = value;
                OnPropertyChanged(nameof(CreditCardNumber));
            }
        }
    }
    public CameraDeviceModel SelectedCamera
    {
        get => _selectedCamera;
        set
        {
            _selectedCamera = value;
            OnPropertyChanged(nameof(SelectedCamera));
        }
    }

    /// <summary>
    /// Only BuyVideo sets this. It carries the chosen plan into CreateAdditionalPurchase once the
    /// user confirms.
    /// </summary>
    public int SelectedPlanId { get; private set; }

    /// <summary>
    /// Every property notification passes through here. For SubscriptionId the camera is reselected
    /// after the base notification, e.g. changing the id from 5 to 7 makes SelectedCamera the
    /// loaded camera whose subscription is 7.
    /// </summary>
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // The SubscriptionId setter raises this name only when the value changes, so setting the
        // same id again does not reselect.
        if (propertyName == nameof(SubscriptionId))
        {
            SubscriptionIdChanged();
        }
    }

    public override async Task OnInitializedWithLoadingAsync()
    {
        var devicesTask = _coreConsumerApiClient.GetUsersActiveCamerasAsync();
        var creditCardInformationTask = _subscriptionClient.GetCreditCardOnFileAsync();
        var plansTask = _subscriptionClient.GetActiveDevicePlansAsync("V");
        // All three requests run in parallel; if any one fails, WhenAll rethrows and none of the
        // results is applied.
        await Task.WhenAll(devicesTask, creditCardInformationTask, plansTask);

        var getUserActiveCameraResponse = devicesTask.Result;
        var creditCardInformationResponse = creditCardInformationTask.Result;
        var getActiveDevicePlansResponse = plansTask.Result;

        _userDevices.Clear();
        // The list is cleared and refilled, so a repeated initialization replaces the devices
        // instead of adding duplicates.
        _userDevices.AddRange(getUserActiveCameraResponse.ActiveCameras.ToArray());

        // On a miss the method returns before the card and plans are applied, even though they
        // were already fetched.
        if (!_userDevices.Any(d => d.SubscriptionId == SubscriptionId))
        {
            _notificationService.ShowError(_localizer["NoDeviceFound"]);
            return;
        }

        // Called explicitly because SubscriptionId may have been set while _userDevices was still
        // empty, when the setter's lookup found nothing.
        SubscriptionIdChanged();

        // A card response without success leaves CreditCardInformation unchanged.
        if (creditCardInformationResponse.Success)
        {
            CreditCardInformation = creditCardInformationResponse.Adapt<CreditCardInformationModel>();
        }

        if (getActiveDevicePlansResponse.Success)
        {
            // Cleared only on a successful plans response, so a failed response keeps any plans
            // already shown.
            VideoPurchasePlans.Clear();
            foreach (var plan in getActiveDevicePlansResponse.DataPlans)
            {
                var videpPurchaseModel = plan.Adapt<VideoPurchasePlan>();
                VideoPurchasePlans.Add(videpPurchaseModel);

                // Previews are awaited one at a time after each plan is added, so a plan can
                // appear before its PreviewCost is set.
                var serverResponse = await _subscriptionClient.PreviewAsync(new PreviewActivationRequest
                {
                    PlanId = videpPurchaseModel.Id
                });

                // A null preview leaves that plan's PreviewCost at its default.
                if (serverResponse != null)
                {
                    videpPurchaseModel.PreviewCost = serverResponse.Adapt<PreviewCost>();
                }
            }
        }
    }

    /// <summary>
    /// When no device matches, the previous SelectedCamera is kept rather than cleared.
    /// </summary>
    private void SubscriptionIdChanged()
    {
        var camera = _userDevices.FirstOrDefault(c => c.SubscriptionId == SubscriptionId);

        if (camera != null)
        {
            SelectedCamera = camera.Adapt<CameraDeviceModel>();
        }
    }

    public void BuyVideo(int planId)
    {
        // The plan id is stored before the dialog opens because the confirmation callback receives
        // only the button.
        SelectedPlanId = planId;

        _dialogService.ShowDialog(
        _localizer["ConfirmationBuyVideos"],
        _localizer["ConfirmationTitleBuyVideos"],
        DialogService.MessageButton.YesNo,
        BuyMoreVideosConfirmationCallbackAsync,
        AppType == "web" ? DialogService.LayoutType.Web : DialogService.LayoutType.Mobile);
    }

    public override bool HandleCustomBack()
    {
        if (AppType == "web")
        {
            _navigationManager.NavigateTo("/dashboard", false, true);
        }
        else
        {
            _navigationManager.NavigateTo($"/manage-plan/{SubscriptionId}", false, true);
        }
        return true;
    }

    private async Task BuyMoreVideosConfirmationCallbackAsync(DialogService.ButtonType buttonType)
    {
        // Nothing happens on No or when no camera has been selected.
        if (buttonType == DialogService.ButtonType.Yes && SelectedCamera != null)
        {
            IsLoading = true;
            ShowProgressIndicator(_localizer["PurchasingVideosLoading"], false);

            var response = await _subscriptionClient.AdditionalPurchaseAsync(CreateAdditionalPurchase());

            // The indicator is hidden before either outcome is shown, so it never stays up behind
            // the success dialog or the error.
            HideProgressIndicator();
            IsLoading = false;

            if (response.Success)
            {
                _dialogService.ShowDialog(
                _localizer["SuccessfullyPurchased"],
                _localizer["Success"],
                DialogService.MessageButton.OK,
                OnSuccessfullyPuchasedVideos,
                AppType == "web" ? DialogService.LayoutType.Web : DialogService.LayoutType.Mobile);
            }
            else
            {
                _notificationService.ShowError(response.Message);
            }
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// SubscriptionId is taken from the selected camera rather than the property. The two match
    /// whenever SubscriptionIdChanged found a camera.
    /// </summary>
    private AdditionalPurchaseRequest CreateAdditionalPurchase()
    {
        return new AdditionalPurchaseRequest
        {
            Meid = SelectedCamera.MEID,
            PlanId = SelectedPlanId,
            SubscriptionId = SelectedCamera.SubscriptionId,
        };
    }

    private async Task OnSuccessfullyPuchasedVideos(DialogService.ButtonType type)
    {
        await Task.CompletedTask;

        // Only OK navigates: web goes to the dashboard and mobile opens the purchase-videos deep
        // link with the flag set to true.
        if (type == DialogService.ButtonType.OK)
        {
            if (AppType == "web")
            {
                _navigationManager.NavigateTo("/dashboard", false, true);
            }
            else
            {
                _navigationManager.OpenDeepLink(RedirectToMobileWorkflow.GetPurchaseVideosPath(true));
            }
        }
    }
}

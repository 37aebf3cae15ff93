/*
 * Lets the user buy extra images for the camera tied to SubscriptionId. Initialization loads the
 * active cameras first and selects the one matching SubscriptionId, throwing if none fits. It then
 * loads the "B" plans and the card on file together and requests a price preview for each plan one
 * after another. SubscriptionId and AppType must be set before initialization, because the camera
 * lookup, dialog layout and navigation all read them. Buying goes through a Yes/No confirmation,
 * then an additional-purchase request with the selected camera's MEID. On success a dialog leads
 * to the dashboard on web or a deep link on mobile.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Mapster;

using Microsoft.Extensions.Localization;

using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;

using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;

using ActiveCamera = ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi.ActiveCamera;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageAccount;

public class PurchaseImagesViewModel : AuthenticatedBaseViewModel
{
    private readonly INotificationService _notificationService;
    private readonly ICoreSubscriptionApiClient _subscriptionClient;
    private readonly ICoreConsumerApiClient _consumerApiClient;
    private readonly IDialogService _dialogService;
    private readonly IStringLocalizer<App> _localizer;
    private long _subscriptionId;
    private bool _isLoading;
    private CreditCardInformationModel _creditCardInformation;
    private CameraDeviceModel _selectedCamera;
    /// <summary>
    /// Starts empty, so a camera lookup made before RetrieveDataAsync finds nothing.
    /// </summary>
    private IEnumerable<OpenApiClients.CoreConsumerApi.ActiveCamera> activeCameras = Array.Empty<OpenApiClients.CoreConsumerApi.ActiveCamera>();
    public string AppType { get; set; }
    public ObservableCollection<ImagePurchasePlan> ImagePurchasePlans { get; set; } = new ObservableCollection<ImagePurchasePlan>();

    /// <summary>
    /// Change notification is raised only when the value actually differs.
    /// </summary>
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
    /// <summary>
    /// Unlike SubscriptionId, this raises a notification on every assignment, even when the value
    /// is unchanged.
    /// </summary>
    public bool IsLoading
    {
        get => _isLoading;
        set
        {
            _isLoading = value;
            OnPropertyChanged(nameof(IsLoading));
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
    public CameraDeviceModel SelectedCamera
    {
        get => _selectedCamera;
        set
        {
            _selectedCamera = value;
            OnPropertyChanged(nameof(SelectedCamera));
        }
    }

    public PurchaseImagesViewModel(
       INotificationService notificationService,
       ICoreConsumerApiClient coreConsumerApiClient,
       ICoreSubscriptionApiClient subscriptionClient,
       IProgressService progressService,
       INavigationManager navigationManager,
       IDialogService dialogService,
       IStringLocalizer<App> localizer,
       IBrowserHelper browserHelper
    ) : base(progressService, navigationManager, browserHelper)
    {
        _notificationService = notificationService;
        _subscriptionClient = subscriptionClient;
        _consumerApiClient = coreConsumerApiClient;
        _dialogService = dialogService;
        _localizer = localizer;
    }

    public override async Task OnInitializedWithLoadingAsync()
    {
        await RetrieveDataAsync();
    }

    private async Task RetrieveDataAsync()
    {
        // Cameras are awaited before anything else because GetSelectedCamera needs them. If it
        // throws, the plans and card requests are never started.
        var activeCamerasResponse = await _consumerApiClient.GetUsersActiveCamerasAsync();
        activeCameras = activeCamerasResponse.ActiveCameras;
        GetSelectedCamera();

        var plansRequest = _subscriptionClient.GetActiveDevicePlansAsync("B");
        var creditCardInformationRequest = _subscriptionClient.GetCreditCardOnFileAsync();

        await Task.WhenAll(plansRequest, creditCardInformationRequest);

        var creditCardInformation = creditCardInformationRequest.Result;
        // Mapster builds a new model from the response by matching property names, replacing the
        // whole card model.
        CreditCardInformation = creditCardInformation.Adapt<CreditCardInformationModel>();

        var getActiveDevicePlansResponse = plansRequest.Result;
        // Each plan is added before its preview arrives, and previews are requested one at a time,
        // so N plans cost N sequential round trips. Setting PreviewCost on an item already in the
        // collection raises no collection-change event.
        foreach (var plan in getActiveDevicePlansResponse.DataPlans)
        {
            var imagePurchaseModel = plan.Adapt<ImagePurchasePlan>();
            ImagePurchasePlans.Add(imagePurchaseModel);

            var serverResponse = await _subscriptionClient.PreviewAsync(new PreviewActivationRequest
            {
                PlanId = imagePurchaseModel.Id
            });

            // A null preview leaves the plan's PreviewCost at its default.
            if (serverResponse != null)
            {
                imagePurchaseModel.PreviewCost = serverResponse.Adapt<PreviewCost>();
            }
        }

    }

    /// <summary>
    /// Sets SelectedCamera rather than returning it. It throws a bare Exception when no camera has
    /// this SubscriptionId or when TotalImagesAvailable is negative; zero images is accepted.
    /// </summary>
    private void GetSelectedCamera()
    {
        var camera = activeCameras.FirstOrDefault(c => c.SubscriptionId == SubscriptionId);
        if (camera == null || camera.TotalImagesAvailable < 0)
        {
            throw new System.Exception();
        }

        SelectedCamera = camera.Adapt<CameraDeviceModel>();
    }

    public void ShowBuyImagesDialog(int planId)
    {
        // ShowDialog returns at once, so this method returns before the user chooses; the purchase
        // runs only from the Yes callback.
        _dialogService.ShowDialog(
        _localizer["ConfirmationBuyImages"],
        _localizer["ConfirmationTitleBuyImages"],
        DialogService.MessageButton.YesNo,
        async buttonType =>
        {
            // Any button other than Yes closes the dialog without buying.
            if (buttonType == DialogService.ButtonType.Yes)
            {
                await BuyImages(planId);
            }
        },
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
            // On mobile the plan page for this subscription is opened, e.g. SubscriptionId 42
            // gives "/manage-plan/42".
            _navigationManager.NavigateTo($"/manage-plan/{SubscriptionId}", false, true);
        }
        return true;
    }

    private async Task BuyImages(int planId)
    {
        ShowProgressIndicator(_localizer["PurchasingImagesLoading"], false);

        // SelectedCamera must already be set by initialization; the MEID is read from it directly.
        var additionalPurchaseRequest = new AdditionalPurchaseRequest
        {
            PlanId = planId,
            Meid = SelectedCamera.MEID,
            SubscriptionId = SubscriptionId
        };

        IsLoading = true;
        var purchaseResponse = await _subscriptionClient.AdditionalPurchaseAsync(additionalPurchaseRequest);
        // Only a non-null response with Success false is treated as a failure; a null response
        // falls through to the success dialog.
        if (purchaseResponse != null && !purchaseResponse.Success)
        {
            HideProgressIndicator();
            IsLoading = false;
            // The server's own message is shown, not a localized text.
            _notificationService.ShowError(purchaseResponse.Message);
            return;
        }
        // ShowDialog returns at once, so the indicator is hidden right away while the success
        // dialog is still open.
        _dialogService.ShowDialog(
            _localizer["SuccessfullyPurchased"],
            _localizer["Success"],
            DialogService.MessageButton.OK,
            async buttonType =>
            {
                // Navigation happens only when OK is pressed.
                if (buttonType == DialogService.ButtonType.OK)
                {
                    if (AppType == "web")
                    {
                        _navigationManager.NavigateTo("/dashboard", false, true);
                    }
                    else
                    {
                        // Mobile users leave through a deep link built by RedirectToMobileWorkflow
                        // with the flag set to true.
                        _navigationManager.OpenDeepLink(RedirectToMobileWorkflow.GetPurchaseImagesPath(true));
                    }
                }
                await Task.CompletedTask;
            },
            AppType == "web" ? DialogService.LayoutType.Web : DialogService.LayoutType.Mobile
        );

        HideProgressIndicator();
        IsLoading = false;
        return;
    }
}

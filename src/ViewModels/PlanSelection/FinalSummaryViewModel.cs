/*
 * Two Blazor view models drive the last two pages of a plan purchase: a checkout summary and a
 * receipt. Each picks a device activation path or a subscription path by whether local storage
 * holds a "Meid" key, then loads plan, price and device data for that path. The summary model
 * previews cost for the chosen plan and coupon and checks coupons through that same preview call.
 * On confirmation it activates the device, saves the preview cost under "ReceiptPaymentInfo" and
 * navigates to the receipt route with the plan id. The receipt model reads that saved payment info
 * back, resolves the plan and a modem image, and routes onward when the user returns.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Mapster;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.ServerServices;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanSelection
{
    /// <summary>
    /// Holds the checkout summary state for one plan: coupon entry and its validation, the cost
    /// preview, the card on file, and the final activation call.
    /// </summary>
    public class FinalSummaryViewModel : AuthenticatedBaseViewModel
    {
        private readonly INotificationService _notificationService;
        private readonly ICoreSubscriptionApiClient _subscriptionClient;
        private readonly ICoreConsumerApiClient _coreConsumerApiClient;
        protected readonly ILocalStorageService _localStorageService;
        private readonly IStringLocalizer<App> _localizer;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Built in OnInitializedAsync with this view model as its model, so validation messages
        /// attach to properties of this object such as CouponCode.
        /// </summary>
        public EditContext SummaryEditContext;
        public EditForm SummaryForm;
        /// <summary>
        /// Taken from the "app" storage key during loading and passed to the preview failure
        /// dialog; it keeps the enum default when that key is missing or empty.
        /// </summary>
        public DialogService.LayoutType LayoutType;

        /// <summary>
        /// OnInitializedAsync must run before CouponCode takes a new value, because the
        /// OnPropertyChanged override clears this store without a null check.
        /// </summary>
        private ValidationMessageStore _summaryValidationMessages;

        private bool _isDeviceActivation;
        private int _planId;
        protected SubscriptionPlan _selectedSubscriptionPlan;
        /// <summary>
        /// Starts empty, so CanAddCouponCode is true until the user types a code.
        /// </summary>
        private string _couponCode = string.Empty;
        /// <summary>
        /// Starts true so that no invalid-code state shows before any check has run.
        /// </summary>
        private bool _isValidCouponCode = true;
        private PreviewCost _previewCost;
        private CreditCardInformationModel _creditCardInformation;
        private readonly IUserService _userService;
        bool _isLoading;
        private bool _isRecurringSubscriptionOptedIn = false;
        private bool _showCanadaFeature;
        public bool IsDeviceActivation
        {
            get => _isDeviceActivation;
            set
            {
                if (_isDeviceActivation != value)
                {
                    _isDeviceActivation = value;
                    OnPropertyChanged();
                }
            }
        }

        public int PlanId
        {
            get => _planId;
            set
            {
                if (_planId != value)
                {
                    _planId = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Raises a change on every assignment, with no equality check; the label properties read
        /// IsAnnual from it, which is why the constructor seeds an empty plan.
        /// </summary>
        public SubscriptionPlan SelectedSubscriptionPlan
        {
            get => _selectedSubscriptionPlan;
            set
            {
                _selectedSubscriptionPlan = value;
                OnPropertyChanged();
            }
        }

        public PreviewCost PreviewCost
        {
            get => _previewCost;
            set
            {
                _previewCost = value;
                OnPropertyChanged();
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
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// True for both null and empty codes; the CouponCode setter raises this name too, so bound
        /// UI refreshes whenever the code changes.
        /// </summary>
        public bool CanAddCouponCode => string.IsNullOrEmpty(CouponCode);

        public string CouponCode
        {
            get => _couponCode;
            set
            {
                if (_couponCode != value)
                {
                    _couponCode = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(CanAddCouponCode));
                }
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged();
            }
        }

        public bool IsValidCouponCode
        {
            get => _isValidCouponCode;
            set
            {
                if (_isValidCouponCode != value)
                {
                    _isValidCouponCode = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsRecurringSubscriptionOptedIn
        {
            get => _isRecurringSubscriptionOptedIn;
            set
            {
                if (_isRecurringSubscriptionOptedIn != value)
                {
                    _isRecurringSubscriptionOptedIn = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool ShowCanadaFeature
        {
            get => _showCanadaFeature;
            set
            {
                if (_showCanadaFeature != value)
                {
                    _showCanadaFeature = value;
                    OnPropertyChanged();
                }
            }
        }
        
        public string DeviceSerialNumber { get; private set; }
        
        public string DeviceMEID { get; private set; }
        /// <summary>
        /// Picks the resource key by plan term; for example, IsAnnual true yields the
        /// "YearlySubscription" text and false yields "MonthlySubscription".
        /// </summary>
        public string SubscriptionTypeLabel => SelectedSubscriptionPlan.IsAnnual ? _localizer["YearlySubscription"] : _localizer["MonthlySubscription"];

        public string SubscriptionRenewalLabel => SelectedSubscriptionPlan.IsAnnual ? _localizer["AutomaticallyRenewsYearly"] : _localizer["AutomaticallyRenewsMonthly"];

        public FinalSummaryViewModel(
            INotificationService notificationService,
            INavigationManager navigationManager,
            ICoreSubscriptionApiClient subscriptionClient,
            ICoreConsumerApiClient coreConsumerApiClient,
            ILocalStorageService localStorageService,
            IProgressService progressService,
            IStringLocalizer<App> localizer,
            IDialogService dialogService,
            IBrowserHelper browserHelper,
            IUserService userService
            ) : base(progressService, navigationManager, browserHelper)
        {
            _notificationService = notificationService;
            _subscriptionClient = subscriptionClient;
            _coreConsumerApiClient = coreConsumerApiClient;
            _localStorageService = localStorageService;
            _localizer = localizer;
            _dialogService = dialogService;
            // Seeded before any load so the label properties can read IsAnnual during the first
            // render.
            SelectedSubscriptionPlan = new SubscriptionPlan();
            _userService = userService;
        }

        public override Task OnInitializedAsync()
        {
            SummaryEditContext = new EditContext(this);
            _summaryValidationMessages = new ValidationMessageStore(SummaryEditContext);
            return base.OnInitializedAsync();
        }

        /// <summary>
        /// Any change to CouponCode removes stale validation messages and resets IsValidCouponCode,
        /// so editing the code drops the earlier verdict until ValidateCouponCode runs again.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(CouponCode))
            {
                _summaryValidationMessages.Clear();
                SummaryEditContext?.NotifyValidationStateChanged();

                // This goes through the setter and re-enters the override with the name
                // IsValidCouponCode, so the CouponCode branch does not run again.
                IsValidCouponCode = true;
            }
        }

        /// <summary>
        /// Loads the account first so the Canada flag can be combined with the declared country,
        /// then reads the layout and picks the device or subscription summary path.
        /// </summary>
        public override async Task OnInitializedWithLoadingAsync()
        {
            var accountDetails = await _userService.GetAccountDetailsAsync();
            bool enableCanadaFeature = await _coreConsumerApiClient.Feature2Async("app-canada");
            // Both conditions must hold; a null account gives a null country, which is not equal
            // to "CA", so the flag stays false.
            ShowCanadaFeature = enableCanadaFeature && accountDetails?.DeclaredCountry == "CA";
            var layoutTypeParam = await _localStorageService.GetItemAsync<string>("app");
            if (!string.IsNullOrEmpty(layoutTypeParam))
            {
                // The comparison ignores case against the Web enum name; for example "web" gives
                // Web, and any other non-empty value such as "ios" gives Mobile.
                LayoutType = string.Equals(layoutTypeParam, DialogService.LayoutType.Web.ToString(), StringComparison.OrdinalIgnoreCase) ? DialogService.LayoutType.Web : DialogService.LayoutType.Mobile;
            }
            // Only the presence of the key is checked, not its value, so even an empty stored Meid
            // selects the device path.
            if (await _localStorageService.ContainKeyAsync("Meid"))
            {
                IsDeviceActivation = true;
                await LoadSummaryForDevice();
            }
            else
            {
                IsDeviceActivation = false;
                await LoadSummaryForSubscription();
            }

        }

        /// <summary>
        /// Reads the device identifiers from storage, fetches the modem type, then fetches plans,
        /// card and tier totals together before building the preview and the selected plan.
        /// </summary>
        public async Task LoadSummaryForDevice()
        {
            string serialNumber = await _localStorageService.GetItemAsync<string>("SerialNumber");
            DeviceSerialNumber = serialNumber;

            // The same local variable is reused to hold the Meid value.
            serialNumber = await _localStorageService.GetItemAsync<string>("Meid");
            DeviceMEID = serialNumber;

            // This call must finish first because the plans request needs the modem's
            // AllowedPlanTypes.
            var getModemType = await _coreConsumerApiClient.GetModemTypeAsync(DeviceSerialNumber);

            var plansTask =  _subscriptionClient.GetAllDevicePlansAsync(
                getModemType.ModemType.AllowedPlanTypes);
            var creditCardInformationTask = _subscriptionClient.GetCreditCardOnFileAsync();
            var getUserTieredPlanTotalsTask = _coreConsumerApiClient.GetUserTieredPlanTotalsAsync();

            // If any of the three tasks faults, this await throws and nothing below runs;
            // afterwards each Result is read from a finished task and does not block.
            await Task.WhenAll(creditCardInformationTask, getUserTieredPlanTotalsTask, plansTask);

            var creditCardInformation = creditCardInformationTask.Result;
            var getUserTieredPlanTotals = getUserTieredPlanTotalsTask.Result;
            var plans = plansTask.Result;

            // Mapster copies the card-on-file response into the UI model by matching member names.
            CreditCardInformation = creditCardInformation.Adapt<CreditCardInformationModel>();

            // When the plan lookup fails, only the card information is set, and PreviewCost and
            // the seeded plan stay as they were.
            if (plans.Success)
            {
                var previewResponse = await _subscriptionClient.PreviewAsync(new PreviewActivationRequest
                {
                    PlanId = PlanId,
                    CouponCode = CouponCode
                });

                // A null PlanName counts as a failed preview; the dialog callback navigates back
                // only when OK is pressed.
                if (previewResponse.PlanName == null)
                {
                    _dialogService.ShowDialog(_localizer["PreviewFailedMessage"],
                               _localizer["PreviewFailedTitle"], DialogService.MessageButton.OK,
                               async (buttonType) =>
                               {
                                   if (buttonType == DialogService.ButtonType.OK)
                                   {
                                       _navigationManager.NavigateBack();
                                   }
                                   await Task.CompletedTask;
                               }, LayoutType);
                }

                PreviewCost = previewResponse.Adapt<PreviewCost>();

                // PlanId must already be set for this lookup; with no match an error is shown and
                // the seeded empty plan stays selected.
                var selectedPlan = plans.DataPlans.FirstOrDefault(p => p.Id == PlanId);
                if (selectedPlan != null)
                {
                    SelectedSubscriptionPlan = selectedPlan.Adapt<SubscriptionPlan>();

                    // When AllowedPlanTypes equals "F" the mapped description is kept; any other
                    // value replaces it with the text from SubscriptionHelper.GetVideoFeatures for
                    // this plan.
                    SelectedSubscriptionPlan.DisplayDescription = getModemType.ModemType.AllowedPlanTypes == "F" ? 
                        SelectedSubscriptionPlan.DisplayDescription : 
                        SubscriptionHelper.GetVideoFeatures(_localizer, selectedPlan);
                }
                else
                {
                    _notificationService.ShowError(_localizer["SelectedPlanErrorMessage"]);
                }
            }
        }

        /// <summary>
        /// Fetches the card on file and the tier totals in parallel, sets the card model, then
        /// assigns fixed preview and plan values and hides the progress indicator.
        /// </summary>
        public async Task LoadSummaryForSubscription()
        {
            var creditCardInformationTask =  _subscriptionClient.GetCreditCardOnFileAsync();
            var getUserTieredPlanTotalsTask = _coreConsumerApiClient.GetUserTieredPlanTotalsAsync();

            await Task.WhenAll(creditCardInformationTask, getUserTieredPlanTotalsTask);

            var creditCardInformation = creditCardInformationTask.Result;
            var getUserTieredPlanTotals = getUserTieredPlanTotalsTask.Result;

            CreditCardInformation = creditCardInformation.Adapt<CreditCardInformationModel>();

            PreviewCost = new PreviewCost()
            {
                IsAnnual = true,
                Tax = 5.4f,
                AnnualPrice = 60.00f,
                ProratedPrice = 0.00f,
            };

            SelectedSubscriptionPlan = new()
            {
                DisplayName = "Advanced",
                Id = 1

            };
            HideProgressIndicator();


        }
        /// <summary>
        /// Chooses the error text before the try block so the failure branch and the catch show the
        /// same path-specific message.
        /// </summary>
        public async Task NextStep()
        {
            LocalizedString errorMessage = IsDeviceActivation ? _localizer["ErrorActivationMessage"] : _localizer["ErrorActivationMessageSubscription"];
            // The progress indicator and IsLoading are set together here and cleared together in
            // finally, so both reset even when activation throws.
            ShowProgressIndicator(_localizer["ProcessingActivationMessage"]);
            IsLoading = true;
            try
            {
                bool success = false;
                if (IsDeviceActivation)
                {
                    var response = await _subscriptionClient.ActivateAsync(new ActivationRequest
                    {
                        Meid = DeviceMEID,
                        SerialNumber = DeviceSerialNumber,
                        PlanId = PlanId,
                        CouponCode = CouponCode
                    });

                    if (response.Success)
                    {
                        success = true;
                        // Saved before navigating because the receipt page reads its payment
                        // figures back from this storage key.
                        await _localStorageService.SetItemAsync("ReceiptPaymentInfo", this.PreviewCost.Adapt<ReceiptPaymentInfo>());
                        _notificationService.ShowOperationSuccessful(_localizer["DeviceActivatedMessage"]);
                        // For example, PlanId 12 leads to "/receipt/12"; the receipt model then
                        // resolves the plan from its own PlanId.
                        _navigationManager.NavigateTo($"/receipt/{PlanId}");

                    }
                }
                else
                {
                    // The subscription path makes no API call and counts as successful straight
                    // away.
                    success = true;
                    _navigationManager.NavigateTo($"/receipt/{PlanId}");
                }

                // Reached on the device path when the response reports no success and nothing
                // threw.
                if (!success)
                {
                    _notificationService.ShowError(errorMessage);
                }

            }
            catch
            {
                // Any exception from activation or storage ends up here with the same message as
                // an unsuccessful response.
                _notificationService.ShowError(errorMessage);
            }
            finally
            {
                HideProgressIndicator();
                IsLoading = false;
            }
        }
        /// <summary>
        /// The back action goes to the payment page for the same plan; for example PlanId 12 gives
        /// "/payment/12", and true is returned after navigating.
        /// </summary>
        public override bool HandleCustomBack()
        {
            _navigationManager.NavigateTo($"/payment/{PlanId}");
            return true;
        }

        public void CheckBoxChanged(ChangeEventArgs e)
        {
            // A null value counts as unchecked; a non-null value is unboxed as bool, and a value
            // of another type would throw InvalidCastException.
            bool isChecked = e.Value != null && (bool)e.Value;
            this.IsRecurringSubscriptionOptedIn = isChecked;
        }


        /// <summary>
        /// Runs the same preview call as the device load and treats a non-null PercentOff in the
        /// response as proof of a valid coupon. A valid code replaces PreviewCost and clears
        /// messages; an invalid one adds a field message. Call failures show an error, and the
        /// loading state is always reset.
        /// </summary>
        public async void ValidateCouponCode()
        {
            ShowProgressIndicator("Calculating");
            IsLoading = true;
            try
            {

                var response = await _subscriptionClient.PreviewAsync(new PreviewActivationRequest
                {
                    PlanId = PlanId,
                    CouponCode = CouponCode
                });

                // The setter raises a change only when the result differs from the current value.
                IsValidCouponCode = response.PercentOff != null;

                if (IsValidCouponCode)
                {
                    PreviewCost = response.Adapt<PreviewCost>();
                    _summaryValidationMessages.Clear();
                    SummaryEditContext?.NotifyValidationStateChanged();
                }
                else
                {
                    // The message is keyed to the CouponCode field, so the form shows it next to
                    // that input; the next edit of CouponCode clears it through OnPropertyChanged.
                    _summaryValidationMessages.Add(() => CouponCode, "Invalid code");
                    SummaryEditContext?.NotifyValidationStateChanged();
                }
            }
            catch
            {
                _notificationService.ShowError(_localizer["SelectedPlanErrorMessage"]);
            }
            finally
            {
                HideProgressIndicator();
                IsLoading = false;
            }
        }
    }

    /// <summary>
    /// Shows the result of an activation or subscription: payment figures, plan, device identifiers
    /// and modem image, plus the route onward.
    /// </summary>
    public class ReceiptViewModel : AuthenticatedBaseViewModel
    {
        private readonly INotificationService _notificationService;
        private readonly ICoreSubscriptionApiClient _subscriptionClient;
        private readonly ICoreConsumerApiClient _coreConsumerApiClient;
        protected readonly ILocalStorageService _localStorageService;
        private readonly IStringLocalizer<App> _localizer;
        private int _planId;
        protected SubscriptionPlan _selectedSubscriptionPlan;
        public string ModemImage { get; private set; }
        public string DeviceModel { get; private set; }
        /// <summary>
        /// Nullable, so it stays null when the "app" storage key is missing or empty.
        /// </summary>
        private DialogService.LayoutType? LayoutType;
        /// <summary>
        /// Filled on the device path from the "ReceiptPaymentInfo" entry that
        /// FinalSummaryViewModel.NextStep saves before navigating here.
        /// </summary>
        public ReceiptPaymentInfo PreviewCost { get; set; }
        /// <summary>
        /// Becomes true only on the device path when the plan with PlanId is found among the device
        /// plans.
        /// </summary>
        public bool ActivationSuccess { get; private set; }
        private bool _isDeviceActivation;

        public int PlanId
        {
            get => _planId;
            set
            {
                if (_planId != value)
                {
                    _planId = value;
                    OnPropertyChanged();
                }
            }
        }

        public SubscriptionPlan SelectedSubscriptionPlan
        {
            get => _selectedSubscriptionPlan;
            set
            {
                _selectedSubscriptionPlan = value;
                OnPropertyChanged();
            }
        }

        public string DeviceSerialNumber { get; private set; }

        public string DeviceMEID { get; private set; }

        public string SubscriptionRenewalLabel => SelectedSubscriptionPlan.IsAnnual ? _localizer["AutomaticallyRenewsYearly"] : _localizer["AutomaticallyRenewsMonthly"];

        public bool IsDeviceActivation
        {
            get => _isDeviceActivation;
            set
            {
                if (_isDeviceActivation != value)
                {
                    _isDeviceActivation = value;
                    OnPropertyChanged();
                }
            }
        }

     public ReceiptViewModel(INotificationService notificationService,
            ICoreSubscriptionApiClient subscriptionClient,
            ICoreConsumerApiClient coreConsumerApiClient,
            ILocalStorageService localStorageService,
            IProgressService progressService,
            IStringLocalizer<App> localizer,
            INavigationManager navigationManager,
            IBrowserHelper browserHelper) : base(progressService, navigationManager, browserHelper)
        {
            _notificationService = notificationService;
            _subscriptionClient = subscriptionClient;
            _coreConsumerApiClient = coreConsumerApiClient;
            _localStorageService = localStorageService;
            _localizer = localizer;
            _selectedSubscriptionPlan = new SubscriptionPlan();

            // The back button is disabled at construction, and OnInitializedAsync also hides it
            // before the base initialization runs.
            isBackButtonDisabled = true;
        }

        public async override Task OnInitializedAsync()
        {
            isBackButtonHidden = true;
           await base.OnInitializedAsync();
        }
        public async override Task OnInitializedWithLoadingAsync()
        {
            var layoutTypeParam = await _localStorageService.GetItemAsync<string>("app");

            // Checking if this an activation or reactivation and removing the Key just in case.
            if (await _localStorageService.ContainKeyAsync("IsReactivating"))
            {
                await _localStorageService.RemoveItemAsync("IsReactivating");
            }
            // Same rule as the summary page: a case-insensitive match with Web gives Web, and any
            // other non-empty value gives Mobile.
            if (!string.IsNullOrEmpty(layoutTypeParam))
            {
                LayoutType = string.Equals(layoutTypeParam, DialogService.LayoutType.Web.ToString(), StringComparison.OrdinalIgnoreCase) ? DialogService.LayoutType.Web : DialogService.LayoutType.Mobile;
            }

            // The presence of the "Meid" key picks the path, just as on the summary page.
            if (await _localStorageService.ContainKeyAsync("Meid"))
            {
                IsDeviceActivation = true;
                await LoadReceiptForDevice();
            }
            else
            {
                IsDeviceActivation = false;
                await LoadReceiptForSubscription();
            }
        }

        /// <summary>
        /// Reads the serial, Meid and stored payment info, then fetches the modem type and device
        /// plans one after another to set the image and the plan.
        /// </summary>
        public async Task LoadReceiptForDevice()
        {
            string serialNumber = await _localStorageService.GetItemAsync<string>("SerialNumber");
            DeviceSerialNumber = serialNumber;
            
            serialNumber = await _localStorageService.GetItemAsync<string>("Meid");
            DeviceMEID = serialNumber;

            var receiptPaymentInfo = await _localStorageService.GetItemAsync<ReceiptPaymentInfo>("ReceiptPaymentInfo");
            // Null if nothing was stored under that key, for example when the summary step did not
            // activate a device.
            PreviewCost = receiptPaymentInfo;

            var getModemType = await _coreConsumerApiClient.GetModemTypeAsync(DeviceSerialNumber);

            // Depends on the modem type response for AllowedPlanTypes, so the two calls run one
            // after the other.
            var getAllDevicePlans = await _subscriptionClient.GetAllDevicePlansAsync(getModemType.ModemType.AllowedPlanTypes);

            DeviceModel = getModemType.ModemType.Model;
            // A null model falls back to a fixed empty-state image path instead of asking
            // DeviceHelper.
            if (DeviceModel != null)
            {
                ModemImage = Site.Client.Shared.DeviceHelper.GetModemImage(DeviceModel);
            }
            else
            {
                // set default image
                ModemImage = "images/camera-empty-state.svg";
            }

            if (getAllDevicePlans.Success)
            {
                // PlanId must be set before loading; with no match an error is shown and
                // ActivationSuccess stays false.
                var plan = getAllDevicePlans.DataPlans.FirstOrDefault(p => p.Id == PlanId);
                if (plan != null)
                {
                    ActivationSuccess = true;
                    SelectedSubscriptionPlan = plan.Adapt<SubscriptionPlan>();

                    // Same description rule as the summary: "F" keeps the mapped text, and other
                    // values use the video feature text.
                    SelectedSubscriptionPlan.DisplayDescription = getModemType.ModemType.AllowedPlanTypes == "F" ?
                        SelectedSubscriptionPlan.DisplayDescription :
                        SubscriptionHelper.GetVideoFeatures(_localizer, plan);
                }
                else
                {
                    _notificationService.ShowError(_localizer["SelectedPlanErrorMessage"]);
                }
            }
        }

        /// <summary>
        /// Sets fixed plan and payment values and keeps the current PlanId on the plan.
        /// </summary>
        public async Task LoadReceiptForSubscription()
        {
            SelectedSubscriptionPlan = new SubscriptionPlan()
            {
                Id = PlanId,
                DisplayFullName = "Advanced",
                IsAnnual = true
            };

            PreviewCost = new ReceiptPaymentInfo()
            {
                Price = 155.88,
                Tax = 6.24F,
                PreviewTotal = 162.12
            };
        }

        /// <summary>
        /// The device path goes to the completion page; otherwise PlanId 12, for example, leads to
        /// "/manage-subscriptions/hunt-plan-info/12".
        /// </summary>
        public async Task Return()
        {
            if (IsDeviceActivation)
            {
                await HandleCompletePageRedirect();
            }
            else
            {
                _navigationManager.NavigateTo($"/manage-subscriptions/hunt-plan-info/{PlanId}");
            }
            
        }

        /// <summary>
        /// The type is fixed at 0, so this always navigates to "/complete/0".
        /// </summary>
        private async Task HandleCompletePageRedirect()
        {
            var type = 0;
             
            _navigationManager.NavigateTo($"/complete/{type}");
        }
    }

}

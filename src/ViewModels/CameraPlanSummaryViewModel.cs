/*
 * Shows one chosen camera plan and sends the user to the next checkout step. Initialization reads
 * the device serial, MEID and "app" layout from local storage, then fetches the "L" plans. It maps
 * the plan whose Id equals PlanId into SelectedSubscriptionPlan, with features and annual savings,
 * and then checks for a card on file. That check decides whether NextStep goes to payment or to
 * the billing address. HandleCustomBack rebuilds the camera activation URL from the stored serial,
 * MEID and layout. PlanId has to be set before initialization for a plan to be found.
 */
using Blazored.LocalStorage;
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;


using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels
{
    public class CameraPlanSummaryViewModel : AuthenticatedBaseViewModel
    {
        private readonly INotificationService notificationService;
        private readonly ICoreSubscriptionApiClient subscriptionClient;
        private readonly IStringLocalizer<App> localizer;
        private readonly ILocalStorageService _localStorageService;
        /// <summary>
        /// Set to true only when the card lookup succeeds and returns a non-empty Last4.
        /// </summary>
        private bool _hasCardOnFile;
        /// <summary>
        /// Null when no "app" value is stored; the back URL then has no app parameter.
        /// </summary>
        private LayoutType? _layoutType;

        protected SubscriptionPlan selectedSubscriptionPlan;
        private double annualSavings;
        private int? planId;
        public SubscriptionPlan SelectedSubscriptionPlan
        {
            get => selectedSubscriptionPlan;
            set
            {
                selectedSubscriptionPlan = value;
                OnPropertyChanged("SelectedSubscriptionPlan");
            }
        }

        public double AnnualSavings
        {
            get => annualSavings;
            set
            {
                annualSavings = value;
                OnPropertyChanged("AnnualSavings");
            }
        }

        public int? PlanId
        {
            get => planId;
            set
            {
                int? num = planId;
                int? num2 = value;
                // Nullable comparison that treats both the value and its nullness. Going from null
                // to 0 raises a change, while 5 to 5 or null to null does not.
                if (!(num.GetValueOrDefault() == num2.GetValueOrDefault() & (num == null) == (num2 == null)))
                {
                    planId = value;
                    OnPropertyChanged("PlanId");
                }
            }
        }

        public CameraPlanSummaryViewModel(INotificationService notificationService, ICoreSubscriptionApiClient subscriptionClient, IStringLocalizer<App> localizer, INavigationManager navigationManager, IProgressService progressService, ILocalStorageService localStorageService, IBrowserHelper browserHelper)
            : base(progressService, navigationManager, browserHelper)
        {
            this.notificationService = notificationService;
            this.subscriptionClient = subscriptionClient;
            this.localizer = localizer;
            _localStorageService = localStorageService;
        }

        public override async Task OnInitializedAsync()
        {
            await GetCameraPlanSummaryAsync();
            await base.OnInitializedAsync();
        }
        private string _deviceSerial = string.Empty;
        private string _deviceMeid = string.Empty;

        public async Task GetCameraPlanSummaryAsync()
        {
            string? layout;
            try
            {
                ShowProgressIndicator("Loading...");
                _deviceSerial = await _localStorageService.GetItemAsync<string>("SerialNumber");
                _deviceMeid = await _localStorageService.GetItemAsync<string>("Meid");

                layout = await _localStorageService.GetItemAsync<string>("app");

                // Compared case-insensitively with "Web". Any other non-empty value gives Mobile.
                if (!string.IsNullOrEmpty(layout))
                {
                    _layoutType = string.Equals(layout, LayoutType.Web.ToString(), StringComparison.OrdinalIgnoreCase)
                        ? LayoutType.Web
                        : LayoutType.Mobile;
                }

                GetAllDevicePlansResponse result = await subscriptionClient.GetAllDevicePlansAsync("L");
                var cameraPlans = result.DataPlans;
                // With PlanId null, the lifted comparison matches nothing, so
                // SelectedSubscriptionPlan stays unset.
                DevicePlan selectedCameraPlan = cameraPlans.FirstOrDefault((DevicePlan x) => x.Id == PlanId);
                if (selectedCameraPlan != null)
                {
                    SetSelectedPlan(cameraPlans, selectedCameraPlan);
                }

                // The card check runs only after plan loading succeeds, so an earlier failure
                // skips it and _hasCardOnFile stays false.
                var creditCardResult = await subscriptionClient.GetCreditCardOnFileAsync();
                if (creditCardResult != null && creditCardResult.Success && !string.IsNullOrEmpty(creditCardResult.Last4))
                {
                    _hasCardOnFile = true;
                }
            }
            catch (ELLEDEX.Blazor.Consumer.Site.OpenApiClients.ApiException<ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi.ProblemDetails> problemException)
            {
                // A 404 from the API means there is no card on file. Any other status is rethrown,
                // and an exception rethrown from a catch block is not handled by the sibling
                // catches below, so it reaches the caller after finally runs.
                if (problemException?.Result?.Status == 404)
                {
                    _hasCardOnFile = false;
                }
                else
                {
                    throw;

                }
            }
            catch (HttpRequestException requestExc)
            {
                // StatusCode is nullable, and a null status does not equal NotFound, so it is
                // rethrown.
                if (requestExc.StatusCode.Equals(System.Net.HttpStatusCode.NotFound))
                {
                    _hasCardOnFile = false;
                }
                else
                {
                    throw;
                }
            }
            catch (Exception)
            {
                // Any other failure is swallowed and shown to the user as a localized error.
                notificationService.ShowError(localizer["SelectedPlanErrorMessage"]);
            }
            finally
            {
                HideProgressIndicator();
            }
        }

        private void SetSelectedPlan(ICollection<DevicePlan> cameraPlans, DevicePlan selectedPlan)
        {
            SelectedSubscriptionPlan = selectedPlan.Adapt<SubscriptionPlan>();
            SelectedSubscriptionPlan.DisplayDescription = SubscriptionHelper.GetVideoFeatures(localizer, selectedPlan);
            // Looks for the monthly plan whose AnnualPlanId points at the selected plan. If none
            // is found, AnnualSavings keeps its previous value.
            DevicePlan annualPlan = cameraPlans.FirstOrDefault((DevicePlan p) => p.AnnualPlanId == SelectedSubscriptionPlan.Id && !p.IsAnnual);
            if (annualPlan != null)
            {
                // Twelve monthly payments minus the annual price, rounded to cents. For 9.99 × 12
                // = 119.88 and an annual price of 99.99, this gives 19.89.
                AnnualSavings = Math.Round(annualPlan.Price * 12.0 - SelectedSubscriptionPlan.Price, 2);
            }

            // The three fixed features are added after mapping, on the new object Adapt returned.
            SelectedSubscriptionPlan.Features.Add(localizer["UnlimitedCloudStorage"]);
            SelectedSubscriptionPlan.Features.Add(localizer["HighResolutionDownload"]);
            SelectedSubscriptionPlan.Features.Add(localizer["AdvancedImageRecognition"]);
        }

        private string GetFeatures(DevicePlan dataPlan)
        {
            List<string> features = new List<string>();
            if (dataPlan.ImageCount < 0)
            {
                features.Add(localizer["UnlimitedImages"]);
            }
            else
            {
                features.Add($"{dataPlan.ImageCount} {localizer["Images"]}");
            }

            if (dataPlan.VideoCount > 0)
            {
                features.Add(localizer["VideoPerMonth", dataPlan.VideoCount]);
            }

            string result = string.Join(", ", features);
            if (dataPlan.Name.Contains("Standard"))
            {
                result += localizer["AdditionalForPurchase"];
            }

            return result;
        }

        public override bool HandleCustomBack()
        {
            // The enum name is written as is, for example "&app=Web".
            string layoutQueryString = _layoutType.HasValue
                ? $"&app={_layoutType}"
                : string.Empty;
            string urlSummary =
                $"/activate-device/camera?serialNumber={_deviceSerial}&meid={_deviceMeid}{layoutQueryString}";
            _navigationManager.NavigateTo(urlSummary, forceLoad: false, replace: true);

            return true;
        }

        public async Task NextStep()
        {
            if (_hasCardOnFile)
            {
                // The flag is written only when a card is on file.
                await _localStorageService.SetItemAsync<bool>("USE_CARD_ON_FILE", true);
            }
            string nextStepUrl = _hasCardOnFile ? $"/payment/{PlanId}" : $"/billing-address/{PlanId}";
            _navigationManager.NavigateTo(nextStepUrl, forceLoad: false, replace: true);
        }
    }
}

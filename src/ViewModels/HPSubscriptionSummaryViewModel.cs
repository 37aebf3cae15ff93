/*
 * Backs a subscription summary step. On initialization it fills in a fixed plan, asks the
 * subscription API whether a credit card is on file, and saves that answer in browser local
 * storage under "USE_CARD_ON_FILE". A not-found response counts as "no card", while any other
 * failure shows a localized error. NextStep later reads the same private flag to choose the
 * payment or billing-address route, so it relies on OnInitializedAsync having run first.
 */
using System.Net;
using Blazored.LocalStorage;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels
{
    public class HPSubscriptionSummaryViewModel : Shared.AuthenticatedBaseViewModel
    {
        protected HPSubscriptionPlan _selectedSubscriptionPlan;
        private readonly IStringLocalizer<App> _localizer;
        private readonly INotificationService _notificationService;
        private readonly ICoreSubscriptionApiClient _subscriptionClient;
        private ILocalStorageService _localStorageService;
        /// <summary>
        /// Starts false and becomes true only when the card lookup returns a successful result with
        /// a non-empty Last4.
        /// </summary>
        private bool _hasCardOnFile;
        public HPSubscriptionPlan SelectedSubscriptionPlan
        {
            get
            {
                return _selectedSubscriptionPlan;
            }
            set
            {
                _selectedSubscriptionPlan = value;
                OnPropertyChanged(nameof(SelectedSubscriptionPlan));
            }
        }

        private int? _planId;

        public int? PlanId
        {
            get => _planId;
            set
            {
                // Raises PropertyChanged only on a real change, so assigning the same value,
                // including null over null, stays silent.
                if (_planId != value)
                {
                    _planId = value;
                    OnPropertyChanged(nameof(PlanId));
                }
            }
        }

        /// <summary>
        /// Reads SelectedSubscriptionPlan without a null check, so it needs OnInitializedAsync to
        /// have assigned a plan first; with IsAnnual true it yields the "Annually" string.
        /// </summary>
        public string SubscriptionTypeLabel => SelectedSubscriptionPlan.IsAnnual ? _localizer["Annually"] : _localizer["Monthly"];
        private string _planPrice = string.Empty;
        private string _planName = string.Empty;
        private string _planDescription = string.Empty;

        ///<summary>
        /// Initialize HPSubscriptionSummary
        ///</summary>
        public HPSubscriptionSummaryViewModel(
            IStringLocalizer<App> localizer,
            INotificationService notificationService,
            INavigationManager navigationManager,
            ICoreSubscriptionApiClient subscriptionClient,
            IProgressService progressService,
            ILocalStorageService localStorageService,
            IBrowserHelper browserHelper)
            : base(progressService, navigationManager, browserHelper)
        {
            _subscriptionClient = subscriptionClient;
            _localizer = localizer;
            _localStorageService = localStorageService;
            _notificationService = notificationService;
        }
        public override async Task OnInitializedAsync()
        {
            try
            {
                ShowProgressIndicator("Loading...");
                // The plan is assigned before the API call, so it stays populated even when the
                // call throws.
                SelectedSubscriptionPlan = new HPSubscriptionPlan
                {
                    Id = 1,
                    Name = "Advanced",
                    Description = "Hunt Planning Subscription",
                    AnnualPrice = 60,
                    IsAnnual = true,
                    IsActive = true
                };

                var hasCardOnFileResult = await _subscriptionClient.GetCreditCardOnFileAsync();

                // All three conditions must hold: a null result, Success false or an empty Last4
                // leaves the flag false.
                if (hasCardOnFileResult != null && hasCardOnFileResult.Success && !string.IsNullOrEmpty(hasCardOnFileResult.Last4))
                {
                    _hasCardOnFile = true;
                }
            }
            catch (ApiException<ProblemDetails> ex) when (ex?.Result?.Status == (int)HttpStatusCode.NotFound)
            {
                // A 404 reported as ProblemDetails means no stored card, so the flag stays false
                // and no notification is shown.
                _hasCardOnFile = false;
            }
            catch (HttpRequestException ex) when (ex.StatusCode.Equals(HttpStatusCode.NotFound))
            {
                _hasCardOnFile = false;
            }
            catch (Exception)
            {
                _notificationService.ShowError(_localizer["SelectedPlanErrorMessage"]);
            }
            finally
            {
                HideProgressIndicator();
            }

            // Runs after the try block, so the flag is stored whether the lookup found a card,
            // found none or failed; after a failure it is stored as false.
            await _localStorageService.SetItemAsync("USE_CARD_ON_FILE", _hasCardOnFile);
            await base.OnInitializedAsync();
        }

        public override bool HandleCustomBack()
        {
            var url = "/hp-plan-selection";
            _navigationManager.NavigateTo(url, false, true);
            return true;
        }

        public async Task NextStep()
        {
            // DeviceType and Meid are removed together, but only when DeviceType exists; a Meid
            // key on its own is left in place.
            if (await _localStorageService.ContainKeyAsync("DeviceType"))
            {
                    await _localStorageService.RemoveItemAsync("DeviceType");
                    await _localStorageService.RemoveItemAsync("Meid");
            }
            // With PlanId 3 and a card on file the route is "/payment/3", otherwise
            // "/billing-address/3"; a null PlanId leaves the last segment empty.
            var url = _hasCardOnFile ? $"/payment/{PlanId}" : $"/billing-address/{PlanId}";
            _navigationManager.NavigateTo(url, false, true);
        }
    }
}

/*
 * Loads a camera subscription's devices, its active plans and the subscription itself, turns each
 * plan into a display model, and lets the user switch between annual and monthly lists before
 * asking for a plan change. OnInitializedWithLoadingAsync fills the inherited Plans list and, when
 * no plan is selected yet, selects the subscription's current plan and shows that plan's billing
 * cycle. SelectBillingCycle and SetDisplayedPlans then rebuild DisplayedPlans from Plans, filtered
 * by cycle and sorted by descending price. HandleChangePlan classifies the current and selected
 * plans with CameraPlanExtensions and picks one of four outcomes: an information dialog, a
 * confirmation dialog for annual targets, direct navigation to the confirmation page, or a
 * not-supported dialog. The chosen billing cycle and the plan passed to the confirmation page are
 * written to local storage under fixed keys.
 */
using Blazored.LocalStorage;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Mapster;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.ServerServices;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManagePlan
{
	public class CameraChangePlanViewModel : ChangePlanViewModel<CameraDevicePlanModel, CameraDeviceModel>
	{
		private IUserService _userService;
		private BillingCycle selectedBillingCycle;
		private IEnumerable<CameraDevicePlanModel> displayedPlans;
		private bool _showCanadaPricing;

		public CameraChangePlanViewModel(
            ILocalStorageService localStorageService,
            INotificationService notificationService,
            ICoreConsumerApiClient coreConsumerApiClient,
            ICoreSubscriptionApiClient subscriptionClient,
            IProgressService progressService,
            IDialogService dialogService,
            INavigationManager navigationManager,
            IStringLocalizer<App> localizer,
            IUserService userService,
            IBrowserHelper browserHelper
            )
			: base(
				  notificationService,
                  coreConsumerApiClient,
                  subscriptionClient,
                  progressService,
                  dialogService,
                  navigationManager,
                  localizer,
                  localStorageService,
                  browserHelper)
		{
			_userService = userService;
			// Starts empty so views bound to DisplayedPlans can enumerate it before any plans have
			// loaded.
			displayedPlans = Array.Empty<CameraDevicePlanModel>();
		}

		public BillingCycle SelectedBillingCycle
		{
			get => selectedBillingCycle;
			// Every set stores the value and raises the change, even when the value is unchanged.
			// This differs from ShowCanadaPricing. The storage write is started but not awaited.
			set
			{
				selectedBillingCycle = value;
				_localStorageService.SetItemAsync("selectedCameraChangePlanBillingCycle", value);
				OnPropertyChanged(nameof(SelectedBillingCycle));
			}
		}

		/// <summary>
		/// Builds one tab per BillingCycle member, in the enum's declaration order. For Annually,
		/// the label is looked up under the key "BilledAnnually", and Value holds the member's
		/// integer, which SelectBillingCycle can cast back.
		/// </summary>
		public IEnumerable<TabOptionModel> TabOptions => Enum.GetValues(typeof(BillingCycle)).Cast<BillingCycle>().Select(value => new TabOptionModel
		{
			Label = _localizer[$"Billed{Enum.GetName(typeof(BillingCycle), value)}"] ?? string.Empty,
			Value = (int)value
		});

		public IEnumerable<CameraDevicePlanModel> DisplayedPlans
		{
			get => displayedPlans;
			set
			{
				displayedPlans = value;
				OnPropertyChanged(nameof(DisplayedPlans));
			}
		}

		public bool ShowCanadaPricing
		{
			get => _showCanadaPricing;
			set
			{
				// Raises the change only when the value actually differs.
				if (_showCanadaPricing != value)
				{
					_showCanadaPricing = value;
					OnPropertyChanged(nameof(ShowCanadaPricing));
				}
			}
		}

		public override async Task OnInitializedWithLoadingAsync()
		{
			await base.OnInitializedWithLoadingAsync();

			// The three requests start without being awaited, so they run at the same time and are
			// collected by the WhenAll below.
			Task<GetDevicesResponse> devicesTask = this._coreConsumerApiClient.DevicesAsync();
			Task<GetActiveDevicePlansResponse> plansTask = this._subscriptionClient.GetActiveDevicePlansAsync("L");
			Task<ActiveModemSubscriptionResponse> subscriptionTask = this._subscriptionClient.ActiveModemSubscriptionAsync(this.SubscriptionId);

			// Wait for all requests to complete
			await Task.WhenAll(devicesTask, plansTask, subscriptionTask);

			// The account details and the feature check run one after the other, only after the
			// three parallel requests have finished.
			UserDetailsResponse accountDetails = await _userService.GetAccountDetailsAsync();

			// Check if Canada pricing is enabled
			bool canadaFeatureEnabled = await _coreConsumerApiClient.Feature2Async("app-canada");
			// Both conditions must hold. If accountDetails is null, or the declared country is
			// anything other than "CA", the result is false even with the feature enabled.
			ShowCanadaPricing = canadaFeatureEnabled && accountDetails?.DeclaredCountry == "CA";

			// Reading Result here does not block, because WhenAll has already completed all three
			// tasks.
			var devicesResponse = devicesTask.Result;

			var plansResponse = plansTask.Result;
			_subscription = subscriptionTask.Result.ActiveModemSubscription;
			// Clearing first means a repeated initialization replaces the device list instead of
			// appending to it.
			_userDevices.Clear();
			_userDevices.AddRange(devicesResponse.Devices.ToArray());

			// A missing device only shows an error, and initialization carries on.
			if (!_userDevices.OfType<CameraDevice>().Any(d => d.Subscription?.SubscriptionId == SubscriptionId))
			{
				_notificationService.ShowError(_localizer["DeviceNotFound"]);
			}

			// Runs after _userDevices has been refilled.
			DeviceIdChanged();
			// When the plans request is not successful, Plans gets nothing added and no plan is
			// selected.
			if (plansResponse.Success)
			{
				// OrderByDescending on a bool puts the annual (true) plans before the monthly
				// ones.
				foreach (DevicePlan dataPlan in plansResponse.DataPlans.OrderByDescending(m => m.IsAnnual))
				{
					CameraDevicePlanModel plan = dataPlan.Adapt<CameraDevicePlanModel>();
					// An annual plan's saving is computed from the plan whose AnnualPlanId points
					// at this annual plan's Id. Monthly plans get null.
					plan.SavedPercentage = dataPlan.IsAnnual ? plansResponse.DataPlans.FirstOrDefault(m => m.AnnualPlanId == dataPlan.Id).CalculateAnnualDiscountPercentage() : null;
					plan.Description = this.GetFeatures(dataPlan);
					// An annual plan takes its accent text from its non-annual counterpart, found
					// the same way, and keeps its own text when no counterpart exists.
					if (plan.IsAnnual)
					{
						DevicePlan? pricePerMonthPlan = plansResponse.DataPlans.FirstOrDefault(m => m.AnnualPlanId == dataPlan.Id && m.IsAnnual == false);
						if (pricePerMonthPlan != null)
						{
							plan.DisplayAccentText = pricePerMonthPlan.DisplayAccentText;
						}
					}
					Plans.Add(plan);
				}
				// The current plan is selected only when nothing is selected. If the
				// subscription's PelsavanPlanId matches no plan in Plans, the selection stays 0.
				if (this.SelectedPlanId == 0)
				{
					this.SelectedPlanId = this.Plans.FirstOrDefault((CameraDevicePlanModel dataPlan) => dataPlan.Id == this._subscription.PelsavanPlanId)?.Id ?? 0;
					// When CurrentPlan is null, DisplayedPlans keeps its earlier value, which is
					// the empty array on first load.
					if (this.CurrentPlan != null)
					{
						this.SetDisplayedPlans(this.CurrentPlan.IsAnnual ? BillingCycle.Annually : BillingCycle.Monthly);
					}
				}
			}
		}

		/// <summary>
		/// Builds the description text. A negative ImageCount means unlimited images. A zero
		/// ImageCount still prints "0" followed by the localized word. Videos appear only when
		/// VideoCount is positive. For example, ImageCount 500 and VideoCount 10 give "500 " plus
		/// the localized Images text, then ", ", then the VideoPerMonth text formatted with 10.
		/// </summary>
		private string GetFeatures(DevicePlan dataPlan)
		{
			List<string> featureList = new List<string>();
			if (dataPlan.ImageCount < 0)
			{
				featureList.Add(_localizer["UnlimitedImages"]);
			}
			else
			{
				featureList.Add($"{dataPlan.ImageCount} {_localizer["Images"]}");
			}

			if (dataPlan.VideoCount > 0)
			{
				featureList.Add(_localizer["VideoPerMonth", dataPlan.VideoCount]);
			}

			var displayFeatures = string.Join(", ", featureList);

			// This is a case-sensitive match on the plan name. The extra text is appended with no
			// separator.
			if (dataPlan.Name.Contains("Standard"))
			{
				displayFeatures += _localizer["AdditionalForPurchase"];
			}

			return displayFeatures;
		}

		/// <summary>
		/// Keeps the same position when the cycle changes. For example, monthly ids [12, 11, 10]
		/// with 11 selected give index 1. After switching to annual ids [22, 21, 20], id 21 is
		/// selected.
		/// </summary>
		public void SelectBillingCycle(BillingCycle billingCycle)
		{
			// With nothing selected, the plan at index 1 of the shown plans is chosen, so they must hold at
			// least two entries.
			int selectedPlanId = 1;
			if (Plans != null && SelectedPlan != null)
			{
				// Preserving the selected subscription when the account changes billing cycle
				List<int> planIds = this.DisplayedPlans.Select(x => x.Id).ToList();
				// Keeps the position in the shown list; this becomes -1 when the id is not found,
				// which makes ElementAt throw.
				selectedPlanId = planIds.IndexOf(this.SelectedPlanId);
			}
			// The list must be switched before the saved index is read from it.
			this.SetDisplayedPlans(billingCycle);
			this.SelectedPlanId = this.DisplayedPlans.ElementAt(selectedPlanId).Id;
		}
		/// <summary>
		/// The Where/OrderBy queries are deferred, so DisplayedPlans re-reads Plans each time it is
		/// enumerated. A cycle other than the two handled leaves DisplayedPlans unchanged but is
		/// still stored as the selected cycle.
		/// </summary>
		private void SetDisplayedPlans(BillingCycle billingCycle)
		{
			switch (billingCycle)
			{
				case BillingCycle.Annually:
					DisplayedPlans = Plans.Where(x => x.IsAnnual).OrderByDescending((CameraDevicePlanModel p) => p.Price);
					break;
				case BillingCycle.Monthly:
					DisplayedPlans = Plans.Where(x => !x.IsAnnual).OrderByDescending((CameraDevicePlanModel p) => p.Price);
					break;
			}
			// Goes through the property setter, so every call also writes the cycle to local
			// storage.
			SelectedBillingCycle = billingCycle;
		}

		public override void HandleChangePlan()
		{
			try
			{
				if (CurrentPlan == null)
				{
					_notificationService.ShowError(_localizer["GenericErrorMessage"]);
					return;
				}

				// Any current tiered plan, or a current annual plan moving to a monthly tiered
				// plan, only gets the information dialog. Nothing is stored and no navigation
				// happens.
				if (CurrentPlan.IsProMonthlyOrAnnual() || (CurrentPlan.IsAnnualPlan() && SelectedPlan.IsProMonthly()))
				{
					// ShowInformationDialog returns at once, so errors raised later are not caught
					// here.
					_dialogService.ShowInformationDialog(_localizer["CameraChangePlanWhenCurrentPlanIsTieredMessage"], _localizer["CameraChangePlanWhenCurrentPlanIsTieredTitle"], LayoutType);
				}
				else if (CurrentPlan.CanSwitchNotProSeriesPlan(SelectedPlan))
				{
					// Annual targets need confirmation through ConfirmUpgradeCallbackAsync.
					// Monthly targets go straight to the confirmation page.
					if (SelectedPlan.IsAnnual)
					{
						DialogService.DialogOptions dialogOptions = new DialogService.DialogOptions([_localizer["YesProceedWithActualPlan"], _localizer["NoChooseAnotherPlan"]], true);
						_dialogService.ShowDialog(_localizer["FeederChangePlanConfirmationMessage"], _localizer["FeederChangePlanConfirmationTitle"], DialogService.MessageButton.YesNo, dialogOptions, ConfirmUpgradeCallbackAsync, LayoutType);
					}
					else
					{
						// The write is started but not awaited before the navigation on the next
						// line.
						_localStorageService.SetItemAsync("ChangePlanSubscriptionDetails", SelectedPlan.Adapt<SubscriptionPlan>());
                        _navigationManager.NavigateTo($"/change-plan-confirmation/{SubscriptionId}", false, true);
                    }
				}
				else
				{
					_dialogService.ShowDialog(_localizer["CameraChangePlanNotSupportedMessage"], _localizer["CameraChangePlanNotSupportedTitle"], DialogService.MessageButton.OK, null, LayoutType);
				}
			}
			catch (NotSupportedException ex)
			{
				_notificationService.ShowError(ex.Message);
			}
			catch (Exception)
			{
				_notificationService.ShowError(_localizer["GenericErrorMessage"]);
			}
		}

		/// <summary>
		/// Only a Yes answer stores the plan and navigates; any other button does nothing. Here the
		/// storage write finishes before the navigation starts.
		/// </summary>
		private async Task ConfirmUpgradeCallbackAsync(ButtonType buttonType)
		{
			if (buttonType == DialogService.ButtonType.Yes)
			{
				await _localStorageService.SetItemAsync("ChangePlanSubscriptionDetails", SelectedPlan.Adapt<SubscriptionPlan>());
				_navigationManager.NavigateTo($"/change-plan-confirmation/{SubscriptionId}", false, true);
			}

			await Task.CompletedTask;
		}
	}
}

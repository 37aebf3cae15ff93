/*
 * Specializes plan changing for feeder devices. Initialization runs the base step first, then
 * loads the user's devices, the active "F" plans and the current subscription concurrently. It
 * fails if no feeder device holds the subscription, and otherwise selects that device and builds
 * the plan list with annual plans first. HandleChangePlan asks for confirmation only when the
 * chosen plan costs more. Either path then saves the chosen plan to local storage and opens the
 * confirmation page for the subscription.
 */
using Blazored.LocalStorage;
using Mapster;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManagePlan
{
    public class FeederChangePlanViewModel : ChangePlanViewModel<FeederDevicePlanModel, FeederDeviceModel>
    {
        public FeederChangePlanViewModel(INotificationService notificationService,
        ICoreConsumerApiClient coreConsumerApiClient,
        ICoreSubscriptionApiClient subscriptionClient,
        IProgressService progressService,
        IDialogService dialogService,
        INavigationManager navigationManager,
        IStringLocalizer<App> localizer,
        ILocalStorageService localStorageService,
        IBrowserHelper browserHelper) : base(notificationService,
                                               coreConsumerApiClient,
                                               subscriptionClient,
                                               progressService,
                                               dialogService,
                                               navigationManager,
                                               localizer,
                                               localStorageService,
                                               browserHelper)
        {
        }

        public override async Task OnInitializedWithLoadingAsync()
        {
            // The base step must run first so LayoutType and the stored "app" value are set before
            // data loads.
            await base.OnInitializedWithLoadingAsync();

            // All three requests start before any await, so they run concurrently; Task.WhenAll
            // rethrows if any of them fails.
            var devicesTask = _coreConsumerApiClient.DevicesAsync();
            var plansTask = _subscriptionClient.GetActiveDevicePlansAsync("F");
            var subscriptionTask = _subscriptionClient.ActiveModemSubscriptionAsync(SubscriptionId);

            await Task.WhenAll(devicesTask, plansTask, subscriptionTask);

            // Reading Result here does not block, because every task has already completed.
            var devices = devicesTask.Result;
            var plans = plansTask.Result;
            _subscription = subscriptionTask.Result.ActiveModemSubscription;

            // Clearing first keeps a repeated initialization from duplicating devices.
            _userDevices.Clear();
            _userDevices.AddRange(devices.Devices.ToArray());

            // The device must be a FeederDevice; a non-feeder device with the same subscription id
            // still fails with the localized DeviceNotFound message.
            if (!_userDevices.OfType<FeederDevice>().Any(d => d.Subscription?.SubscriptionId == SubscriptionId))
            {
                throw new ArgumentException(_localizer["DeviceNotFound"]);
            }

            // Called explicitly because SubscriptionId may have been set before _userDevices was
            // filled, and that earlier lookup found nothing.
            DeviceIdChanged();

            if (plans.Success)
            {
                // Ordering by a bool descending puts annual plans (true) before the others, while
                // the original order within each group is kept.
                foreach (var dataPlan in plans.DataPlans.OrderByDescending(m => m.IsAnnual))
                {
                    var dataPlanModel = dataPlan.Adapt<FeederDevicePlanModel>();
                    // An annual plan's saving comes from the plan whose AnnualPlanId points at it.
                    // For example, plan 3 with AnnualPlanId 8 supplies the discount shown on plan
                    // 8.
                    dataPlanModel.SavedPercentage =
                        dataPlan.IsAnnual
                            ? plans.DataPlans.FirstOrDefault(m => m.AnnualPlanId == dataPlan.Id).CalculateAnnualDiscountPercentage()
                            : null;

                    // Items are added to the existing collection, so no Plans notification is
                    // raised here.
                    Plans.Add(dataPlanModel);
                }

                // A value of 0 means nothing is chosen yet, so the current plan is preselected,
                // falling back to 0 if it is not in the list.
                if (SelectedPlanId == 0)
                {
                    SelectedPlanId = Plans?.FirstOrDefault(dataPlan => dataPlan.Id == _subscription.PelsavanPlanId)?.Id ?? 0;
                }
            }
        }

        public override void HandleChangePlan()
        {
            // Only a strictly higher price opens the dialog; for example, 9.99 against 4.99 does.
            // An equal or lower price, or a missing price on either side, goes straight on.
            if (SelectedPlan?.Price > CurrentPlan?.Price)
            {
                var dialogOptions = new DialogOptions(new string[] { _localizer["YesProceedWithActualPlan"], _localizer["NoChooseAnotherPlan"] }, true);
                _dialogService.ShowDialog(_localizer["FeederChangePlanConfirmationMessage"],
                                          _localizer["FeederChangePlanConfirmationTitle"],
                                          MessageButton.YesNo,
                                          dialogOptions,
                                          ConfirmUpgradeCallbackAsync,
                                          LayoutType);
                return;
            }

            // Stores the chosen plan as a SubscriptionPlan under this key, for the confirmation
            // page to read.
            _localStorageService.SetItemAsync("ChangePlanSubscriptionDetails", SelectedPlan.Adapt<SubscriptionPlan>());
            _navigationManager.NavigateTo($"/change-plan-confirmation/{SubscriptionId}", false, true);
        }

        private async Task ConfirmUpgradeCallbackAsync(ButtonType buttonType)
        {
            // Any button other than Yes leaves the user on this page with the selection unchanged.
            if (buttonType == ButtonType.Yes)
            {
                await _localStorageService.SetItemAsync("ChangePlanSubscriptionDetails", SelectedPlan.Adapt<SubscriptionPlan>());
                _navigationManager.NavigateTo($"/change-plan-confirmation/{SubscriptionId}", false, true);
            }
            await Task.CompletedTask;
        }
    }
}

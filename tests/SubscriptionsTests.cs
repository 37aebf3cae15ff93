/*
 * Exercises subscription management against per-user stores of the shared stub backend: listing,
 * plan info, plan changes, cancellation, bundles, card replacement and billing history. Subscribed
 * puts a fixed camera (DeviceId 2001) or feeder (2002) at the front of the store and subscribes
 * it. Tests then find that device by id and adjust the returned subscription in place. Charges
 * succeed only inside Paid; outside it the backend answers with the "The card was declined." error
 * toast. Dialog steps are answered by awaiting stored callbacks.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.Payment;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceSubscriptions;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.HuntPlanning;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageAccount;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManagePlan;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageSubscription;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Payment;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanInfo;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanSelection;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

namespace ELLEDEX.Blazor.Consumer.Site.Tests;

[Collection("Billing")]
public class SubscriptionsTests(Backend backend) : IClassFixture<Backend>
{
    /// <summary>A camera (a feeder for an "F" plan) on the account with a paid subscription of <paramref name="planId"/>, first,
    /// before the seeded devices, which have none.</summary>
    static DeviceSubscription Subscribed(UserStore store, int planId)
    {
        // The plan's type picks the device, so plan 301 gives the feeder and 101 the camera; each
        // device allows only its own plan type.
        Device device = Plans.TypeOf[planId] == "F"
            ? new FeederDevice { DeviceId = 2002, ModemId = 6002, DeviceName = "Field Feeder", SerialNumber = "F1000Z000000002", MEID = "990009000000002", ModemType = "FEED_HUB", ModemTypeAllowedPlans = "F" }
            : new CameraDevice { DeviceId = 2001, ModemId = 6001, DeviceName = "Oak Stand", SerialNumber = "E3000Z000000001", MEID = "990009000000001", ModemType = "EDGE_2_PRO", ModemTypeAllowedPlans = "L" };
        // Inserting at the front puts the device ahead of the seeded ones, so First() and Last()
        // pick it and a seeded device respectively.
        store.Devices.Insert(0, device);
        // Returns the new subscription so tests can read its id or change its counters and flags
        // directly.
        return store.Subscribe(device, Plans.Find(planId)!);
    }

    /// <summary>
    /// Billing.Paid is static, so it is reset in finally even if act throws.
    /// </summary>
    static async Task Paid(Func<Task> act)
    {
        Billing.Paid = true;
        try { await act(); }
        finally { Billing.Paid = false; }
    }

    [Fact]
    public async Task HubLeadsToTheSubscriptionPagesAndBackToTheAccount()
    {
        using var s = new Session(backend, "hub@example.com");
        var vm = await s.Open<ManageSubscriptionViewModel>("/manage-subscriptions");
        vm.NavToDeviceSubscriptions();
        Assert.Equal("/device-subscriptions", s.Path);
        vm.NavToCreditCardPage();
        Assert.Equal("/credit-card-information", s.Path);
        // Opening the card page also sets the card-on-file flag.
        Assert.Equal("true", s.Storage.Items["USE_CARD_ON_FILE"]);
        // The custom back handler reports that it handled the back itself and returns to the
        // account page.
        Assert.True(vm.HandleCustomBack());
        Assert.Equal("/manage-account", s.Path);
    }

    [Fact]
    public async Task DeviceSubscriptionsListSubscribedActiveDevicesAndOpenTheirPlanInfo()
    {
        const string email = "devsubs@example.com";
        using var s = new Session(backend, email);
        var sub = Subscribed(backend.Store(email), 102);
        // Cancelling the last seeded device leaves only active devices, and only the subscribed
        // one is listed.
        backend.Store(email).Devices.Last().Status = DeviceStatusType.Canceled;
        var vm = await s.Open<DeviceSubscriptionsViewModel>("/device-subscriptions");
        Assert.Equal(["Oak Stand"], vm.ActiveDevices.Select(d => d.DeviceName)); // North Ridge is active without a subscription
        vm.NavToDeviceManagePlan(vm.ActiveDevices.First().Subscription?.SubscriptionId);
        Assert.Equal($"/plan-info/{sub.SubscriptionId}", s.Path);
    }

    [Fact]
    public async Task CanceledDevicesAreRemovedAfterConfirmingOrReactivatedThroughActivation()
    {
        const string email = "canceled@example.com";
        using var s = new Session(backend, email);
        var store = backend.Store(email);
        store.Devices.ForEach(d => d.Status = DeviceStatusType.Canceled);
        var vm = await s.Open<CanceledDeviceSubscriptionsViewModel>("/canceled-device-subscriptions");
        // Removal waits for the confirmation dialog; only after Yes is the feeder gone from both
        // the list and the store.
        vm.RemoveDevice(vm.CanceledDevices.Single(d => d.IsFeeder));
        await s.Dialogs.Single().Callback(ButtonType.Yes);
        var camera = Assert.Single(vm.CanceledDevices);
        Assert.Equal([camera.ModemId], store.Devices.Select(d => d.ModemId));

        await vm.ReactivateDevice(camera);
        // Reactivation goes back through plan selection with app=web, and that page loads plans
        // without errors.
        Assert.Equal($"/activate-device/camera?serialNumber={camera.SerialNumber}&meid={camera.MEID}&app=web", s.Path);
        var plans = await s.Open<CameraPlanSelectionViewModel>(s.Path);
        Assert.NotEmpty(plans.DisplayedPlans);
        Assert.Empty(s.Errors);
    }

    [Fact]
    public async Task PlanInfoShowsUsageAndDaysLeftAndLeadsToThePlanMenu()
    {
        const string email = "planinfo@example.com";
        using var s = new Session(backend, email);
        var sub = Subscribed(backend.Store(email), 101);
        sub.TotalImagesUsed = 12;
        var vm = await s.Open<PlanInfoViewModel>($"/plan-info/{sub.SubscriptionId}", vm => vm.SubscriptionId = sub.SubscriptionId);
        // Usage reads as used/allowance, here 12 of 1000.
        Assert.Equal("12/1000", vm.PicturesUsed);
        // A range is used because the days left depend on the current period's length.
        Assert.InRange(vm.DaysRemaining!.Value, 27, 31);
        vm.NavToDeviceManagePlan();
        Assert.Equal($"/manage-plan/{sub.SubscriptionId}", s.Path);
    }

    [Fact]
    public async Task ChangingAPlanConfirmsWithThePreviewAndChargesOnlyWhenPaid()
    {
        const string email = "change@example.com";
        using var s = new Session(backend, email);
        var store = backend.Store(email);
        store.Card = PlansBillingTests.Card();
        var feederId = Subscribed(store, 301).SubscriptionId;
        var feeder = await s.Open<FeederChangePlanViewModel>($"/change-plan/feeder/{feederId}?app=web", vm => vm.SubscriptionId = feederId);
        Assert.Equal(301, feeder.SelectedPlanId);
        feeder.SelectedPlanId = 311;
        // A feeder change asks for confirmation first; the camera change below navigates at once.
        feeder.HandleChangePlan();
        await s.Dialogs.Single().Callback(ButtonType.Yes);
        Assert.Equal($"/change-plan-confirmation/{feederId}", s.Path);

        var id = Subscribed(store, 101).SubscriptionId;
        var camera = await s.Open<CameraChangePlanViewModel>($"/change-plan/camera/{id}?app=web", vm => vm.SubscriptionId = id);
        Assert.Equal(101, camera.SelectedPlanId);
        Assert.All(camera.DisplayedPlans, p => Assert.False(p.IsAnnual));
        // Switching the cycle maps the monthly plan to its annual counterpart: 101 becomes 111.
        camera.SelectBillingCycle(BillingCycle.Annually);
        Assert.Equal(111, camera.SelectedPlanId);
        camera.SelectedPlanId = 102;
        camera.HandleChangePlan();
        Assert.Equal($"/change-plan-confirmation/{id}", s.Path);

        var confirm = await s.Open<ChangePlanConfirmationViewModel>(s.Path, vm => vm.SubscriptionId = id);
        Assert.Equal(102, confirm.SelectedPlan.Id);
        Assert.StartsWith("Your plan changes from Standard to Unlimited today. You will be charged", confirm.ConfirmationText);
        // The first confirmation is declined and the second, inside Paid, is charged; the plan
        // name on device 2001 then shows the change.
        await confirm.HandleChangePlanConfirmAsync();
        Assert.Equal(["The card was declined."], s.Errors);
        await Paid(confirm.HandleChangePlanConfirmAsync);
        Assert.Equal("/dashboard", s.Path);
        Assert.Equal("Unlimited", store.Devices.Single(d => d.DeviceId == 2001).Subscription.PlanName);
    }

    /// <summary>
    /// Rows: 101→102 proceeds at once; 102→111 asks, then proceeds after Yes; 102→102 and both
    /// tiered cases are refused with a dialog.
    /// </summary>
    [Theory]
    [InlineData(101, 102, null)]
    [InlineData(102, 111, "FeederChangePlanConfirmationTitle")]
    [InlineData(102, 102, "CameraChangePlanNotSupportedTitle")]
    [InlineData(103, 101, "CameraChangePlanWhenCurrentPlanIsTieredTitle")]
    [InlineData(111, 103, "CameraChangePlanWhenCurrentPlanIsTieredTitle")]
    public async Task CameraPlanChangeGoesOnAsksOrRefusesByKind(int current, int chosen, string? dialogTitle)
    {
        var email = $"rules{current}-{chosen}@example.com";
        using var s = new Session(backend, email);
        var id = Subscribed(backend.Store(email), current).SubscriptionId;
        var vm = await s.Open<CameraChangePlanViewModel>($"/change-plan/camera/{id}?app=web", vm => vm.SubscriptionId = id);
        vm.SelectedPlanId = chosen;
        vm.HandleChangePlan();
        // Captions are compared to localized titles; a row with no dialog expects an empty list.
        Assert.Equal(dialogTitle is null ? [] : [s.Text(dialogTitle)], s.Dialogs.Select(d => d.Args.Caption));
        // With no dialog, FirstOrDefault gives a default tuple whose callback is null, so the
        // pattern skips the answer.
        if (s.Dialogs.FirstOrDefault().Callback is { } yes) await yes(ButtonType.Yes);
        // Only the rows that proceed, with no dialog or after the feeder-title confirmation, reach
        // the confirmation page.
        Assert.Equal(dialogTitle is null or "FeederChangePlanConfirmationTitle", s.Path == $"/change-plan-confirmation/{id}");
        Assert.Empty(s.Errors);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task CancelingGoesThroughSupportReasonAndSurveyThenCancelsOrAlsoRemoves(bool remove)
    {
        var email = $"cancel-{remove}@example.com";
        using var s = new Session(backend, email);
        var store = backend.Store(email);
        var sub = Subscribed(store, 102);
        var id = sub.SubscriptionId;
        var start = await s.Open<CancelPlanInitialViewModel>($"/cancel-plan/{id}?app=web", vm => (vm.SubscriptionId, vm.AppType) = (id, "web"));
        Assert.Equal(2, start.CancelPlanModel.SupportSchedules.Count);
        start.CancelPlan();
        var reasons = await s.Open<CancelPlanQuestionnaireViewModel>(s.Path, vm => vm.SubscriptionId = id);
        await reasons.NavigateToCancellation("Price", id);
        Assert.Equal($"/cancel-plan-questionnaire/reason/Price/{id}", s.Path);
        var survey = await s.Open<CancelPlanSurveyViewModel>(s.Path, vm => (vm.Section, vm.SubscriptionId) = ("Price", id));
        // Only the second option is answered, which the stored Price section shows as [false,
        // true, false].
        survey.ReasonOptions[1].Answer = true;
        await survey.ContinueToCancel();
        Assert.Equal([false, true, false], store.CancellationAnswers[id].Sections.Single(x => x.DisplayName == "Price").Questions.Select(q => q.Answer != null));

        var confirm = await s.Open<CancelPlanConfirmViewModel>(s.Path, vm => vm.SubscriptionId = id);
        Assert.Equal($"/cancel-plan/confirm-cancellation/{id}", s.Path);
        Assert.StartsWith("Your Unlimited plan for Oak Stand stays active until", confirm.CancellationConfirmationDetailsModel!.BodyText.Value);
        // The confirmation page offers removal for this device, and the theory tries both choices.
        Assert.True(confirm.RemoveDevice);
        await (remove ? confirm.CancelSubscriptionAndRemoveDeviceAsync() : confirm.CancelSubscriptionAsync());
        await s.Dialogs.Single().Callback(ButtonType.OK);
        Assert.Equal("/dashboard", s.Path);
        // Removing deletes device 2001. Both paths set an end date, but only keeping the device
        // leaves the cancellation undoable.
        Assert.Equal(remove, !store.Devices.Any(d => d.DeviceId == 2001));
        Assert.Equal(!remove, sub.CanUndoCancellation);
        Assert.NotNull(sub.EndOnDate);
    }

    [Fact]
    public async Task BundlesArePricedAsChargedAndAddedOnlyWhenPaid()
    {
        const string email = "bundles@example.com";
        using var s = new Session(backend, email);
        var store = backend.Store(email);
        store.Card = PlansBillingTests.Card();
        var sub = Subscribed(store, 101);
        var images = await s.Open<PurchaseImagesViewModel>($"/purchase-images/{sub.SubscriptionId}?app=web", vm => (vm.SubscriptionId, vm.AppType) = (sub.SubscriptionId, "web"));
        Assert.Equal([401, 402], images.ImagePurchasePlans.Select(p => p.Id));
        images.ShowBuyImagesDialog(401);
        await s.Dialogs.Single().Callback(ButtonType.Yes);
        // The first purchase is declined. The dialog is reopened, and its last entry is answered
        // inside Paid.
        Assert.Equal(["The card was declined."], s.Errors);
        images.ShowBuyImagesDialog(401);
        await Paid(() => s.Dialogs.Last().Callback(ButtonType.Yes));
        // The bundle is added only after payment, ending at 1500 images.
        Assert.Equal(1500, sub.TotalImagesAvailable);
        // The order total is compared as a float with the total the bundle previewed.
        Assert.Equal(images.ImagePurchasePlans[0].PreviewCost.Total, (float)store.Orders.Single().Total);

        var videos = await s.Open<PurchaseVideosViewModel>($"/purchase-videos/{sub.SubscriptionId}?app=web", vm => (vm.SubscriptionId, vm.AppType) = (sub.SubscriptionId, "web"));
        videos.BuyVideo(502);
        await Paid(() => s.Dialogs.Last().Callback(ButtonType.Yes));
        // The video purchase shows a second, OK dialog after payment, which leads to the
        // dashboard.
        await s.Dialogs.Last().Callback(ButtonType.OK);
        Assert.Equal("/dashboard", s.Path);
        Assert.Equal(30, sub.TotalVideosAvailable);
    }

    [Fact]
    public async Task ANewCardFromTheHostedPageReplacesTheCardOnFile()
    {
        const string email = "newcard@example.com";
        using var s = new Session(backend, email);
        var store = backend.Store(email);
        store.Card = PlansBillingTests.Card();
        // The full card page is rendered and its hosted-page component is found inside it.
        var page = s.Ctx.Render<ZuoraCreditCardInformation>();
        await Session.Until(() => s.Ctx.JSInterop.Invocations.Any(i => i.Identifier == "loadHostedPage"));
        var frame = page.FindComponent<ZuoraiFrameComponent>();
        var card = PlansBillingTests.Card();
        Zuora.PaymentMethods[card.Id] = card;
        await frame.InvokeAsync(() => frame.Instance.CreateOrUpdateCreditCard(card.Id));
        // Same checks that the store now holds the exact card instance registered in the table.
        Assert.Same(card, store.Card);
        Assert.Equal("/credit-card-information", s.Path);
    }

    [Fact]
    public async Task HuntPlanInfoShowsTheMockPlanAndCancelsThroughTheMockConfirmation()
    {
        using var s = new Session(backend, "huntinfo@example.com");
        // The JSON-quoted modem id is seeded for the hunt plan pages.
        s.Storage.Items["Meid"] = "\"990009000000001\"";
        var info = await s.Open<HuntPlanInfoViewModel>("/manage-subscriptions/hunt-plan-info/1", vm => vm.PlanId = 1);
        Assert.Equal(("Advanced", 23), (info.SubscriptionName, info.CounterResetValue));
        await info.NavigateToCancelPlan();
        Assert.Equal("/cancel-plan/confirm-cancellation/1", s.Path);
        var confirm = await s.Open<CancelPlanConfirmViewModel>(s.Path, vm => vm.SubscriptionId = 1);
        Assert.True(confirm.IsHuntPlanningSubscription);
        await confirm.CancelSubscriptionAsync();
        await s.Dialogs.Single().Callback(ButtonType.OK);
        // Confirming a hunt plan cancellation returns to the hunt plan info page, not the
        // dashboard.
        Assert.Equal("/manage-subscriptions/hunt-plan-info/1", s.Path);
    }

    [Fact]
    public async Task ManagePlanUndoesAPendingCancellation()
    {
        const string email = "undo@example.com";
        using var s = new Session(backend, email);
        var sub = Subscribed(backend.Store(email), 102);
        sub.CanUndoCancellation = true;
        var vm = await s.Open<ManagePlanViewModel>($"/manage-plan/{sub.SubscriptionId}", vm => vm.SubscriptionId = sub.SubscriptionId);
        Assert.True(vm.CurrentDeviceSubscription!.CanUndoCancellation);
        Assert.False(vm.IsFeeder);
        await vm.UndoCancellation();
        // Undoing shows exactly one dialog and clears the pending flag on the stored subscription.
        Assert.Single(s.Dialogs);
        Assert.False(sub.CanUndoCancellation);
    }

    [Fact]
    public async Task CardOnFileIsEmptyWithoutACardAndShowsTheSavedOne()
    {
        const string email = "cardinfo@example.com";
        using var s = new Session(backend, email);
        var vm = await s.Open<CreditCardInformationViewModel>("/credit-card-information");
        // With no card on file the number is empty and no error toast is raised.
        Assert.True(string.IsNullOrEmpty(vm.CreditCard.CardNumber));
        Assert.Empty(s.Errors);
        backend.Store(email).Card = PlansBillingTests.Card();
        vm = await s.Open<CreditCardInformationViewModel>("/credit-card-information");
        Assert.EndsWith("4242", vm.CreditCard.CardNumber);
    }

    [Fact]
    public async Task BillingHistoryListsOrdersAndDownloadsTheInvoice()
    {
        const string email = "orders@example.com";
        using var s = new Session(backend, email);
        var store = backend.Store(email);
        store.Orders.Add(new() { Total = 52.99, CcProcessorInvoiceId = "INV-1", CreatedOn = DateTimeOffset.UtcNow });
        var vm = await s.Open<OrderHistoryViewModel>("/manage-subscriptions/billing-history");
        var order = Assert.Single(vm.OrderHistories);
        // The amount is formatted as N2 in the current culture, so the expected value uses the
        // same format.
        Assert.Equal(52.99.ToString("N2"), order.OrderAmount);
        await vm.DownloadOrderHistoryFromStream(order.CustomerId, order.InvoiceId, order.OrderDate);
        // The invoice download ends in the getFileFromStream JS call.
        Assert.Contains(s.Ctx.JSInterop.Invocations, i => i.Identifier == "getFileFromStream");
        Assert.Empty(s.Errors);
    }
}

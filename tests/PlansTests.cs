/*
 * Drives the activation, plan-choice and payment view models against the stub backend, giving each
 * test its own signed-in Session and email. Session wraps a bUnit context from Client.Context and
 * records every toast and dialog the client raises. Tests assert on those records or answer a
 * dialog by awaiting its stored callback. Open imitates a page: it navigates, lets the caller set
 * route parameters and then initializes the view model, so results are read from the navigation
 * path afterwards. PlansBillingTests and SubscriptionsTests share the "Billing" collection, which
 * xUnit does not run in parallel. Both switch the static Billing.Paid flag only inside
 * try/finally.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.Payment;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Complete;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceActivation;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceActivationRedirect;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageAccount;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanSelection;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanSelection.HPSubscriptionSelection;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using IDialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.IDialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Tests;

/// <summary>One signed-in user's client: its toasts, dialogs, storage and address.</summary>
public sealed class Session : IDisposable
{
    /// <summary>
    /// Owns the service container, so Get, Storage, Path and every opened view model resolve from
    /// the same registrations.
    /// </summary>
    public BunitContext Ctx { get; }
    public List<NotificationMessage> Toasts { get; } = new();
    /// <summary>
    /// Each dialog is kept together with the callback the dialog service would run on a button
    /// press. Awaiting Callback(ButtonType.Yes) stands in for the user's answer.
    /// </summary>
    public List<(DialogEventArgs Args, Func<ButtonType, Task> Callback)> Dialogs { get; } = new();

    public Session(Backend backend, string email)
    {
        // The handlers are attached straight after the context is built, so messages raised during
        // the first Open are already caught.
        Ctx = Client.Context(backend, email);
        // Toasts collects messages in arrival order; Errors filters them later.
        Get<INotificationService>().MessageReceived += Toasts.Add;
        Get<IDialogService>().Show += (args, callback) => Dialogs.Add((args, callback));
    }

    public T Get<T>() where T : notnull => Ctx.Services.GetRequiredService<T>();
    public MemoryLocalStorage Storage => Get<MemoryLocalStorage>();
    public string Uri => Get<NavigationManager>().Uri;
    /// <summary>
    /// Drops scheme and host but keeps the query, so an address ending in /activate-device?app=web
    /// gives "/activate-device?app=web".
    /// </summary>
    public string Path => new Uri(Uri).PathAndQuery;
    /// <summary>
    /// Looks up localized text, so tests compare against what the user sees rather than against
    /// resource keys.
    /// </summary>
    public string Text(string key) => Get<IStringLocalizer<App>>()[key];
    /// <summary>
    /// Only error-type toast messages count; dialogs are not included and are checked through
    /// Dialogs.
    /// </summary>
    public IEnumerable<string> Errors => Toasts.Where(t => t.MessageType == MessageType.Error).Select(t => t.Message);

    /// <summary>The page's view model at <paramref name="url"/>, set up as its page does and initialized.</summary>
    public async Task<T> Open<T>(string url, Action<T>? set = null) where T : IBaseViewModel
    {
        // Navigation comes first so that a view model which reads the current address while
        // initializing sees url and its query.
        Get<NavigationManager>().NavigateTo(url);
        var vm = Get<T>();
        // set stands in for route parameters the page would bind before initialization, such as
        // PlanId = 112.
        set?.Invoke(vm);
        await vm.OnInitializedAsync();
        return vm;
    }

    /// <summary>Polls <paramref name="done"/>; a list the renderer is adding to at that moment counts as not done yet.</summary>
    public static async Task Until(Func<bool> done)
    {
        // Enumerating a list while the renderer adds to it throws InvalidOperationException, which
        // is read as not done yet instead of failing.
        bool Done() { try { return done(); } catch (InvalidOperationException) { return false; } }
        // At most 400 polls 25 ms apart, about ten seconds in all; the loop stops at the first
        // success.
        for (var i = 0; i < 400 && !Done(); i++) await Task.Delay(25);
        // The last check calls done directly, so a timeout fails with the real assertion or
        // exception.
        Assert.True(done());
    }

    public void Dispose() => Ctx.Dispose();
}

/// <summary>
/// One Backend is shared by the whole class, which is why every test signs in with a different
/// email.
/// </summary>
public class PlansTests(Backend backend) : IClassFixture<Backend>
{
    /// <summary>
    /// The manual-entry theory shows the first pair is routed to camera plans and the second pair
    /// to feeder plans.
    /// </summary>
    public const string Camera = "E3000B111111111", CameraMeid = "990002000000001", Feeder = "F1000D333333333", FeederMeid = "990002000000003";

    [Fact]
    public async Task StartActivationOffersManualEntryAndScan()
    {
        using var s = new Session(backend, "start@example.com");
        var vm = await s.Open<DeviceActivationViewModel>("/activate-device");
        vm.NavigateToManualEntry();
        Assert.Equal("/activate-manual-entry", s.Path);
        vm.NavigateToScan();
        Assert.Equal("/activate-qr-scanner", s.Path);
    }

    /// <summary>
    /// The first row shows input is trimmed, stripped of hyphens and upper-cased before the check.
    /// Refusals may surface as an error toast or as a dialog message.
    /// </summary>
    [Theory]
    [InlineData(" e3000-b111111111", "990002000000001", "/activate-device/camera?serialNumber=E3000B111111111&meid=990002000000001", null)]
    [InlineData("F1000D333333333", "990002000000003", "/activate-device/feeder?serialNumber=F1000D333333333&meid=990002000000003", null)]
    [InlineData("E3000E444444444", "990002000000004", null, "This device is registered to another account.")]
    [InlineData("E3000B111111111", "990002000000002", null, "InvalidSerialModemCombo")]
    [InlineData("E1303A000000001", "990002000000009", null, "SunsetDeviceText")]
    public async Task ManualEntryNormalisesChecksAndRoutesByModemType(string serial, string meid, string? route, string? refusal)
    {
        using var s = new Session(backend, "manual@example.com");
        var vm = await s.Open<DeviceActivationManualEntryViewModel>("/activate-manual-entry");
        vm.SerialNumberChange(serial);
        vm.ModemIdChange(meid);
        await vm.HandleFormSubmit();
        // A null route marks a refusal, so the page must stay where it was.
        if (route != null) Assert.Equal(route, s.Path);
        else
        {
            Assert.Equal("/activate-manual-entry", s.Path);
            var shown = s.Errors.Concat(s.Dialogs.Select(d => d.Args.Message));
            // Two rows give resource keys, which are translated; the other refusal is compared as
            // literal text.
            Assert.Contains(refusal == "InvalidSerialModemCombo" || refusal == "SunsetDeviceText" ? s.Text(refusal) : refusal, shown);
        }
    }

    [Fact]
    public async Task QrScannerLoadsTheScriptWithoutLicenceAndParsesAScan()
    {
        using var s = new Session(backend, "qr@example.com");
        var vm = await s.Open<QrCodeScannerViewModel>("/activate-qr-scanner");
        // Passing firstRender true is what triggers the script load and scanner start.
        await vm.OnAfterRenderAsync(true);
        Assert.Equal("scripts/barcodescanning.js", s.Ctx.JSInterop.VerifyInvoke("loadQrCodeScript").Arguments[0]);
        // A null first argument to initializeScanner is what this test accepts as starting without
        // a licence.
        Assert.Null(s.Ctx.JSInterop.VerifyInvoke("initializeScanner").Arguments[0]);
        // The scanned text carries the modem id after mid= and the serial after sn=. Routing
        // happens after this call returns, so the path is polled.
        vm.ReceiveScanResult($"https://example.com/activate/mid={FeederMeid}/sn={Feeder}");
        await Session.Until(() => s.Path.StartsWith("/activate-device/"));
        Assert.Equal($"/activate-device/feeder?serialNumber={Feeder}&meid={FeederMeid}", s.Path);
    }

    [Fact]
    public async Task ActivationLinkAndAccountPromptLeadToPlanChoice()
    {
        using var s = new Session(backend, "link@example.com");
        // The lambda supplies the two route values the page would parse from /activate/mid=…/sn=….
        await s.Open<DeviceActivationRedirectViewModel>($"/activate/mid={CameraMeid}/sn={Camera}", vm => (vm.ModemId, vm.SerialNumber) = (CameraMeid, Camera));
        Assert.Equal($"/activate-device/camera?serialNumber={Camera}&meid={CameraMeid}", s.Path);
        // An unknown pair falls back to the start page with app=web rather than to a plan page.
        await s.Open<DeviceActivationRedirectViewModel>("/activate/mid=1/sn=2", vm => (vm.ModemId, vm.SerialNumber) = ("1", "2"));
        Assert.Equal("/activate-device?app=web", s.Path);

        // The modal is rendered before the account page opens; the header check then waits for the
        // prompt raised by the serial and modem id in the account page's query.
        var prompt = s.Ctx.Render<ActivateDeviceModal>();
        await s.Open<ManageAccountViewModel>($"/manage-account?serialNumber={Feeder}&meid={FeederMeid}");
        prompt.WaitForAssertion(() => Assert.Equal("FEED_HUB", prompt.Find(".dialog-header").TextContent.Trim()));
        prompt.Find($"[data-testid^={ActivateDeviceModal.BUTTON_ACTIVATE_DEVICE_AUTOMATION_ID}]").Click();
        Assert.Equal($"/activate-device/feeder?serialNumber={Feeder}&meid={FeederMeid}", s.Path);
        // Choosing to activate both navigates and closes the modal, leaving no backdrop.
        Assert.Empty(prompt.FindAll(".modal-background"));
    }

    [Fact]
    public async Task ChoosingACameraOrFeederPlanLeadsToItsSummaryAndTheCardStep()
    {
        using var s = new Session(backend, "choose@example.com");
        var camera = await s.Open<CameraPlanSelectionViewModel>($"/activate-device/camera?serialNumber={Camera}&meid={CameraMeid}");
        // Annual plans show first with 112 preselected; switching to monthly selects 102, and that
        // choice decides the summary path.
        Assert.All(camera.DisplayedPlans, p => Assert.True(p.IsAnnual));
        Assert.Equal(112, camera.SelectedPlan);
        camera.SelectBillingCycle(BillingCycle.Monthly);
        Assert.Equal(102, camera.SelectedPlan);
        camera.ChoosePlan();
        Assert.Equal("/camera-plan-summary/102", s.Path);
        Assert.False(camera.ShowCanadaPricing);
        // The store is a live object, so changes made here show up the next time a view model is
        // opened.
        var store = backend.Store("choose@example.com");
        store.FeatureFlags.Add("app-canada");
        Assert.False((await s.Open<CameraPlanSelectionViewModel>($"/activate-device/camera?serialNumber={Camera}&meid={CameraMeid}")).ShowCanadaPricing);
        store.Profile.DeclaredCountry = "CA";
        // Canada pricing needs both the flag and a declared country of CA: the flag alone still
        // gives false.
        Assert.True((await s.Open<CameraPlanSelectionViewModel>($"/activate-device/camera?serialNumber={Camera}&meid={CameraMeid}")).ShowCanadaPricing);

        var feeder = await s.Open<FeederPlanSelectionViewModel>($"/activate-device/feeder?serialNumber={Feeder}&meid={FeederMeid}");
        Assert.Equal(311, feeder.SelectedPlan);
        feeder.NavigateToSummary();
        Assert.Equal("/feeder-plan-summary/311", s.Path);

        var summary = await s.Open<CameraPlanSummaryViewModel>("/camera-plan-summary/112", vm => vm.PlanId = 112);
        // The saving is twelve monthly prices minus the annual one: 14.99 × 12 − 149.99 = 29.89.
        Assert.Equal(Math.Round(14.99 * 12 - 149.99, 2), summary.AnnualSavings);
        await summary.NextStep();
        // With no saved card the next step is the billing address. The hosted-page test shows that
        // once a card is saved the same step goes to /payment.
        Assert.Equal("/billing-address/112", s.Path);
    }

    [Fact]
    public void PaymentWithoutASavedCardCannotContinue()
    {
        using var s = new Session(backend, "nocard@example.com");
        // The page is rendered as a component so the disabled attribute of its button can be read.
        var page = DevicesTests.Open<Payment>(s.Ctx, backend, "nocard@example.com", "/payment/101");
        var next = $"[data-testid^={Payment.BUTTON_PAYMENT_CONTINUE_AUTOMATION_ID}]";
        // The ^= selector matches any data-testid that starts with the constant.
        page.WaitForAssertion(() => Assert.True(page.Find(next).HasAttribute("disabled")), DevicesTests.Wait);
    }

    [Fact]
    public async Task SwitchingBackToAnExpiredSavedCardCannotContinue()
    {
        const string email = "expired@example.com";
        using var s = new Session(backend, email);
        // An expiry year before the current one makes the saved card expired.
        backend.Store(email).Card = PlansBillingTests.Card() with { ExpirationYear = DateTime.UtcNow.Year - 1 };
        var page = DevicesTests.Open<Payment>(s.Ctx, backend, email, "/payment/101");
        var next = $"[data-testid^={Payment.BUTTON_PAYMENT_CONTINUE_AUTOMATION_ID}]";
        page.WaitForAssertion(() => Assert.True(page.Find(next).HasAttribute("disabled")), DevicesTests.Wait);
        await page.Find($"[data-testid^={CreditCardInformationCard<CreditCardModel>.CARDONFILE_CHECKBOX_AUTOMATION_ID}]")
            .ChangeAsync(new ChangeEventArgs { Value = true });
        // Ticking the card-on-file box switches back to the expired card, and the button stays
        // disabled.
        Assert.True(page.Find(next).HasAttribute("disabled"));
    }

    [Fact]
    public async Task HuntPlanningSelectionAndSummaryGoToTheCardStep()
    {
        using var s = new Session(backend, "hunt@example.com");
        var selection = await s.Open<HPSubscriptionSelectionViewModel>("/hp-plan-selection");
        selection.NavigateToSummaryWithAdvanced();
        // The advanced plan is id 1, and both selection and summary carry that id into their
        // paths.
        Assert.Equal("/hp-plan-summary/1", s.Path);
        var summary = await s.Open<HPSubscriptionSummaryViewModel>("/hp-plan-summary/1", vm => vm.PlanId = 1);
        await summary.NextStep();
        Assert.Equal("/billing-address/1", s.Path);
    }
}

[Collection("Billing")]
public class PlansBillingTests(Backend backend) : IClassFixture<Backend>
{
    const string Camera = PlansTests.Camera, CameraMeid = PlansTests.CameraMeid;

    /// <summary>
    /// Each call makes a fresh Guid id, so cards registered in the payment-method table never
    /// collide. Expiry is two years ahead; callers use `with` to vary fields.
    /// </summary>
    public static Zuora.PaymentMethod Card() => new(Guid.NewGuid().ToString("N"), "Visa", "4242", 12, DateTime.UtcNow.Year + 2, "Pat Doe",
        "1 Main St", "", "Springfield", "IL", "62701", "USA", DateTimeOffset.UtcNow);

    [Fact]
    public async Task HostedPageSavesTheCardAndOnlyASavedCardReloads()
    {
        const string email = "card@example.com";
        using var s = new Session(backend, email);
        var reloads = 0;
        // RedirectUrl is where the component goes after a save, and every ReloadAfterSavedCard
        // call is counted.
        var frame = s.Ctx.Render<ZuoraiFrameComponent>(p => p.Add(x => x.RedirectUrl, "/final-summary/112").Add(x => x.ReloadAfterSavedCard, (bool _) => reloads++));
        // The hosted page loads through JS after render, so the test polls the recorded
        // invocations.
        await Session.Until(() => s.Ctx.JSInterop.Invocations.Any(i => i.Identifier == "loadHostedPage"));
        Assert.EndsWith("zuora/page", ((HpmpParams)s.Ctx.JSInterop.VerifyInvoke("loadHostedPage").Arguments[0]!).Url);
        // An id with no registered payment method triggers no reload and saves no card.
        await frame.InvokeAsync(() => frame.Instance.CreateOrUpdateCreditCard("unknown"));
        Assert.Equal(0, reloads);
        Assert.Null(backend.Store(email).Card);

        var card = Card();
        // The card must be registered before the callback, because the save looks it up by id.
        Zuora.PaymentMethods[card.Id] = card;
        await frame.InvokeAsync(() => frame.Instance.CreateOrUpdateCreditCard(card.Id));
        Assert.Equal(1, reloads);
        Assert.Equal("/final-summary/112", s.Path);
        // A successful save also leaves the card-on-file flag as the JSON text "true".
        Assert.Equal("true", s.Storage.Items["USE_CARD_ON_FILE"]);
        var summary = await s.Open<CameraPlanSummaryViewModel>("/camera-plan-summary/112", vm => vm.PlanId = 112);
        await summary.NextStep();
        Assert.Equal("/payment/112", s.Path);
    }

    [Fact]
    public async Task FinalSummaryPreviewsChecksCouponsAndRefusesWhileUnpaid()
    {
        const string email = "summary@example.com";
        using var s = new Session(backend, email);
        backend.Store(email).Card = Card();
        // These are JSON-quoted strings because storage holds JSON text; they seed the device the
        // summary works with.
        s.Storage.Items["SerialNumber"] = "\"" + Camera + "\"";
        s.Storage.Items["Meid"] = "\"" + CameraMeid + "\"";
        var vm = await s.Open<FinalSummaryViewModel>("/final-summary/112", vm => vm.PlanId = 112);
        Assert.Equal(149.99f, vm.PreviewCost.AnnualPrice);
        // Tax is the annual price times the rate, rounded to cents.
        Assert.Equal((float)Math.Round(149.99 * Plans.TaxRate, 2), vm.PreviewCost.Tax);

        vm.CouponCode = "NOPE";
        vm.ValidateCouponCode();
        // ValidateCouponCode is not awaited, so the test waits for loading to end before reading
        // the result.
        await Session.Until(() => !vm.IsLoading);
        Assert.False(vm.IsValidCouponCode);
        vm.CouponCode = "hunt25";
        vm.ValidateCouponCode();
        await Session.Until(() => vm.PreviewCost.PercentOff == 25);
        // 25 % of 149.99 is 37.4975, which rounds to 37.50.
        Assert.Equal(Math.Round(149.99 * 0.25, 2), vm.PreviewCost.AmountOff);

        // Without Billing.Paid the charge fails: the page stays, an error toast appears, and no
        // device or order is added.
        await vm.NextStep();
        Assert.Equal("/final-summary/112", s.Path);
        Assert.Contains(s.Text("ErrorActivationMessage"), s.Errors);
        Assert.DoesNotContain(backend.Store(email).Devices, d => d.SerialNumber == Camera);
        Assert.Empty(backend.Store(email).Orders);
    }

    [Fact]
    public async Task PaidActivationSubscribesTheDeviceAndShowsTheReceipt()
    {
        const string email = "paid@example.com";
        using var s = new Session(backend, email);
        var store = backend.Store(email);
        store.Card = Card();
        s.Storage.Items["SerialNumber"] = "\"F1000D333333333\"";
        s.Storage.Items["Meid"] = "\"990002000000003\"";
        // The flag is reset in finally so a failing step cannot leave later billing tests paying.
        Billing.Paid = true;
        try
        {
            var vm = await s.Open<FinalSummaryViewModel>("/final-summary/311", vm => vm.PlanId = 311);
            await vm.NextStep();
        }
        finally { Billing.Paid = false; }
        Assert.Equal("/receipt/311", s.Path);
        var device = Assert.IsType<FeederDevice>(store.Devices.Single(d => d.SerialNumber == "F1000D333333333"));
        Assert.Equal("Feeder - Annual", device.Subscription.PlanName);
        // The order total is the price plus tax: 49.99 × (1 + TaxRate), rounded to cents.
        Assert.Equal(Math.Round(49.99 * (1 + Plans.TaxRate), 2), store.Orders.Single().Total);

        var receipt = await s.Open<ReceiptViewModel>("/receipt/311", vm => vm.PlanId = 311);
        Assert.True(receipt.ActivationSuccess);
        await receipt.Return();
        // Returning from the receipt goes to /complete/0, whose view model builds the app deep
        // link to the device list.
        Assert.Equal("/complete/0", s.Path);
        Assert.Equal("https://localhost/app/?dld=devices", s.Get<CompleteViewModel>().AppRedirectDeepLink);
    }

    [Fact]
    public async Task SubscriptionFlowPaysWithoutAnActivationError()
    {
        // Plan 1 has no device to activate, and here the flow reaches the receipt without setting
        // Billing.Paid.
        using var s = new Session(backend, "hp-pay@example.com");
        backend.Store("hp-pay@example.com").Card = Card();
        var vm = await s.Open<FinalSummaryViewModel>("/final-summary/1", vm => vm.PlanId = 1);
        await vm.NextStep();
        Assert.Equal("/receipt/1", s.Path);
        Assert.Empty(s.Errors);
    }
}

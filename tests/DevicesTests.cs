/*
 * Runs bUnit tests that render the consumer site's device, settings, notification, message and
 * store-redirect pages against the shared Backend stub fixture. Most tests sign in with their own
 * email, so each works on its own store. Each test drives the page through clicks or view-model
 * calls and then checks the markup and what the store recorded. Go and Open put a token in the URL
 * before rendering. Dialogs and Toasts collect what the services show into lists that tests poll
 * with WaitForAssertion. DeviceSubscriptionTests reuses these helpers and resets the static
 * Billing.Paid flag in finally, so later tests never see a paid state.
 */
using System.Reflection;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.ComponentModal;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.DeviceSettings;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage.DeviceInfoCard;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage.FeederLevelInfoCard;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage.ScheduleDialog;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.MessageCenter;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.Notifications;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.RedirectStores;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DevicesPage;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.MessageCenter;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using App = ELLEDEX.Blazor.Consumer.Site.Client.Resources.App;

namespace ELLEDEX.Blazor.Consumer.Site.Tests;

/// <summary>
/// One Backend instance serves every test in the class, so tests tell their data apart only by the
/// email they sign in with.
/// </summary>
public class DevicesTests(Backend backend) : IClassFixture<Backend>
{
    /// <summary>
    /// Shared timeout for every WaitForAssertion here; it is internal so DeviceSubscriptionTests
    /// can reuse it.
    /// </summary>
    internal static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public void FirmwareUpdateIsRequestedOnlyWithEnoughBattery()
    {
        using var ctx = Client.Context(backend, "firmware@example.com");
        // Subscribing before the page opens means no dialog raised during loading is missed.
        var dialogs = Dialogs(ctx);
        var cut = Open<DevicesPage>(ctx, backend, "firmware@example.com", "/dashboard");
        // One update button per device that has an update pending: index 0 is the camera and index
        // 1 is the feeder.
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".update-version").Count), Wait);

        // With too little battery, the request is refused with a warning dialog instead of being
        // sent.
        Click(cut, ".update-version", 1); // the feeder's modem battery is 22
        // Until a dialog arrives, LastOrDefault gives a default tuple whose Args is null, so the
        // caption is null and the assertion retries rather than throwing.
        cut.WaitForAssertion(() => Assert.Equal(L(ctx, "DeviceFirmwareUpdateLowBatteryTitle"), dialogs.LastOrDefault().Args?.Caption), Wait);
        // An accepted request removes that device's button, which leaves only the feeder's.
        Click(cut, ".update-version"); // the camera's is 74
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll(".update-version")), Wait);
        Assert.Equal(L(ctx, "DeviceFirmwareUpdateRequestedTitle"), dialogs.Last().Args.Caption);
        var devices = backend.Store("firmware@example.com").Devices;
        // The camera now reports the new version with no update pending, while the refused feeder
        // still reports 1.8.0.
        Assert.Equal(("2.5.0", null, "1.8.0"), (devices[0].SoftwareVersion, devices[0].AvailableUpdateVersion, devices[1].SoftwareVersion));
    }

    [Fact]
    public void DeviceSettingsAreEditedSavedAndLeftForTheDashboard()
    {
        const string email = "settings@example.com";
        using var ctx = Client.Context(backend, email);
        var toasts = Toasts(ctx);
        // Device 1001 in the store has the General, Photo and Motion schedule groups checked
        // below.
        var cut = OpenSettings(ctx, email, 1001);
        Assert.Equal(["General", "Photo", "Motion schedule"], cut.FindAll(".card-header").Select(h => h.TextContent.Trim()));
        Assert.Empty(cut.FindAll("input[id='5']")); // not displayable

        // Input id 1 is setting 1; the toggle on the next line is setting 4, matched by prefix
        // because its test id carries a suffix.
        On(cut, "input[id='1']", e => e.Input("Ridge Top"));
        Click(cut, "button[data-testid^=form-toggle-field-4]");
        // Save stays disabled until the form has a change, so the click waits for it to be
        // enabled.
        cut.WaitForAssertion(() => Assert.False(SaveButton(cut).HasAttribute("disabled")), Wait);
        Click(cut, SaveSelector);

        cut.WaitForAssertion(() => Assert.Contains(L(ctx, "DeviceSettingsSavedSuccessfully"), toasts), Wait);
        // Flattens every group into an id-to-value map; ToDictionary would throw if two settings
        // shared an id.
        var stored = backend.Store(email).DeviceSettings[1001].SelectMany(g => g.Settings).ToDictionary(s => s.Id, s => s.Value);
        // Setting 5 is never rendered, yet it holds "stable" after the save alongside the two
        // edited values.
        Assert.Equal(("Ridge Top", "False", "stable"), (stored[1], stored[4], stored[5]));
        // The toggle redraws as inactive once the saved "False" is shown.
        cut.WaitForAssertion(() => Assert.DoesNotContain("active", cut.Find("button[data-testid^=form-toggle-field-4]").ClassName), Wait);

        // The view model is reached by reflection and the back handler runs on the renderer's
        // dispatcher; Wait blocks until it finishes.
        cut.InvokeAsync(() => ViewModel<DeviceSettingsPageViewModel>(cut.Instance).HandleCustomBack()).Wait();
        cut.WaitForAssertion(() => Assert.EndsWith("/dashboard", ctx.Services.GetRequiredService<NavigationManager>().Uri), Wait);
    }

    /// <summary>
    /// The capture mode picks the second group (S gives Photo, V gives Video). The trigger mode
    /// picks the third (M gives Motion schedule, T and H give Time lapse).
    /// </summary>
    [Theory]
    [InlineData("S", "M", "General|Photo|Motion schedule")]
    [InlineData("V", "T", "General|Video|Time lapse")]
    [InlineData("S", "H", "General|Photo|Time lapse")]
    public void SettingsGroupsFollowCaptureAndTriggerModes(string capture, string trigger, string groups)
    {
        // A separate email per case keeps each case's mode edits out of the other cases' stores.
        var email = $"modes-{capture}{trigger}@example.com";
        using var ctx = Client.Context(backend, email);
        var store = backend.Store(email);
        // The modes are set in the store before the page opens, so the page loads with them.
        var settings = store.SettingsOf(store.FindDevice(1001)).SelectMany(g => g.Settings).ToList();
        (settings.Single(s => s.SettingShortText == "CCM").Value, settings.Single(s => s.SettingShortText == "CTD").Value) = (capture, trigger);

        var cut = OpenSettings(ctx, email, 1001);

        Assert.Equal(groups, string.Join("|", cut.FindAll(".card-header").Select(h => h.TextContent.Trim())));
    }

    [Fact]
    public void ScheduleIsAddedThroughTheDialogAndSavedAsTheSettingsValue()
    {
        const string email = "schedule@example.com";
        using var ctx = Client.Context(backend, email);
        // No modal component is rendered here, so the fragment handed to the dialog service is
        // captured and rendered by the test itself.
        RenderFragment? dialog = null;
        ctx.Services.GetRequiredService<IComponentDialogService>().Show += f => dialog = f;
        var cut = OpenSettings(ctx, email, 1002); // the feeder's schedule value is empty
        Assert.Equal(["General", "Feeding schedule"], cut.FindAll(".card-header").Select(h => h.TextContent.Trim()));

        Click(cut, "[data-testid^=btn-add-schedule]");
        cut.WaitForAssertion(() => Assert.NotNull(dialog), Wait);
        // Rendering the captured fragment gives access to the SchedulerDialog and its view model.
        var form = ctx.Render(dialog!).FindComponent<SchedulerDialog>();
        var vm = ViewModel<SchedulerDialogViewModel>(form.Instance);
        form.InvokeAsync(() =>
        {
            // Fills a valid entry: Monday from 05:30 to 07:00, which the empty schedule cannot
            // overlap.
            vm.HandelNameChanged("Dawn");
            vm.ToggleDay(DayOfWeek.Monday);
            vm.OnStartTimeChanged("05:30");
            vm.OnEndTimeChanged("07:00");
        }).Wait();
        Click(form, "[data-testid^=btn-create-update-scheduler]");
        // One edit button means the new entry was added to the page's schedule list.
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll("[data-testid^=btn-edit-schedule]")), Wait);
        cut.WaitForAssertion(() => Assert.False(SaveButton(cut).HasAttribute("disabled")), Wait);
        Click(cut, SaveSelector);

        // The schedule is saved as JSON in the only setting of the third group stored for device
        // 1002.
        cut.WaitForAssertion(() => Assert.Contains("\"Name\":\"Dawn\"", backend.Store(email).DeviceSettings[1002][2].Settings.Single().Value), Wait);
    }

    [Fact]
    public void ClosedScheduleDialogLeavesTheSettingsBackArrowToTheDashboard()
    {
        const string email = "schedule-back@example.com";
        using var ctx = Client.Context(backend, email);
        // The real ComponentModal is rendered, so the dialog opens and closes through it rather
        // than through a captured fragment.
        var modal = ctx.Render<ComponentModal>();
        var cut = OpenSettings(ctx, email, 1002);
        var navigation = ctx.Services.GetRequiredService<INavigationManager>();

        Click(cut, "[data-testid^=btn-add-schedule]");
        modal.WaitForAssertion(() => modal.FindComponent<SchedulerDialog>(), Wait);
        // The secondary button in the modal dismisses the dialog without saving.
        Click(modal, ".component-modal .btn-secondary");
        modal.WaitForAssertion(() => Assert.Empty(modal.FindComponents<SchedulerDialog>()), Wait);

        // Closing the dialog must leave the back arrow visible, and navigating back from settings
        // must still reach the dashboard.
        Assert.False(navigation.BackHidden);
        cut.InvokeAsync(navigation.NavigateBack).Wait();
        cut.WaitForAssertion(() => Assert.EndsWith("/dashboard", ctx.Services.GetRequiredService<NavigationManager>().Uri), Wait);
    }

    /// <summary>
    /// The existing schedule runs Sunday, Monday and Saturday from 05:00 to 09:00. A Monday
    /// 04:00–06:00 entry overlaps its start and 08:00–10:00 overlaps its end. Saturday 04:00–10:00
    /// covers it entirely. Monday 09:00–11:00 only touches the end and does not count, and Tuesday
    /// shares no day.
    /// </summary>
    [Theory]
    [InlineData("04:00", "06:00", DayOfWeek.Monday, true)]
    [InlineData("08:00", "10:00", DayOfWeek.Monday, true)]
    [InlineData("04:00", "10:00", DayOfWeek.Saturday, true)]
    [InlineData("09:00", "11:00", DayOfWeek.Monday, false)]
    [InlineData("05:00", "09:00", DayOfWeek.Tuesday, false)]
    public void ScheduleOverlapsOnlyOnASharedDayAndTime(string start, string end, DayOfWeek day, bool overlaps)
    {
        const string email = "overlap@example.com";
        using var ctx = Client.Context(backend, email);
        // Navigating first puts the signed-in URL in place; the dialog is then rendered on its own
        // with a no-op OnSave.
        Go(ctx, backend, email, "/settings");
        var existing = new List<ScheduleSettingModel> { new() { Name = "Mornings", Sunday = true, Monday = true, Saturday = true, Start = "05:00", End = "09:00", Enabled = true, Order = 1 } };
        var form = ctx.Render<SchedulerDialog>(p => p.Add(d => d.ExistingSchedules, existing).Add(d => d.OnSave, _ => { }));
        var vm = ViewModel<SchedulerDialogViewModel>(form.Instance);
        // The handlers below need the form's EditContext, so the test waits until initialization
        // creates it.
        form.WaitForAssertion(() => Assert.NotNull(vm.EditContext), Wait);

        form.InvokeAsync(() =>
        {
            vm.HandelNameChanged("New");
            vm.ToggleDay(day);
            vm.OnStartTimeChanged(start);
            vm.OnEndTimeChanged(end);
        }).Wait();

        // OverlappedSchedule holds the clashing schedule's name, or an empty string when there is
        // none, and IsValid is its inverse.
        Assert.Equal(overlaps ? "Mornings" : "", vm.OverlappedSchedule);
        Assert.Equal(!overlaps, vm.IsValid);
    }

    [Fact]
    public void NotificationPreferencesAreSavedThroughBothCalls()
    {
        const string email = "notify@example.com";
        using var ctx = Client.Context(backend, email);
        var toasts = Toasts(ctx);
        var cut = Open<NotificationSettings>(ctx, backend, email, "/notificationsettings");
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll("[data-testid=category-card-container-1]")), Wait);

        // Picks the option with id 2 by email, id 10 by push, and id 1 by push inside container
        // 32767; the last lands in the second opt-in table.
        Click(cut, "[data-testid=category-card-container-1] [data-testid='2-Email']");
        Click(cut, "[data-testid=category-card-container-2] [data-testid='10-Push']");
        Click(cut, "[data-testid=category-card-container-32767] [data-testid='1-Push']");
        Click(cut, "[data-testid^=save-notification-settings-button]");

        cut.WaitForAssertion(() => Assert.Contains(L(ctx, "NotificationSettingsSaved"), toasts), Wait);
        var store = backend.Store(email);
        // Keys with a null device are account-wide. The clicked channel is the only true entry:
        // email first, push second.
        Assert.Equal([true, false, false], store.NotificationOptIns[(2, null)]);
        Assert.Equal([false, true, false], store.NotificationOptIns[(10, null)]);
        Assert.Equal([false, true, false], store.OdOptIns[(1, null)]);
        // The per-device toggle was never used, so the preference is saved as "False".
        Assert.Equal("False", store.PerDeviceNotificationPreference);
    }

    [Fact]
    public void PerDeviceNotificationsEditTheSelectedDevice()
    {
        const string email = "perdevice@example.com";
        using var ctx = Client.Context(backend, email);
        var toasts = Toasts(ctx);
        var cut = Open<NotificationSettings>(ctx, backend, email, "/notificationsettings");
        cut.WaitForAssertion(() => cut.Find("[data-testid^=per-device-toggle-button]"), Wait);
        Click(cut, "[data-testid^=per-device-toggle-button]");

        // A click on the feeder's card reports its modem and checks its hidden radio.
        cut.InvokeAsync(() => cut.FindComponent<DeviceList>().Instance.OnDeviceSelected.InvokeAsync(5002)).Wait();
        // Fires change on the second radio with its own value, as a browser would after the card
        // click.
        On(cut, "input[type=radio]", e => e.Change(e.GetAttribute("value")), 1);
        cut.WaitForAssertion(() => Assert.Contains("Creek Feeder", cut.Find(".card-selected").TextContent), Wait);
        Click(cut, "[data-testid^=per-device-notifications-container] [data-testid='10-Push']");
        Click(cut, "[data-testid^=save-notification-settings-button]");

        cut.WaitForAssertion(() => Assert.Contains(L(ctx, "NotificationSettingsSaved"), toasts), Wait);
        var store = backend.Store(email);
        Assert.Equal("True", store.PerDeviceNotificationPreference);
        // Only the first two entries are compared. The selected modem 5002 now has push on and
        // email off, while the other modem keeps both on.
        Assert.Equal([false, true], store.NotificationOptIns[(10, 5002)][..2]);
        Assert.Equal([true, true], store.NotificationOptIns[(10, 5001)][..2]);
    }

    [Fact]
    public void NotificationSettingsLoadForAUserWithoutDevices()
    {
        const string email = "nodevices@example.com";
        using var ctx = Client.Context(backend, email);
        // The devices are removed before the page opens, so it loads with none and must still
        // render the categories.
        backend.Store(email).Devices.Clear();
        var cut = Open<NotificationSettings>(ctx, backend, email, "/notificationsettings");
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll("[data-testid=category-card-container-1]")), Wait);
    }

    [Fact]
    public void MessagesAreSelectedAsReadAndDeletedAfterConfirmation()
    {
        const string email = "messages@example.com";
        using var ctx = Client.Context(backend, email);
        var dialogs = Dialogs(ctx);
        var cut = Open<MessageList>(ctx, backend, email, "/messages");
        // The page opens with message 3's details shown.
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll("[data-testid=message-details-3]")), Wait);

        Select(cut, 2);
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll("[data-testid=message-details-2]")), Wait);
        // Selecting a message sets its ReadOn in the store.
        Assert.NotNull(backend.Store(email).Messages.Single(m => m.Id == 2).ReadOn);
        Click(cut, "[data-testid^=message-details-delete]");
        cut.WaitForAssertion(() => Assert.Single(dialogs), Wait);
        // Answering Yes on the dispatcher runs the delete the confirmation guards.
        cut.InvokeAsync(() => dialogs.Last().Callback(ButtonType.Yes)).Wait();

        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("[data-testid^=label-option]").Count), Wait);
        Assert.DoesNotContain(backend.Store(email).Messages, m => m.Id == 2);
    }

    [Fact]
    public void ScrollingLoadsTheNextBatchAndKeepsTheSelection()
    {
        const string email = "scroll@example.com";
        using var ctx = Client.Context(backend, email);
        // Adds ids 100 to 249, each dated 20 days back and i minutes earlier still, so a higher id
        // is older.
        backend.Store(email).Messages.AddRange(Enumerable.Range(100, 150).Select(i =>
            new NotificationCenterMessage { Id = i, Subject = $"Message {i}", Body = "<p>Body</p>", CreatedOn = DateTimeOffset.UtcNow.AddDays(-20).AddMinutes(-i) }));
        var cut = Open<MessageList>(ctx, backend, email, "/messages");
        // The first batch holds 100 entries.
        cut.WaitForAssertion(() => Assert.Equal(100, cut.FindAll("[data-testid^=label-option]").Count), Wait);

        Select(cut, 105);
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll("[data-testid=message-details-105]")), Wait);
        // Not awaited: WaitForAssertion polls until the batch lands.
        cut.InvokeAsync(() => cut.Instance.LoadMessageBatch());

        // 153 is the 150 added messages plus the store's three others.
        cut.WaitForAssertion(() => Assert.Equal(153, cut.FindAll("[data-testid^=label-option]").Count), Wait);
        Assert.Single(cut.FindAll("[data-testid=message-details-105]"));
    }

    [Fact]
    public void StoreRedirectPageTellsWhereItGoes()
    {
        // No email is passed, since the redirect page needs no signed-in data.
        using var ctx = Client.Context(backend);
        var cut = ctx.Render<RedirectStores>();
        Assert.Contains(L(ctx, "RedirectingStore"), cut.Markup);
    }

    /// <summary>What a click on a message's card does (the card calls back from Task.Run, which only the browser's single thread allows).</summary>
    static void Select(IRenderedComponent<MessageList> cut, int id)
    {
        // The card handler is called directly on the dispatcher; Render then refreshes the markup
        // before the caller asserts.
        var vm = ViewModel<MessageListViewModel>(cut.Instance);
        cut.InvokeAsync(() => vm.HandleMessageSelectedAsync(vm.MessageList.Single(m => m.Id == id))).Wait();
        cut.Render();
    }

    IRenderedComponent<DeviceSettingsPage> OpenSettings(BunitContext ctx, string email, int deviceId)
    {
        // The meid query is fixed, and the page counts as loaded once its save button exists.
        var cut = Open<DeviceSettingsPage>(ctx, backend, email, $"/settings?deviceid={deviceId}&meid=990001234567891");
        cut.WaitForAssertion(() => SaveButton(cut), Wait);
        return cut;
    }

    /// <summary>
    /// Prefix match, because the save button's test id carries a suffix.
    /// </summary>
    const string SaveSelector = "[data-testid^=btn-device-save-settings]";

    static AngleSharp.Dom.IElement SaveButton(IRenderedComponent<DeviceSettingsPage> cut) => cut.Find(SaveSelector);

    /// <summary>Finds and fires on the renderer's thread, so that no render comes between.</summary>
    internal static void On<T>(IRenderedComponent<T> cut, string selector, Action<AngleSharp.Dom.IElement> fire, int index = 0) where T : IComponent =>
        cut.InvokeAsync(() => fire(cut.FindAll(selector)[index])).Wait();

    /// <summary>
    /// Clicks the index-th match, found and fired in one dispatcher call like On.
    /// </summary>
    internal static void Click<T>(IRenderedComponent<T> cut, string selector, int index = 0) where T : IComponent =>
        On(cut, selector, e => e.Click(), index);

    /// <summary>Opens <paramref name="url"/> with the user's token in the query, as the sign-in check reads it.</summary>
    internal static void Go(BunitContext ctx, Backend backend, string email, string url) =>
        ctx.Services.GetRequiredService<NavigationManager>().NavigateTo($"{url}{(url.Contains('?') ? '&' : '?')}token={backend.Token(email)}");

    /// <summary>
    /// Navigation must come first so the page sees the token and query when it initializes.
    /// </summary>
    internal static IRenderedComponent<T> Open<T>(BunitContext ctx, Backend backend, string email, string url) where T : IComponent
    {
        Go(ctx, backend, email, url);
        return ctx.Render<T>();
    }

    /// <summary>
    /// Each dialog shown appends its arguments and its button callback; tests invoke the callback
    /// to answer it.
    /// </summary>
    internal static List<(DialogEventArgs Args, Func<ButtonType, Task> Callback)> Dialogs(BunitContext ctx)
    {
        var shown = new List<(DialogEventArgs, Func<ButtonType, Task>)>();
        ctx.Services.GetRequiredService<IDialogService>().Show += (a, c) => shown.Add((a, c));
        return shown;
    }

    /// <summary>
    /// Collects the text of every notification raised while the test runs.
    /// </summary>
    static List<string> Toasts(BunitContext ctx)
    {
        var shown = new List<string>();
        ctx.Services.GetRequiredService<INotificationService>().MessageReceived += m => shown.Add(m.Message);
        return shown;
    }

    /// <summary>
    /// Reads the localized text for key, so assertions follow the resource file rather than fixed
    /// wording.
    /// </summary>
    internal static string L(BunitContext ctx, string key) => ctx.Services.GetRequiredService<IStringLocalizer<App>>()[key];

    /// <summary>
    /// Reads the non-public instance property named ViewModel; the null-forgiving operators mean a
    /// page without it fails with an exception.
    /// </summary>
    internal static T ViewModel<T>(object page) =>
        (T)page.GetType().GetProperty("ViewModel", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(page)!;
}

/// <summary>
/// The Billing collection keeps these tests from running in parallel with others in that collection
/// while the static Billing.Paid is set.
/// </summary>
[Collection("Billing")]
public class DeviceSubscriptionTests(Backend backend) : IClassFixture<Backend>
{
    [Fact]
    public void DashboardShowsEachDeviceWithItsCardsAndPlanLinks()
    {
        const string email = "dashboard@example.com";
        using var ctx = Client.Context(backend, email);
        Billing.Paid = true;
        try
        {
            // Only the first device, 1001, gets subscription 77, which the links below carry.
            backend.Store(email).Devices[0].Subscription = new DeviceSubscription { SubscriptionId = 77, PlanName = "Basic", PlanType = "L", TotalImagesAvailable = 100 };
            var cut = DevicesTests.Open<DevicesPage>(ctx, backend, email, "/dashboard");
            cut.WaitForAssertion(() => Assert.Equal(2, cut.FindComponents<DeviceInfoCard>().Count), DevicesTests.Wait);

            Assert.Single(cut.FindComponents<FeedLevelInfoCard>());
            Assert.Equal(2, cut.FindComponents<DevicePlanInformationCard<DeviceModel>>().Count);
            // Every link whose test id ends in -1001 is compared, in page order.
            Assert.Equal(["/purchase-images/77?app=web", "/purchase-videos/77?app=web", "/change-plan/camera/77?app=web", "/cancel-plan/77?app=web"],
                cut.FindAll("a[data-testid$='-1001']").Select(a => a.GetAttribute("href")));
            Assert.Empty(cut.FindAll("[data-testid$='-1002']")); // the feeder has no subscription: nothing to buy or manage
        }
        finally { Billing.Paid = false; }
    }

    [Fact]
    public void PendingCancellationIsUndoneAfterYes()
    {
        const string email = "undo@example.com";
        using var ctx = Client.Context(backend, email);
        var dialogs = DevicesTests.Dialogs(ctx);
        Billing.Paid = true;
        try
        {
            // A cancellation ending in nine days that can still be undone is what shows the undo
            // button.
            var subscription = new DeviceSubscription { SubscriptionId = 78, PlanName = "Basic", PlanType = "L", EndOnDate = DateTimeOffset.UtcNow.AddDays(9), CanUndoCancellation = true };
            backend.Store(email).Devices[0].Subscription = subscription;
            var cut = DevicesTests.Open<DevicesPage>(ctx, backend, email, "/dashboard");
            cut.WaitForAssertion(() => cut.Find("[data-testid^=button-undo-cancellation-DevicesPage]"), DevicesTests.Wait);
            DevicesTests.Click(cut, "[data-testid^=button-undo-cancellation-DevicesPage]");
            cut.WaitForAssertion(() => Assert.Single(dialogs), DevicesTests.Wait);

            cut.InvokeAsync(() => dialogs.Single().Callback(ButtonType.Yes)).Wait();

            cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("[data-testid^=cancels-on-container]")), DevicesTests.Wait);
            // The same subscription object is checked, so the backend must have cleared its end
            // date and undo flag in place.
            Assert.Equal((null, false), (subscription.EndOnDate, subscription.CanUndoCancellation));
        }
        finally { Billing.Paid = false; }
    }
}

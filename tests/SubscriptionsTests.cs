using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageAccount;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManagePlan;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Payment;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

namespace ELLEDEX.Blazor.Consumer.Site.Tests;

[Collection("Billing")]
public class SubscriptionsTests(Backend backend) : IClassFixture<Backend>
{
    /// <summary>A camera on the account with a paid subscription of <paramref name="planId"/>.</summary>
    static DeviceSubscription Subscribed(UserStore store, int planId)
    {
        var camera = new CameraDevice { DeviceId = 2001, ModemId = 6001, DeviceName = "Oak Stand", SerialNumber = "E3000Z000000001", MEID = "990009000000001", ModemType = "EDGE_2_PRO", ModemTypeAllowedPlans = "L" };
        store.Devices.Add(camera);
        return store.Subscribe(camera, Plans.Find(planId)!);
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
        Assert.Single(s.Dialogs);
        Assert.False(sub.CanUndoCancellation);
    }

    [Fact]
    public async Task CardOnFileIsEmptyWithoutACardAndShowsTheSavedOne()
    {
        const string email = "cardinfo@example.com";
        using var s = new Session(backend, email);
        var vm = await s.Open<CreditCardInformationViewModel>("/credit-card-information");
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
        Assert.Equal(52.99.ToString("N2"), order.OrderAmount);
        await vm.DownloadOrderHistoryFromStream(order.CustomerId, order.InvoiceId, order.OrderDate);
        Assert.Contains(s.Ctx.JSInterop.Invocations, i => i.Identifier == "getFileFromStream");
        Assert.Empty(s.Errors);
    }
}

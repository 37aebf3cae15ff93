// Stands for the subscription API's undo of a scheduled cancellation, on the subscriptions the devices carry.
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public static class Subscriptions
{
    public static void Map(WebApplication app) =>
        app.MapApi("subscription/UndoPendingCancellation", (u, a) =>
        {
            var id = a.Get<UndoPendingCancellationRequest>("request")!.ActiveModemSubscriptionId;
            var s = u.Devices.Select(d => d.Subscription).FirstOrDefault(s => s?.SubscriptionId == id && s.CanUndoCancellation);
            if (s != null) (s.EndOnDate, s.CanUndoCancellation) = (null, false);
            return new OperationResponse { Success = s != null };
        });
}

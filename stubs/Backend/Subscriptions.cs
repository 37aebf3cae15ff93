// Stands for the subscription API's billing: the card on file (a payment method the hosted page accepted), the
// hosted page's parameters, activation of a device on a plan, and the account's orders. Nothing is charged or
// bought while Billing.Paid is false (the card is declined).
using System.Globalization;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public sealed partial class UserStore
{
    public Zuora.PaymentMethod? Card { get; set; }
    public List<OrderHistoryItem> Orders => field ??= new();
    /// <summary>Each subscription's plan id, by subscription id.</summary>
    public Dictionary<long, int> SubscriptionPlans => field ??= new();

    /// <summary>Charges the card on file: a refusal's reason, or null when the order was placed.</summary>
    public string? Charge(double total)
    {
        if (Card is null) return "There is no card on file.";
        if (!Billing.Paid) return "The card was declined.";
        Orders.Add(new OrderHistoryItem { Total = Math.Round(total, 2), CcProcessorInvoiceId = $"INV-{UserId}-{Orders.Count + 1:0000}", CreatedOn = DateTimeOffset.UtcNow });
        return null;
    }

    /// <summary>A new subscription of <paramref name="plan"/> starting today on the device.</summary>
    public DeviceSubscription Subscribe(Device device, DevicePlan plan)
    {
        var id = 70_000L + SubscriptionPlans.Count + 1;
        SubscriptionPlans[id] = plan.Id;
        var start = DateTime.UtcNow.Date;
        device.Status = DeviceStatusType.Active;
        device.CanUploadVideo = plan.VideoCount > 0;
        return device.Subscription = new DeviceSubscription
        {
            SubscriptionId = id, PlanName = plan.DisplayName, PlanType = Plans.TypeOf[plan.Id], CycleStartDate = Date(start),
            CycleEndDate = Date(plan.IsAnnual ? start.AddYears(1) : start.AddMonths(1)), IsUnlimited = plan.IsUnlimited,
            CanUploadVideo = plan.VideoCount > 0, TotalImagesAvailable = plan.ImageCount, TotalVideosAvailable = plan.VideoCount,
        };
    }

    public static string Date(DateTime d) => d.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
}

public static class Subscriptions
{
    public static void Map(WebApplication app)
    {
        app.MapApi("subscription/user/creditcard", (u, a) => u.Card is { } c
            ? new CreditCardOnFileResponse { Success = true, Last4 = "************" + c.Last4, NameOnCard = c.HolderName, Exp = new DateTimeOffset(c.ExpirationYear, c.ExpirationMonth, 1, 0, 0, 0, TimeSpan.Zero) }
            : Results.NotFound());
        app.MapApi("server/UpsertPaymentMethod", (u, a) =>
        {
            var id = a.Get<CreateOrUpdateUserAccountRequest>("request")?.PaymentMethodId;
            if (id is null || !Zuora.PaymentMethods.TryGetValue(id, out var pm)) return new OperationResponse { Message = "The card could not be saved." };
            u.Card = pm;
            return new OperationResponse { Success = true };
        });
        app.MapApi("subscription/InitHpmp", (u, a) =>
        {
            var p = Zuora.HostedPageParams(app.Urls.First().TrimEnd('/') + "/");
            return new InitHPMPResponse
            {
                Success = true, ApiSecurityKey = p.Key, Signature = p.Signature, RandomToken = p.Token, TenantId = p.TenantId,
                PageId = p.PageId, PaymentGateway = p.PaymentGateway, SubmitEnabled = p.SubmitEnabled, Url = p.Url,
            };
        });
        app.MapApi("core/GetUserTieredPlanTotals", (u, a) => new UserTieredPlanTotalsResponse());
        app.MapApi("subscription/Activate", (u, a) =>
        {
            var r = a.Get<ActivationRequest>("request")!;
            var modem = u.FindModem(r.SerialNumber);
            var plan = Plans.Find(r.PlanId);
            if (modem is null || !u.IsPair(r.SerialNumber, r.Meid)) return new OperationResponse { Message = "The serial number and modem id do not match." };
            if (u.CannotAdd(r.SerialNumber) is { } why) return new OperationResponse { Message = why };
            if (plan is null || !modem.PlanTypes.Split(',').Contains(Plans.TypeOf[plan.Id])) return new OperationResponse { Message = "This plan is not offered for this device." };
            if (u.Charge(Plans.Preview(plan, r.CouponCode, DateTime.UtcNow.Date).Total) is { } refused) return new OperationResponse { Message = refused };
            var device = u.Devices.FirstOrDefault(d => string.Equals(d.SerialNumber, modem.Serial, StringComparison.OrdinalIgnoreCase));
            if (device is null)
            {
                device = modem.PlanTypes == "F" ? new FeederDevice() : new CameraDevice();
                device.DeviceId = u.Devices.Select(d => d.DeviceId).DefaultIfEmpty(1000).Max() + 1;
                device.ModemId = u.Devices.Select(d => d.ModemId).DefaultIfEmpty(5000).Max() + 1;
                (device.SerialNumber, device.MEID, device.ModemType, device.ModemTypeAllowedPlans) = (modem.Serial, modem.Meid, modem.Model, modem.PlanTypes);
                device.DeviceName = $"{(device is FeederDevice ? "Feeder" : "Camera")} {modem.Serial[^4..]}";
                u.Devices.Add(device);
            }
            u.Modems.Remove(modem);
            u.Subscribe(device, plan);
            return new OperationResponse { Success = true };
        });
    }
}

// Stands for the subscription API's billing: the card on file (a payment method the hosted page accepted), the
// hosted page's parameters, activation of a device on a plan, plan changes, cancellation (with its survey), extra
// image and video bundles, and the account's orders and invoices. Nothing is charged or bought while Billing.Paid
// is false (the card is declined).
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

    public Dictionary<long, CancellationFlow> CancellationAnswers => field ??= new();

    public Device DeviceOf(long subscriptionId) =>
        Devices.FirstOrDefault(d => d.Subscription?.SubscriptionId == subscriptionId) ?? throw new ApiError(404, "No such subscription.");

    public static DateTime ParseDate(string d) => DateTime.ParseExact(d, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);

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
            var p = Zuora.HostedPageParams(Api.BaseUrl);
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

        app.MapApi("subscription/ActiveModemSubscription", (u, a) =>
        {
            var id = a.Get<long>("subscriptionId");
            var s = u.DeviceOf(id).Subscription;
            var plan = Plans.Find(u.SubscriptionPlans[id])!;
            return new ActiveModemSubscriptionResponse { ActiveModemSubscription = new ActiveModemSubscription
            {
                ActiveModemSubscriptionId = id, PelsavanPlanId = plan.Id, PelsavanPlan = new PelsavanPlanInfo { Type = Plans.TypeOf[plan.Id], IsUnlimited = plan.IsUnlimited },
                PlanName = s.PlanName, PlanType = s.PlanType, CycleStartDate = s.CycleStartDate, CycleEndDate = s.CycleEndDate,
                DowngradePlanName = s.DowngradePlanName, DowngradeEffectiveDate = s.DowngradeEffectiveDate, CanUndoCancellation = s.CanUndoCancellation,
                CanUploadVideo = s.CanUploadVideo, TotalImagesUsed = s.TotalImagesUsed, TotalImagesAvailable = s.TotalImagesAvailable,
                TotalVideoUsed = s.TotalVideoUsed, TotalVideosAvailable = s.TotalVideosAvailable, EndOnDate = s.EndOnDate,
            } };
        });
        app.MapApi("subscription/UndoPendingCancellation", (u, a) =>
        {
            var s = u.DeviceOf(a.Get<UndoPendingCancellationRequest>("request")!.ActiveModemSubscriptionId).Subscription;
            var undone = s.CanUndoCancellation;
            (s.EndOnDate, s.CanUndoCancellation) = (null, false);
            return new OperationResponse { Success = undone };
        });
        app.MapApi("subscription/PreviewPlanChange", (u, a) =>
        {
            var (s, from, to, charge) = Change(u, a.Get<long>("subscriptionId"), a.Get<int?>("newPlanId") ?? 0);
            return new PreviewPlanChangeResponse { ConfirmationMessage = charge > 0
                ? $"Your plan changes from {from.DisplayName} to {to.DisplayName} today. You will be charged {charge:C} (prorated, tax included) now."
                : $"Your plan changes from {from.DisplayName} to {to.DisplayName} on {s.CycleEndDate[..10]}, at the end of the current billing cycle." };
        });
        app.MapApi("subscription/ChangePlan", (u, a) =>
        {
            var r = a.Get<ChangePlanRequest>("request")!;
            var (s, from, to, charge) = Change(u, r.SubscriptionId, r.NewPlanId);
            if (charge <= 0)
            {
                (s.DowngradePlanName, s.DowngradeEffectiveDate) = (to.DisplayName, s.CycleEndDate);
                return new OperationResponse { Success = true, Message = $"{to.DisplayName} starts on {s.CycleEndDate[..10]}." };
            }
            if (u.Charge(charge) is { } refused) return new OperationResponse { Message = refused };
            var used = (s.TotalImagesUsed, s.TotalVideoUsed);
            u.SubscriptionPlans.Remove(r.SubscriptionId);
            var next = u.Subscribe(u.DeviceOf(r.SubscriptionId), to);
            (next.TotalImagesUsed, next.TotalVideoUsed) = used;
            return new OperationResponse { Success = true, Message = $"{to.DisplayName} starts today." };
        });

        app.MapApi("core/GetCancellationFlowQuestionsV2", (u, a) =>
        {
            var r = a.Get<CancellationStartRequest>("request")!;
            var d = u.Devices.FirstOrDefault(d => d.ModemId == r.ModemID) ?? throw new ApiError(404, "No such device.");
            return new CancellationFlowQuestionsResponse { CancellationFlow = Flow(d), SupportSchedules =
            [
                new() { SupportType = "Phone", DisplaySupportType = "Call us", DisplayButtonText = "Call", WeekdayHours = "8 AM - 6 PM", WeekendHours = "9 AM - 1 PM", ButtonEnable = true },
                new() { SupportType = "Email", DisplaySupportType = "Write to us", DisplayButtonText = "Email", WeekdayHours = "Answered within a day", WeekendHours = "Answered on Monday", ButtonEnable = true },
            ] };
        });
        app.MapApi("core/SaveCancellationFlowQuestions", (u, a) =>
        {
            var r = a.Get<SaveCancellationFlowRequest>("request")!;
            u.DeviceOf(r.SubscriptionId);
            u.CancellationAnswers[r.SubscriptionId] = r.Flow;
        });
        app.MapApi("core/GetCancellationConfirmationDetails", (u, a) =>
        {
            var r = a.Get<GetCancellationConfirmationDetailsRequest>("request")!;
            var d = u.DeviceOf(r.ActiveModemSubscriptionId);
            return new CancellationConfirmationDetailsResponse { CanRemoveDevice = d.Status != DeviceStatusType.Canceled, BodyText =
                $"Your {d.Subscription.PlanName} plan for {d.DeviceName} stays active until {d.Subscription.CycleEndDate[..10]}.&#10;No further charges will be made." };
        });
        app.MapApi("subscription/Cancel", (u, a) =>
        {
            var id = a.Get<long>("subscriptionId");
            var r = a.Get<CancelRequest>("request")!;
            var d = u.DeviceOf(id);
            (d.Subscription.EndOnDate, d.Subscription.CanUndoCancellation) = (UserStore.ParseDate(d.Subscription.CycleEndDate), !r.ShouldRemove);
            if (r.ShouldRemove)
            {
                u.Devices.Remove(d);
                u.Modems.Add(new Modem(d.SerialNumber, d.MEID, d.ModemType, d.ModemTypeAllowedPlans));
            }
            return new CancelResponse { Success = true, PopUp = new CancelPopUp { AlertTitle = r.ShouldRemove ? "Plan canceled and device removed" : "Plan canceled",
                AlertBody = $"{d.DeviceName}: the plan ends on {d.Subscription.CycleEndDate[..10]}." } };
        });
        app.MapApi("subscription/RemoveCancelledModem", (u, a) =>
            new OperationResponse { Success = u.Devices.RemoveAll(d => d.ModemId == a.Get<int>("modemId") && d.Status == DeviceStatusType.Canceled) > 0 });
        app.MapApi("subscription/AdditionalPurchase", (u, a) =>
        {
            var r = a.Get<AdditionalPurchaseRequest>("request")!;
            var s = u.DeviceOf(r.SubscriptionId).Subscription;
            if (Plans.Find(r.PlanId) is not { IsActive: true } bundle || Plans.TypeOf[bundle.Id] is not ("B" or "V")) return new OperationResponse { Message = "No such bundle." };
            if (u.Charge(bundle.Price * (1 + Plans.TaxRate)) is { } refused) return new OperationResponse { Message = refused };
            s.TotalImagesAvailable += bundle.ImageCount;
            s.TotalVideosAvailable += bundle.VideoCount;
            return new OperationResponse { Success = true, Message = $"{bundle.DisplayName} added." };
        });
        app.MapApi("core/GetUsersActiveCameras", (u, a) => new GetUsersActiveCamerasResponse { ActiveCameras = u.Devices
            .Where(d => d is CameraDevice && d.Subscription != null && d.Status == DeviceStatusType.Active)
            .Select(d => new ActiveCamera { SubscriptionId = d.Subscription.SubscriptionId, CameraName = d.DeviceName, MEID = d.MEID, TotalImagesAvailable = d.Subscription.TotalImagesAvailable }).ToList() });
        app.MapApi("subscription/GetOrderHistory", (u, a) => new OrderHistoryResponse { Success = true, OrderHistoryItems = u.Orders.OrderByDescending(o => o.CreatedOn).ToList() });
        app.MapApi("subscription/GetOrderHistoryPDF", (u, a) =>
        {
            var o = u.Orders.FirstOrDefault(o => o.CcProcessorInvoiceId == a.Get<string>("invoiceId")) ?? throw new ApiError(404, "No such invoice.");
            return Results.File(Pdf($"Invoice {o.CcProcessorInvoiceId}", $"Customer {a.Get<string>("customerId")}", $"Date {o.CreatedOn:yyyy-MM-dd}", $"Total {o.Total:N2}"), "application/pdf", $"{o.CcProcessorInvoiceId}.pdf");
        });
    }

    /// <summary>The subscription, its plan, the new plan and what moving now costs (0 or less: a move at the cycle's end).</summary>
    static (DeviceSubscription, DevicePlan, DevicePlan, double) Change(UserStore u, long id, int newPlanId)
    {
        var s = u.DeviceOf(id).Subscription;
        var from = Plans.Find(u.SubscriptionPlans[id])!;
        var to = Plans.Find(newPlanId) is { IsActive: true } p && Plans.TypeOf[p.Id] == Plans.TypeOf[from.Id] && p.Id != from.Id ? p : throw new ApiError(400, "This plan cannot be chosen.");
        var (start, end) = (UserStore.ParseDate(s.CycleStartDate), UserStore.ParseDate(s.CycleEndDate));
        var left = (end - DateTime.UtcNow.Date).TotalDays / (end - start).TotalDays;
        double Monthly(DevicePlan p) => p.IsAnnual ? p.Price / 12 : p.Price;
        var now = to.IsAnnual == from.IsAnnual ? (to.Price - from.Price) * left : to.Price - from.Price * left;
        return (s, from, to, Monthly(to) > Monthly(from) ? Math.Max(0, Math.Round(now * (1 + Plans.TaxRate), 2)) : 0);
    }

    static CancellationFlow Flow(Device d) => new()
    {
        Id = $"cancel-{d.ModemId}",
        Initial = new() { DisplayName = "Cancel plan", Title = $"Before you cancel {d.DeviceName}", SubTitle = "Our team can often help.", ListTitle = "Why are you canceling?" },
        Sections =
        [
            new() { DisplayName = "Temporary", IconSource = "pause.svg", Title = "Taking a break", SubTitle = "Off season", ListTitle = "", Questions = [] },
            new() { DisplayName = "Price", IconSource = "price.svg", Title = "Price", SubTitle = "It costs too much", ListTitle = "Tell us more", Questions =
                [new() { Label = "Too expensive", Order = 1, Type = "Checkbox" }, new() { Label = "Found a cheaper plan", Order = 2, Type = "Checkbox" }, new() { Label = "Other", Order = 3, Type = "Text" }] },
            new() { DisplayName = "Performance", IconSource = "signal.svg", Title = "Performance", SubTitle = "The device did not work well", ListTitle = "Tell us more", Questions =
                [new() { Label = "Poor signal", Order = 1, Type = "Checkbox" }, new() { Label = "Battery life", Order = 2, Type = "Checkbox" }, new() { Label = "Other", Order = 3, Type = "Text" }] },
        ],
    };

    /// <summary>A one-page PDF with the lines as text.</summary>
    static byte[] Pdf(params string[] lines)
    {
        var text = string.Join(" ", lines.Select((l, i) => $"BT /F1 12 Tf 72 {720 - i * 20} Td ({l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")}) Tj ET"));
        string[] objects =
        [
            "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
            $"<< /Length {text.Length} >>\nstream\n{text}\nendstream", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
        ];
        var pdf = new System.Text.StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Length; i++) { offsets.Add(pdf.Length); pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n"); }
        var xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        foreach (var o in offsets) pdf.Append($"{o:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return System.Text.Encoding.ASCII.GetBytes(pdf.ToString());
    }
}

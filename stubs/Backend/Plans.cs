// Stands for the subscription API's plan catalogue ("L" camera, "F" feeder, "B" image and "V" video bundles; each
// monthly plan points at its annual twin) and its price preview: proration, coupon and tax, without charging.
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public static class Plans
{
    public const double TaxRate = 0.06;
    public static readonly Dictionary<string, double> Coupons = new(StringComparer.OrdinalIgnoreCase) { ["WELCOME10"] = 10, ["HUNT25"] = 25 };

    /// <summary>Plan types by id: the catalogue's plans.</summary>
    public static readonly Dictionary<int, string> TypeOf = new();

    public static readonly List<DevicePlan> All =
    [
        .. Pair("L", 101, "Standard", 7.99, 79.99, 1000, 0, order: 1),
        .. Pair("L", 102, "Unlimited", 14.99, 149.99, -1, 20, order: 2, unlimited: true, accent: "Most popular"),
        .. Pair("L", 103, "Pro", 24.99, 249.99, -1, 60, order: 3, unlimited: true, tiered: true),
        .. Pair("F", 301, "Feeder", 4.99, 49.99, 0, 0, order: 1),
        Plan("B", 401, "500 Images", 4.99, 500, 0), Plan("B", 402, "1,500 Images", 9.99, 1500, 0),
        Plan("B", 409, "250 Images", 2.99, 250, 0, active: false),
        Plan("V", 501, "10 Videos", 2.99, 0, 10), Plan("V", 502, "30 Videos", 6.99, 0, 30),
    ];

    static DevicePlan Plan(string type, int id, string name, double price, int images, int videos, bool active = true)
    {
        TypeOf[id] = type;
        return new() { Id = id, Name = name, DisplayName = name, DisplayDescription = name, Price = price, ImageCount = images, VideoCount = videos, IsActive = active, Order = id };
    }

    /// <summary>A monthly plan (id) and its annual twin (id + 10).</summary>
    static DevicePlan[] Pair(string type, int id, string name, double monthly, double annual, int images, int videos, int order,
        bool unlimited = false, bool tiered = false, string? accent = null)
    {
        DevicePlan Make(bool isAnnual) => new()
        {
            Id = isAnnual ? id + 10 : id, Name = $"{name} {(isAnnual ? "Annual" : "Monthly")}", DisplayName = isAnnual ? $"{name} - Annual" : name,
            DisplayDescription = $"{name} plan", DisplayAccentText = isAnnual ? null : accent, Price = isAnnual ? annual : monthly,
            AnnualPrice = annual, AnnualMonthlyPrice = Math.Round(annual / 12, 2), IsAnnual = isAnnual, AnnualPlanId = isAnnual ? null : id + 10,
            ImageCount = images, VideoCount = videos, IsUnlimited = unlimited, IsTieredPlan = tiered, IsActive = true, Order = order,
        };
        TypeOf[id] = TypeOf[id + 10] = type;
        return [Make(false), Make(true)];
    }

    public static DevicePlan? Find(int id) => All.FirstOrDefault(p => p.Id == id);

    static IEnumerable<DevicePlan> OfTypes(string? types) =>
        All.Where(p => (types ?? "").Split(',', StringSplitOptions.TrimEntries).Contains(TypeOf[p.Id]));

    /// <summary>The first charge for a plan started today: a monthly plan is prorated to the month's end, an annual one
    /// or a bundle is charged whole; a known coupon takes its percentage off; tax on what is left.</summary>
    public static PreviewActivationResponse Preview(DevicePlan plan, string? coupon, DateTime today)
    {
        var days = DateTime.DaysInMonth(today.Year, today.Month);
        var charge = plan.IsAnnual || TypeOf[plan.Id] is "B" or "V" ? plan.Price : Math.Round(plan.Price * (days - today.Day + 1) / days, 2);
        double? percent = Coupons.TryGetValue(coupon?.Trim() ?? "", out var p) ? p : null;
        double? off = percent is { } pc ? Math.Round(charge * pc / 100, 2) : null;
        var subTotal = charge + plan.ActivationPrice - (off ?? 0);
        var tax = Math.Round(subTotal * TaxRate, 2);
        return new()
        {
            PlanName = plan.Name, DisplayPlanName = plan.DisplayName, IsAnnual = plan.IsAnnual,
            MonthlyPrice = (float)(plan.IsAnnual ? plan.AnnualMonthlyPrice : plan.Price), AnnualPrice = (float)plan.AnnualPrice,
            ProratedPrice = (float)subTotal, SubTotal = (float)subTotal, Tax = (float)tax, Total = (float)(subTotal + tax),
            PercentOff = percent, AmountOff = off, Code = percent is null ? null : coupon!.Trim().ToUpperInvariant(),
            MonthlyImages = plan.ImageCount.ToString(), DisplayMonthlyImages = plan.ImageCount < 0 ? "Unlimited" : $"{plan.ImageCount:N0}",
        };
    }

    public static void Map(WebApplication app)
    {
        app.MapApi("subscription/GetAllDevicePlans", (u, a) =>
            new GetAllDevicePlansResponse { Success = true, DataPlans = OfTypes(a.Get<string>("planType")).ToList() });
        app.MapApi("subscription/GetActiveDevicePlans", (u, a) =>
            new GetActiveDevicePlansResponse { Success = true, DataPlans = OfTypes(a.Get<string>("planType")).Where(p => p.IsActive).ToList() });
        app.MapApi("subscription/Preview", (u, a) =>
        {
            var r = a.Get<PreviewActivationRequest>("request")!;
            return Find(r.PlanId) is { } plan ? Preview(plan, r.CouponCode, DateTime.UtcNow.Date) : new PreviewActivationResponse();
        });
    }
}

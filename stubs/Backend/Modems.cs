// Stands for the consumer API's modem registry for activation: which serial numbers and modem ids (MEID) belong
// together, their modem types, and whether a modem may be added to the signed-in user's account.
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public sealed record Modem(string Serial, string Meid, string Model, string PlanTypes, string? Owner = null);

public sealed partial class UserStore
{
    /// <summary>Modems made and not yet on this account; one is already on another account.</summary>
    public List<Modem> Modems => field ??=
    [
        new("E3000B111111111", "990002000000001", "EDGE_2_PRO", "L"),
        new("X7000C222222222", "990002000000002", "X_7000i", "L"),
        new("F1000D333333333", "990002000000003", "FEED_HUB", "F"),
        new("E3000E444444444", "990002000000004", "EDGE_2", "L", "another.hunter@example.com"),
    ];

    /// <summary>The registry's modem or this account's device with that serial (a device as a modem of its own).</summary>
    public Modem? FindModem(string? serial) =>
        Modems.FirstOrDefault(m => Same(m.Serial, serial))
        ?? Devices.Where(d => Same(d.SerialNumber, serial)).Select(d => new Modem(d.SerialNumber, d.MEID, d.ModemType, d.ModemTypeAllowedPlans, Email)).FirstOrDefault();

    /// <summary>Why this account may not add the modem, or null when it may (a canceled device may come back).</summary>
    public string? CannotAdd(string? serial) => FindModem(serial) switch
    {
        null => "This serial number is not known.",
        { Owner: { } o } when o != Email => "This device is registered to another account.",
        _ when Devices.Any(d => Same(d.SerialNumber, serial) && d.Status != DeviceStatusType.Canceled) => "This device is already on your account.",
        _ => null,
    };

    static bool Same(string? a, string? b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

    public bool IsPair(string? serial, string? meid) => FindModem(serial) is { } m && Same(m.Meid, meid);
}

public static class Modems
{
    public static void Map(WebApplication app)
    {
        app.MapApi("core/ValidateSerial", (u, a) => new ValidateSerialResponse { IsValidSerial = u.IsPair(a.Get<string>("serialNumber"), a.Get<string>("meid")) });
        app.MapApi("core/CanUserAddModem", (u, a) => u.CannotAdd(a.Get<string>("serialNumber")) is { } why
            ? new ResultResponse { Result = false, Message = why }
            : new ResultResponse { Result = true });
        app.MapApi("core/GetModemType", (u, a) => u.FindModem(a.Get<string>("serialNumber")) is { } m
            ? new GetModemTypeResponse { ModemType = new ModemTypeInfo { Model = m.Model, AllowedPlanTypes = m.PlanTypes } }
            : throw new ApiError(404, "This serial number is not known."));
    }
}

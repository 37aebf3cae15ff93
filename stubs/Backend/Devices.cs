// Stands for the consumer API's device records: the signed-in user's cameras and feeders with their telemetry,
// grouped settings, firmware updates, notification opt-ins and message-center messages.
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public sealed partial class UserStore
{
    public List<Device> Devices => field ??= SeedDevices();

    /// <summary>Each device's settings by DeviceId, made from its kind's defaults on first use.</summary>
    public Dictionary<int, List<GroupedSettings>> DeviceSettings => field ??= new();

    /// <summary>Opt-ins by (type, modem; null = every device): Push, Email, SMS. Absent: the type's default.</summary>
    public Dictionary<(int Type, int? Modem), bool[]> NotificationOptIns => field ??= new();
    public Dictionary<(int Type, int? Modem), bool[]> OdOptIns => field ??= new();
    public string PerDeviceNotificationPreference { get; set; } = "False";

    public List<NotificationCenterMessage> Messages => field ??= SeedMessages();

    static List<Device> SeedDevices() =>
    [
        new CameraDevice
        {
            DeviceId = 1001, DeviceName = "North Ridge", MEID = "990001234567891", SerialNumber = "E3000A123456789",
            ModemId = 5001, ModemType = "EDGE_2_PRO", ModemTypeAllowedPlans = "L", SignalStrength = 82,
            DeviceBatteryLevel = 74, ModemBatteryLevel = 74, FreeStorageBytes = 9_000_000_000, TotalStorageBytes = 32_000_000_000,
            SoftwareVersion = "2.4.1", AvailableUpdateVersion = "2.5.0", SettingsFlags = new() { HasSDCard = true },
            CanUploadVideo = true, LatestModemActivity = DateTimeOffset.UtcNow.AddHours(-3),
        },
        new FeederDevice
        {
            DeviceId = 1002, DeviceName = "Creek Feeder", MEID = "990001234567892", SerialNumber = "F1000A123456789",
            ModemId = 5002, ModemType = "FEED_HUB", ModemTypeAllowedPlans = "F", SignalStrength = 40,
            MotorBatteryLevel = 61, ModemBatteryLevel = 22, SoftwareVersion = "1.8.0", AvailableUpdateVersion = "1.9.0",
            LatestModemActivity = DateTimeOffset.UtcNow.AddHours(-1), NextFeedTime = "06:30 AM",
            FeedLevelDetectorBattery = 88, FeedLevel = 45,
        },
    ];

    public Device FindDevice(int deviceId) =>
        Devices.FirstOrDefault(d => d.DeviceId == deviceId) ?? throw new ApiError(404, "No such device.");

    public List<GroupedSettings> SettingsOf(Device d) =>
        DeviceSettings.TryGetValue(d.DeviceId, out var s) ? s : DeviceSettings[d.DeviceId] = d is FeederDevice ? FeederSettings(d) : CameraSettings(d);

    static GroupedSettings Group(int device, int order, string name, string title, params GroupedDeviceSetting[] settings) =>
        new() { Id = new Guid(device, (short)order, 0, new byte[8]), Name = name, Title = title, Order = order, Settings = settings.ToList() };

    static GroupedDeviceSetting Setting(int id, string shortText, string text, string type, string value, int order = 0,
        int? min = null, int? max = null, bool shown = true, params string[] options) => new()
    {
        Id = id, SettingShortText = shortText, SettingText = text, DisplaySettingText = text, SettingType = type, Value = value,
        Order = order, MinLimit = min, MaxLimit = max, Displayable = shown, DisplayOnSite = shown, ToolTip = text,
        Options = options.Select(o => o.Split('=')).Select(o => new GroupedDeviceSettingOption { Value = o[0], DisplayText = o[1] }).ToList(),
    };

    static List<GroupedSettings> CameraSettings(Device d) =>
    [
        Group(d.DeviceId, 1, "general", "General",
            Setting(1, "CNM", "Camera name", "2", d.DeviceName, 1, 1, 20),
            Setting(2, "CCM", "Capture mode", "0", "S", 2, options: ["S=Photo", "V=Video", "B=Photo and video"]),
            Setting(3, "CTD", "Trigger", "0", "M", 3, options: ["M=Motion", "T=Time lapse", "H=Motion and time lapse"]),
            Setting(4, "IRF", "Infrared flash", "1", "1", 4),
            Setting(5, "FWV", "Firmware channel", "2", "stable", 5, shown: false)),
        Group(d.DeviceId, 2, "photo", "Photo",
            Setting(6, "BST", "Burst count", "3", "3", 1, 1, 5),
            Setting(7, "RES", "Resolution", "0", "H", 2, options: ["L=Low", "H=High"])),
        Group(d.DeviceId, 3, "video", "Video", Setting(8, "VLN", "Video length (s)", "3", "10", 1, 5, 30)),
        Group(d.DeviceId, 4, "timelapse", "Time lapse", Setting(9, "TLI", "Interval (min)", "3", "15", 1, 1, 60)),
        Group(d.DeviceId, 5, "scheduler", "Motion schedule",
            Setting(10, "SCH", "Schedules", "4", """{"Schedules":[{"Name":"Mornings","Sunday":true,"Monday":true,"Tuesday":false,"Wednesday":false,"Thursday":false,"Friday":false,"Saturday":true,"Start":"05:00","End":"09:00","Enabled":true,"Order":1}]}""", 1)),
        Group(d.DeviceId, 6, "smartCapture", "Smart capture", Setting(11, "SMC", "Smart capture", "1", "0", 1)),
    ];

    static List<GroupedSettings> FeederSettings(Device d) =>
    [
        Group(d.DeviceId, 1, "general", "General",
            Setting(21, "DNM", "Feeder name", "2", d.DeviceName, 1, 1, 20),
            Setting(22, "FDS", "Feed seconds", "3", "5", 2, 1, 20)),
        Group(d.DeviceId, 2, "feedOnDemand", "Feed on demand", Setting(23, "FOD", "Feed now", "1", "0", 1)),
        Group(d.DeviceId, 3, "scheduler", "Feeding schedule", Setting(24, "SCH", "Schedules", "4", "", 1)),
    ];

    static List<NotificationCenterMessage> SeedMessages() =>
    [
        new() { Id = 3, Subject = "Firmware 2.5.0 is available", Body = "<p>Your camera <b>North Ridge</b> can be updated.</p>", CreatedOn = DateTimeOffset.UtcNow.AddDays(-1) },
        new() { Id = 2, Subject = "Low feed level", Body = "<p><b>Creek Feeder</b> is below 50%.</p>", CreatedOn = DateTimeOffset.UtcNow.AddDays(-3) },
        new() { Id = 1, Subject = "Welcome", Body = "<p>Thanks for joining.</p>", CreatedOn = DateTimeOffset.UtcNow.AddDays(-10), ReadOn = DateTimeOffset.UtcNow.AddDays(-9) },
    ];
}

public static class Devices
{
    /// <summary>Notification types: (id, category id, category, name, per device, SMS allowed).</summary>
    static readonly (int Id, int Category, string CategoryName, string Name, bool PerDevice, bool Sms)[] NotificationTypes =
    [
        (1, 1, "Account", "Billing reminders", false, true), (2, 1, "Account", "News and offers", false, false),
        (10, 2, "Device alerts", "Low battery", true, true), (11, 2, "Device alerts", "SD card full", true, true),
        (12, 2, "Device alerts", "Device offline", true, false),
    ];

    static readonly (int Id, string Name)[] OdNotificationTypes = [(1, "Buck"), (2, "Bear")];

    /// <summary>A stored opt-in, else the all-devices one, else on for Push and Email.</summary>
    static bool[] OptIn(Dictionary<(int, int?), bool[]> store, int type, int? modem) =>
        store.GetValueOrDefault((type, modem)) ?? store.GetValueOrDefault((type, null)) ?? [true, true, false];

    public static void Map(WebApplication app)
    {
        app.MapApi("core/DevicesWithAppTime", (u, a) => new GetDevicesResponse { Devices = u.Devices });
        app.MapApi("core/Devices", (u, a) => new GetDevicesResponse { Devices = u.Devices });
        app.MapApi("core/GetSingleDevice", (u, a) => new GetSingleDeviceResponse { Device = u.Devices.FirstOrDefault(d => d.DeviceId == a.Get<int>("deviceId")) });
        app.MapApi("core/AcceptSoftwareUpdate", (u, a) =>
        {
            // The stand-in's modem installs the offered firmware at once.
            var id = a.Get<AcceptSoftwareUpdateRequest>("request")!.Id;
            var d = u.Devices.FirstOrDefault(d => d.ModemId == id && d.AvailableUpdateVersion != null) ?? throw new ApiError(404, "No update offered.");
            (d.SoftwareVersion, d.AvailableUpdateVersion) = (d.AvailableUpdateVersion, null);
        });
        app.MapApi("core/GetGroupedSettings", (u, a) => new GetGroupedSettingsResponse { GroupedSettings = u.SettingsOf(u.FindDevice(a.Get<int>("deviceId"))) });
        app.MapApi("core/SaveDeviceSettings", (u, a) =>
        {
            var r = a.Get<SaveDeviceSettingsRequest>("request")!;
            var stored = u.SettingsOf(u.FindDevice(r.CameraId)).SelectMany(g => g.Settings).ToDictionary(s => s.Id);
            foreach (var s in (r.Settings ?? []).SelectMany(g => g.Settings ?? []))
                if (stored.TryGetValue(s.Id, out var to)) to.Value = s.Value;
            return new SaveDeviceSettingsResponse { SettingsSaved = true };
        });

        app.MapApi("core/GetAllNotificationTypes", (u, a) => new AllUserNotificationTypesResponse
        {
            HasPerDeviceNotificationPreference = u.PerDeviceNotificationPreference,
            UserModemInfo = u.Devices.Select(d => new BasicModemInfo
            {
                CameraId = d.DeviceId, CameraName = d.DeviceName, ModemType = d.DeviceType, Meid = d.MEID, ModemId = d.ModemId, SN = d.SerialNumber,
            }).ToList(),
            AllUserNotificationOptins = NotificationRows(u).ToList(),
        });
        app.MapApi("core/RetrieveAllODNotificationTypes", (u, a) => new ODNotificationTypesResponse
        {
            OdNotificationOptIns = ((int?[])[null, .. u.Devices.Select(d => (int?)d.ModemId)]).SelectMany(m => OdNotificationTypes.Select(t =>
            {
                var x = OptIn(u.OdOptIns, t.Id, m);
                return new ODNotificationOptIn
                {
                    ModemId = m, ODNotificationTypeId = t.Id, Name = t.Name, DisplayName = t.Name,
                    PushEnabled = x[0], PushAllowed = true, EmailEnabled = x[1], EmailAllowed = true,
                };
            })).ToList(),
        });
        app.MapApi("core/UpdateUserNotificationTypeOptIns", (u, a) =>
        {
            var r = a.Get<UserNotificationTypeOptInRequest>("request")!;
            u.PerDeviceNotificationPreference = r.HasPerDeviceNotificationPreference;
            foreach (var p in r.UserNotificationOptIns ?? [])
                u.NotificationOptIns[(p.NotificationTypeId, p.ModemId)] = [p.PushEnabled, p.EmailEnabled, p.SMSEnabled];
        });
        app.MapApi("core/UpdateAllODNotificationTypeOptIns", (u, a) =>
        {
            foreach (var p in a.Get<ODNotificationTypeOptinRequest>("request")!.OdNotificationOptIns ?? [])
                u.OdOptIns[(p.ODNotificationTypeId, p.ModemId)] = [p.PushEnabled, p.EmailEnabled, false];
        });

        app.MapApi("core/ListUserNotificationCenterMessages", (u, a) =>
            new ListUserNotificationCenterMessagesResponse { Result = u.Messages.OrderByDescending(m => m.CreatedOn).ToList() });
        app.MapApi("core/MarkNotificationCenterMessageAsRead", (u, a) =>
        {
            var m = u.Messages.FirstOrDefault(m => m.Id == a.Get<MarkNotificationCenterMessageAsReadParameters>("request")!.NotificationId);
            if (m != null) m.ReadOn ??= DateTimeOffset.UtcNow;
            return new SuccessResponse { Success = m != null };
        });
        app.MapApi("core/DeleteNotificationCenterMessage", (u, a) =>
            new ResultResponse { Result = u.Messages.RemoveAll(m => m.Id == a.Get<DeleteMessageParametersRequest>("request")!.NotificationId) > 0 });
    }

    /// <summary>Every type for all devices, and each per-device type once more for every device.</summary>
    static IEnumerable<AllUserNotificationOptin> NotificationRows(UserStore u) =>
        from t in NotificationTypes
        from m in t.PerDevice ? [null, .. u.Devices.Select(d => (int?)d.ModemId)] : new int?[] { null }
        let x = OptIn(u.NotificationOptIns, t.Id, m)
        select new AllUserNotificationOptin
        {
            ModemId = m, CategoryId = t.Category, CategoryDisplayName = t.CategoryName, NotificationTypeId = t.Id, Name = t.Name,
            DisplayName = t.Name, DeviceNotificationSupported = t.PerDevice, PushEnabled = x[0], PushAllowed = true,
            EmailEnabled = x[1], EmailAllowed = true, SMSEnabled = x[2] && t.Sms, SMSAllowed = t.Sms,
        };

}

/*
 * Holds the data behind device and plan views. DeviceModel gathers identity, signal, battery,
 * storage, software and feed readings, with optional settings flags and subscription.
 * DevicePlanModel carries one plan's monthly and annual prices, display texts and media counts,
 * and implements IDevicePlan and IIdentifiable. DeviceSettingsFlags holds hardware capability
 * flags.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

/// <summary>
/// Contains information to create a Device view.
/// </summary>
public class DeviceModel
{
	public int DeviceId { get; set; }
	public string DeviceType { get; set; } = string.Empty;
	public string DeviceName { get; set; } = string.Empty;
	public string MEID { get; set; } = string.Empty;
	public string SerialNumber { get; set; } = string.Empty;
	public int ModemId { get; set; }
	public int SignalStrength { get; set; }
	public int DeviceBatteryLevel { get; set; }
	public int MotorBatteryLevel { get; set; }
	public int ModemBatteryLevel { get; set; }
	/// <summary>
	/// Both storage values are 64-bit byte counts that default to zero, so a free-space percentage
	/// must guard against a zero total.
	/// </summary>
	public long FreeStorageBytes { get; set; }
	public long TotalStorageBytes { get; set; }
	public string ModemTypeAllowedPlans { get; set; } = string.Empty;
	public string SoftwareVersion { get; set; } = string.Empty;
	/// <summary>
	/// Null by default, so HasSDCard has to be read behind a null check.
	/// </summary>
	public DeviceSettingsFlags? SettingsFlags { get; set; }
    public bool CanUploadVideo { get; set; } = false;
    public string AvailableUpdateVersion { get; set; } = string.Empty;
	public DeviceSubscriptionModel? Subscription { get; set; }
    public DateTimeOffset? LatestModemActivity { get; set; }
    public string ModemType { get; set; } = string.Empty;
    public string NextFeedTime { get; set; } = string.Empty;
    /// <summary>
    /// Feed readings are nullable, which keeps a missing reading distinct from zero.
    /// </summary>
    public int? FeedLevelDetectorBattery { get; set; }
	public int? FeedLevel { get; set; }
}

public class DevicePlanModel : IDevicePlan, IIdentifiable
{
	public int Id { get; set; }
	public bool IsAnnual { get; set; }
	public double AnnualPrice { get; set; }
	public double Price { get; set; }
	/// <summary>
	/// PriceText is the only required member, so every object initializer must set it.
	/// </summary>
	public required string PriceText { get; set; }
	public string PriceTextAnnually { get; set; } = string.Empty;
	/// <summary>
	/// Null by default; nothing here derives it from Price and AnnualPrice.
	/// </summary>
	public double? SavedPercentage { get; set; }
	public string Description { get; set; } = string.Empty;
	public string DisplayDescription { get; set; } = string.Empty;
	public string DisplayAccentText { get; set; } = string.Empty;
	public string PeriodTypeText { get; set; } = string.Empty;
	public string AdditionalDescription { get; set; } = string.Empty;
	public string Name { get; set; } = string.Empty;
	public string DisplayName { get; set; } = string.Empty;
	public bool IsTieredPlan { get; set; }
	public bool IsUnlimited { get; set; }
	public int Order { get; set; }

	public int VideoCount { get; set; }
	public int ImageCount { get; set; }

	public DeviceSubscriptionModel? Subscription { get; set; }
}

public class DeviceSettingsFlags
{
	public bool HasSDCard { get; set; }
}

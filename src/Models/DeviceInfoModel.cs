/*
 * Summarizes one device with identifiers, modem type, feeder and camera flags, an API-defined
 * status and an optional subscription. It repeats several DeviceModel properties without
 * inheriting from it, so a change to a shared property must be made in both types.
 */
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

public class DeviceInfoModel
{
	public int DeviceId { get; set; }
	public string DeviceType { get; set; } = string.Empty;
	public string DeviceName { get; set; } = string.Empty;
	public string MEID { get; set; } = string.Empty;
	public string SerialNumber { get; set; } = string.Empty;
    public int ModemId { get; set; }
    public string ModemType { get; set; } = string.Empty;

	public bool IsFeeder { get; set; }
	public bool IsCamera { get; set; }
    public DeviceStatusType Status { get; set; }

    public DeviceSubscriptionModel? Subscription { get; set; }
}

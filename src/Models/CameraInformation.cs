/*
 * Camera device and plan models built on DeviceModel and DevicePlanModel; the plan type adds no
 * members.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

public class CameraDeviceModel : DeviceModel
{
	public int Id { get; set; }
	public string Model { get; set; } = string.Empty;
	public string CameraName { get; set; } = string.Empty;
	public long SubscriptionId { get; set; }
}

public class CameraDevicePlanModel : DevicePlanModel
{
}

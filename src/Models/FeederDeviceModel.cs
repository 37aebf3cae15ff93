/*
 * Extends DeviceModel with feeder type, feeder model, device model text, setup completion and a
 * status. The strings default to empty.
 */
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class FeederDeviceModel : DeviceModel
    {
        public string FeederType { get; set; } = string.Empty;

        public string FeederModel { get; set; } = string.Empty;

        public string DeviceModel { get; set; } = string.Empty;

        public bool SetupComplete { get; set; }

        public DeviceStatusType Status { get; set; }
    }
}

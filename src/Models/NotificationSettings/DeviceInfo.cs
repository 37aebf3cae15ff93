/*
 * Identifies a device for notification settings by type, name, MEID, serial number and modem id.
 */
using System.Text.Json.Serialization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings
{
    public class DeviceInfo
    {
        public int Id { get; set; }
        public string DeviceType { get; set; } = string.Empty;
        public string DeviceName { get; set; } = string.Empty;
        public string MEID { get; set; } = string.Empty;
        public string SerialNumber{ get; set; } = string.Empty;
        public int ModemId { get; set; }

        /// <summary>
        /// JsonIgnore keeps both notification flags out of System.Text.Json reading and writing, so
        /// they are set on the client only.
        /// </summary>
        [JsonIgnore]
        public bool HasDeviceNotifications { get; set; }

        [JsonIgnore]
        public bool HasSmartTagNotifications { get; set; }
    }
}

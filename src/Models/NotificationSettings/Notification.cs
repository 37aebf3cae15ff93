/*
 * A notification within a category, whose per-type settings sit in a dictionary that is null until
 * assigned.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings
{
    public class Notification
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public string Name { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public bool DeviceNotificationSupported { get; set; }
        public Dictionary<NotificationType, NotificationConfiguration> Configuration { get; set; } = null!;
    }
}

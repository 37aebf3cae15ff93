/*
 * Whether one notification type is allowed and whether it is enabled.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings
{
    public class NotificationConfiguration
    {
        public NotificationType Type { get; set; }
        public bool Allowed { get; set; }
        public bool Enabled { get; set; }
    }
}

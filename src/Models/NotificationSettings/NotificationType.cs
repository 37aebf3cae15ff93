/*
 * Notification channels, explicitly numbered 0 to 3, with Push as 0.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings;

public enum NotificationType
{
    Push = 0,
    Email = 1,
    SMS = 2,
    NC = 3
}

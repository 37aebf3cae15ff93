/*
 * Pairs a category id with its display name.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings
{
    public class NotificationCategory
    {
        public int CategoryId { get; set; }
        public string DisplayName { get; set; } = string.Empty;
    }
}

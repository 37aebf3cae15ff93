/*
 * A message-center entry with subject, body, creation, expiry, read and delete times, and deletion
 * flags.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.MessageCenter
{
    public class CenterMessage
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int NotificationTypeId { get; set; }
        public string? Subject { get; set; }
        public string? Body  { get; set; }
        public bool UserDeletable { get; set; }
        public DateTimeOffset CreatedOn { get; set; }
        public DateTimeOffset ExpiresOn { get; set; }
        public DateTimeOffset? ReadOn { get; set; }
        public DateTimeOffset? DeletedOn { get; set; }
        public bool DeletedBySystem { get; set; }
        /// <summary>
        /// Read state comes only from ReadOn, so any timestamp counts as read and clearing it makes
        /// the message unread.
        /// </summary>
        public bool IsRead => ReadOn != null;
    }
}

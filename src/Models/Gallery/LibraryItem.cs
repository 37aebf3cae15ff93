/*
 * One gallery image or video with its URLs, taken and stored times, size, source flags and camera
 * id.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery
{
    public class LibraryItem
    {
        public string? Id { get; set; }
        public string ImageUrl { get; set; } = string.Empty;
        public DateTimeOffset? TakenOn { get; set; }
        public DateTimeOffset? StoredOn { get; set; }
        /// <summary>
        /// Day used for grouping: the clock date of TakenOn in its own offset with the time
        /// dropped, or DateOnly.MinValue when TakenOn is null, since the lifted TakenOn?.Date.Date
        /// is null exactly then.
        /// </summary>
        public DateOnly GroupDate { get { return TakenOn?.Date.Date == null ? DateOnly.MinValue : DateOnly.FromDateTime(TakenOn.Value.Date); } }
        public long? ImageSize { get; set; }
        public bool IsVideo { get; set; }
        public string? VideoUrl { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsManual { get; set; }
        public int? CameraId { get; set; }
        public bool? IsTestImage { get; set; }
        public bool IsTamper { get; set; }
        public bool IsOnDemand { get; set; }
        public string? Type { get; set; }
    }
}

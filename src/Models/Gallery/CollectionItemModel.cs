/*
 * One gallery collection tile. It holds ids, two thumbnail URLs, a required title and a
 * description as key-value pairs or plain text. It also has UI flags for options and adding,
 * optional search parameters, a modified time and favorite state. Subclasses add devices or a
 * survey id.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery
{
    public class CollectionItemModel
    {
        public int Id { get; set; }
        public string? Identifier { get; set; }
        public string? ThumbnailUrl { get; set; }// Thumbnail
        public string? DetailsThumbnailUrl { get; set; } // For larger preview in details modal
        public required string Title { get; set; }
        public Dictionary<string, string>? Description { get; set; }
        public string? DescriptionString { get; set; }
        public bool IsOptionButtonVisible { get; set; }
        public bool IsAdding { get; set; }
        public string? DetailsTitle { get; set; }
        public ImageSearchParametersModel? SearchParameters { get; set; }
        public DateTimeOffset? ModifiedOn { get; set; }
        public bool IsFavorite { get; set; }
    }
}

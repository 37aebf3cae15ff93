/*
 * One page of image search results. It holds a flat image list, images grouped by day, and page
 * indexes, page size and totals.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery
{
    public class SearchResult
    {
        public int TotalAvailableCount { get; set; }
        public List<LibraryItem> Images { get; set; } = new List<LibraryItem>();
        /// <summary>
        /// Keyed by day, and each GroupedImages also repeats that day in Date, so key and Date must
        /// agree when the dictionary is filled.
        /// </summary>
        public IDictionary<DateOnly, GroupedImages> GroupedImages { get; set; } = new Dictionary<DateOnly, GroupedImages>();
        public int CurrentPageIndex { get; set; }
        public int CurrentPageSize { get; set; }
        public int FirstPageIndex { get; set; }
        public int LastPageIndex { get; set; }
        public int TotalPages { get; set; }
    }

    public class GroupedImages
    {
        public DateOnly Date { get; set; }
        public List<LibraryItem> Images { get; set; } = new List<LibraryItem>();
    }
}

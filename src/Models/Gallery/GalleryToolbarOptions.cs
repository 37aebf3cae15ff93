/*
 * Flags that choose which gallery toolbar controls appear. All default to false, so each control
 * must be turned on explicitly.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery
{
    public class GalleryToolbarOptions
    {
        public bool ShowSearchBox { get; set; }
        public bool ShowAddButton { get; set; }
        public bool ShowFilterButton { get; set; }
        public bool ShowGridViewButton { get; set; }
        public bool ShowSortButton { get; set; }
        public bool ShowSelectAllButton { get; set; }
    }
}

/*
 * Holds a gallery chip's title, view mode and details flag.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;

public class ChipModel
{
    public string Title { get; set; } = string.Empty;
    public GalleryViewMode ViewMode { get; set; }
    public bool IsDetails { get; set; }
}

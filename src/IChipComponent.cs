/*
 * A chip exposes a title and a gallery view mode, and only its details flag is settable.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;

public interface IChipComponent
{
    bool IsDetails { get; set; }

    string Title { get; }

    GalleryViewMode ViewMode { get; }
}

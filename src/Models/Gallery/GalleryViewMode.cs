/*
 * Gallery sections, explicitly numbered 0 to 5, with Library as 0.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;

public enum GalleryViewMode
{
    Library = 0,
    Album = 1,
    SavedFilters = 2,
    SmartTags = 3,
    SharedGalleries = 4,
    DeerCensus = 5
}

/*
 * Holds a single shared string constant for the cover photo.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery
{
    public class GalleryState
    {
        public const string COVER_PHOTO = "CoverPhoto";
    }
}

/*
 * Pairs a collection with the library item used as its cover. Both are set in the constructor and
 * cannot be reassigned outside the class.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery
{
    public class CoverPhotoInfo
    {
        public CoverPhotoInfo(CollectionItemModel collectionItem, LibraryItem libraryItem)
        {
            CollectionItem = collectionItem;
            LibraryItem = libraryItem;
        }
        public CollectionItemModel CollectionItem { get; private set; }
        public LibraryItem LibraryItem { get; private set; }
    }
}

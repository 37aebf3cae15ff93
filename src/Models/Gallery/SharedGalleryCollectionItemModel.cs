/*
 * A collection item for a shared gallery that also lists Devices from the API client.
 */
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery
{
    public class SharedGalleryCollectionItemModel : CollectionItemModel
    {
        public ICollection<Devices>? Devices { get; set; }
    }
}

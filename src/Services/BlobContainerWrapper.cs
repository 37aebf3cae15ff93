/*
 * Builds a blob container client from a container URI string, behind an interface callers can
 * substitute.
 */
using Azure.Storage.Blobs;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services
{
    public class BlobContainerWrapper : IBlobContainerWrapper
    {
        public BlobContainerClient ResolevBlobContainerClient(string uri)
        {
            return new BlobContainerClient(new Uri(uri));
        }
    }
}

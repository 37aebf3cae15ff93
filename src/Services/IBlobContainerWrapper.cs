/*
 * Resolves a container URI string into an Azure BlobContainerClient.
 */
using Azure.Storage.Blobs;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public interface IBlobContainerWrapper
{
    BlobContainerClient ResolevBlobContainerClient(string uri);
}

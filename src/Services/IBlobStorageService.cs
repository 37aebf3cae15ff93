/*
 * Uploads selected images for an image batch response and can be cancelled through the token. It
 * reports progress as a double through ProgressUpdated and reports the end through
 * UploadCompleted. Both list and response are nullable.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;
public interface IBlobStorageService
{
    event EventHandler<double>? ProgressUpdated;
    event EventHandler<UploadCompleteEventArgs>? UploadCompleted;

    Task UploadImages(List<UploadedFile>? selectedImages, CreateImageBatchResponse? imageBatchResponse, CancellationToken cancellationToken);
}

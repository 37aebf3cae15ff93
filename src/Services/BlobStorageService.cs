/*
 * Uploads browser-selected files to the blob container whose URL comes from an image-batch
 * response, and reports progress and a final result through events. UploadImages stores the files
 * and the batch response in fields and resets the URL bag. It then runs the batches one after
 * another, each through a fresh ParallelTaskManager that calls UploadFileAsync for each file. Each
 * finished upload adds its blob URI to the shared bag, and progress is the bag's size over the
 * number of selected files. Because this state lives in instance fields, one instance must not run
 * two UploadImages calls at the same time.
 */
using System.Collections.Concurrent;

using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;

using Microsoft.AspNetCore.Components.Forms;

using ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared.Extensions;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services
{
    public class BlobStorageService : IBlobStorageService
    {
        private readonly IBlobContainerWrapper _blobContainerWrapper;
        private readonly JsConsole _jSconsole;
        private string _containerName;
        private List<UploadedFile> _selectedImages;
        private CreateImageBatchResponse _imageBatchResponse;
        /// <summary>
        /// A concurrent bag because uploads within a batch may finish at the same time; its count
        /// drives both progress and the final result.
        /// </summary>
        private ConcurrentBag<string> fileUrls = new ConcurrentBag<string>();
        /// <summary>
        /// Byte limit passed to OpenReadStream; a larger file makes the read throw instead of
        /// uploading.
        /// </summary>
        private long _maxAllowedSize = 15360000;
        private int _maxDegreeOfParallelism = 4; // Adjust to your needs

        public event EventHandler<double> ProgressUpdated;
        public event EventHandler<UploadCompleteEventArgs> UploadCompleted;

        public BlobStorageService(IBlobContainerWrapper blobContainerWrapper, JsConsole jSconsole)
        {
            _blobContainerWrapper = blobContainerWrapper;
            _jSconsole = jSconsole;
        }

        private async Task UploadFileAsync(UploadedFile uploadFile, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            await _jSconsole.LogAsync("Uploadinf " + uploadFile.Name);
            // The container is resolved from the batch response for every file, so UploadImages
            // must set _imageBatchResponse before any upload runs.
            _containerName = _imageBatchResponse.StorageUrl;
            var containerClient = _blobContainerWrapper.ResolevBlobContainerClient(_containerName);

            // The blob is named after the file, so two selected files with the same name target
            // the same blob.
            BlobClient blobClient = containerClient.GetBlobClient(uploadFile.Name);

            BlobUploadOptions options = new BlobUploadOptions { Metadata = uploadFile.Metadata };

            // The browser stream is disposed as soon as the upload call returns.
            using (var fileStream = uploadFile.BrowserFile.OpenReadStream(_maxAllowedSize))
            {
                var response = await blobClient.UploadAsync(fileStream, options);

                fileUrls.Add(blobClient.Uri.ToString());

                await _jSconsole.LogAsync($"Upload info: {response}");
            }

            // Yields so that other queued work, such as rendering, can run before progress is
            // raised.
            await Task.Yield();

            // A fraction, not a percent: 3 URLs over 12 selected files reports 0.25.
            OnProgressUpdated(((double)fileUrls.Count / _selectedImages.Count));
        }

        public async Task UploadImages(List<UploadedFile>? selectedImages, CreateImageBatchResponse? imageBatchResponse, CancellationToken cancellationToken)
        {
            try
            {
                _selectedImages = selectedImages;
                _imageBatchResponse = imageBatchResponse;
                // A fresh bag for each call, so counts from an earlier run never reach this run's
                // progress or result.
                fileUrls = new ConcurrentBag<string>();

                var options = new ParallelOptions { MaxDegreeOfParallelism = _maxDegreeOfParallelism };
                var filesCount = _imageBatchResponse.BatchImages.Count;

                var batches = _selectedImages.Batch(5);

                foreach (var batch in batches)
                {
                    // Cancellation stops before the next batch and returns without raising
                    // UploadCompleted; UploadFileAsync also skips any file it starts after
                    // cancellation.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    var taskManager = new ParallelTaskManager(_maxDegreeOfParallelism);

                    await Task.Yield();

                    await taskManager.AddTasksToRunAsync(batch, async file => await UploadFileAsync(file, cancellationToken), cancellationToken);
                }


                // Success only when every image in the batch response got a URL: 9 of 10 uploaded
                // reports false with a count of 9.
                OnUploadCompleted((fileUrls.Count == _imageBatchResponse.BatchImages.Count), fileUrls.Count);
            }
            catch
            {
                // Any exception that reaches this point, such as one from a null argument or a
                // failed upload, is reported as failure with the count so far and is not rethrown.
                OnUploadCompleted(false, fileUrls.Count);
            }
        }

        private void OnProgressUpdated(double count)
        {
            if (ProgressUpdated != null)
            {
                ProgressUpdated(this, count);
            }
        }

        private void OnUploadCompleted(bool success, int uploadedFilesCount)
        {
            if (UploadCompleted != null)
            {
                UploadCompleted(this, new UploadCompleteEventArgs(success, uploadedFilesCount));
            }
        }
    }
}

/*
 * Runs the upload step of an image wizard. UploadFiles asks the core consumer API to create an
 * image batch for the chosen file names, writes per-file metadata from the response and folder
 * info, then hands the files and a cancellation token to the blob storage service. Progress and
 * completion arrive through that service's events, subscribed in the constructor and removed in
 * Dispose. Completion advances the wizard. A wizard cancel request cancels the shared token, but
 * only while the wizard is on the UploadProgress step.
 */
using Blazored.LocalStorage;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages.Steps;

public class UploadProgressViewModel : BaseViewModel
{
    #region Fields

    private readonly ICoreConsumerApiClient? _coreConsumerApiClient;
    private readonly IBlobStorageService? _blobStorageService;
    private readonly IWizardService? _wizardService;
    private readonly IUploadImagesService? _uploadImagesService;
    private readonly JsConsole? _jsConsole;
    private readonly INotificationService? _notificationService;
    private readonly IStringLocalizer<App>? _localizer;
    private CreateImageBatchResponse? _response;
    private List<string>? _blobUploadedImagesList = [];
    private double progress;
    /// <summary>
    /// Created once per instance and never replaced, so after a cancel every later upload from this
    /// instance gets an already cancelled token.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource = new CancellationTokenSource();

    #endregion

    public List<string>? BlobUploadedImagesList
    {
        get => _blobUploadedImagesList;
        set
        {
            _blobUploadedImagesList = value;
            OnPropertyChanged();
        }
    }

    public List<UploadedFile>? FilesToUpload { get; set; }

    /// <summary>
    /// Clamped at 100 on set, so 104.5 becomes 100. Negative values are stored as given.
    /// </summary>
    public double Progress
    {
        get { return progress; }
        set
        {
            progress = value;
            if (progress > 100)
            {
                progress = 100;
            }
            OnPropertyChanged();
        }
    }

    public UploadProgressViewModel(ICoreConsumerApiClient coreConsumerApiClient, IBlobStorageService blobStorageService, IWizardService wizardService, IUploadImagesService uploadImagesService, JsConsole jsConsole, IStringLocalizer<App> localizer, INotificationService notificationService, IProgressService progressService, INavigationManager navigationManager, IBrowserHelper browserHelper) :
        base(progressService, navigationManager, browserHelper)
    {
        _coreConsumerApiClient = coreConsumerApiClient;
        _blobStorageService = blobStorageService;
        _wizardService = wizardService;
        _uploadImagesService = uploadImagesService;
        _jsConsole = jsConsole;
        _notificationService = notificationService;
        _localizer = localizer;

        // The services hold references to these handlers. Dispose removes the same three, so a
        // disposed instance is not called back.
        _blobStorageService.ProgressUpdated += _blobStorageService_ProgressUpdated!;
        _blobStorageService.UploadCompleted += _blobStorageService_UploadCompleted!;
        _wizardService.OnCancelRequested += _wizardService_OnCancelRequested;
    }

    public override void Dispose()
    {
        _blobStorageService!.ProgressUpdated -= _blobStorageService_ProgressUpdated!;
        _blobStorageService.UploadCompleted -= _blobStorageService_UploadCompleted!;
        _wizardService!.OnCancelRequested -= _wizardService_OnCancelRequested;
        base.Dispose();
    }

    private async Task _wizardService_OnCancelRequested()
    {
        if (_wizardService!.CurrentStep == UploadImagesStep.UploadProgress)
        {
            await _cancellationTokenSource!.CancelAsync();
            _wizardService!.ToggleContinueState(false);
        }
    }

    /// <summary>
    /// Both outcomes advance the wizard: failure calls NextStep() and success calls NextStep(1).
    /// </summary>
    private async void _blobStorageService_UploadCompleted(object sender, UploadCompleteEventArgs e)
    {
        HideProgressIndicator();
        await _jsConsole!.LogAsync($"Upload Completed: {e.Success}");
        if (!e.Success)
        {
            _wizardService!.NextStep();
        }
        else
        {
            _wizardService!.NextStep(1);
        }
    }

    private async void _blobStorageService_ProgressUpdated(object sender, double e)
    {
        Progress = e;
        await _jsConsole!.LogAsync(Progress.ToString("P"));
    }

    public async Task UploadFiles()
    {
        if (FilesToUpload != null && FilesToUpload.Any())
        {
            // Missing upload info or an empty folder name stops the upload before any API call,
            // with a warning and the Continue state untouched.
            if (string.IsNullOrEmpty(_uploadImagesService!.GetImageUploadInfo()?.FolderName))
            {
                _notificationService!.ShowWarning(_localizer!["FolderNameIsEmpty"]);
                return;
            }
            _wizardService!.ToggleContinueState(false);
            var request = BuildRequest(FilesToUpload.Select(x => x.Name));
            try
            {
                // Error notifications stay off for the whole batch-create, metadata and upload
                // sequence and are restored in finally.
                _notificationService!.DisableErrorNotification();
                _response = await _coreConsumerApiClient!.CreateImageBatchAsync(request);
                await BuildMetadata(_response);
                await _blobStorageService!.UploadImages(FilesToUpload, _response!, _cancellationTokenSource!.Token);
                // Reached only if UploadImages returns without throwing. On an exception Continue
                // stays off, the message is logged and the wizard moves on with NextStep().
                _wizardService!.ToggleContinueState(true);
            }
            catch (Exception ex)
            {
                await _jsConsole!.LogAsync(ex.Message);
                _wizardService!.NextStep();
            }
            finally
            {
                _notificationService!.EnableErrorNotification();
            }
        }
        else
        {
            _notificationService!.ShowWarning(_localizer!["NoFilesFoundTopload"]);
        }
    }

    private async Task BuildMetadata(CreateImageBatchResponse response)
    {
        if (FilesToUpload == null || !FilesToUpload.Any())
        {
            return;
        }
        var uploadInfo = _uploadImagesService!.GetImageUploadInfo();
        foreach (var file in FilesToUpload)
        {
            // Matches the response entry by file name, ignoring case, and takes the first match. A
            // file with no match gets no batchimageId entry but still gets the other keys.
            var uploadedImageSetup = response.BatchImages.FirstOrDefault(i => i.UploadedFilename.Equals(file.Name, StringComparison.InvariantCultureIgnoreCase));
            if (uploadedImageSetup != null)
            {
                file.Metadata["batchimageId"] = uploadedImageSetup.ManualUploadBatchImageId.ToString();
            }

            var cameraName = uploadInfo?.FolderName;

            file.Metadata["batchId"] = response.ManualUploadBatchId.ToString();
            file.Metadata["userId"] = response.UserId.ToString();
            file.Metadata["man"] = "T";
            file.Metadata["cameraname"] = cameraName;

            // The upload time in UTC, in 12-hour form with the culture's AM/PM designator, so
            // 14:05 UTC gives "02:05 PM". It is read per file, so files in one batch can differ by
            // a minute.
            var teken = DateTime.UtcNow.ToString("MM/dd/yyyy hh:mm tt");

            file.Metadata["takenonutc"] = teken;
            // A file with no entry in the response carries no server name or batch image id.
            file.Metadata["makernotes"] = $"00.00:0F:0:{cameraName}:{uploadedImageSetup?.UploadedFilename}:{uploadedImageSetup?.ManualUploadBatchImageId}:{response.ManualUploadBatchId}:false:false:MAN=T";
            // uploadInfo may be null here; ApplyGPSMetadata checks for that and for a missing
            // coordinate before writing anything.
            await ApplyGPSMetadata(file, uploadInfo!);
        }
    }

    private async Task ApplyGPSMetadata(UploadedFile file, CameraFolderInfo uploadInfo)
    {
        if (uploadInfo?.Coordinate == null)
        {
            return;
        }
        // GPSHelper turns the decimal latitude and longitude into the four values stored below.
        var degressResult = GPSHelper.ConvertFromDecimalSystem(uploadInfo!.Coordinate!.Latitude, uploadInfo.Coordinate.Longitude);
        file.Metadata["GPSLatitude"] = degressResult.GPSLatitude;
        file.Metadata["GPSLongitude"] = degressResult.GPSLongitude;
        file.Metadata["GPSLatitudeRef"] = degressResult.GPSLatitudeRef;
        file.Metadata["GPSLongitudeRef"] = degressResult.GPSLongitudeRef;

    }

    private CreateImageBatchRequest BuildRequest(IEnumerable<string> enumerable)
    {
        // Keeps the names in FilesToUpload order, duplicates included.
        var result = new CreateImageBatchRequest
        {
            FileNames = enumerable.ToList()
        };
        return result;
    }
}

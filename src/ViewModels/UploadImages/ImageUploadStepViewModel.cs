/*
 * Drives the image selection step of an upload wizard. On the first parameter pass it reads
 * quotas, size limits and allowed extensions from the upload service. Each later selection is
 * filtered by file type, remaining allowance, batch limit and file size, then wrapped in
 * UploadedFile records with rising ids. Each file is read into a base64 data URL and handed to the
 * JavaScript previewImage helpers, in groups of ten with up to three at once. Wizard step changes
 * and cancel requests stop in-flight work through a shared CancellationTokenSource.
 * OnParametersSetAsync must run before HandleSelectedFiles, because the size limit and extension
 * list start at zero and empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared.Extensions;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text.Json;


namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages
{
    public class ImageUploadStepViewModel : BaseViewModel
    {
        #region DI
        /// <summary>
        /// Number of files per group given to ParallelTaskManager. Each group is awaited before the
        /// next one starts.
        /// </summary>
        private readonly int _batchSize = 10;
        /// <summary>
        /// Passed to each ParallelTaskManager as its limit on tasks run at the same time within a
        /// group.
        /// </summary>
        private readonly int _maxDegreeOfParallelism = 3;
        private readonly INotificationService _notificationService;
        private readonly IUploadImagesService _uploadImagesService;
        private readonly IWizardService _wizardService;
        private readonly IStringLocalizer<ImageUpload> _localizer;
        private readonly IProgressService _progressService;
        private readonly IJSRuntime _jSRuntime;
        private IConfiguration _configuration;
        #endregion

        #region Private Variables
        private string _uploadError = string.Empty;
        private bool _isReviewInProgress;
        /// <summary>
        /// Makes sure the wizard moves forward only once per review session. ResetToUploadMode
        /// clears it.
        /// </summary>
        private bool _wasNextStepSet;
        private bool _isRemoving = false;
        private bool _isLoading = false;
        private long _imagesCount;
        /// <summary>
        /// Id counter shared by every selection. No method here resets it, so ids keep rising, and
        /// RemoveFile relies on that order.
        /// </summary>
        private int _currentFileId = 0;
        private int _currentFileSelection;
        /// <summary>
        /// One-shot flag, so the quota and limit data is loaded only on the first
        /// OnParametersSetAsync.
        /// </summary>
        private bool _isInUploadMode = true;
        private string _errorMessage = "";
        /// <summary>
        /// A new source is created for each selection that yields files. RemoveFile,
        /// ResetToUploadMode and CleanupStep use whichever source is current.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private bool _canUpload = false;
        private bool _uploadFailed = false;
        #endregion
        #region Public Properties
        public IEnumerable<string> AllowedExtensions { get; set; }
        public string AllowedExtensionsString { get; set; }
        public string MaxBatchSizeText { get; set; }
        public string DateTakenRequiredText { get; set; }
        public string ImagesInfoText { get; set; }
        public long MaxFileSize { get; set; }
        public int ImagesAllowed { get; set; }
        public int ImagesUsed { get; set; }
        public int DisplayUploadImagesAvailable { get; set; }
        public int DisplayUploadImagesUsed { get; set; }
        public int BatchUploadLimit { get; set; }
        public long ImagesCount { get; set; }
        public string ImagesText { get; set; }
        /// <summary>
        /// Files shown for review. ResetToUploadMode replaces the list rather than clearing it.
        /// </summary>
        public List<UploadedFile> SelectedFiles { get; set; } = new();
        public InputFile InputFile { get; set; }
        public CameraFolderInfo CameraFolderInfo { get; set; }
        public ManualUploadImageInfo UploadImageInfo { get; set; }
        public bool HasActiveSubscription { get; set; }
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }
        public bool IsRemoving
        {
            get => _isRemoving;
            set
            {
                _isRemoving = value;
                OnPropertyChanged(nameof(IsRemoving));
            }
        }
        public int CurrentFileSelection
        {
            get => _currentFileSelection;
            set
            {
                _currentFileSelection = value;
                OnPropertyChanged(nameof(CurrentFileSelection));
            }
        }
        public int CurrentFileId
        {
            get => _currentFileId;
            set
            {
                _currentFileId = value;
                OnPropertyChanged(nameof(CurrentFileId));
            }
        }
        public string UploadError
        {
            get => _uploadError;
            set
            {
                _uploadError = value;
                OnPropertyChanged(nameof(UploadError));
            }
        }
        public bool IsInReviewMode
        {
            get => _isReviewInProgress;
            set
            {
                _isReviewInProgress = value;
                OnPropertyChanged(nameof(IsInReviewMode));
            }
        }

        private bool WasNextStepSet
        {
            get => _wasNextStepSet;
            set
            {
                _wasNextStepSet = value;
                OnPropertyChanged(nameof(WasNextStepSet));
            }
        }

        /// <summary>
        /// Raises a change notification only when the value actually changes. UploadFailed below
        /// does the same.
        /// </summary>
        public bool CanUpload
        {
            get => _canUpload;
            set
            {
                if (_canUpload != value)
                {
                    _canUpload = value;
                    OnPropertyChanged(nameof(CanUpload));
                }
            }
        }
        public bool UploadFailed
        {
            get => _uploadFailed;
            set
            {
                if (_uploadFailed != value)
                {
                    _uploadFailed = value;
                    OnPropertyChanged(nameof(UploadFailed));
                }
            }
        }
        /// <summary>
        /// CSS class switched by the drag handlers. It is a plain field, so setting it raises no
        /// change notification.
        /// </summary>
        public string DropClass = string.Empty;
        /// <summary>
        /// Joins the allowed extensions in upper case with "OR" before the last one. For example,
        /// jpg, png and heic give "JPG, PNG OR HEIC", one entry gives "JPG", and an empty list
        /// gives an empty string.
        /// </summary>
        public string FormattedExtensions
        {
            get
            {
                if (formattedFileExtensions == null || formattedFileExtensions.Count() == 0)
                    return "";

                if (formattedFileExtensions.Count() == 1)
                    return formattedFileExtensions.First()?.ToUpper() ?? "";

                var allButLast = string.Join(", ", formattedFileExtensions
                    .Take(formattedFileExtensions.Count() - 1)
                    .Select(ext => ext?.ToUpper()));
                var last = formattedFileExtensions.Last()?.ToUpper() ?? "";
                return allButLast + " OR " + last;
            }
        }

        #endregion

        #region Local Variables
        /// <summary>
        /// Stays empty until OnParametersSetAsync fills it. Until then IsFileTypeAllowed rejects
        /// every file.
        /// </summary>
        IEnumerable<string> formattedFileExtensions = new List<string>();
        #endregion

        /// <summary>
        /// Subscribes to wizard property changes. Dispose removes that subscription.
        /// </summary>
        public ImageUploadStepViewModel(IProgressService progressService, INavigationManager navigationManager, INotificationService notificationService, IStringLocalizer<ImageUpload> localizer, IJSRuntime jSRuntime, IUploadImagesService uploadImagesService, IWizardService wizardService, IConfiguration configuration, IBrowserHelper browserHelper) : base(progressService, navigationManager, browserHelper)
        {
            _notificationService = notificationService;
            _progressService = progressService;
            _uploadImagesService = uploadImagesService;
            _wizardService = wizardService;
            _localizer = localizer;
            _jSRuntime = jSRuntime;
            _configuration = configuration;
            ImagesText = _localizer["Loading"];
            _wizardService.PropertyChanged += _wizardService_PropertyChanged;
            isBackButtonHidden = false;
            _currentFileSelection = 0;
        }

        /// <summary>
        /// Is async void because it is an event handler, so exceptions here do not reach the
        /// caller. Entering UploadProgress stops thumbnail work and hides the drop area. Entering
        /// UploadProgressFailed blocks uploading and hides the back button.
        /// </summary>
        private async void _wizardService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName is nameof(_wizardService.CurrentStep))
            {
                if (_wizardService.CurrentStep == UploadImagesStep.UploadProgress)
                {
                    await CleanupStep();
                    CanUpload = true;
                    await _jSRuntime.InvokeVoidAsync("previewImage.hideUploadArea");
                }
                else if (_wizardService.CurrentStep == UploadImagesStep.UploadProgressFailed)
                {
                    CanUpload = false;
                    UploadFailed = true;
                    _navigationManager.BackHidden = true;
                }
            }
        }

        public override async Task OnParametersSetAsync()
        {
            if (_isInUploadMode)
            {
                // When the wizard is already in the failed state, no limits are loaded. Continue
                // stays enabled so the user can leave the step.
                if (_wizardService.CurrentStep == UploadImagesStep.UploadProgressFailed)
                {
                    CanUpload = false;
                    UploadFailed = true;
                    _wizardService.ToggleContinueState(true);
                    _navigationManager.BackHidden = true;
                }
                else
                {
                    _wizardService.ToggleContinueState(false);
                    CameraFolderInfo = _uploadImagesService.GetImageUploadInfo();
                    UploadImageInfo = _uploadImagesService.GetManualUploadImageInfo();
                    ImagesAllowed = UploadImageInfo.ImagesAllowed;
                    ImagesUsed = UploadImageInfo.ImagesUsed;
                    DisplayUploadImagesAvailable = UploadImageInfo.DisplayUploadImagesAvailable;
                    DisplayUploadImagesUsed = UploadImageInfo.DisplayUploadImagesUsed;
                    HasActiveSubscription = UploadImageInfo.HasActiveSubscription;
                    BatchUploadLimit = UploadImageInfo.BatchUploadLimit;
                    // Converts kilobytes to bytes in long arithmetic. For example, 5120 KB becomes
                    // 5,242,880 bytes.
                    MaxFileSize = UploadImageInfo.MaxFileSizeInKb * 1024L;
                    // Builds a comma-separated list with an image/ prefix on each entry. For
                    // example, jpg and png become "image/jpg,image/png".
                    AllowedExtensionsString = string.Join(",", UploadImageInfo.AllowedFileExtensions.Select(ext => $"image/{ext}"));
                    // Leading dots are stripped and the case lowered so ".PNG" and "png" both compare
                    // as bare extensions. IsFileTypeAllowed and the JS thumbnail code both use this list.
                    formattedFileExtensions = UploadImageInfo.AllowedFileExtensions.Select(ext => ext.TrimStart('.').ToLowerInvariant()).ToList();
                    // A BatchUploadLimit of -1 means there is no per-batch cap. In that case the
                    // text is derived from the per-file size times the total image allowance,
                    // converted to MB: 5120 KB * (40 + 10) / 1024 = 250. Otherwise it is the batch
                    // limit times the per-file size in MB: 10 * 5120 / 1024 = 50.
                    MaxBatchSizeText = UploadImageInfo?.BatchUploadLimit == -1 ? _localizer["MaxBatchSize", Math.Round((decimal)UploadImageInfo.MaxFileSizeInKb * (ImagesAllowed + ImagesUsed) / 1024)] : _localizer["MaxBatchSize", Math.Round((decimal)UploadImageInfo.BatchUploadLimit * UploadImageInfo.MaxFileSizeInKb / 1024)];
                    // The per-file limit is shown in whole megabytes. For example, 3072 KB becomes
                    // 3.
                    ImagesInfoText = _localizer["UploadedImageLimitInfo", FormattedExtensions, (Math.Round((UploadImageInfo.MaxFileSizeInKb / 1024m)))];
                    DateTakenRequiredText = _localizer["DateTakenRequiredText"];
                    AllowedExtensions = formattedFileExtensions;
                }

                // Cleared in both branches, so a second parameter pass does not reload the limits
                // or reset the continue state.
                _isInUploadMode = false;
            }
            await base.OnParametersSetAsync();
        }

        public override async Task OnInitializedWithLoadingAsync()
        {
            // Cancelling the wizard stops thumbnail work through CleanupStep. Dispose removes this
            // handler.
            _wizardService.OnCancelRequested += CleanupStep;
            await Task.CompletedTask;
        }

        /// <summary>
        /// Returns true in both branches. In review mode it goes back to an empty selection, and
        /// otherwise it moves the wizard to the previous step.
        /// </summary>
        public override bool HandleCustomBack()
        {
            if (IsInReviewMode)
                _ = Task.Run(() => ResetToUploadMode()); //event handler for navigation store can not have await
            else
                _wizardService.PreviousStep();
            return true;
        }
        public async Task HandleSelectedFiles(InputFileChangeEventArgs e)
        {
            try
            {
                // The file count is passed as the maximum, so GetMultipleFiles accepts the whole
                // selection. Files with a disallowed type are dropped without any message.
                IEnumerable<IBrowserFile> selectedFiles = e.GetMultipleFiles(e.FileCount).Where((file) => IsFileTypeAllowed(file));

                var uploadedFiles = selectedFiles.ToList();
                // A selection that, with the files already chosen, is larger than the remaining
                // allowance is rejected as a whole, and nothing is added.
                if (SelectedFiles.Count + uploadedFiles.Count() > ImagesAllowed)
                {
                    if (HasActiveSubscription)
                    {
                        // Gives an empty string when the gallery URL is not configured, so the
                        // link then has an empty href.
                        var link = RedirectToBuyImages();

                        UploadError = _localizer["PaidUserUploadFileLimitError", (MarkupString)$"<a href=\"{link}\">click here</a>"].Value;
                    }
                    else
                        UploadError = _localizer["FreeUserUploadFileLimitError"];
                    return;
                }
                _progressService.ShowProgressIndicator(_localizer["UploadingImagesAction"]);
                IsLoading = true;
                ImagesText = _localizer["Loading"];
                OnPropertyChanged(nameof(ImagesText));

                // A limit of -1 turns this check off. For example, with a limit of 10, six files
                // already chosen plus five new ones make 11, and the selection is rejected.
                bool isBatchFull = BatchUploadLimit != -1 && SelectedFiles.Count + uploadedFiles.Count() > BatchUploadLimit;

                if (isBatchFull)
                {
                    UploadError = _localizer["MaxBatchSizeLimit", BatchUploadLimit];
                    IsLoading = false;
                    _progressService.HideProgressIndicator();
                    return;
                }
                // Removes the drag highlight once a drop is accepted.
                DropClass = string.Empty;

                List<UploadedFile> newFiles;
                string batchError;
                (newFiles, batchError) = await CreateUploadBatchAsync(uploadedFiles);

                // The list is empty when any file is over the size limit, because the whole
                // selection is then dropped, or when no file passed the type filter. In the second
                // case batchError is empty, so any earlier error is cleared.
                if (!newFiles.Any())
                {
                    UploadError = batchError;
                    IsLoading = false;
                    _progressService.HideProgressIndicator();
                    ImagesCount = SelectedFiles.Count;
                    ImagesText = $"{ImagesCount}"; 
                    return;
                }
                _cancellationTokenSource = new CancellationTokenSource();

                foreach (var newFile in newFiles)
                {
                    // A new file counts as a duplicate when its name and size match an existing
                    // file and both hold the same metadata entries. Duplicates are not added, but
                    // they are still thumbnailed below, since the groups come from newFiles.
                    if (!SelectedFiles.Any(existingFile =>
                    existingFile.Name == newFile.Name &&
                    existingFile.Size == newFile.Size &&
                    existingFile.Metadata.Count == newFile.Metadata.Count &&
                    !existingFile.Metadata.Except(newFile.Metadata).Any()))
                    {
                        SelectedFiles.Add(newFile);
                    }

                }
                if (SelectedFiles.Count > 0)
                {
                    IsInReviewMode = true;
                }
                // Only the first successful selection moves the wizard forward and enables
                // continue.
                if (!WasNextStepSet)
                {
                    _wizardService.NextStep();
                    _wizardService.ToggleContinueState(true);
                    WasNextStepSet = true;
                }
                // Splits the new files into groups of ten. For example, 23 files give groups of
                // 10, 10 and 3.
                IEnumerable<IEnumerable<UploadedFile>> batches = newFiles.Batch(_batchSize);

                foreach (var batch in batches)
                {
                    ParallelTaskManager parallelTaskManager = new ParallelTaskManager(_maxDegreeOfParallelism);
                    await parallelTaskManager.AddTasksToRunAsync(batch, file => UpdateImageData(file, _cancellationTokenSource.Token), _cancellationTokenSource.Token, 50);
                }
                ImagesCount = SelectedFiles.Count;
                ImagesText = $"{ImagesCount}";
                OnPropertyChanged(nameof(ImagesText));
                // Counts selections that finished processing.
                CurrentFileSelection++;
                IsLoading = false;
                _progressService.HideProgressIndicator();

            }
            catch (Exception ex)
            {
                // Cancellation comes from reset or cleanup and is not treated as an error, but
                // review mode is still left and the loading state cleared.
                if (ex is not OperationCanceledException && ex is not TaskCanceledException)
                {
                    _notificationService.ShowError(_localizer["GenericErrorMessage"]);
                    Console.WriteLine($"Error processing file: {ex.Message}");
                }
                IsInReviewMode = false;
                IsLoading = false;
                _progressService.HideProgressIndicator();
            }
        }
        public void GoToCompleteStep()
        {
            _wizardService.NextStep();
        }
        /// <summary>
        /// Returns the configured gallery URL with "/buyimports" appended, or an empty string when
        /// the setting is missing or empty.
        /// </summary>
        private string RedirectToBuyImages()
        {
            var pelsavanPhotoUrl = _configuration["PelsavanMobileGalleryUrl"];
            return string.IsNullOrEmpty(pelsavanPhotoUrl) ? string.Empty : pelsavanPhotoUrl + "/buyimports";
        }
        public void HandleDragEnter()
        {
            DropClass = "dropAreaDrag";
        }
        public void HandleDragLeave()
        {
            DropClass = string.Empty;
        }

        /// <summary>
        /// Registers the document-wide drag handlers in JavaScript once, on the first render.
        /// </summary>
        public override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await _jSRuntime.InvokeVoidAsync("previewImage.setupGlobalDragHandlers");
            }
        }

        /// <summary>
        /// The IsRemoving guard ignores further remove requests while one removal is still running.
        /// </summary>
        public async Task RemoveFile(UploadedFile file)
        {
            if (!IsRemoving)
            {
                IsLoading = true;
                IsRemoving = true;
                ImagesText = _localizer["Loading"];
                OnPropertyChanged(nameof(ImagesText));
                _progressService.ShowProgressIndicator(_localizer["UpdatingImagesData"]);
                // The flag stays set on the removed object after it leaves the list.
                file.IsDeleted = true;
                SelectedFiles.Remove(file);
                // Removing the last file leaves review mode entirely and cancels pending work.
                if (SelectedFiles.Count() == 0)
                {
                    await ResetToUploadMode();
                }
                else
                {
                    // Rebuilds thumbnails only for files whose id is at least the removed file's
                    // id. Since ids rise with selection order, these are the files after it. For
                    // example, with ids 0 to 4, removing 2 rebuilds 3 and 4.
                    var selectedBatches = SelectedFiles.Where(selectedFile => selectedFile.Id >= file.Id).Batch(_batchSize);
                    foreach (var batch in selectedBatches)
                    {
                        ParallelTaskManager parallelTaskManager = new ParallelTaskManager(_maxDegreeOfParallelism);
                        await parallelTaskManager.AddTasksToRunAsync(batch, e => UpdateImageData(e, _cancellationTokenSource.Token), _cancellationTokenSource.Token, 50);
                    }
                    OnPropertyChanged(nameof(SelectedFiles));
                }
                ImagesCount = SelectedFiles.Count;
                ImagesText = $"{ImagesCount}";
                OnPropertyChanged(nameof(ImagesText));
                IsLoading = false;
                IsRemoving = false;
                _progressService.HideProgressIndicator();
            }

        }

        /// <summary>
        /// Works all-or-nothing. The first file over MaxFileSize discards the whole list and
        /// returns the size error. Ids given to earlier files in this call are still used up. For
        /// example, with a 5 MB limit, files of 2 MB and 7 MB take id n, leave the counter at n+1,
        /// and return an empty list.
        /// </summary>
        private async Task<(List<UploadedFile>, string)> CreateUploadBatchAsync(List<IBrowserFile> uploadedFiles)
        {

            List<UploadedFile> newFiles = new();
            foreach (var file in uploadedFiles)
            {
                if (file.Size > MaxFileSize)
                {
                    // Passes the current counter value, which is the next id not yet given out.
                    await _jSRuntime.InvokeVoidAsync("previewImage.showRemoveButton", CurrentFileId);
                    UploadError = _localizer["MaxFileSizeError"];
                    return (new List<UploadedFile>(), _localizer["MaxFileSizeError"]);
                }
                UploadedFile uploadedFile = new()
                {
                    Name = file.Name,
                    Size = file.Size,
                    BrowserFile = file,
                    IsLoaded = false,
                    ImageDataUrl = "images/Loading.png",
                    Id = CurrentFileId
                };
                CurrentFileId++;

                newFiles.Add(uploadedFile);
            }
            return (newFiles, string.Empty);
        }
        /// <summary>
        /// Needs both a MIME type starting with image/ and an extension in the allowed list. A
        /// .heic name passes the MIME test even without that content type. For example,
        /// "photo.HEIC" with an empty content type gives "heic" and is accepted only if heic is
        /// allowed.
        /// </summary>
        private bool IsFileTypeAllowed(IBrowserFile file)
        {
            var extension = Path.GetExtension(file.Name).ToLowerInvariant().TrimStart('.');
            return (file.ContentType.ToLower().StartsWith("image/") || extension.Equals("heic")) && formattedFileExtensions.Contains(extension);
        }
        /// <summary>
        /// Every exception, cancellation included, is caught here and shown as a generic error, so
        /// the task given to ParallelTaskManager completes normally.
        /// </summary>
        private async Task UpdateImageData(UploadedFile file, CancellationToken cancellationToken)
        {
            try
            {
                if (file == null || file.BrowserFile == null)
                {
                    _notificationService.ShowError(_localizer["ErrorProcessingImage"]);
                    return;
                }
                // Stops before the file is read when a reset or cleanup has already cancelled the
                // token.
                cancellationToken.ThrowIfCancellationRequested();
                var fileUrl = await GetFileUrl(file.BrowserFile);
                // Sends the data URL, name, id and extension list to JavaScript. A new .NET object
                // reference is created for each call so the script can call back into this
                // instance.
                await _jSRuntime.InvokeVoidAsync("previewImage.createThumbnail", fileUrl, file.Name, file.Id, formattedFileExtensions, DotNetObjectReference.Create(this));
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(_localizer["GenericErrorMessage"]);
                Console.WriteLine($"Error processing file: {ex.Message}");
            }
        }
        /// <summary>
        /// Reads the whole file into a buffer of its reported size and returns it as a base64 data
        /// URL, which is about four thirds the byte count. The loop is needed because ReadAsync can
        /// return fewer bytes than asked for. A read of zero ends it early.
        /// </summary>
        private async Task<string> GetFileUrl(IBrowserFile file)
        {
            try
            {
                // OpenReadStream fails once more than MaxFileSize bytes are read, which routes to
                // the size error below.
                using var stream = file.OpenReadStream(MaxFileSize);
                byte[] buffer = new byte[file.Size];
                int totalRead = 0;
                while (totalRead < buffer.Length)
                {
                    int read = await stream.ReadAsync(buffer.AsMemory(totalRead));
                    if (read == 0)
                        break;
                    totalRead += read;
                }
                return $"data:{file.ContentType};base64,{Convert.ToBase64String(buffer)}";
            }
            catch (Exception ex)
            {
                // Any read failure is reported as a size error and then rethrown, so
                // UpdateImageData also shows its generic error.
                await _jSRuntime.InvokeVoidAsync("previewImage.showRemoveButton", CurrentFileId);
                UploadError = _localizer["MaxFileSizeError"];
                _notificationService.ShowError(_localizer["MaxFileSizeError"]);
                throw;
            }

        }
        /// <summary>
        /// Steps the wizard back, clears the review state and the selection, tells JavaScript to
        /// stop thumbnail work, then cancels the token so waiting UpdateImageData calls stop. Any
        /// failure here shows a generic error rather than propagating.
        /// </summary>
        private async Task ResetToUploadMode()
        {
            try
            {
                _wizardService.PreviousStep();
                IsInReviewMode = false;
                WasNextStepSet = false;
                _wizardService.ToggleContinueState(false);
                SelectedFiles = new();
                UploadError = string.Empty;
                await _jSRuntime.InvokeVoidAsync("previewImage.cancelAllProcessing");
                _cancellationTokenSource.Cancel();
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(_localizer["GenericErrorMessage"]);
                Console.WriteLine($"Error processing file: {ex.Message}");
            }
        }


        /// <summary>
        /// Acts only in review mode. Both the wizard cancel request and the move to UploadProgress
        /// call it.
        /// </summary>
        protected async Task CleanupStep()
        {
            if (IsInReviewMode)
            {
                await _jSRuntime.InvokeVoidAsync("previewImage.cancelAllProcessing");
                _cancellationTokenSource.Cancel();
            }
        }
        /// <summary>
        /// Removes both wizard subscriptions, so the service no longer calls into this instance
        /// after it is disposed.
        /// </summary>
        public override void Dispose()
        {
            _wizardService.OnCancelRequested -= CleanupStep;
            _wizardService.PropertyChanged -= _wizardService_PropertyChanged;
            base.Dispose();
        }
    }


}

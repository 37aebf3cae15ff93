/*
 * Hosts the image upload wizard page and relays the wizard service's step and Continue changes to
 * the view as property notifications, along with a progress value and a next-button caption. At
 * startup it checks a feature flag, sends users without it away, loads the user's manual upload
 * info into the shared upload service and may skip the overview based on a cookie. NextStep adds
 * step-specific work: it looks up a city by reverse geocoding before leaving folder details, and
 * it fully reloads and restarts the wizard after a failed or completed upload. Cancelling goes
 * through a confirmation dialog whose callback clears the new-folder cookie, cancels the wizard
 * and leaves for the configured gallery URL.
 */
using Blazored.LocalStorage;
using Mapster;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.UploadImages.Steps;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages.Steps;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json;
using System.Threading.Tasks;
using System.Timers;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

using LayoutType = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService.LayoutType;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages
{
    public class UploadImagesViewModel : AuthenticatedBaseViewModel
    {
        private readonly IDialogService _dialogService;
        private readonly IStringLocalizer<ImageUpload> _localizer;
        private readonly INotificationService _notificationService;

        private ManualUploadImageInfo _manualUploadImageInfo;


        private ICookie _cookieService { get; set; }
        private IWizardService _wizardService { get; set; }

        private ICoreConsumerApiClient _consumerClient { get; set; }
        
        private IConfiguration _configuration { get; set; }
        private IUploadImagesService _uploadImagesService { get; set; }

        private IMapsToolkit _mapsToolkit { get; set; }
        /// <summary>
        /// Read through the wizard service, so it changes only when that service moves to another
        /// step.
        /// </summary>
        public UploadImagesStep CurrentStep => _wizardService.CurrentStep;

        public bool CanContinue => _wizardService.CanContinue;

        public bool HasImageFeatureFlag { get; set; } = false;

        public FolderDetailsStep FolderDetailsStep { get; set; }
       private bool _showProgress = true;
        public bool ShowProgress
        {
            get => _showProgress;
            set
            {
                if (_showProgress != value)
                {
                    _showProgress = value;
                    OnPropertyChanged(nameof(ShowProgress));
                }
            }
        }
        /// <summary>
        /// Steps in the mapping use fixed percentages; any other step falls back to its enum
        /// position, so an underlying value of 2 in an enum of 8 members gives 2 / 8 * 100 = 25.
        /// </summary>
        public double CurrentProgress
        {
            get
            {
                if (stepProgressMapping.ContainsKey(CurrentStep)) 
                    return stepProgressMapping[CurrentStep];

                return ((double)CurrentStep / Enum.GetValues(typeof(UploadImagesStep)).Length) * 100;
            }
        }

        public ManualUploadImageInfo ManualUploadImageInfo
        {
            get { return _manualUploadImageInfo; }
            set
            {
                _manualUploadImageInfo = value;
                OnPropertyChanged(nameof(ManualUploadImageInfo));
            }
        }
        /// <summary>
        /// Empty until the first step change or authentication failure sets a caption.
        /// </summary>
        private string _uploadImagesStepNextCaption = string.Empty;
        public string UploadImagesStepNextCaption
        {
            get => _uploadImagesStepNextCaption;
            set
            {
                if (_uploadImagesStepNextCaption != value)
                {
                    _uploadImagesStepNextCaption = value;
                    OnPropertyChanged(nameof(UploadImagesStepNextCaption));
                }
            }
        }

        /// <summary>
        /// Fixed progress per step; several steps share a value, so the bar does not move between
        /// them, and Complete maps to 0.
        /// </summary>
        public Dictionary<UploadImagesStep, double> stepProgressMapping = new Dictionary<UploadImagesStep, double>
        {
            { UploadImagesStep.Overview, 15 },
            { UploadImagesStep.SelectFolder, 40 },
            { UploadImagesStep.FolderDetails, 40 },
            { UploadImagesStep.SelectImages, 60 },
            { UploadImagesStep.PreviewImages, 85 },
            { UploadImagesStep.UploadProgress, 85 },
            { UploadImagesStep.UploadProgressFailed, 85 },
            { UploadImagesStep.Complete, 0 }
        };
        public UploadImagesViewModel(IProgressService progressService,
            INavigationManager navigationManager,
            ICookie cookie,
            ICoreConsumerApiClient consumerClient,
            IConfiguration configuration,
            IStringLocalizer<ImageUpload> localizer,
            INotificationService notificationService,
            IWizardService wizardService,
            IUploadImagesService service,
            IMapsToolkit mapsToolkit,
            IDialogService dialogService,
            IBrowserHelper browserHelper) : base(progressService, navigationManager, browserHelper)
        {
            _cookieService = cookie;
            _consumerClient = consumerClient;
            _configuration = configuration;
            _localizer = localizer;
            _notificationService = notificationService;
            _wizardService = wizardService;
            _uploadImagesService = service;
            _mapsToolkit = mapsToolkit;
            _dialogService = dialogService;
        }

        public override async Task OnInitializedWithLoadingAsync()
        {
            // The handler is attached once here. Each step change updates the progress, the
            // caption and the progress visibility, which is hidden during upload, after a failure
            // and on completion.
            _wizardService.PropertyChanged += ((sender, e) =>
            {
                if (e.PropertyName == nameof(CurrentStep))
                {
                    OnPropertyChanged(nameof(CurrentStep));
                    OnPropertyChanged(nameof(CurrentProgress));
                    OnStepChanged();

                    ShowProgress = _wizardService.CurrentStep != UploadImagesStep.UploadProgress &&
                                 _wizardService.CurrentStep != UploadImagesStep.UploadProgressFailed &&
                                 _wizardService.CurrentStep != UploadImagesStep.Complete;

                    OnPropertyChanged(nameof(ShowProgress));
                }
                if (e.PropertyName == nameof(CanContinue))
                {
                    OnPropertyChanged(nameof(CanContinue));
                }
            });

            // A user without this flag is sent to the configured gallery URL, or to the root path
            // when no URL is set.
            HasImageFeatureFlag = await _consumerClient.Feature2Async("web-imageimport");

            if (!HasImageFeatureFlag)
            {
                var blazorRedirectTo = _configuration["PelsavanMobileGalleryUrl"];
                if (!string.IsNullOrEmpty(blazorRedirectTo))
                {
                    _navigationManager.NavigateTo(blazorRedirectTo, false, true);
                }
                else
                   _navigationManager.NavigateTo("", false, true);
            }
            // Runs whether or not navigation was requested above. Error notifications are switched
            // off while loading and restored in finally, and any exception, including a cookie
            // value that bool.Parse cannot read, moves the wizard to UploadProgressFailed.
            try
            {
                _notificationService.DisableErrorNotification();

                await GetManualImageUploadInfo();

                bool skipFirstStep = await ShouldSkipFirstStepAsync();
                if (skipFirstStep)
                {
                    _wizardService.SetCurrentStep(UploadImagesStep.SelectFolder);
                }
            }
            catch
            {
                _wizardService.SetCurrentStep(UploadImagesStep.UploadProgressFailed);
            }
            finally
            {
                _notificationService.EnableErrorNotification();
            }
        }

        public async Task GetManualImageUploadInfo()
        {
            int userID = await _consumerClient.GetCurrentUserIdAsync();

            // A user ID of zero or less, or a null response from the API, shows an error and
            // leaves ManualUploadImageInfo unchanged.
            if (userID <= 0)
            {
                _notificationService.ShowError(_localizer["InvalidUser"]);
                return;
            }

            var imageUploadInfo = await _consumerClient.GetManualImageUploadInfoAsync(userID);
            if (imageUploadInfo is null)
            {
                _notificationService.ShowError(_localizer["GenericErrorMessage"]);
                return;
            }

            // Maps the API model to the client model and caches it in the upload service, where
            // the step view models read it, for example the allowed folders.
            ManualUploadImageInfo = imageUploadInfo.Adapt<ManualUploadImageInfo>();
            _uploadImagesService.SetManualUploadImageInfo(ManualUploadImageInfo);
        }

        public void GoBackToWebApp()
        {
            var blazorRedirectTo = _configuration["PelsavanMobileGalleryUrl"];
            // Clears the new-folder cookie without awaiting, so a later visit to folder select
            // does not show the success message, and then navigates to the gallery URL or the root
            // path.
            _ = _cookieService.SetValue("IsNewFolderFlow", false.ToString());

            if (!string.IsNullOrEmpty(blazorRedirectTo))
            {
                _navigationManager.NavigateTo(blazorRedirectTo, false, true);
            }
            else
                _navigationManager.NavigateTo("", false, true);
            return;
        }
        public void CancelUploadProgress()
        {
            _wizardService.CancelStep();
        }

        public async Task NextStep()
        {
            // Before leaving folder details, the stored coordinate is turned into a city; a
            // failure only shows LocationError, and the wizard still advances.
            if (CurrentStep == UploadImagesStep.FolderDetails)
            {
                try
                {
                    await SetLocation();
                }
                catch
                {
                    _notificationService.ShowError(_localizer["LocationError"]);
                }
                _wizardService.NextStep();
            }
            else if (_wizardService.CurrentStep is UploadImagesStep.UploadProgressFailed or UploadImagesStep.Complete)
            {
                try
                {
                    _notificationService.DisableErrorNotification();

                    await GetManualImageUploadInfo();
                    bool skipFirstStep = await ShouldSkipFirstStepAsync();
                    if (skipFirstStep)
                    {
                        _wizardService.SetCurrentStep(UploadImagesStep.SelectFolder);
                    }
                    else
                    {
                        _wizardService.SetCurrentStep(UploadImagesStep.Overview);
                    }
                }
                catch
                {
                    _wizardService.SetCurrentStep(UploadImagesStep.UploadProgressFailed);
                }
                finally
                {
                    _notificationService.EnableErrorNotification();
                }
            }
            else
            {
                _wizardService.NextStep();
            }
           
        }

        public void PreviousStep()
        {
            _wizardService.PreviousStep();
        }

        public void CancelStep()
        {
            var options = new DialogOptions(new string[] { 
                _localizer["ConfirmCancel"], 
                _localizer["Cancel"] 
            }, true);

            // ShowDialog returns at once. The result arrives through the callback below.
            _dialogService.ShowDialog(
                _localizer["ConfirmCancelDescription"],
                _localizer["ConfirmCancelTitle"],
                MessageButton.YesNo,
                options,
                ConfirmCanceCallbackAsync,LayoutType.Web);
        }

        public void ToggleContinueState(bool isEnabled)
        {
            _wizardService.ToggleContinueState(isEnabled);
        }
        /// <summary>
        /// Does nothing when there is no coordinate or when reverse geocoding returns an empty
        /// string; otherwise it writes the city into the same info object and stores that object
        /// again.
        /// </summary>
        private async Task SetLocation()
        {
            CameraFolderInfo folderInfo = _uploadImagesService.GetImageUploadInfo();

            if (folderInfo?.Coordinate != null)
            {
                var reverseGeoResult = await _mapsToolkit.GetReverseGeo(folderInfo.Coordinate);
                if (!string.IsNullOrEmpty(reverseGeoResult))
                {
                    folderInfo.City = reverseGeoResult;
                    _uploadImagesService.SetImageUploadInfo(folderInfo);
                }
            }
        }
        /// <summary>
        /// Only Yes has an effect: it clears the new-folder cookie, cancels the wizard and
        /// navigates away when a gallery URL is configured, and with no URL configured the user
        /// stays on the page. Any other button changes nothing.
        /// </summary>
        private async Task ConfirmCanceCallbackAsync(ButtonType buttonType)
        {
            if (buttonType is ButtonType.Yes)
            {
                await _cookieService.SetValue("IsNewFolderFlow", "false");
                await _wizardService.CancelStep();

                var blazorRedirectTo = _configuration["PelsavanMobileGalleryUrl"];

                if (!string.IsNullOrEmpty(blazorRedirectTo))
                    _navigationManager.NavigateTo(blazorRedirectTo, false, true);
            }

            await Task.CompletedTask;
        }
        /// <summary>
        /// Reads the cookie written by the overview step's DoNotShowOverview setter; an empty
        /// cookie means the overview is shown, and a value that bool.Parse cannot read throws to
        /// the caller.
        /// </summary>
        private async Task<bool> ShouldSkipFirstStepAsync()
        {
            var doNotShowoverview = await _cookieService.GetValue("DoNotShowOverview", "");

            return !string.IsNullOrEmpty(doNotShowoverview) && bool.Parse(doNotShowoverview);
        }

        /// <summary>
        /// Called on every step change and after an authentication failure, so the caption always
        /// matches the current step.
        /// </summary>
        private void OnStepChanged()
        {
            if (CurrentStep == UploadImagesStep.UploadProgress)
            {
                UploadImagesStepNextCaption = _localizer["Continue"];
            }
            else if (CurrentStep == UploadImagesStep.UploadProgressFailed)
            {
                UploadImagesStepNextCaption = _localizer["TryAgain"];
            }
            else
            {
                UploadImagesStepNextCaption = _localizer["Import"];
            }
        }
        private void WizardService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CanContinue))
            {
                OnPropertyChanged(nameof(CanContinue));
            }
        }

        /// <summary>
        /// Moves the wizard to the failure step, hides the progress bar and refreshes the caption,
        /// so the next button reads TryAgain.
        /// </summary>
        public override void OnAuthenticationFailed()
        {
            ShowProgress = false;
            _wizardService.SetCurrentStep(UploadImagesStep.UploadProgressFailed);
            OnStepChanged();
        }
    }
}

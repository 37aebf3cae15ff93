/*
 * Drives the folder-select step, where the user picks one of their existing camera folders with a
 * radio button. Initialization disables Continue and reads the manual upload info cached by the
 * parent wizard. It then shows a one-time success message when the IsNewFolderFlow and
 * IsUploadComplete cookies both read true, and resets both. Choosing a folder stores a new
 * CameraFolderInfo that holds only the selected name, and the folder-details step reads that name
 * to take its existing-folder path.
 */
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System.Threading.Tasks;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages.Steps
{
    public class FolderSelectStepViewModel : BaseViewModel
    {
        private readonly IUploadImagesService _uploadImagesService;
        private readonly IWizardService _wizardService;
        private readonly INotificationService _notificationService;
        private readonly IStringLocalizer<ImageUpload> _localizer;

        private ICookie _cookieService { get; set; }
        public ManualUploadImageInfo ManualUploadImageInfo { get; set; }
        public CameraFolderInfo CameraFolderInfo { get; set; }


        private string selectedValue;
        /// <summary>
        /// Toggles Continue only when the value actually changes; setting an empty selection
        /// disables it.
        /// </summary>
        public string SelectedValue
        {
            get => selectedValue;
            set
            {
                if (selectedValue == value)
                {
                    return;
                }

                selectedValue = value;
                _wizardService.ToggleContinueState(!string.IsNullOrEmpty(selectedValue));
            }
        }

        public FolderSelectStepViewModel(IProgressService progressService,
            INavigationManager navigationManager,
            IUploadImagesService uploadImagesService,
            IWizardService wizardService,
            INotificationService notificationService,
            IStringLocalizer<ImageUpload> localizer,
            ICookie cookie,
            IBrowserHelper browserHelper) : base(progressService, navigationManager, browserHelper)
        {
            _uploadImagesService = uploadImagesService;
            _wizardService = wizardService;
            _notificationService = notificationService;
            _localizer = localizer;
            _cookieService = cookie;
        }

        public override async Task OnInitializedAsync()
        {
            // Continue stays disabled until a folder is chosen.
            _wizardService.ToggleContinueState(false);

            ManualUploadImageInfo = _uploadImagesService.GetManualUploadImageInfo();

            var isNewFolderFlowValue = await _cookieService.GetValue("IsNewFolderFlow", "");

            // TryParse leaves false for an empty or unreadable cookie, so a missing cookie never
            // triggers the message.
            bool.TryParse(isNewFolderFlowValue, out var isNewFolderFlow);

            var isUploadCompleteValue = await _cookieService.GetValue("IsUploadComplete", "");
            bool.TryParse(isUploadCompleteValue, out var isUploadComplete);

            // Both flags are written back as false right after the message, so it appears only
            // once for each time the two cookies are set to true.
            if (isNewFolderFlow && isUploadComplete)
            {
                _notificationService.ShowOperationSuccessful(_localizer["CameraFolderLoading"]);
                
                isNewFolderFlow = false;
                isUploadComplete = false;
                await _cookieService.SetValue("IsNewFolderFlow", isNewFolderFlow.ToString());
                await _cookieService.SetValue("IsUploadComplete", isUploadComplete.ToString());
            }

            await base.OnInitializedAsync();
        }
        public void OnRadioButtonChanged(string value)
        {
            SelectedValue = value;

            // Replaces the whole shared info and clears any name, coordinate or city stored
            // earlier, so the next step starts from this selection alone.
            _uploadImagesService.SetImageUploadInfo(new CameraFolderInfo
            {
                SelectedFolderName = SelectedValue
            });
            // Enables Continue after a choice, whatever change the setter above detected.
            _wizardService.ToggleContinueState(true);
        }

        public override bool HandleCustomBack()
        {
            _wizardService.PreviousStep();
            return true;
        }

    }
        
}

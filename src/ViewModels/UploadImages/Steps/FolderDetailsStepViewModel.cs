/*
 * Drives the folder-details step of the image upload wizard, where the user either confirms a
 * folder picked in the previous step or names a new one and places it on a map. It reads and
 * rewrites the CameraFolderInfo held by the upload service. The folder-select step fills that
 * info, and the parent wizard later adds a city to it. Initialization chooses between the
 * existing-folder and new-folder paths, the first render after it loads the map once, and each
 * edit of the name revalidates it and enables or disables the wizard's Continue button. A search
 * event from the upload service reveals the map, and Dispose detaches that handler.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages.Steps
{
    public class FolderDetailsStepViewModel : BaseViewModel
    {
        private readonly IWizardService _wizardService;
        private readonly IUploadImagesService _uploadImagesService;
        private readonly IStringLocalizer<ImageUpload> _localizer;
        private readonly IConfiguration _configuration;
        private readonly IMapsToolkit _mapsToolkit;
        private readonly INotificationService _notificationService;
        private readonly ICookie _cookieService;
        /// <summary>
        /// Map style passed to the map toolkit when the map is first loaded.
        /// </summary>
        private const string SATELLITE_STYLE = "mapbox://styles/exampleowner/examplestyle";


        /// <summary>
        /// Set by the first OnAfterRenderAsync that reaches the map setup, so the token and map
        /// load run once per instance even though the hook runs after every render.
        /// </summary>
        public bool LoadedOnce = false;

        public string SelectedFolderName { get; set; }
        public string FolderName { get; set; }

        public IEnumerable<ManualImageUploadFolder> AllowedFolderList { get; set; }
        public Coordinate Coordinate { get; set; }
        public string LocationSearchText { get; set;}
        public string SearchCoordinate { get; set; }
        public string Location = "";
        /// <summary>
        /// Default title; OnInitializedAsync replaces it with a localized text in both branches.
        /// </summary>
        public string Title = "New Camera Folder";

        public bool ShowMap { get; set; }
        /// <summary>
        /// True when a selected folder name is present.
        /// </summary>
        public bool HasSelectedFolderName => !string.IsNullOrEmpty(SelectedFolderName);

        /// <summary>
        /// Set by OnInputChanged; a non-empty value switches InputClass to the invalid style and
        /// keeps Continue disabled.
        /// </summary>
        public string ValidationMessage { get; set; }

        public string InputClass => !string.IsNullOrEmpty(ValidationMessage) ? "form-control invalid" : "form-control";

        public FolderDetailsStepViewModel(IProgressService progressService,
            INavigationManager navigationManager,
            IWizardService wizardService,
            IUploadImagesService uploadImagesService,
            IStringLocalizer<ImageUpload> localizer,
            INotificationService notificationService,
            IMapsToolkit mapsToolkit,
            IConfiguration configuration,
            ICookie cookieService,
            IBrowserHelper browserHelper) :base(progressService, navigationManager, browserHelper)
        {
            _wizardService = wizardService;
            _uploadImagesService = uploadImagesService;
            _localizer = localizer;
            _notificationService = notificationService;
            _mapsToolkit = mapsToolkit;
            _configuration = configuration;
            _cookieService = cookieService;
        }

        public override Task OnInitializedAsync()
        {
            var imageUploadInfo = _uploadImagesService.GetImageUploadInfo();
            // Both values are null when no upload info is stored yet, which leads to the
            // new-folder path with the map hidden.
            string selectedFolderName = imageUploadInfo?.SelectedFolderName;
            var coordinate = imageUploadInfo?.Coordinate;
            
            SelectedFolderName = selectedFolderName;
            Coordinate = coordinate;

            // The map starts visible only when a coordinate was already stored in the shared info.
            ShowMap = Coordinate != null;

            // Subscribed here and removed in Dispose, so a search raised by the upload service
            // shows the map and zooms in.
            _uploadImagesService.OnSearch += OnSearch;

            // A selected name comes from the folder-select step's radio choice, which means the
            // user picked an existing folder.
            if (!string.IsNullOrEmpty(SelectedFolderName))
            {
                Title = _localizer["SelectCameraFolder"];
                FolderName = SelectedFolderName;

                // Rewrites the shared info so that FolderName mirrors the selected folder and the
                // coordinate is kept; a city stored earlier is not copied into the new object.
                _uploadImagesService.SetImageUploadInfo(new CameraFolderInfo
                {
                    FolderName = FolderName,
                    SelectedFolderName = SelectedFolderName,
                    Coordinate = imageUploadInfo?.Coordinate
                });
            }
            else
            {
                Title = _localizer["NewCameraFolder"];

                bool isNewFolderFlow = true;
                // Marks the new-folder flow in a cookie without awaiting the write; the
                // folder-select step reads it together with IsUploadComplete to decide on a
                // one-time success message.
                _ = _cookieService.SetValue("IsNewFolderFlow", isNewFolderFlow.ToString());

                // Restores a name typed earlier, for example when the user returns to this step,
                // and enables Continue only if such a name exists.
                var savedFolderName = _uploadImagesService.GetImageUploadInfo()?.FolderName;

                if (!string.IsNullOrEmpty(savedFolderName))
                {
                    FolderName = savedFolderName;
                    _wizardService.ToggleContinueState(true);
                }
                else
                {
                    _wizardService.ToggleContinueState(false);
                }
            }
            return base.OnInitializedAsync();
        }

        public void OnSearch()
        {
            ShowMap = true;
            // Raised explicitly because ShowMap is an auto-property and sends no notification on
            // its own.
            OnPropertyChanged(nameof(ShowMap));

            // Zoom level 16 matches the zoom applied after the map loads with a starting
            // coordinate.
            _mapsToolkit.SetZoom(16);
        }

        public override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (_mapsToolkit != null && !LoadedOnce)
            {
                // Set before any await or early return, so a render during loading cannot start a
                // second load and a missing key reports its error only once.
                LoadedOnce = true;
                var apiToken = _configuration["MapboxApiKey"];
                if (string.IsNullOrEmpty(apiToken))
                {
                    _notificationService.ShowError(_localizer["CouldNotLoadMap"]);
                    return;
                }
                try
                {
                    await _mapsToolkit.SetToken(apiToken);
                    // Passes the upload service as a .NET object reference so script code can call
                    // methods on it; the starting coordinate may be null.
                    await _mapsToolkit.LoadMaps(DotNetObjectReference.Create(_uploadImagesService), SATELLITE_STYLE, Coordinate);
                    if (Coordinate != null)
                    {
                        await _mapsToolkit.SetZoom(16);
                    }
                }
                catch
                {
                    // Any failure while setting the token or loading the map becomes the same
                    // localized error notification.
                    _notificationService.ShowError(_localizer["CouldNotLoadMap"]);
                }
                
            }
        }

        public void ToggleMapVisibility()
        {
            ShowMap = !ShowMap;
        }
        public void OnInputChanged(string value)
        {
            FolderName = value;
            // Accepts letters, digits, dot, underscore, @, #, hyphen and whitespace, and the empty
            // string also matches.
            var regex = new Regex("^[a-zA-Z0-9._@#\\-\\s]*$");

            // Length is checked first, so a 25-character name that also contains a slash reports
            // FolderNameTooLong and not InvalidCharacters.
            if (FolderName.Length > 20)
            {
                ValidationMessage = _localizer["FolderNameTooLong"];
            }
            else if (!regex.IsMatch(FolderName))
            {
                ValidationMessage = _localizer["InvalidCharacters"];
            }
            else
            {
                ValidationMessage = string.Empty;
            }

            //Check for duplicate FolderName
            var manualImageInfo = _uploadImagesService.GetManualUploadImageInfo();
            AllowedFolderList = manualImageInfo?.AllowedFolders ?? Enumerable.Empty<ManualImageUploadFolder>();

            if (AllowedFolderList == null)
            {
                _notificationService.ShowError(_localizer["ErrorLoadingFolders"]);
                return;
            }

            // The comparison ignores case, so typing "north cam" when a folder "North Cam" exists
            // counts as a duplicate. A duplicate sets no ValidationMessage, so the input keeps its
            // normal style and the error appears as a notification instead.
            bool isDuplicateFolder = AllowedFolderList.Any(folder =>
            folder.Name.Equals(FolderName, StringComparison.OrdinalIgnoreCase));

            //Update Image Upload Service
            var imageUploadInfo = _uploadImagesService.GetImageUploadInfo();

            // Only updates info that already exists; the new object carries FolderName, Coordinate
            // and City, so a SelectedFolderName stored earlier is not kept.
            if (imageUploadInfo != null)
            {
                _uploadImagesService.SetImageUploadInfo(new CameraFolderInfo
                {
                    FolderName = FolderName,
                    Coordinate = imageUploadInfo.Coordinate,
                    City = imageUploadInfo.City,
                });
            }

            // All three conditions must hold: "   " passes the regex and sets no message, but
            // Continue stays disabled because the name is whitespace only.
            _wizardService.ToggleContinueState(!isDuplicateFolder && !string.IsNullOrWhiteSpace(FolderName) && string.IsNullOrEmpty(ValidationMessage));

            // Runs on every change, so the duplicate notification appears again for each edit
            // while the name still matches an existing folder.
            if (isDuplicateFolder)
            {
                _notificationService.ShowError(_localizer["DuplicateFolder"]);
                return;
            }
        }

        public override bool HandleCustomBack()
        {
            // Moves the wizard back one step itself and returns true.
            _wizardService.PreviousStep();
            return true;
        }
        public override void Dispose()
        {
            // Detaches the search handler so the upload service's event no longer calls into this
            // disposed view model.
            _uploadImagesService.OnSearch -= OnSearch;
            base.Dispose();
        }
    }
}

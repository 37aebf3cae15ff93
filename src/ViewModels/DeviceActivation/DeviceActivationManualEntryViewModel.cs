/*
 * Handles manual entry of a device serial number and modem ID. Input is cleaned as the user types,
 * and each form field change recomputes IsValid, which gates the Enter key. Submission checks the
 * pair with the consumer API, then checks whether the user may add the modem, and then opens the
 * feeder or camera subscription page for its modem type. The app query parameter read at
 * initialization is carried into that subscription link.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Authentication;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using System.Web;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceActivation
{
    public class DeviceActivationManualEntryViewModel : AuthenticatedBaseViewModel
    {
        private readonly INotificationService _notificationService;
        private readonly IStringLocalizer<App> _localizer;
        private readonly ICoreConsumerApiClient _coreConsumerApiClient;
        private readonly IDialogService _dialogService;
        public EditForm DeviceActivationForm;
        public EditContext? _editContext;
        private bool _isValid;
        /// <summary>
        /// The setter raises a change notification when the whole model is replaced. Edits to its
        /// individual fields go through the change handlers below instead.
        /// </summary>
        [SupplyParameterFromForm] public ActivateDeviceModel DeviceData
        {
            get => _deviceData;
            set 
            { 
                _deviceData = value; 
                OnPropertyChanged();
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                OnPropertyChanged();
            }
        }

        private ActivateDeviceModel _deviceData { get; set; } = ActivateDeviceModel.Empty(); 
        private string _appType = string.Empty;

        public DeviceActivationManualEntryViewModel(IProgressService progressService,
                                                    INavigationManager navigationManager,
                                                    INotificationService notificationService,
                                                    ICoreConsumerApiClient client,
                                                    IStringLocalizer<App> localizer,
                                                    IBrowserHelper browserHelper,
                                                    IDialogService dialogService) :
                                                    base(progressService, navigationManager, browserHelper)
        {
            IsBusy = true;
            _notificationService = notificationService;
            _localizer = localizer;
            _coreConsumerApiClient = client;
            _dialogService = dialogService;
        }

        public override async Task OnInitializedAsync()
        {
            var uriBuilder = new Uri(_navigationManager.Uri);
            var queryDictionary = HttpUtility.ParseQueryString(uriBuilder.Query);
            // This is null when the URL has no app parameter, and GetSubscriptionLink then leaves
            // the app part out.
            _appType = queryDictionary["app"];
            await base.OnInitializedAsync();
            // Done after base initialization. While the form reference is null, no handler is
            // attached and IsValid keeps its last value.
            SetEditContext();
        }

        public async Task HandleKeyDown(KeyboardEventArgs e)
        {
            // Enter submits only while IsValid is true, which reflects the last field check or
            // submit step.
            if (e.Key == "Enter" && IsValid)
            {
                await HandleFormSubmit();
            }
        }

        public void SerialNumberChange(string newValue)
        {
            // Writes the cleaned value back, so the field holds the uppercase form with symbols
            // removed.
            DeviceData.SerialNumber = HandleValueChange(newValue);
        }

        public void ModemIdChange(string newValue)
        {
            DeviceData.ModemID = HandleValueChange(newValue);
        }

        public override bool HandleCustomBack()
        {
            _navigationManager.NavigateTo("/activate-device");
            return true;
        }

        public async Task HandleFormSubmit()
        {
            try
            {
                // HandleValueChange trims only the start, so trailing spaces are removed here
                // before any check or API call.
                DeviceData.SerialNumber = DeviceData.SerialNumber.TrimEnd();
                DeviceData.ModemID = DeviceData.ModemID.TrimEnd();
                // Serials with either prefix are refused with a localized dialog before any API
                // call. The comparison is case-sensitive under the current culture.
                if (DeviceData.SerialNumber.StartsWith("E1303", StringComparison.CurrentCulture)
                    || DeviceData.SerialNumber.StartsWith("13033", StringComparison.CurrentCulture))
                {
                    _dialogService.ShowDialog(_localizer["SunsetDeviceText"], _localizer["ActivationNotProcessed"],
                        DialogService.MessageButton.OK, null, DialogService.LayoutType.Mobile);
                    return;
                }

                // Cleared before the API call so the Enter key cannot resubmit while the check
                // runs. Only the catch block sets it back to true, and later field changes
                // recompute it.
                IsValid = false;
                var response = await _coreConsumerApiClient.ValidateSerialAsync(DeviceData.SerialNumber, DeviceData.ModemID);
                // A null response and a response marked invalid both get the same error message.
                if (response != null && response.IsValidSerial)
                {
                    await CanUserAddModem();
                }
                else
                {
                    _notificationService.ShowError(_localizer["InvalidSerialModemCombo"]);
                }
            }
            catch
            {
                // Any exception in the steps above, including the API calls and navigation, shows
                // the same invalid-pair message.
                _notificationService.ShowError(_localizer["InvalidSerialModemCombo"]);
                IsValid = true;
            }
            await Task.CompletedTask;
        }

        private async Task CanUserAddModem()
        {
            // A false result shows the server's own message, while true goes on to look up the
            // modem type.
            var response = await _coreConsumerApiClient.CanUserAddModemAsync(DeviceData.SerialNumber);
            if (!response.Result)
            {
                _notificationService.ShowError(response.Message);
            }
            else
            {
                GetModemTypeResponse modemResponse = await _coreConsumerApiClient.GetModemTypeAsync(DeviceData.SerialNumber);
                if (modemResponse != null)
                {
                    // Exactly F selects the feeder subscription page, and every other plan type
                    // value selects the camera page.
                    if (modemResponse.ModemType.AllowedPlanTypes == "F")
                    {
                        _navigationManager.NavigateTo(GetFeederSubscriptionLink(), false, false);
                    }
                    else
                    {
                        _navigationManager.NavigateTo(GetCameraSubscriptionLink(), false, false);
                    }
                }
                else
                {
                    _notificationService.ShowError(_localizer["GenericErrorMessage"]);
                }
            }
        }

        private string GetCameraSubscriptionLink()
        {
            return GetSubscriptionLink("camera");
        }

        private string GetFeederSubscriptionLink()
        {
            return GetSubscriptionLink("feeder");
        }

        private string GetSubscriptionLink(string deviceType)
        {
            string appType = !string.IsNullOrEmpty(_appType) ? "&app=" + _appType : string.Empty;
            // For example, feeder, serial AB12, modem ID 990 and app type mobile give
            // /activate-device/feeder?serialNumber=AB12&meid=990&app=mobile, with each value
            // inserted as stored.
            return $"/activate-device/{deviceType}?serialNumber={DeviceData.SerialNumber}&meid={DeviceData.ModemID}{appType}";
        }

        private string HandleValueChange(string newValue)
        {
            // Input made up entirely of letters and digits is kept as typed before the trim and
            // uppercase below.
            var regex = new Regex(@"^[a-zA-Z0-9]+$");
            string cleanNewValue = newValue;
            if (!regex.IsMatch(newValue) && newValue != null)
            {
                // Removes every character that is neither a word character nor whitespace, so
                // underscores and inner spaces survive. For example, ab-12 c becomes ab12 c and is
                // returned as AB12 C.
                cleanNewValue = Regex.Replace(newValue, @"[^\w\s]", "");
            }
            return cleanNewValue.TrimStart().ToUpper();
        }

        private void EditContext_OnFieldChanged(object? sender, FieldChangedEventArgs e)
        {
            CheckFormValidation();
        }

        private void CheckFormValidation()
        {
            // Reads the form's current edit context rather than the stored _editContext field.
            bool isValid = AreAllFieldsValid(DeviceActivationForm?.EditContext);
            IsValid = isValid;
        }

        private bool AreAllFieldsValid(EditContext? editContext)
        {
            object model = editContext.Model;
            foreach (var prop in model.GetType().GetProperties())
            {
                var fieldIdentifier = new FieldIdentifier(model, prop.Name);
                // A property marked Required must be both valid and modified, so a required field
                // the user has not touched keeps the form invalid. Other properties only need to
                // be valid, and the loop stops at the first failure.
                bool isValid = prop.GetCustomAttributes(typeof(RequiredAttribute), true).Length > 0 ?
                    (editContext?.IsValid(fieldIdentifier) == true && editContext?.IsModified(fieldIdentifier) == true) :
                    editContext?.IsValid(fieldIdentifier) == true;

                if (!isValid)
                {
                    return false;
                }
            }

            return true;
        }

        private void SetEditContext()
        {
            _editContext = DeviceActivationForm?.EditContext;
            if (_editContext == null)
                return;

            // Unsubscribe first to make sure it will not be double subscribed.
            _editContext.OnFieldChanged -= EditContext_OnFieldChanged;
            _editContext.OnFieldChanged += EditContext_OnFieldChanged;
        }
    }
}

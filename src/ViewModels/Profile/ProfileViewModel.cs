/*
 * Runs an editable user profile form. Initialization loads the reference countries and the current
 * user's account details, and sets the state or province list and labels for the loaded country.
 * It then hooks the form's EditContext so that each field change rechecks validity and marks the
 * profile dirty. Save is allowed only while IsValid and HasChanges are both true; a successful
 * save reloads the profile and hooks the context again. Postal code edits pass the form's own
 * validators first, then an API check of the state and zip pair, whose errors live in a separate
 * ValidationMessageStore. The EditContext comes from UserProfileForm, which the view must assign.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Profile;

public class ProfileViewModel : AuthenticatedBaseViewModel
{
    /// <summary>
    /// Starts as an empty model so bindings have an object before loading; RetrieveDataAsync
    /// replaces it as a whole.
    /// </summary>
    private UserProfileModel _userProfile { get; set; } = UserProfileModel.Empty();

    private readonly INotificationService _notificationService;
    private readonly IStringLocalizer<App> _localizer;
    private readonly ICoreConsumerApiClient _coreConsumerApiClient;
    private readonly IDialogService _dialogService;

    /// <summary>
    /// Begins at the US length; SetDefaultCountrySettings switches it to the Canadian length when
    /// Country is "CA".
    /// </summary>
    public int PostalCodeMaxLength = Constants.UsaPostalCodeMaxLength;

    [SupplyParameterFromForm]
    public UserProfileModel UserProfile
    {
        get => _userProfile;
        set
        {
            _userProfile = value;
            OnPropertyChanged(nameof(UserProfile));
        }
    }

    public EditForm UserProfileForm;
    /// <summary>
    /// Kept so the field-change handler can be removed and re-added on the same context in
    /// SetEditContext.
    /// </summary>
    public EditContext _editContext;

    private bool _isValid;
    public bool IsValid
    {
        get => _isValid;
        set
        {
            _isValid = value;
            OnPropertyChanged(nameof(IsValid));
        }
    }

    /// <summary>
    /// Holds only the API state and zip error for PostalCode. It is null until SetEditContext or
    /// PerformCustomZipCodeValidationAsync creates it.
    /// </summary>
    private ValidationMessageStore _extraValidationMessages;
    private bool _hasChanges;
    public bool HasChanges
    {
        get => _hasChanges;
        set
        {
            _hasChanges = value;
            OnPropertyChanged(nameof(HasChanges));
        }
    }

    public IEnumerable<CountryModel> Countries { get; set; } = new List<CountryModel>();
    public IEnumerable<IStateOrProvinceModel> States { get; set; } = new List<IStateOrProvinceModel>();
    public string PostalCodeFieldLabel = string.Empty;
    public string StateProvinceFieldLabel = string.Empty;
    public string DefaultStateProvinceLabel = string.Empty;

    public ProfileViewModel(
        IProgressService progressService,
        IDialogService dialogService,
        INavigationManager navigationManager,
        INotificationService notificationService,
        ICoreConsumerApiClient client,
        IStringLocalizer<App> localizer,
        IBrowserHelper browserHelper)
        : base(progressService, navigationManager, browserHelper)
    {
        IsBusy = true;
        _notificationService = notificationService;
        _localizer = localizer;
        _coreConsumerApiClient = client;
        _dialogService = dialogService;
    }

    public override async Task OnInitializedAsync()
    {
        ShowProgressIndicator("Loading...");

        Countries = ReferenceData.Countries;
        // The profile must be loaded before SetDefaultCountrySettings so that the lists and labels
        // follow the stored country; the context is hooked last.
        await RetrieveDataAsync();

        SetDefaultCountrySettings();
        await base.OnInitializedAsync();

        // Set up the EditContext and validation stores
        SetEditContext();

        HideProgressIndicator();
    }

    public async Task HandleEmailChange(string newValue)
    {
        UserProfile.Email = newValue ?? string.Empty;
        EditContext editContext = UserProfileForm?.EditContext;
        // Notifying ConfirmEmail makes any rule on it that depends on Email run again. Through the
        // field-change handler, it also sets HasChanges.
        editContext?.NotifyFieldChanged(editContext.Field(nameof(UserProfile.ConfirmEmail)));
        await Task.CompletedTask;
    }

    public bool CanSave()
    {
        return IsValid && HasChanges;
    }

    public override bool HandleCustomBack()
    {
        if (HasChanges)
        {
            // The dialog runs in the background and the method returns true at once. Navigation
            // happens later, and only if the user picks Yes.
            Task.Run(async () =>
            {
                DialogService.ButtonType userWantsToContinue = await _dialogService.ShowDialogNeedPressedAsync(
                    _localizer["UnsavedChangesBody"],
                    _localizer["Unsaved Changes"],
                    DialogService.MessageButton.YesNo,
                    new DialogService.DialogOptions(
                        new[] { "Continue", "Cancel" },
                        false
                    )
                );
                if (userWantsToContinue == DialogService.ButtonType.Yes)
                {
                    _navigationManager.NavigateTo("manage-account", false, true);
                }

                return;
            });
        }
        else
        {
            _navigationManager.NavigateTo("manage-account", false, true);
        }

        return true;
    }

    public async Task HandleFormSubmit()
    {
        try
        {
            ShowProgressIndicator("Saving...", false);
            // Both flags are cleared so Save stays disabled while the request runs.
            IsValid = false;
            HasChanges = false;
            await UpdateUserProfile();
        }
        catch
        {
            // A thrown failure restores IsValid but leaves HasChanges false. An unsuccessful
            // response inside UpdateUserProfile restores both flags.
            _notificationService.ShowError(_localizer["UserProfileUpdateError"]);
            IsValid = true;
        }
        finally
        {
            HideProgressIndicator();
        }

        await Task.CompletedTask;
    }

    public void NavigateToChangePassword()
    {
        _navigationManager.NavigateTo("change-password", false, true);
    }

    public async Task NavigateToDeleteAccountAsync()
    {
        _navigationManager.NavigateTo("account-delete", false, true);
    }

    private async Task UpdateUserProfile(bool isChangePassword = false)
    {
        UpdateAccountParameters parameters = UserProfile.Adapt<UpdateAccountParameters>();
        UpdateAccountResponse response = await _coreConsumerApiClient.AccountUpdateAsync(parameters);
        // Success needs a non-null response whose Result is true. The server copy is then re-read,
        // and the handler and a new message store are attached to the form's current EditContext.
        if (response != null && response.Result)
        {
            _notificationService.ShowOperationSuccessful(_localizer["UserProfileUpdateSuccess"]);
            await RetrieveDataAsync();
            SetEditContext();
        }
        else
        {
            _notificationService.ShowError(_localizer["UserProfileUpdateError"]);
            IsValid = true;
            HasChanges = true;
        }
    }

    public async Task StateZipChanged()
    {
        bool zipLengthValidationSuccessful = ValidateZipCodeLength();
        // The API is called only after the local validators accept the postal code.
        if (zipLengthValidationSuccessful)
        {
            await PerformCustomZipCodeValidationAsync();
        }
    }

    public async Task HandleZipChange(string newValue)
    {
        UserProfile.PostalCode = newValue ?? string.Empty;
        if (UserProfileForm?.EditContext != null) await StateZipChanged();
        await Task.CompletedTask;
    }

    /// <summary>
    /// Returns false for an empty code or a missing form. The earlier API error is cleared first,
    /// because GetValidationMessages reads every store and a stale pair error would otherwise
    /// count. NotifyFieldChanged then reruns the field's validators, also marking the profile
    /// dirty, and the code is valid only when no message remains.
    /// </summary>
    public bool ValidateZipCodeLength()
    {
        if (string.IsNullOrEmpty(UserProfile.PostalCode))
        {
            return false;
        }

        EditContext editContext = UserProfileForm?.EditContext;
        if (editContext == null)
        {
            return false;
        }

        var validationMessageStore = new ValidationMessageStore(editContext);
        if (UserProfile.PostalCode != null)
        {
            _extraValidationMessages.Clear(() => UserProfile.PostalCode);
        }

        editContext?.NotifyFieldChanged(editContext.Field(nameof(UserProfile.PostalCode)));
        IEnumerable<string> validationMessages = editContext?.GetValidationMessages(editContext.Field(nameof(UserProfile.PostalCode)));
        bool isValid = validationMessages != null && !validationMessages.Any();

        return isValid;
    }

    public async Task HandleCountryChanged()
    {
        // When the country selection changes, we reset the fields (that contains state types) to the default state
        // This is done to avoid validation errors when switching between countries
        // and to ensure that the state, postal code and city are reset to their default values.
        // We also set the default country settings to ensure that the form is valid with the new country.
        // We also check if the form is valid and set the IsValid property accordingly.
        SetDefaultCountrySettings();
        if (_userProfile.PostalCode != null)
        {
            // The old API error is dropped before the postal code is reset, so it cannot linger
            // under the new country.
            _extraValidationMessages.Clear(() => UserProfile.PostalCode);
        }

        UserProfile.State = string.Empty;
        // PostalCode becomes null while State and City become empty. Each of the three
        // notifications below also sets HasChanges.
        UserProfile.PostalCode = null;
        UserProfile.City = string.Empty;
        EditContext editContext = UserProfileForm?.EditContext;
        editContext?.NotifyFieldChanged(editContext.Field(nameof(UserProfile.PostalCode)));
        editContext?.NotifyFieldChanged(editContext.Field(nameof(UserProfile.State)));
        editContext?.NotifyFieldChanged(editContext.Field(nameof(UserProfile.City)));
        editContext?.NotifyValidationStateChanged();

        // Now check the entire form for validity with the new values
        CheckFormValidation();
        await Task.CompletedTask;
    }

    private async Task PerformCustomZipCodeValidationAsync()
    {
        // The pair check needs postal code, state and country all present and a form to report
        // into.
        if (string.IsNullOrEmpty(UserProfile.PostalCode) ||
            string.IsNullOrEmpty(UserProfile.State) ||
            string.IsNullOrEmpty(UserProfile.Country))
        {
            return;
        }

        EditContext editContext = UserProfileForm?.EditContext;
        if (editContext is null)
        {
            return;
        }

        // Custom validation for the state/zip combo
        _extraValidationMessages = new(editContext);
        BoolValueResponse isValidStateZipCombo = await _coreConsumerApiClient.IsValidStateZipComboAsync(UserProfile.PostalCode, UserProfile.State, UserProfile.Country);
        if (!isValidStateZipCombo.Response)
        {
            // "CA" gets the province wording, and every other country gets the zip and state
            // wording.
            if (UserProfile.Country == "CA")
            {
                _extraValidationMessages?.Add(() => UserProfile.PostalCode, _localizer["InvalidPostalCodeProvinceCombo"]);
            }
            else
            {
                _extraValidationMessages?.Add(() => UserProfile.PostalCode, _localizer["InvalidZipStateCountryCombo"]);
            }

            editContext?.NotifyValidationStateChanged();
        }

        // Runs whether or not the pair is valid, so IsValid reflects an added or absent API error.
        CheckFormValidation();
    }

    private void EditContext_OnFieldChanged(object sender, FieldChangedEventArgs e)
    {
        CheckFormValidation();
        // Any edit sets HasChanges, even one that restores the original value.
        HasChanges = true;
    }

    private void CheckFormValidation()
    {
        var isValid = AreAllFieldsValid(UserProfileForm?.EditContext);
        IsValid = isValid;
    }

    /// <summary>
    /// Walks the model's public properties by reflection and asks the EditContext about each one. A
    /// field counts as invalid only when some store holds a message for it, so a field never
    /// validated passes. The first invalid field ends the loop with false.
    /// </summary>
    private bool AreAllFieldsValid(EditContext editContext)
    {
        var model = editContext.Model;
        var properties = model.GetType().GetProperties();
        foreach (var property in properties)
        {
            var fieldIdentifier = new FieldIdentifier(model, property.Name);
            if (editContext?.IsValid(fieldIdentifier) == false)
            {
                return false;
            }
        }

        return true;
    }

    private void SetDefaultCountrySettings()
    {
        // Only "CA" selects provinces and Canadian labels; any other value, including null or
        // empty, gets US states and labels.
        States = UserProfile.Country == "CA" ? ReferenceData.Provinces : ReferenceData.States;
        PostalCodeFieldLabel = UserProfile.Country == "CA" ? _localizer["PostalCode"] : _localizer["ZipCode"];
        DefaultStateProvinceLabel = UserProfile.Country == "CA" ? _localizer["SelectYourProvince"] : _localizer["SelectYourState"];
        StateProvinceFieldLabel = UserProfile.Country == "CA" ? _localizer["Province"] : _localizer["State"];
        PostalCodeMaxLength = UserProfile.Country == "CA" ? Constants.CanadaPostalCodeMaxLength : Constants.UsaPostalCodeMaxLength;
    }

    private async Task RetrieveDataAsync()
    {
        int currentUserId = await _coreConsumerApiClient.GetCurrentUserIdAsync();
        // A user id of 0 is treated as no user, and the profile stays as it was.
        if (currentUserId != 0)
        {
            UserDetailsResponse userDetails = await _coreConsumerApiClient.AccountDetailsAsync(false, currentUserId.ToString());
            UserProfile = userDetails.Adapt<UserProfileModel>();
        }
    }

    private void SetEditContext()
    {
        _editContext = UserProfileForm?.EditContext;
        if (_editContext == null)
        {
            return;
        }
        _extraValidationMessages = new ValidationMessageStore(_editContext);
        // Removing the handler before adding it leaves exactly one subscription, even though this
        // runs at initialization and again after each successful save.
        _editContext.OnFieldChanged -= EditContext_OnFieldChanged;
        _editContext.OnFieldChanged += EditContext_OnFieldChanged;
    }
}

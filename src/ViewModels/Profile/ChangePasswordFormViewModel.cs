/*
 * Runs a change-password form on top of a Blazor EditContext. It watches field changes, checks
 * that every model property is valid and filled, and reports that flag and the model to its parent
 * through event callbacks. The EditContext comes from ChangePasswordForm, which must be assigned
 * before OnInitializedAsync runs, or no field-change handler is attached there. A
 * ValidationMessageStore holds the "current password not correct" message:
 * HandleCurrentPasswordCheck adds it, and editing the current password clears it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Microsoft.Extensions.Localization;
using System.Text.RegularExpressions;
using Constants = ELLEDEX.Blazor.Consumer.Site.Client.Common.Constants;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Profile;

public class ChangePasswordFormViewModel : AuthenticatedBaseViewModel
{
    #region Fields

    private readonly IStringLocalizer<App>? _localizer;
    private readonly IDialogService _dialogService;
    private bool _isValid;
    /// <summary>
    /// The handlers reach the EditContext through this field. HandleNewPasswordChange and
    /// HandleCurrentPasswordChange skip their field notifications while it or its EditContext is
    /// null.
    /// </summary>
    public EditForm? ChangePasswordForm;
    private EditContext? _changePasswordContext;
    private ValidationMessageStore? _passwordNotCorrect;

    #endregion

    #region Properties

    public EventCallback<bool> OnValidationStateChanged { get; set; }
    public EventCallback<ChangePasswordModel> OnModelChanged { get; set; }

    public EventCallback OnClearPasswordIncorrect { get; set; }

    public string PasswordSpecialCharacters => "!@#$%^&*()+";

    [SupplyParameterFromForm]
    public ChangePasswordModel ChangePasswordModel
    {
        get => _changePasswordModel;
        set
        {
            _changePasswordModel = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// CheckPasswordStrength adds 20 per rule met, so the value is one of 0, 20, 40, 60, 80 or 100.
    /// </summary>
    public int PasswordStrength { get; set; } = 0;

    public bool IsValid
    {
        get => _isValid;
        set
        {
            _isValid = value;
            OnPropertyChanged();
        }
    }

    private ChangePasswordModel _changePasswordModel { get; set; } = ChangePasswordModel.Empty();

    #endregion
    public ChangePasswordFormViewModel(IProgressService progressService, INavigationManager navigationManager, IStringLocalizer<App> localizer, IBrowserHelper browserHelper, IDialogService dialogService) :
        base(progressService, navigationManager, browserHelper)
    {
        IsBusy = true;
        _localizer = localizer;
        isBackButtonHidden = false;
        _dialogService = dialogService;
    }

    public override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // If the form is not captured yet, the method returns here with no OnFieldChanged
        // subscription, and _passwordNotCorrect stays null until HandleCurrentPasswordCheck
        // creates it.
        _changePasswordContext = ChangePasswordForm?.EditContext;
        if (_changePasswordContext == null)
        {
            return;
        }
        _passwordNotCorrect = new ValidationMessageStore(_changePasswordContext);

        //Manual Validation
        _changePasswordContext.OnFieldChanged += EditContext_OnFieldChanged;
    }

    /// <summary>
    /// On each field change the validity callback fires before the model callback.
    /// </summary>
    private async void EditContext_OnFieldChanged(object? sender, FieldChangedEventArgs e)
    {
        await CheckFormValidation();
        await OnModelChanged.InvokeAsync(ChangePasswordModel);
    }

    public override bool HandleCustomBack()
    {
        _navigationManager.NavigateTo("/profile", false, true);
        return true;
    }

    private async Task CheckFormValidation()
    {
        var result = AreAllFieldsValid(ChangePasswordForm?.EditContext!);
        IsValid = result;
        await OnValidationStateChanged.InvokeAsync(IsValid);
    }

    /// <summary>
    /// Walks every public property of the model by reflection. A property fails if the EditContext
    /// holds a message for it or its value is null or renders as an empty string. For example, a
    /// valid CurrentPassword "abc" with NewPassword "" returns false at NewPassword. Any property
    /// added to the model becomes required.
    /// </summary>
    private bool AreAllFieldsValid(EditContext editContext)
    {
        var model = editContext.Model;

        foreach (var property in model.GetType().GetProperties())
        {
            var fieldIdentifier = new FieldIdentifier(model, property.Name);
            var isValid = editContext?.IsValid(fieldIdentifier) ?? false;

            var value = property.GetValue(model);

            if (!isValid || value == null || string.IsNullOrEmpty(value.ToString()))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Length counts only above seven characters: "abcdefg" gets 0 from it and "abcdefgh" gets 20.
    /// The third check needs the alphanumeric pattern plus at least one digit. Null or empty input
    /// resets the score to 0 without running any pattern.
    /// </summary>
    public void CheckPasswordStrength(string newPassword)
    {
        if (string.IsNullOrEmpty(newPassword))
        {
            PasswordStrength = 0;
            return;
        }
        var strength = 0;
        if (newPassword.Length > 7)
            strength += 20;

        if (Regex.IsMatch(newPassword, Constants.LOWER_UPPER_REGEX))
            strength += 20;

        if (Regex.IsMatch(newPassword, Constants.ALPHA_NUMERIC_REGEX) && Regex.IsMatch(newPassword, "[0-9]"))
            strength += 20;

        if (Regex.IsMatch(newPassword, Constants.SPECIAL_CHAR_REGEX))
            strength += 20;

        if (Regex.IsMatch(newPassword, Constants.DOUBLE_SPECIAL_CHAR_REGEX))
            strength += 20;

        PasswordStrength = strength;
    }

    public void HandleNewPasswordChange(string newPassword)
    {
        ChangePasswordModel.NewPassword = newPassword;
        CheckPasswordStrength(newPassword);

        // Manually trigger the validation for the ConfirmNewPassword field whenever the NewPassword changes
        var editContext = ChangePasswordForm?.EditContext;
        // Revalidates ConfirmNewPassword against the new value, but only once that field has
        // content.
        if (editContext != null && !string.IsNullOrEmpty(ChangePasswordModel.ConfirmNewPassword))
        {
            editContext.NotifyFieldChanged(editContext.Field(nameof(ChangePasswordModel.ConfirmNewPassword)));
        }
    }

    /// <summary>
    /// Because this is async void, callers cannot await the store reset. A null value is stored as
    /// an empty string.
    /// </summary>
    public async void HandleCurrentPasswordChange(string newValue)
    {
        ChangePasswordModel.CurrentPassword = newValue ?? string.Empty;
        //update validation on bound text box when current password changes
        var editContext = ChangePasswordForm?.EditContext;
        if (editContext != null && !string.IsNullOrEmpty(ChangePasswordModel.NewPassword))
        {
            editContext.NotifyFieldChanged(editContext.Field(nameof(ChangePasswordModel.NewPassword)));
        }

        //if current password not valid message is displayed
        //reset state to get new server side validation
        if (_passwordNotCorrect != null)
        {
            // Runs only once the store exists. The parent is told to drop its flag first, then
            // every stored message is cleared and the form is told to redraw.
            await OnClearPasswordIncorrect.InvokeAsync();
            _passwordNotCorrect.Clear();
            _changePasswordContext?.NotifyValidationStateChanged();
        }

    }

    public void HandleCurrentPasswordCheck(bool passwordNotCorrect)
    {
        if (_changePasswordContext == null)
        {
            return;
        }
        if (_passwordNotCorrect == null)
        {
            _passwordNotCorrect = new ValidationMessageStore(_changePasswordContext);
        }
        if (passwordNotCorrect)
        {
            // Only when the form has no messages at all. If any field already has one, including
            // CurrentPassword from an earlier call, neither a message nor a dialog is added, so
            // repeated calls do not stack.
            if (!_changePasswordContext.GetValidationMessages().Any())
            {
                _passwordNotCorrect.Add(() => ChangePasswordModel.CurrentPassword, _localizer!["CurrentPasswordNotCorrect"]);
                _changePasswordContext?.NotifyValidationStateChanged();
                _dialogService.ShowInformationDialog(_localizer!["TryAgain"], _localizer!["PasswordIncorrect"], DialogService.LayoutType.Mobile);
            }
        }
        else
        {
            _passwordNotCorrect.Clear(() => ChangePasswordModel.CurrentPassword);
            _changePasswordContext?.NotifyValidationStateChanged();
        }
    }
}

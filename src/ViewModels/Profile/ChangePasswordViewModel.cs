/*
 * Carries out the password change for the profile page. It keeps the latest model and validity
 * flag passed to its handler methods, maps the model to UpdatePasswordParameters with Mapster and
 * calls the core consumer API. Success shows a dialog, empties the model and issues a new FormKey.
 * An exception from the API call sets PasswordNotCorrect, which HandleClearPasswordIncorrect
 * resets.
 */
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using Microsoft.Extensions.Localization;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Profile;
public class ChangePasswordViewModel : AuthenticatedBaseViewModel
{
    #region Fields

    private readonly INotificationService? _notificationService;
    private readonly IStringLocalizer<App>? _localizer;
    private readonly ICoreConsumerApiClient? _coreConsumerApiClient;
    private readonly IDialogService? _dialogService;
    private string _formKey = Guid.NewGuid().ToString();
    private bool _passwordNotCorrect = false;
    #endregion

    #region Properties
    /// <summary>
    /// Starts as a random GUID and gets a new one after each successful change, raising a property
    /// change.
    /// </summary>
    public string FormKey
    {
        get { return _formKey; }
        set { _formKey = value; OnPropertyChanged(); }
    }

    public bool IsChangePasswordFormValid { get; set; }
    public ChangePasswordModel ChangePasswordModel { get; set; }

    public bool PasswordNotCorrect
    {
        get { return _passwordNotCorrect; }
        set { _passwordNotCorrect = value; OnPropertyChanged(); }
    }
    #endregion

    #region Constructors
    public ChangePasswordViewModel(IProgressService progressService, INavigationManager navigationManager, INotificationService notificationService, ICoreConsumerApiClient client, IStringLocalizer<App> localizer, IBrowserHelper browserHelper, IDialogService dialogService) :
        base(progressService, navigationManager, browserHelper)
    {
        IsBusy = true;
        _notificationService = notificationService;
        _localizer = localizer;
        _coreConsumerApiClient = client;
        _dialogService = dialogService;
    }
    #endregion

    public override async Task OnInitializedAsync()
    {
        ShowProgressIndicator("Loading...");
        await base.OnInitializedAsync();
        HideProgressIndicator();
    }

    public override bool HandleCustomBack()
    {
        _navigationManager.NavigateTo("/profile", false, true);
        return true;
    }

    public async Task<bool> HandleChangePassword()
    {
        bool result = false;
        try
        {
            // Cleared before the call and never set true here, so after any attempt the flag stays
            // false until HandleChangePasswordValidationStateChanged reports otherwise.
            IsChangePasswordFormValid = false;
            result = await ChangePassword();
            if (result)
            {
                FormKey = Guid.NewGuid().ToString();
            }
        }
        catch
        {
            // Reached only by exceptions ChangePassword does not catch itself, such as a failure
            // in the Mapster mapping, which runs outside its try.
            _notificationService!.ShowError(_localizer!["ChangePasswordError"]);
            IsChangePasswordFormValid = false;
            return false;
        }
        return result;
    }

    private async Task<bool> ChangePassword()
    {
        var changePasswordParameters = ChangePasswordModel.Adapt<UpdatePasswordParameters>();
        try
        {
            // Suppressed for the call and restored in finally on every path.
            _notificationService!.DisableErrorNotification();
            var result = await _coreConsumerApiClient!.UpdatePasswordAsync(changePasswordParameters);
            if (result != null)
            {
                _dialogService!.ShowInformationDialog(_localizer!["PasswordSuccessfullyChanged"], _localizer!["Success"], DialogService.LayoutType.Mobile);
                // Replaces the reference, so the object earlier passed to
                // HandleChangePasswordModelChanged is no longer the one mapped next time.
                ChangePasswordModel = ChangePasswordModel.Empty();
                return true;
            }
        }
        catch
        {
            // Any exception from the call is treated as a wrong current password, whatever its
            // cause.
            PasswordNotCorrect = true;
            IsChangePasswordFormValid = false;
            return false;
        }
        finally
        {
            _notificationService!.EnableErrorNotification();
        }

        // A null API result ends here, with PasswordNotCorrect left unchanged.
        return false;
    }

    public void HandleChangePasswordValidationStateChanged(bool isValid)
    {
        IsChangePasswordFormValid = isValid;
    }

    public void HandleChangePasswordModelChanged(ChangePasswordModel model)
    {
        // Keeps the caller's object, so later edits to it are what ChangePassword maps.
        ChangePasswordModel = model;
    }

    public void HandleClearPasswordIncorrect()
    {
        PasswordNotCorrect = false;
    }
}

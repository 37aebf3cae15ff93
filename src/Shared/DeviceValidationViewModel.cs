/*
 * Base view model for pages opened with a device's serialNumber and meid in the query string. On
 * initialization it reads the query, keeps the app type and a reactivation flag from local
 * storage, and validates the device through IValidationHelper. Only when the device is valid does
 * it save serial and MEID to local storage and call the subclass's RetrieveDataAsync. GoBack later
 * relies on the captured app type and flag to choose between web routes and a mobile deep link.
 */
using Blazored.LocalStorage;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using System.Web;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public abstract class DeviceValidationViewModel : AuthenticatedBaseViewModel
{
    private readonly INotificationService _notificationService;
    private readonly IValidationHelper _deviceValidationHelper;
    protected readonly IStringLocalizer<App> _localizer;

    protected readonly ILocalStorageService _localStorageService;

    /// <summary>
    /// Set by SetUserAndDeviceValidity; a missing query parameter leaves the field null rather than
    /// empty.
    /// </summary>
    protected string _deviceSN = string.Empty;
    protected string _meid = string.Empty;
    protected string _appType = string.Empty;
    protected string _isReactivating = string.Empty;

    /// <summary>
    /// Stays false when serial or MEID is absent, when validation fails, or when an exception
    /// occurs before the result arrives; RetrieveDataAsync then never runs.
    /// </summary>
    public bool IsDeviceValid { get; protected set; }

    public DeviceValidationViewModel(INotificationService notificationService,
        IValidationHelper deviceValidationHelper,
        INavigationManager navigationManager,
        ILocalStorageService localStorageService,
        IProgressService progressService,
        IStringLocalizer<App> localizer,
        IBrowserHelper browserHelper) : base(progressService, navigationManager, browserHelper)
    {
        _notificationService = notificationService;
        _deviceValidationHelper = deviceValidationHelper;
        _localStorageService = localStorageService;
        _localizer = localizer;
    }

    public override async Task OnInitializedWithLoadingAsync()
    {
        IsBusy = true;
        await SetUserAndDeviceValidity();
        if (IsDeviceValid)
        {
            await RetrieveDataAsync();
        }

        IsBusy = false;
    }

    protected void GoBack()
    {
        // A null or empty app type, for example when no app parameter was given, takes the mobile
        // branch.
        if (string.Equals(_appType, "web", StringComparison.OrdinalIgnoreCase))
        {
            // This flag is read from local storage, not the query, and matches the text true in
            // any casing.
            if (string.Equals(_isReactivating, "true", StringComparison.OrdinalIgnoreCase))
            {
                _navigationManager.NavigateTo("/canceled-device-subscriptions", forceLoad: false, replace: true);
            }
            else {
                _navigationManager.NavigateTo("/activate-device?app=web", forceLoad: false, replace: true);
            }
        }
        else
        {
            ReturnToMobileApp();
        }
    }

    private void ReturnToMobileApp()
    {
        var path = RedirectToMobileWorkflow.GetCancelWorkflowPath(true);
        _navigationManager.OpenDeepLink(path);

    }

    protected abstract Task RetrieveDataAsync();

    private async Task SetUserAndDeviceValidity()
    {
        try
        {
            ShowProgressIndicator("Loading...");

            // new Uri requires an absolute address; if parsing fails, the catch below shows the
            // generic error.
            var queryString = HttpUtility.ParseQueryString(new Uri(_navigationManager.Uri).Query);
            var token = queryString["token"];
            _deviceSN = queryString["serialNumber"];
            _meid = queryString["meid"];
            _appType = queryString["app"];

            string? isReactivating = await _localStorageService.GetItemAsync<string>("IsReactivating");
            _isReactivating = isReactivating ?? string.Empty;

            // Saved before validation, so it is stored even when the device check is skipped or
            // fails.
            await _localStorageService.SetItemAsync("app", _appType);

            // Unless both values are present, no API call is made.
            if (!string.IsNullOrEmpty(_deviceSN) && !string.IsNullOrEmpty(_meid))
            {
                IsDeviceValid = await _deviceValidationHelper.ValidateDevice(_deviceSN, _meid);
                if (IsDeviceValid)
                {
                    await _localStorageService.SetItemAsync("SerialNumber", _deviceSN);
                    await _localStorageService.SetItemAsync("Meid", _meid);
                }
            }
        }
        catch
        {
            _notificationService.ShowError(_localizer["GenericErrorMessage"]);
        }
        finally
        {
            // Runs on both success and failure, so the indicator shown at the start is hidden
            // either way.
            HideProgressIndicator();
        }
    }
}

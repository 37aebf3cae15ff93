/*
 * Manages a Blazor WebAssembly client's sign-in state by keeping a bearer token and a pending
 * return path in browser local storage. EnsureLoggedIn is the entry point. It accepts a login from
 * the last five minutes. Otherwise it stores and probes a supplied token against the consumer API,
 * and if that fails it asks the access token provider for a fresh token through TryUpdateToken. On
 * success it sends the user to any saved return path and stops the demo account with a dialog; on
 * failure it saves the current path and navigates to the login page. A static last-login time is
 * shared by every instance and is reset by Logout and by failed probes.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.ServerServices;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.Authentication
{
    public class MMAuthenticationService : IMMAuthenticationService
    {
        private const string DefaultRedirectPath = "/gallery";

        private const string BearerTokenStorageKey = "MMBlazorBearerToken";

        private const string MMAuthStateStorageKey = "MMAuthState";

        private const string LoginPath = "/authentication/login";

        private const string DemoAccountEmail = "demo@demo-account.example";

        private ILocalStorageService _localStorageService;

        private IAccessTokenProvider _tokenProvider;

        private readonly IUserService _userService;

        private INavigationManager _navigationManager;

        private IDateTimeService _dateTimeService;

        private readonly IDialogService _dialogService;

        private readonly IStringLocalizer<App> _localizer;

        private readonly string _consumerScope;

        private readonly ICoreConsumerApiClient _coreConsumerApiClient;

        /// <summary>
        /// Static, so every instance sees the same value; MinValue means no recent login and makes
        /// the five-minute check in EnsureLoggedIn fail.
        /// </summary>
        private static DateTime _lastLoginTime = DateTime.MinValue;

        public MMAuthenticationService(IAccessTokenProvider tokenProvider,
            ILocalStorageService localStorageService,
            INavigationManager navigationManager,
            IConfiguration config,
            ICoreConsumerApiClient coreConsumerApiClient,
            IDateTimeService dateTimeService,
            IUserService userService,
            IDialogService dialogService,
            IStringLocalizer<App> localizer)
        {
            _userService = userService;
            _dialogService = dialogService;
            _tokenProvider = tokenProvider;
            _localStorageService = localStorageService;
            _navigationManager = navigationManager;
            // A missing "ConsumerScope" setting fails construction with an ApplicationException;
            // this value is the only scope TryUpdateToken requests.
            _consumerScope = config["ConsumerScope"] ?? throw new ApplicationException("ConsumerScope value is not defined in configs");
            _coreConsumerApiClient = coreConsumerApiClient;
            _dateTimeService = dateTimeService;
            _localizer = localizer;
        }

        public async Task<string> GetBearerTokenFromStorage()
        {
            return await _localStorageService.GetItemAsStringAsync(BearerTokenStorageKey);
        }

        private async Task StoreBearerToken(string token)
        {
            await _localStorageService.SetItemAsync(BearerTokenStorageKey, token);
        }

        private async Task ClearBearerToken()
        {
            await _localStorageService.RemoveItemAsync(BearerTokenStorageKey);
        }

        private async Task<MMAuthState?> GetAuthState()
        {
            return await _localStorageService.GetItemAsync<MMAuthState>(MMAuthStateStorageKey);
        }

        private async Task ClearAuthState()
        {
            await _localStorageService.RemoveItemAsync(MMAuthStateStorageKey);
        }

        private async Task SetAuthState(MMAuthState authState)
        {
            await _localStorageService.SetItemAsync(MMAuthStateStorageKey, authState);
        }

        public async Task Logout()
        {
            // Reset first so the next EnsureLoggedIn cannot take the five-minute shortcut and read
            // a token that has just been removed.
            _lastLoginTime = DateTime.MinValue;
            await ClearBearerToken();
            await ClearAuthState();
            // Sign-out only happens when the injected token provider also implements the remote
            // authentication service; otherwise local storage is already cleared and an exception
            // is thrown.
            if (_tokenProvider is IRemoteAuthenticationService<RemoteAuthenticationState> remoteAuthState)
            {
                await remoteAuthState.SignOutAsync(new RemoteAuthenticationContext<RemoteAuthenticationState>
                {
                    State = new RemoteAuthenticationState
                    {
                        ReturnUrl = LoginPath
                    }
                });
            }
            else
            {
                throw new ApplicationException("User not logged in or logout was unsuccessful.");
            }
        }

        public async Task<bool> EnsureLoggedIn(string token)
        {
            var validBearer = false;

            // The path does NOT include the base uri, so it will just be "gallery" if the uri is "<base>/gallery"
            var currentPath = _navigationManager.Uri.Remove(0, _navigationManager.BaseUri.Length);

            //Just use a 5 minute buffer since we just obtained the token from this function
            if (_lastLoginTime > _dateTimeService.Now.AddSeconds(-300))
            {
                // Inside the window the passed token is replaced and the API probe below is
                // skipped.
                validBearer = true;
                token = await GetBearerTokenFromStorage();
            }

            if (!validBearer && !String.IsNullOrWhiteSpace(token))
            {
                // Stored before the probe and left in storage even if the probe throws; only
                // _lastLoginTime records the failure.
                await StoreBearerToken(token);
                try
                {
                    // The result is discarded; any exception from this call counts as an invalid
                    // token.
                    await _coreConsumerApiClient.GetCurrentUserIdAsync();
                    validBearer = true;
                    _lastLoginTime = _dateTimeService.Now;
                }
                catch (Exception ex)
                {
                    _lastLoginTime = DateTime.MinValue;
                    validBearer = false;
                    Console.WriteLine(ex.Message);
                }
            }

            // Read once up front because the saved return path decides both the root-path redirect
            // and where to go after a successful login.
            var authState = await GetAuthState();

            // Handles landing on the root path with no stored return path by redirecting to the default page
            if (currentPath == "" && authState == null)
            {
                // NavigateTo does not end this method, so the checks below still run with
                // currentPath as "".
                _navigationManager.NavigateTo(DefaultRedirectPath, replace: true);
            }

            // TryUpdateToken runs only when the recent or supplied token did not validate, and it
            // can throw instead of returning false.
            if (validBearer || await TryUpdateToken())
            {
                // For the demo account this returns false after the dialog, without clearing the
                // saved return path or navigating.
                if (await CheckDemoAccount(currentPath))
                    return false;

                if (authState != null)
                {
                    // Cleared before navigating so a saved path is used once; for example, saved
                    // "orders" with current "" navigates to "/orders".
                    await ClearAuthState();
                    if (currentPath != authState.ReturnPath)
                    {
                        _navigationManager.NavigateTo("/" + authState.ReturnPath, replace: true);
                    }
                    else if (currentPath == "")
                    {
                        _navigationManager.NavigateTo(DefaultRedirectPath, replace: true);
                    }
                }

                return true;
            }

            // The root path is never saved, so after login the root-path branch sends the user to
            // the default page instead.
            if (!String.IsNullOrEmpty(currentPath))
            {
                await SetAuthState(new MMAuthState { ReturnPath = currentPath });
            }

            // replace: true keeps the page that needed login out of the browser history.
            _navigationManager.NavigateTo(LoginPath, replace: true);

            return false;
        }

        public async Task<bool> CheckDemoAccount(string currentPath)
        {
            var title = _localizer["Alert_DemoAccount_Title"];
            var body = _localizer["Alert_DemoAccountNoAccess"];

            if (await IsDemoAccount())
            {
                // A substring match, so any path containing "activate-device" gets the device
                // message.
                if (currentPath.Contains("activate-device"))
                {
                    body = _localizer["Alert_DemoAccountDevices"];
                }

                // Waits for the user to press OK before reporting the demo account.
                await _dialogService.ShowDialogNeedPressedAsync(body, title, DialogService.MessageButton.OK);
                return true;
            }

            return false;
        }

        public async Task<bool> IsDemoAccount()
        {
            var accountDetails = await _userService.GetAccountDetailsAsync();
            // The comparison ignores case; null account details or a null username give false.
            return string.Equals(accountDetails?.Username, DemoAccountEmail, StringComparison.InvariantCultureIgnoreCase);
        }

        public async Task<bool> TryUpdateToken()
        {
            var tokenResult = await _tokenProvider.RequestAccessToken(new AccessTokenRequestOptions { Scopes = new[] { _consumerScope } });

            // Any status other than Success returns false, so EnsureLoggedIn saves the path and
            // goes to the login page.
            if (tokenResult.Status != AccessTokenResultStatus.Success)
                return false;

            if (tokenResult.TryGetToken(out var token))
            {
                string? value = token?.Value;
                if (value == null) {
                    throw new ApplicationException("Token obtained was null!");
                }
                await StoreBearerToken(value);
                // Refreshing the time opens a new five-minute window for EnsureLoggedIn.
                _lastLoginTime = _dateTimeService.Now;
                return true;
            }

            throw new ApplicationException("Something went wrong with obtaining token after successful token request.");
        }
    }

    /// <summary>
    /// Saved in local storage under MMAuthStateStorageKey; ReturnPath is relative to the base URI
    /// with no leading slash, which is why EnsureLoggedIn adds "/" before navigating.
    /// </summary>
    public class MMAuthState
    {
        public string ReturnPath { get; set; } = string.Empty;
    }
}

/*
 * Sits in the HttpClient pipeline as a delegating handler. It stamps each outgoing request with a
 * bearer token read from browser local storage and a UserDeviceId header, then forwards the
 * request. Any failure is caught, including a non-success status. The handler then shows a generic
 * localized error, except for a 401 or for a 404 on a path containing user/creditcard, and hides
 * the progress indicator. Finally it rethrows, except on a 401, where it navigates to login,
 * deletes the stored token and returns a bare 401 response.
 */
using Blazored.LocalStorage;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using System.Net.Http.Headers;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public class DefaultConsumerApiRequestHandler : DelegatingHandler
{
    private readonly INotificationService _notificationService;
    private readonly IStringLocalizer<App> _stringLocalizer;
    private readonly ILocalStorageService _localStorage;
    private readonly IUserDeviceIdService _userDeviceIdService;
    private readonly IProgressService _progressService;
    private readonly INavigationManager _navigationManager;

    public DefaultConsumerApiRequestHandler(
        ILocalStorageService localStorage,
        IUserDeviceIdService userDeviceIdService,
        INotificationService notificationService,
        IStringLocalizer<App> localizer,
        IProgressService progressService,
        INavigationManager navigationManager)
    {
        _notificationService = notificationService;
        _stringLocalizer = localizer;
        _progressService = progressService;
        _localStorage = localStorage;
        _userDeviceIdService = userDeviceIdService;
        _navigationManager = navigationManager;
    }

    protected override async Task<System.Net.Http.HttpResponseMessage> SendAsync(System.Net.Http.HttpRequestMessage request, CancellationToken cancellationToken)
    {
        System.Net.Http.HttpResponseMessage? httpResponseMessage = null;

        try
        {
            // SignOut clears this same storage key after a 401.
            var token = await _localStorage.GetItemAsync<string>("MMBlazorBearerToken", cancellationToken);

            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            request.Headers.Add("UserDeviceId", await _userDeviceIdService.GetDeviceIdAsync());


            httpResponseMessage = await base.SendAsync(request, cancellationToken);

            // Turns a non-success status into an HttpRequestException that carries the StatusCode,
            // so HTTP errors and transport failures both reach the catch block below.
            httpResponseMessage.EnsureSuccessStatusCode();
        }
        catch (Exception ex)
        {
            var isHopepage = (request.RequestUri != null) &&
                             request.RequestUri.AbsolutePath.Contains("user/creditcard", StringComparison.CurrentCultureIgnoreCase);

            // Transport failures raise HttpRequestException with a null StatusCode, so they count
            // as neither 404 nor 401: they show the generic error and are rethrown.
            var isNotFoundException = ex is System.Net.Http.HttpRequestException &&
                ((System.Net.Http.HttpRequestException)ex).StatusCode.Equals(System.Net.HttpStatusCode.NotFound);

            var isUnauthorizedException = ex is System.Net.Http.HttpRequestException &&
                ((System.Net.Http.HttpRequestException)ex).StatusCode.Equals(System.Net.HttpStatusCode.Unauthorized);

            // Example: a 404 from a user/creditcard path shows no message but is still rethrown; a
            // 404 on any other path shows the generic error.
            if (!(isHopepage && isNotFoundException))
            {
                if (!(ex is System.Net.Http.HttpRequestException && ((System.Net.Http.HttpRequestException)ex).StatusCode == System.Net.HttpStatusCode.Unauthorized))
                    _notificationService.ShowError(_stringLocalizer["GenericErrorMessage"]);
            }

            _progressService.HideProgressIndicator();

            if (isUnauthorizedException)
            {
                // replace: true swaps the current history entry for the login page instead of
                // adding one.
                _navigationManager.NavigateTo("/authentication/login", forceLoad: false, replace: true);
                await SignOut();
                // Callers receive this empty 401 response instead of an exception, so they have to
                // inspect the status themselves.
                httpResponseMessage = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                throw;
            }
        }

        return httpResponseMessage!;
    }

    private async Task SignOut()
    {
        await _localStorage.RemoveItemAsync("MMBlazorBearerToken");
    }
}

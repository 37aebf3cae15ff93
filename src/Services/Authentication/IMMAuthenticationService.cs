/*
 * Authentication contract: it checks or refreshes a token, reads the stored bearer token, detects
 * demo accounts and logs out.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.Authentication;

public interface IMMAuthenticationService
{
    Task<bool> EnsureLoggedIn(string? token);
    Task<string> GetBearerTokenFromStorage();
    Task<bool> IsDemoAccount();
    Task<bool> TryUpdateToken();
    Task Logout();
}

/*
 * Renders nothing and, on initialization, sends the user to authentication/login. The current URI
 * is carried as an escaped returnUrl, and the history entry is replaced.
 */
using Microsoft.AspNetCore.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
public class RedirectToLogin : ComponentBase
{
    [Inject]
    private INavigationManager Navigation { get; set; } = default!;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // No UI to render. We just redirect in OnInitialized.
    }

    protected override void OnInitialized()
    {
        try
        {
            // The check skips any URI already containing "login", which keeps the login page
            // itself from redirecting again.
            if (!Navigation.Uri.Contains("login"))
            {
                // replace: true means the back button does not return to the page that triggered
                // the redirect.
                Navigation.NavigateTo("authentication/login" +
                                    $"?returnUrl={Uri.EscapeDataString(Navigation.Uri)}",
                                    forceLoad: false, replace: true);
            }

        }
        catch (Exception ex)
        {
            // Failures are only written to the console. The component then stays on the current
            // page with nothing rendered.
            System.Console.WriteLine(ex.Message);
        }
    }
}

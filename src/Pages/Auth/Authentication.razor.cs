/*
 * Serves the /authentication/{action} route. A "logout" action is handled here by awaiting the
 * injected service's Logout, and nothing is rendered for it. Any other action value is handed to
 * RemoteAuthenticatorView, which renders and processes it.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Authentication;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Auth;

[Route("/authentication/{action}")]
[WebAssemblyRenderMode]
public partial class Authentication : global::Microsoft.AspNetCore.Components.ComponentBase
{
    [Parameter]
    public string? Action { get; set; }

    [Inject]
    private IMMAuthenticationService AuthenticationService { get; set; } = null!;

    protected override async Task OnParametersSetAsync()
    {
        // Returning here skips base.OnParametersSetAsync for logout, so only other actions reach
        // the base call.
        if (Action == "logout")
        {
            await AuthenticationService.Logout();
            return;
        }

        await base.OnParametersSetAsync();
    }

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
	{
		// Keeps the remote view out of the tree for logout, so that action runs only through the
		// service call above.
		if (!(Action == "logout"))
		{
			builder.OpenComponent<global::Microsoft.AspNetCore.Components.WebAssembly.Authentication.RemoteAuthenticatorView>(0);
			builder.AddComponentParameter(1, "Action", ((string)(Action)));
			builder.CloseComponent();
		}
	}

        /// <summary>
        /// Gives this page interactive WebAssembly rendering, with prerendering turned off by the
        /// false argument.
        /// </summary>
        private sealed class WebAssemblyRenderModeAttribute : global::Microsoft.AspNetCore.Components.RenderModeAttribute
        {
            private static global::Microsoft.AspNetCore.Components.IComponentRenderMode ModeImpl { get; } =
            new global::Microsoft.AspNetCore.Components.Web.InteractiveWebAssemblyRenderMode(false);
            public override global::Microsoft.AspNetCore.Components.IComponentRenderMode Mode => ModeImpl;
        }
}

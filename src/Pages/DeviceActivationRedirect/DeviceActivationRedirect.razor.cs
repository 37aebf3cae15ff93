/*
 * Takes a modem id and a serial number from the URL path and hands them to the view model; for
 * example, /activate/mid=A1/sn=B2 gives ModemId "A1" and SerialNumber "B2". The page's own markup
 * is only an empty PageError.
 */
using Microsoft.AspNetCore.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceActivationRedirect;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DeviceActivationRedirect;

[Route("/activate/mid={ModemId}/sn={SerialNumber}")]
[WebAssemblyRenderMode]
public partial class DeviceActivationRedirect : AuthenticatedComponent<DeviceActivationRedirectViewModel>
{
    [Parameter]
    public string? ModemId { get; set; }

    [Parameter]
    public string? SerialNumber { get; set; }

    /// <summary>
    /// The values are copied once, before base.OnInitialized, so they are already set when the base
    /// initialization runs. If the route values change later on the same instance, the parameters
    /// update but the view model does not.
    /// </summary>
    protected override void OnInitialized()
    {
        ViewModel.ModemId = ModemId;
        ViewModel.SerialNumber = SerialNumber;
        base.OnInitialized();
    }

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
	{
		builder.OpenComponent<global::ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout.PageError>(0);
		builder.CloseComponent();
	}

        private sealed class WebAssemblyRenderModeAttribute : global::Microsoft.AspNetCore.Components.RenderModeAttribute
        {
            private static global::Microsoft.AspNetCore.Components.IComponentRenderMode ModeImpl { get; } =
            new global::Microsoft.AspNetCore.Components.Web.InteractiveWebAssemblyRenderMode(false);
            public override global::Microsoft.AspNetCore.Components.IComponentRenderMode Mode => ModeImpl;
        }
}

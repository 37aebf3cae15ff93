/*
 * Code-behind for the manual device activation entry page, which exposes the next button's
 * automation ID and injects JS interop and a localizer. After the component first renders, it
 * calls a browser-side closeKeyboardOnEnter function once.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceActivation;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DeviceActivation;

public partial class DeviceActivationManualEntry : AuthenticatedComponent<DeviceActivationManualEntryViewModel>
{
    public const string BUTTON_DEVICE_ACTIVATION_MANUAL_ENTRY_NEXT_AUTOMATION_ID =
        "btn-device-activation-next";

    #region Injections

    [Inject]
    private IJSRuntime JSRuntime { get; set; }
    
    //localization
    [Inject]
    private IStringLocalizer<App> Loc { get; set; }

    #endregion

    /// <summary>
    /// JS interop is only usable once the component has rendered, so the call happens here rather
    /// than during initialization.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The firstRender check limits the call to the first render, so later re-renders of the
        // same instance do not repeat it.
        if (firstRender)
        {
            await JSRuntime.InvokeVoidAsync("closeKeyboardOnEnter");
        }
    }
}

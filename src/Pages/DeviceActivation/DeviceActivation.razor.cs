/*
 * Code-behind for a device activation page, built on an authenticated base component with its own
 * view model. It injects a localizer for its text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceActivation;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DeviceActivation;
public partial class DeviceActivation : AuthenticatedComponent<DeviceActivationViewModel>
{
    /// <summary>
    /// Test automation ids for the manual-entry and scan buttons.
    /// </summary>
    public const string BUTTON_DEVICE_ACTIVATION_ENTER_MANUALLY_AUTOMATION_ID = "EnterManuallyButtonId";
    public const string BUTTON_DEVICE_ACTIVATION_SCAN_AUTOMATION_ID = "ScanButtonId";

    #region Injections
    [Inject]
    private IStringLocalizer<App> Loc { get; set; }
    #endregion
}

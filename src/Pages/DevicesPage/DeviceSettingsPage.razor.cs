using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DevicesPage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage;

[Route("/settings")]
[Layout(typeof(Components.Layout.WebLayout))]
public partial class DeviceSettingsPage : AuthenticatedComponent<DeviceSettingsPageViewModel>
{
    /// <summary>
    /// The device settings page container automation id.
    /// </summary>
    public const string DEVICE_SETTINGS_PAGE_CONTAINER_AUTOMATION_ID = "device-settings-page-container";

    /// <summary>
    /// The device settings deviceid query parameter.
    /// </summary>
    public const string DEVICE_SETTINGS_DEVICEID_QUERY_PARAM = "deviceid";

    /// <summary>
    /// The device settings meid query parameter.
    /// </summary>
    public const string DEVICE_SETTINGS_MEID_QUERY_PARAM = "meid";

    /// <summary>
    /// The button device settings save settings automation id.
    /// </summary>
    public const string BUTTON_DEVICESETTINGS_SAVE_SETTINGS_AUTOMATION_ID = "btn-device-save-settings";

    /// <summary>
    /// Gets or sets the localizer.
    /// </summary>
    [Inject]
    private IStringLocalizer<App> Loc { get; set; }
}

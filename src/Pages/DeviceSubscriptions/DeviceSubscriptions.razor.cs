/*
 * Code-behind for the page at /device-subscriptions, which derives from AuthenticatedComponent
 * with a DeviceSubscriptionsViewModel as its view model. It injects a JS runtime and an App-keyed
 * localizer and defines string constants for automation ids.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceSubscriptions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DeviceSubscriptions;

[Route("/device-subscriptions")]
public partial class DeviceSubscriptions : AuthenticatedComponent<DeviceSubscriptionsViewModel>
{
    [Inject]
    private IJSRuntime JSRuntime { get; set; } = default!;

    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = default!;

    /// <summary>
    /// These are public constants, so other code can refer to these automation id strings by name
    /// instead of repeating the literals.
    /// </summary>
    public const string DEVICE_SUBSCRIPTIONS_CONTAINER_AUTOMATION_ID = "device-subscription-container";
    public const string DEVICE_SUBSCRIPTIONS_NAVIGATE_TO_PLAN_INFO_AUTOMATION_ID =
        "device-subscription-navigate-to-plan-info";
    public const string DEVICE_SUBSCRIPTIONS_CARD_AUTOMATION_ID = "device-subscription-card";
    public const string DEVICE_SUBSCRIPTIONS_IMAGE_AUTOMATION_ID = "device-subscription-image";
    public const string DEVICE_SUBSCRIPTIONS_DEVICE_NAME_AUTOMATION_ID = "device-subscription-device-name";
    public const string DEVICE_SUBSCRIPTIONS_MODEM_TYPE_AUTOMATION_ID = "device-subscription-modem-type";
    public const string DEVICE_SUBSCRIPTIONS_NO_DEVICES_AUTOMATION_ID = "device-subscription-no-device";
    public const string DEVICE_SUBSCRIPTIONS_GET_DEVICE_AUTOMATION_ID = "device-subscription-get-device";

    /// <summary>
    /// Initialization handler.
    /// </summary>
    protected override void OnInitialized()
    {
        // Only the base initialization runs here, so any setup that AuthenticatedComponent does
        // still happens.
        base.OnInitialized();
    }
}

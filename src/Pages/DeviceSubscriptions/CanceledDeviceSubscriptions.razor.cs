/*
 * Holds the code-behind half of a partial Blazor component: public automation ID strings that
 * markup or tests can reference, a JavaScript runtime and a localizer supplied by injection, and
 * an initialization hook that only runs the base behavior.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceSubscriptions;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using Microsoft.AspNetCore.Components.Web;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DeviceSubscriptions
{
	public partial class CanceledDeviceSubscriptions
    {
        /// <summary>
        /// These are public const fields, so their values are compiled into any code that
        /// references them; changing one means rebuilding those callers.
        /// </summary>
        public const string DEVICE_SUBSCRIPTIONS_CONTAINER_AUTOMATION_ID = "device-subscription-container";
        public const string DEVICE_SUBSCRIPTIONS_CARD_AUTOMATION_ID = "device-subscription-card";
        public const string DEVICE_SUBSCRIPTIONS_IMAGE_AUTOMATION_ID = "device-subscription-image";
        public const string DEVICE_SUBSCRIPTIONS_DEVICE_NAME_AUTOMATION_ID = "device-subscription-device-name";
        public const string DEVICE_SUBSCRIPTIONS_DEVICE_MEID_AUTOMATION_ID = "device-subscription-device_meid";
        public const string DEVICE_SUBSCRIPTIONS_REMOVE_DEVICE_AUTOMATION_ID = "device-subscription-remove-device";
        public const string DEVICE_SUBSCRIPTIONS_REACTIVATE_DEVICE_AUTOMATION_ID = "device-subscription-reactivate-device";
        public const string DEVICE_SUBSCRIPTIONS_NO_DEVICES_AUTOMATION_ID = "device-subscription-no-device";
        public const string DEVICE_SUBSCRIPTIONS_GET_DEVICE_AUTOMATION_ID = "device-subscription-get-device";

        /// <summary>
        /// Blazor sets [Inject] properties after construction, before OnInitialized runs, so they
        /// cannot be used in a constructor.
        /// </summary>
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// The localizer is keyed on App, so lookups resolve against the resources tied to that
        /// type.
        /// </summary>
        [Inject]
        private IStringLocalizer<App> Loc { get; set; }

        /// <summary>
        /// Runs once, synchronously, when the component is first initialized and before its first
        /// render.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
        }
    }
}

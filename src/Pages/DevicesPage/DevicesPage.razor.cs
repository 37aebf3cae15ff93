/*
 * Code-behind for the dashboard page at /dashboard, built on an authenticated component that
 * supplies a DevicesPageViewModel. Card events pass straight to the view model, which does the
 * navigation and firmware-update work. The page itself holds only injected services, constant
 * automation IDs and a percentage helper.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage.DeviceInfoCard;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage.FeederLevelInfoCard;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DevicesPage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage
{
    [Route("/dashboard")]
    public partial class DevicesPage : AuthenticatedComponent<DevicesPageViewModel>
    {
        [Inject] private IConfiguration Configuration { get; set; } = default!;
        [Inject] private IStringLocalizer<Resources.App> Loc { get; set; } = default!;

        public const string DEVICES_PAGE_CONTAINER_AUTOMATION_ID = "devices-page-plan-container";
        public const string NO_DEVICES_AUTOMATION_ID = "no-devices-plan-container";
        public const string CANCELS_ON_CONTAINER_AUTOMATION_ID = "cancels-on-container";
        public const string BUTTON_UNDO_CANCELLATION_AUTOMATION_ID = "button-undo-cancellation";

        /// <summary>
        /// Collapsing a card navigates to that device's settings through the view model.
        /// </summary>
        private void OnCardCollapsed(DeviceModel device)
        {
            ViewModel.NavToDeviceSettings(device);
        }
        /// <summary>
        /// Returns the view model's task unawaited, so the caller awaits the firmware-update work.
        /// </summary>
        private Task OnFirmwareUpdateClicked(DeviceModel device)
        {
            return ViewModel.HandleFirmwareUpdateClickAsync(device);
        }

        /// <summary>
        /// Truncates toward zero and yields 0 when totalBytes is 0 to avoid dividing by zero; 250
        /// free of 1000 gives 25.
        /// </summary>
        private int CalculatePercentage(long freeBytes, long totalBytes)
        {
            return totalBytes == 0 ? 0 : (int)(((double)freeBytes / totalBytes) * 100);
        }

    }
}

/*
 * Offers the two ways to start a device activation, manual entry or QR scanning. Its back action
 * goes to the subscription management page.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Microsoft.AspNetCore.Components.Forms;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceActivation
{
    public class DeviceActivationViewModel : AuthenticatedBaseViewModel
    {
        /// <summary>
        /// Holds the same navigation manager instance that the constructor also passes to the base,
        /// and it hides the inherited field of the same name.
        /// </summary>
        private readonly INavigationManager _navigationManager;
        public DeviceActivationViewModel(IProgressService progressService,
                                         INavigationManager navigationManager,
                                         IBrowserHelper browserHelper) :
                                         base(progressService, navigationManager, browserHelper)
        {
            _navigationManager = navigationManager;
        }
        public void NavigateToManualEntry()
        {
            _navigationManager.NavigateTo("/activate-manual-entry");
        }
        public void NavigateToScan()
        {
            _navigationManager.NavigateTo("/activate-qr-scanner");
        }

        public override bool HandleCustomBack()
        {
            // Registered as the page's back action by the base initialization.
            _navigationManager.NavigateTo("/manage-subscriptions", false, true);
            return true;
        }
    }
}

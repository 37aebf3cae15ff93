/*
 * Fills in the text of a completion page after device activation and offers two ways on. One opens
 * the mobile app through a browser script, and the other returns to start another activation. The
 * text depends on FlowPage, which must be set before initialization runs the loading step.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Authentication;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Complete
{
    public class CompleteViewModel : AuthenticatedBaseViewModel
    {
        public int FlowPage { get; set; }
        public string CompleteTitle { get; set; }
        public string CompleteDescription { get; set; }
        public string CompleteButtonText { get; set; }
        public string AppRedirectDeepLink { get; set; }
        private readonly IJSRuntime _jsRuntime;
        private readonly IStringLocalizer<App> _localizer;
        private readonly IConfiguration _config;

        public CompleteViewModel(INavigationManager navigationManager,
                                 IProgressService progressService,
                                 IStringLocalizer<App> localizer,
                                 IBrowserHelper browserHelper,
                                 IConfiguration config,
                                 IJSRuntime jsRuntime) :
                                 base(progressService, navigationManager, browserHelper)
        {
            _localizer = localizer;
            _jsRuntime = jsRuntime;
            // Built once in the constructor from the DeepLink_Host setting followed by
            // /?dld=devices. A missing setting leaves only that suffix.
            AppRedirectDeepLink = $"{config["DeepLink_Host"]}/?dld=devices";
        }

        public override async Task OnInitializedWithLoadingAsync()
        {
            SetValueForText(FlowPage);
        }

        public void SetValueForText(int pageValue)
        {
            // Only page 0 has text, so any other value leaves the title, description and button
            // text as they were.
            if (pageValue == 0)
            {
                CompleteTitle = _localizer["ActivationComplete"];
                CompleteDescription = _localizer["HeadToAppDeviceActivation"];
                CompleteButtonText = _localizer["CompleteButtonActivation"];
            }
        }

        public async Task NavigateToMobileApp()
        {
            // The script is called with no arguments from this model.
            await _jsRuntime.InvokeVoidAsync("openDeepLinkWithFallback");
        }

        public void NavigateToActivateAnotherDevice()
        {
            // Starts a new activation at the page where the user picks an activation method.
            _navigationManager.NavigateTo("/activate-device");
        }
    }
}

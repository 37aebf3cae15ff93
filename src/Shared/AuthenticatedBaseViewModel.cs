/*
 * Base for the view models of signed-in pages. Before initialization it shows a loading indicator
 * and applies the back-button settings. Initialization then detects a mobile browser, registers
 * the custom back handler and runs the subclass loading step, hiding the indicator afterwards.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Authentication;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared
{
    public abstract class AuthenticatedBaseViewModel : BaseViewModel
    {
        public AuthenticatedBaseViewModel(IProgressService progressService,
                                          INavigationManager navigationManager,
                                          IBrowserHelper browserHelper) :
                                          base(progressService, navigationManager, browserHelper)
        {
        }

        public override Task OnPreInitializedAsync()
        {
            ShowProgressIndicator("Loading...");
            // The flags come from the base model, and setting them in the pre-initialization step
            // applies them before any of the awaited setup below runs.
            _navigationManager.BackDisabled = isBackButtonDisabled;
            _navigationManager.BackHidden = isBackButtonHidden;
            return Task.CompletedTask;
        }

        public override async Task OnInitializedAsync()
        {
            try
            {
                ShowProgressIndicator("Loading...");
                IsMobile = await _browserHelper.IsMobile();
                // Registers this model's HandleCustomBack, so a subclass that overrides it takes
                // over the back action for its page.
                _navigationManager.SetCustomBackAction(HandleCustomBack);
                await OnInitializedWithLoadingAsync();
            }
            finally
            {
                // Runs even when the subclass loading step throws, so the indicator shown above
                // never stays on screen after initialization ends.
                HideProgressIndicator();
            }
        }

        public virtual Task Logout()
        {
            _navigationManager.NavigateTo("authentication/logout");
            return Task.CompletedTask;
        }
    }
}

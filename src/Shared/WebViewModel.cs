/*
 * Concrete view model that sets the inherited isBackButtonHidden flag to true at construction and
 * otherwise adds nothing to AuthenticatedBaseViewModel.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Services;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public class WebViewModel : AuthenticatedBaseViewModel
{
    public WebViewModel(IProgressService progressService, INavigationManager navigationManager, IBrowserHelper browserHelper) : base(progressService, navigationManager, browserHelper)
    {
        isBackButtonHidden = true;
    }
}

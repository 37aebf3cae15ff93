/*
 * Drives the overview step and keeps the user's choice to skip the overview in a cookie, which the
 * parent wizard reads at startup to jump straight to folder selection.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System.Threading.Tasks;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages.Steps
{
    public class OverviewStepViewModel : BaseViewModel
    {
        private bool _doNotShowOverview;

        private ICookie _cookieService { get; set; }

        public OverviewStepViewModel(Services.IProgressService progressService,
            Services.INavigationManager navigationManager,
            ICookie cookie, Shared.IBrowserHelper browserHelper) : base(progressService, navigationManager, browserHelper)
        {
            _cookieService = cookie;
            isBackButtonHidden = true;
        }

        public bool DoNotShowOverview
        {
            get => _doNotShowOverview;
            set
            {
                _doNotShowOverview = value;
                // Writes the cookie on every set without awaiting it; bool.ToString gives "True"
                // or "False", which bool.Parse reads back.
                _ = _cookieService.SetValue("DoNotShowOverview", DoNotShowOverview.ToString());
            }
        }

        public override async Task OnInitializedAsync()
        {
            var doNotShowOverview = await _cookieService.GetValue("DoNotShowOverview", "");
            // When the cookie is absent, the default false stays; otherwise assigning through the
            // property writes the same value back to the cookie.
            if (!string.IsNullOrEmpty(doNotShowOverview))
            {
                DoNotShowOverview = bool.Parse(doNotShowOverview);
            }

            await base.OnInitializedAsync();
        }
    }
}

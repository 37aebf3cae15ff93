/*
 * Renders a back button that redraws whenever the injected navigation service changes its back
 * state. Three service events are subscribed on initialization, and Dispose removes the same three
 * handlers, so Dispose has to run for the subscriptions to end.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared
{
    public partial class BackNavigationButton
    {
        [Parameter] public RenderFragment ChildContent { get; set; } = null!;
        [Inject] private INavigationManager Navigation { get; set; } = null!;

        protected override void OnInitialized()
        {
            Navigation.OnBackDisabledChanged += StateHasChanged;
            Navigation.OnBackHiddenChanged += StateHasChanged;
            Navigation.OnHasBackButtonChanged += StateHasChanged;

            base.OnInitialized();
        }

        public void Dispose()
        {
            Navigation.OnBackDisabledChanged -= StateHasChanged;
            Navigation.OnBackHiddenChanged -= StateHasChanged;
            Navigation.OnHasBackButtonChanged -= StateHasChanged;
        }

        private void NavigateBack()
        {
            // Both flags are checked, so clicking a disabled or hidden button does nothing.
            if (Navigation.BackDisabled == false && Navigation.BackHidden == false)
            {
                Navigation.NavigateBack();
            }
        }
    }
}

/*
 * Renders its child content only after sign-in. Initialization reads a token from the query string
 * and asks the authentication service to ensure a login. A task completion source links
 * initialization to rendering, so after-render work waits until initialization has finished,
 * including the base component's own.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Authentication;
using System.Web;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared
{
    public abstract class AuthenticatedComponent<TViewModel> : BaseComponent<TViewModel> where TViewModel : IBaseViewModel
    {
        [Inject]
        private IMMAuthenticationService AuthService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        public bool IsAuthenticated { get; set; } = false;
        protected override async Task OnInitializedAsync()
        {
            await OnPreInitializedAsync();
            IsAuthenticated = false;
            var uriBuilder = new Uri(NavigationManager.Uri);
            var queryDictionary = HttpUtility.ParseQueryString(uriBuilder.Query);
            // This is null when the URL has no token parameter, and it is passed to the service as
            // is.
            var token = queryDictionary["token"];

            try
            {
                IsAuthenticated = await AuthService.EnsureLoggedIn(token);
            }
            catch
            {
                // A thrown error leaves IsAuthenticated false and notifies the view model. A false
                // result without an error also renders nothing, but calls no failure handler.
                OnAuthenticationFailed();
            }

            await base.OnInitializedAsync();
            _initializationCompletionSource.SetResult(true);
        }

        protected virtual void OnAuthenticationFailed()
        {
            ViewModel.OnAuthenticationFailed();
        }

        private TaskCompletionSource<bool> _initializationCompletionSource = new TaskCompletionSource<bool>();
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!IsAuthenticated)
            {
                return; //don't even process the underlying layouts - we're not authenticated.
            }

            builder.AddContent(0, ChildContent);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Holds back the base after-render step until OnInitializedAsync has called SetResult.
            await _initializationCompletionSource.Task;
            await base.OnAfterRenderAsync(firstRender);
        }
    }
}

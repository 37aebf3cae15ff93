/*
 * Wraps the Blazor NavigationManager and keeps its own stack of previous URIs for an in-app back
 * action. Each forward NavigateTo pushes the current URI before it delegates. NavigateBack first
 * offers the step to an optional custom handler, then pops the stack and navigates to that URI.
 * Three back-button flags hold UI state and raise their own change events; nothing in this class
 * ties them to the stack. The remaining members pass straight through to NavigationManager.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Configuration;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services
{
    public class MMNavigationManager : INavigationManager
    {
        /// <summary>
        /// Grows by one for each forward navigation and shrinks by one for each NavigateBack that
        /// reaches it; nothing in this class clears it.
        /// </summary>
        private readonly Stack<string> _history;
        private bool _backDisabled;
        private Func<bool> _customBackAction;
        private bool _backHidden;
        private bool _hasBackButton;

        private NavigationManager _navigationManager;
        private IConfiguration _configuration;

        public MMNavigationManager(NavigationManager navigationManager, IConfiguration config)
        {
            _navigationManager = navigationManager;
            _configuration = config;
            _history = new Stack<string>();
            // Starts with back disabled and hidden, but with a back button present.
            _backDisabled = true;
            _backHidden = true;
            _hasBackButton = true;
        }

        public event Action? OnBackDisabledChanged;
        public event Action? OnBackHiddenChanged;
        public event Action? OnHasBackButtonChanged;

        public string BaseUri => _navigationManager.BaseUri;
        public string Uri => _navigationManager.Uri;
        public string HistoryEntryState => _navigationManager.HistoryEntryState;
        public bool BackDisabled
        {
            get => _backDisabled;
            set
            {
                // Raises the event only on a real change, so assigning the same value twice
                // notifies once; the other two flags follow the same rule.
                if (_backDisabled != value)
                {
                    _backDisabled = value;
                    OnBackDisabledChanged?.Invoke();
                }
            }
        }
        public bool HasBackButton
        {
            get => _hasBackButton;
            set
            {
                if (_hasBackButton != value)
                {
                    _hasBackButton = value;
                    OnHasBackButtonChanged?.Invoke();
                }
            }
        }
        public bool BackHidden
        {
            get => _backHidden;
            set
            {
                if (_backHidden != value)
                {
                    _backHidden = value;
                    OnBackHiddenChanged?.Invoke();
                }
            }
        }

        public void NavigateTo(string uri, bool forceLoad = false)
        {
            _history.Push(_navigationManager.Uri);
            // Because replace is true, the browser's current history entry is replaced, so going
            // back inside the app relies on _history.
            _navigationManager.NavigateTo(uri, forceLoad, true);
        }
        public void NavigateTo(string uri, bool forceLoad = false, bool replace = true, bool isBackNavigation = false)
        {
            // Back navigation must pass isBackNavigation as true; otherwise the page being left is
            // pushed, and the next back step returns to it.
            if (!isBackNavigation)
                _history.Push(_navigationManager.Uri);
            _navigationManager.NavigateTo(uri, forceLoad, replace);
        }
        public void NavigateTo(string uri, NavigationOptions options)
        {
            _history.Push(_navigationManager.Uri);
            _navigationManager.NavigateTo(uri, options);
        }

        public void Refresh(bool forceReload = false) => _navigationManager.Refresh(forceReload);

        public IDisposable RegisterLocationChangingHandler(Func<LocationChangingContext, ValueTask> locationChangingHandler)
            => _navigationManager.RegisterLocationChangingHandler(locationChangingHandler);

        public Uri ToAbsoluteUri(string relativeUri) => _navigationManager.ToAbsoluteUri(relativeUri);
        public string ToBaseRelativePath(string uri) => _navigationManager.ToBaseRelativePath(uri);

        public void SetCustomBackAction(Func<bool> customBackAction)
        {
            _customBackAction = customBackAction;
        }

        public void ClearCustomBackAction()
        {
            _customBackAction = null;
        }

        public void NavigateBack()
        {
            // A custom handler that returns true takes over the back step; one that returns false
            // lets the stack handle it.
            if (_customBackAction != null && _customBackAction())
                return;

            // With an empty stack, the call does nothing.
            if (_history.Count > 0)
            {
                var prevUrl = _history.Pop();
                _navigationManager.NavigateTo(prevUrl, false, true);
            }
        }

        public string GetUriWithQueryParameters(IReadOnlyDictionary<string, object?> parameters)
            => _navigationManager.GetUriWithQueryParameters(parameters);

        public void OpenDeepLink(string relativePath)
        {
            // Only one leading question mark is removed, so "?a=1" and "a=1" both go to
            // DeepLink_Host + "/?a=1"; an unset host concatenates as empty. Deep links are not
            // pushed onto _history.
            if (relativePath.StartsWith("?"))
            {
                relativePath = relativePath.Remove(0,1);
            }

            _navigationManager.NavigateTo(_configuration["DeepLink_Host"] + "/?" + relativePath, false);
        }
    }
}

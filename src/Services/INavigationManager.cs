/*
 * Blazor navigation members, plus back-button state held in three flags, each with its own change
 * event. It also offers back navigation with an optional custom action, deep links and
 * query-string building.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public interface INavigationManager
{
    string BaseUri { get; }
    string Uri { get; }

    string HistoryEntryState { get; }

    bool BackDisabled { get; set; }
    bool BackHidden { get; set; }
    bool HasBackButton { get; set; }

    /// <summary>
    /// A call with two arguments binds here instead of to the four-parameter overload, because C#
    /// prefers the candidate that fills no default parameters.
    /// </summary>
    void NavigateTo(string? uri, bool forceLoad);

    /// <summary>
    /// A call with only a uri resolves here, with replace true. A back navigation is not pushed
    /// onto the history stack.
    /// </summary>
    void NavigateTo(string? uri, bool forceLoad = false, bool replace = true, bool isBackNavigation = false);

    /// <summary>
    /// This form takes the framework's NavigationOptions instead of separate flags.
    /// </summary>
    void NavigateTo(string uri, NavigationOptions options);

    void Refresh(bool forceReload = false);

    Uri ToAbsoluteUri(string relativeUri);

    string ToBaseRelativePath(string uri);

    IDisposable RegisterLocationChangingHandler(Func<LocationChangingContext, ValueTask> locationChangingHandler);

    void NavigateBack();

    /// <summary>
    /// A custom back action is a Func&lt;bool&gt;, and ClearCustomBackAction removes it.
    /// </summary>
    void SetCustomBackAction(Func<bool> customBackAction);

    void ClearCustomBackAction();

    string GetUriWithQueryParameters(IReadOnlyDictionary<string, object> parameters);
    
    void OpenDeepLink(string relativePath);

    event Action OnBackDisabledChanged;
    event Action OnBackHiddenChanged;
    event Action OnHasBackButtonChanged;
}

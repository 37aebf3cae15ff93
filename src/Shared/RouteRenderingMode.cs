namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

// This class is used to determine the rendering mode for a given route.
// The rendering mode can be either server-side or client-side.
public static class RouteRenderingMode
{
    // This is the list of server routes.
    // Each route is represented as a regex pattern.
    // If a route matches one of these patterns, it is rendered server-side.
    private static readonly List<string> ServerRoutes = new();

    // This method determines the rendering mode for a given route.
    // It takes the route as a parameter and returns true if the route matches one of the server routes, false otherwise.
    public static bool IsServerRendered(string route)
    {
        // Query text is dropped before matching, but fragments are kept; with no server routes
        // listed this always returns false.
        var uri = new Uri(route, UriKind.RelativeOrAbsolute);
        var newRoute = uri.IsAbsoluteUri ? uri.PathAndQuery : uri.OriginalString;
        //Lets sanitize a bit, remove any parameters, fragments, etc
        var indexToRemove = newRoute.IndexOf('?');
        if (indexToRemove != -1)
        {
            newRoute = newRoute.Substring(0, indexToRemove);
        }
        //find corresponding server route
        foreach (var item in ServerRoutes)
        {
            // Patterns are unanchored, so a pattern matches anywhere in the path unless it
            // includes ^ or $.
            if (System.Text.RegularExpressions.Regex.IsMatch(newRoute, item))
            {
                return true;
            }
        }
        return false;
    }
}

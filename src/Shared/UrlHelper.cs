/*
 * Rebuilds an absolute URL from scheme, host, path and query, dropping port, user info and
 * fragment.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public static class UrlHelper
{
    public static string EscapeURLPathAndQuery(this string url)
    {
        var uri = new Uri(url);
        return uri.Scheme + "://" + uri.Host + uri.PathAndQuery;
    }
}

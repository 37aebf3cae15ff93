using Microsoft.Extensions.Configuration;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Extensions;

/// <summary>
///  Extension methods for IConfiguration.
/// </summary>
public static class ClientConfigurationExtentions
{
    /// <summary>
    /// Gets the time zone from the configuration.
    /// </summary>
    /// <param name="configuration"></param>
    /// <returns>The time zone string.</returns>
    public static string GetTimeZone(this IConfiguration configuration)
    {
        // A missing TimeZone key falls back to America/Chicago, so this never returns null.
        return configuration["TimeZone"] ?? "America/Chicago";
    }
}

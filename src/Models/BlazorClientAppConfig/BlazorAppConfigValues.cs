/*
 * Holds the client app's settings in two shapes with the same nine nullable string properties. One
 * is a static class shared across the process, and the other is an instance class. Because the
 * property lists match, values can be copied one for one by name.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.BlazorClientAppConfig
{
    /// <summary>
    /// Static properties start as null until assigned and are seen by all code in the process, so
    /// readers must allow for null.
    /// </summary>
    public static class AppConfigValues
    {
        public static string? Authority { get; set; }
        public static string? ClientId { get; set; }
        public static string? ConsumerScope { get; set; }
        public static string? CoreWebConsumerApiUrl { get; set; }
        public static string? DeepLinkHost { get; set; }
        public static string? PelsavanMobileGalleryUrl { get; set; }
        public static string? MapboxApiKey { get; set; }
        public static string? MapboxApiUrl { get; set; }
        public static string? ScanditKey { get; set; }
    }

    /// <summary>
    /// Instance counterpart of AppConfigValues. Adding a setting means adding the same property to
    /// both classes.
    /// </summary>
    public class BlazorAppConfigValues
    {
        public string? Authority { get; set; }
        public string? ClientId { get; set; }
        public string? ConsumerScope { get; set; }
        public string? CoreWebConsumerApiUrl { get; set; }
        public string? DeepLinkHost { get; set; }
        public string? PelsavanMobileGalleryUrl { get; set; }
        public string? MapboxApiKey { get; set; }
        public string? MapboxApiUrl { get; set; }
        public string? ScanditKey { get; set; }
    }
}

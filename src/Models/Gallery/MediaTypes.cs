namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;

/// <summary>
/// Values are one-letter codes, not the words shown in the comments.
/// </summary>
public static class MediaTypes
{
    // e.g. THUMBNAIL
    public const string Thumbnail = "T";

    // e.g. VIDEO
    public const string Video = "V";

    // e.g. HIGH_RES
    public const string HighRes = "H";
}

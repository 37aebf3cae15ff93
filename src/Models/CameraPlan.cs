namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

/// <summary>
/// Camera plan naming convention
/// </summary>
public class CameraPlan
{
    /// <summary>
    /// Plan display names; the strings may be compared against plan names, so spelling and spacing
    /// matter.
    /// </summary>
    public const string STANDARD = "Standard";
    public const string UNLIMITED = "Unlimited";
    public const string PRO_SERIES = "Pro Series";
}

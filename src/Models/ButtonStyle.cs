/*
 * Named visual styles for buttons, with lowercase members implicitly numbered 0 to 3.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

public enum ButtonStyle
{
    primary,
    outlined,
    destructive,
    link,
}

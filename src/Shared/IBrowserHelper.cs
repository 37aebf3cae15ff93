/*
 * Reports asynchronously whether the current browser is a mobile one.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public interface IBrowserHelper
{
    Task<bool> IsMobile();
}

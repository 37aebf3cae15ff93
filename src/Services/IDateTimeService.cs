/*
 * Supplies the current time as a property whose source the implementation decides.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public interface IDateTimeService
{
    DateTime Now { get; }
}

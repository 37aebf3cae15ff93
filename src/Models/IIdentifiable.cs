/*
 * Gives a model a settable integer Id, which IDevicePlan inherits.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

public interface IIdentifiable
{
    int Id { get; set; }
}

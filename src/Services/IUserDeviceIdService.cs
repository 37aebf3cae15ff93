/*
 * Returns a string identifier for the user's device asynchronously.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public interface IUserDeviceIdService
{
    Task<string> GetDeviceIdAsync();
}

/*
 * Loads the client app configuration asynchronously as a single BlazorAppConfigValues object.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models.BlazorClientAppConfig;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.BlazorClientAppConfig;
public interface IBlazorAppConfigService
{
    Task<BlazorAppConfigValues> GetBlazorAppConfigsAsync();
}

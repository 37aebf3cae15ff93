/*
 * Fetches the client app's configuration values as JSON from the host's /api/GetBlazorAppConfigs
 * endpoint through the injected HttpClient.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models.BlazorClientAppConfig;
using System.Net.Http.Json;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.BlazorClientAppConfig
{
    public class BlazorAppConfigProxyService : IBlazorAppConfigService
    {
        private readonly HttpClient _httpClient;

        public BlazorAppConfigProxyService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        /// <summary>
        /// Returns null only when the body is JSON null; a non-success status makes
        /// GetFromJsonAsync throw instead.
        /// </summary>
        public async Task<BlazorAppConfigValues?> GetBlazorAppConfigsAsync()
        {
            return await _httpClient.GetFromJsonAsync<BlazorAppConfigValues>("/api/GetBlazorAppConfigs");
        }
    }
}

/*
 * Drives a browser map through JavaScript interop calls on the mmMaps script object and performs
 * reverse geocoding over HTTP. The script reports map positions as "longitude,latitude" strings,
 * which ParseCoordinate turns into a Coordinate; UploadImagesService uses the same parser for
 * coordinates the script sends back. Reverse geocoding requests the configured URL and reduces the
 * first returned feature to "city, region" or to its full place name.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using Microsoft.JSInterop;
using Microsoft.Extensions.Configuration;

using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload;

using Newtonsoft.Json;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services
{
    public class MapsToolkit : IMapsToolkit, IDisposable
    {
        private readonly IJSRuntime js;
        private readonly HttpClient httpClient;
        private readonly IConfiguration _configuration;

        public MapsToolkit(IJSRuntime js, HttpClient httpClient, IConfiguration configuration)
        {
            this.js = js;
            this.httpClient = httpClient;
            _configuration = configuration;
        }

        /// <summary>
        /// The script also gets the Mapbox host that MapboxApiUrl names, for the map and the place
        /// search.
        /// </summary>
        public ValueTask SetToken(string token) => js.InvokeVoidAsync("mmMaps.setToken", token, _configuration["MapboxApiUrl"]);

        /// <summary>
        /// A null coordinate sends null longitude and latitude to the script; the object reference
        /// lets the script call back into the upload service.
        /// </summary>
        public ValueTask LoadMaps(DotNetObjectReference<IUploadImagesService> dotNetObject, string styleUri, Coordinate coordinate, int? zoom) => js.InvokeVoidAsync(
            "mmMaps.loadMaps", dotNetObject, styleUri, coordinate?.Longitude, coordinate?.Latitude, zoom);

        public ValueTask SetCenter(Coordinate coordinate) => js.InvokeVoidAsync("mmMaps.setCenter", coordinate.Longitude, coordinate.Latitude);

        public ValueTask SetCenterUS() => js.InvokeVoidAsync("mmMaps.setCenterUS");

        public async ValueTask<Coordinate> GetCenter()
        {
            string value = await js.InvokeAsync<string>("mmMaps.getCenter");
            // The result is null when the script's string is empty or is not two numbers.
            return ParseCoordinate(value);
        }

        public ValueTask<string> GetSearchResult() => js.InvokeAsync<string>("mmMaps.getSearchResult");

        public ValueTask SetZoom(int zoom) => js.InvokeVoidAsync("mmMaps.setZoom", zoom);
        public async Task<string> GetReverseGeo(Coordinate coordinate)
        {
            // FormattableString.Invariant keeps "." as the decimal separator in any culture, so
            // -97.74 and 30.27 become "-97.74,30.27.json?" after the base URL.
            var response = await httpClient.GetAsync(FormattableString.Invariant($"{_configuration["MapboxApiUrl"]}{coordinate.Longitude},{coordinate.Latitude}.json?") +
                         $"access_token={_configuration["MapboxApiKey"]}");
            var jsonData = await response.Content.ReadAsStringAsync();
            var geoData = JsonConvert.DeserializeObject<GeocodingModel>(jsonData);

            // Only the first feature is used; an empty feature list makes this index throw.
            return ParseReverseGeo(geoData.Features[0]);
        }

        private static string ParseReverseGeo(Feature geoData)
        {
            string? state = null;
            string? city = null;

            if (geoData.Context != null)
            {
                // A later context entry overwrites an earlier match for city or state.
                foreach (var context in geoData.Context)
                {
                    if (context.Id.ToString().Contains("place"))
                    {
                        city = context.Text.ToString();
                    }

                    if (context.Id.ToString().Contains("region"))
                    {
                        state = context.Text.ToString();
                    }
                }
            }

            // Both parts are needed: "Austin" with "Texas" gives "Austin, Texas"; if either is
            // missing, the feature's full place name is returned.
            if (!string.IsNullOrEmpty(state) && (!string.IsNullOrEmpty(city)))
            {
                return $"{city}, {state}";
            }

            return geoData.PlaceName.ToString();
        }

        public static Coordinate? ParseCoordinate(string coordinate)
        {
            if (string.IsNullOrWhiteSpace(coordinate))
            {
                return null;
            }

            // Parts are trimmed and empty ones dropped, so " -97.7 , 30.3 " parses, while "1,2,3"
            // gives three parts and returns null.
            var parts = coordinate.Split(",", StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

            if (parts.Length != 2)
            {
                return null;
            }

            // Invariant culture means the text must use "." for decimals whatever the browser's
            // culture.
            if (!double.TryParse(parts[0], CultureInfo.InvariantCulture, out var longitude))
            {
                return null;
            }

            if (!double.TryParse(parts[1], CultureInfo.InvariantCulture, out var latitude))
            {
                return null;
            }

            return new Coordinate(longitude, latitude);
        }

        /// <summary>
        /// Releases nothing; the injected IJSRuntime and HttpClient are not disposed here.
        /// </summary>
        public void Dispose() => GC.SuppressFinalize(this);
    }
}

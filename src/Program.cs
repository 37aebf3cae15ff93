/*
 * Starts the WebAssembly client. It first fetches runtime settings from the hosting server and
 * adds them to configuration. It then registers localization, view models, API clients, app
 * services and MSAL authentication, builds the host, chooses a culture from the browser's language
 * list and runs. The order matters: the authentication options and the OpenAPI client setup
 * receive configuration that holds keys such as Authority and ClientId only after that server
 * fetch has been added.
 */
using Blazored.LocalStorage;
using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Authentication;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.BlazorClientAppConfig;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Authentication.WebAssembly.Msal;
using Microsoft.Extensions.Localization;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.BlazorClientAppConfig;

namespace ELLEDEX.Blazor.Consumer.Site.Client;

#pragma warning disable CA1303 // Do not pass literals as localized parameters. Reason:API URI's and other non translatable literals do not work as intended when local
internal class Program
{
    private static async Task Main(string[] args)
    {
        var builder = WebAssemblyHostBuilder.CreateDefault(args);
        builder.Configuration.Build();

        // This runs before any registration, so the keys it adds are present when the code below
        // reads configuration; an exception here ends Main before the app renders.
        await SetConfigValuesFromServerAsync(builder);

        // Localization
        builder.Services.AddLocalization();
        builder.Services.AddBlazoredLocalStorage();

        // Dependency injection
        builder.Services.RegisterViewModels(new[] { typeof(Program).Assembly });
        builder.Services.RegisterServices();

        // Open api files
        builder.Services.AddOpenApiDependencies<DefaultConsumerApiRequestHandler>(builder.Configuration);

        // IS CLIENT
        builder.Services.AddTransient<IValidationHelper, ValidationHelper>();
        builder.Services.AddTransient<IMMAuthenticationService, MMAuthenticationService>();
        builder.Services.AddSingleton<IDateTimeService, DateTimeService>();
        // In a WebAssembly app one scope lives for the whole page session, so these scoped
        // services act much like singletons.
        builder.Services.AddScoped<IUserDeviceIdService, UserDeviceIdService>();
        builder.Services.AddScoped<IBlobStorageService, BlobStorageService>();
        builder.Services.AddScoped<IBlobContainerWrapper, BlobContainerWrapper>();
        builder.Services.AddScoped<JsConsole>();
        builder.Services.AddScoped<INavigationManager, MMNavigationManager>();
        builder.Services.AddScoped<ICookie, Cookie>();
        builder.Services.AddSingleton<IUploadImagesService, UploadImagesService>();
        builder.Services.AddSingleton<IWizardService, WizardService>();

        builder.Services.AddScoped<OpenApiClients.ServerServices.IUserService, OpenApiClients.ServerServices.UserService>();
        builder.Services.AddScoped<IMapsToolkit, MapsToolkit>();
        builder.Services.AddScoped<IBrowserHelper, BrowserHelper>();
        builder.Services.AddScoped<IGalleryStateService, GalleryStateService>();

        // Mapster's Scan picks up mapping registrations declared in this assembly into the global
        // config used by Adapt calls.
        Mapster.TypeAdapterConfig.GlobalSettings.Scan(Assembly.GetExecutingAssembly());
        builder.Services.AddOptions();
        builder.Services.AddMsalAuthentication(options =>
        {
            options.ProviderOptions.Authentication.Authority = builder.Configuration["Authority"];
            options.ProviderOptions.Authentication.ClientId = builder.Configuration["ClientId"];
            // Keeping the token cache in localStorage lets a sign-in outlive a closed tab, at the
            // cost of the tokens sitting in browser storage.
            options.ProviderOptions.Cache.CacheLocation = "localStorage";
            options.ProviderOptions.Cache.StoreAuthStateInCookie = false;
            // offline_access asks for a refresh token and openid for an ID token on every default
            // token request.
            options.ProviderOptions.DefaultAccessTokenScopes.Add("offline_access");
            options.ProviderOptions.DefaultAccessTokenScopes.Add("openid");
        });
        builder.Services.AddAuthorizationCore();

        // A fresh client per resolution, always pointed at the site's own base address.
        builder.Services.AddTransient(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
        builder.Services.AddTransient<IBlazorAppConfigService, BlazorAppConfigProxyService>();

        var host = builder.Build();
        // The culture step needs IJSRuntime from the built host, and it must finish before
        // RunAsync so the first render already uses the chosen culture.
        await SetCulture(host);
        await host.RunAsync();
    }

    private static async Task SetCulture(WebAssemblyHost host)
    {
        // Only these two cultures can be picked.
        var supportedCultures = new List<CultureInfo> { new CultureInfo("en-US"), new CultureInfo("fr-CA") };

        var js = host.Services.GetRequiredService<Microsoft.JSInterop.IJSRuntime>();
        // navigator.languages comes back as a JSON array of the browser's preferred tags, in
        // preference order.
        var languagesResult = await js.InvokeAsync<object>("eval", "navigator.languages");
        var languages = ((JsonElement)languagesResult).EnumerateArray().Select(x => x.GetString()).ToList();

        CultureInfo? browserCulture = null;
        // The first tag with an exact name match wins. "fr" or "fr-FR" do not match "fr-CA", so
        // ["fr-FR","fr-CA"] selects fr-CA.
        foreach (var language in languages)
        {
            browserCulture = supportedCultures.FirstOrDefault(culture => culture.Name == language);
            if (browserCulture != null)
            {
                break;
            }
        }

        // An empty list or no exact match falls back to en-US.
        if (browserCulture == null)
        {
            browserCulture = new CultureInfo("en-US");
        }

        // Setting the defaults affects every thread created afterwards, not only the current one.
        CultureInfo.DefaultThreadCurrentCulture = browserCulture;
        CultureInfo.DefaultThreadCurrentUICulture = browserCulture;
    }

    private static async Task SetConfigValuesFromServerAsync(WebAssemblyHostBuilder builder)
    {
        // A separate HttpClient is built by hand because the DI container does not exist yet.
        var http = new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) };
        var appConfigService = new BlazorAppConfigProxyService(http);

        BlazorAppConfigValues? appConfig = await appConfigService.GetBlazorAppConfigsAsync();

        // Some keys differ from the property names (DeepLinkHost is stored as DeepLink_Host), so
        // configuration lookups must use the left-hand names.
        var appData = new Dictionary<string, string>
        {
            { "Authority", appConfig.Authority! },
            { "ClientId", appConfig.ClientId! },
            { "ConsumerScope", appConfig.ConsumerScope! },
            { "CoreWebConsumerApiUrl", appConfig.CoreWebConsumerApiUrl! },
            { "DeepLink_Host", appConfig.DeepLinkHost! },
            { "PelsavanMobileGalleryUrl", appConfig.PelsavanMobileGalleryUrl! },
            { "MapboxApiKey", appConfig.MapboxApiKey! },
            { "MapboxApiUrl", appConfig.MapboxApiUrl! },
            { "BlazorScanditKey", appConfig.ScanditKey! }
        };

        // An in-memory provider added last takes precedence over earlier sources for the same key.
        builder.Configuration.AddInMemoryCollection(appData);
    }
}

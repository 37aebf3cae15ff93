// Test helpers: the backend stand-in started in-process, and a bUnit context holding the client's own
// registrations (Program.cs) against it, signed in as one user.
using System.Text.Json;
using Blazored.LocalStorage;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Authentication;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients;
using ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace ELLEDEX.Blazor.Consumer.Site.Tests;

/// <summary>The backend stand-in on a free port, one per test class.</summary>
public sealed class Backend : IAsyncLifetime
{
    public WebApplication App { get; private set; } = null!;
    public string Url { get; private set; } = "";

    public async Task InitializeAsync()
    {
        // Port 0 lets the operating system pick a free port, so test classes running side by side
        // each get their own backend.
        App = BackendApp.Create([], 0);
        await App.StartAsync();
        // Takes the first bound address and adds a trailing slash, because the Mapbox setting
        // below appends a relative path straight onto this URL.
        Url = App.Urls.First() + "/";
    }

    public async Task DisposeAsync() => await App.DisposeAsync();

    /// <summary>
    /// Url is only set once InitializeAsync has run, so tokens must be requested after the fixture
    /// has started.
    /// </summary>
    public string Token(string email) => SignIn.AccessToken(Url, email);

    /// <summary>
    /// Resolves the Users singleton from the running app's own container, so a test sees the same
    /// per-user state that the client's HTTP calls change.
    /// </summary>
    public UserStore Store(string email) => App.Services.GetRequiredService<Users>().Get(email);
}

public static class Client
{
    // Program.cs scans the client's maps once per process; Mapster refuses a second scan after a map has run.
    // Waits for renders get time enough on a loaded machine.
    static Client()
    {
        // A static constructor runs once, before Client is first used, so every test context
        // shares this single scan.
        Mapster.TypeAdapterConfig.GlobalSettings.Scan(typeof(MainLayout).Assembly);
        BunitContext.DefaultWaitTimeout = TimeSpan.FromSeconds(10);
    }

    /// <summary>A bUnit context with the client's registrations; <paramref name="email"/> signed in (null: nobody).</summary>
    public static BunitContext Context(Backend backend, string? email = "user@example.com")
    {
        var ctx = new BunitContext();
        // Loose mode answers JavaScript calls that no test set up with default values instead of
        // throwing.
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["CoreWebConsumerApiUrl"] = backend.Url,
            ["ConsumerScope"] = "consumer-api",
            ["DeepLink_Host"] = "https://localhost/app",
            ["PelsavanMobileGalleryUrl"] = "/gallery",
            ["MapboxApiUrl"] = backend.Url + "geocoding/v5/mapbox.places/",
            ["MapboxApiKey"] = "pk.eyJ1Ijoic3RhbmRpbiJ9.x", // as Site/appsettings.json
        }).Build();
        var services = ctx.Services;
        services.AddSingleton<IConfiguration>(config);
        services.AddLocalization();
        var storage = new MemoryLocalStorage();
        // The token is stored JSON-serialized under the key the client reads, so Blazored's JSON
        // reading gets a string back; with a null email nothing is stored and the user stays
        // signed out.
        if (email != null) storage.Items["MMBlazorBearerToken"] = JsonSerializer.Serialize(backend.Token(email));
        services.AddSingleton<ILocalStorageService>(storage);
        // The same instance is also registered under its concrete type, so a test can resolve it
        // and read or change Items directly.
        services.AddSingleton(storage);

        services.RegisterViewModels(typeof(MainLayout).Assembly);
        services.RegisterServices();
        services.AddOpenApiDependencies<DefaultConsumerApiRequestHandler>(config);
        // Accepts any server certificate, so the client's HttpClients can reach the backend even
        // when it serves HTTPS with a certificate the machine doesn't trust.
        services.ConfigureHttpClientDefaults(b => b.ConfigurePrimaryHttpMessageHandler(() =>
            new HttpClientHandler { ServerCertificateCustomValidationCallback = (_, _, _, _) => true }));
        services.AddTransient<IValidationHelper, ValidationHelper>();
        services.AddTransient<IMMAuthenticationService, MMAuthenticationService>();
        services.AddSingleton<IDateTimeService, DateTimeService>();
        services.AddScoped<IUserDeviceIdService, UserDeviceIdService>();
        services.AddScoped<IBlobStorageService, BlobStorageService>();
        services.AddScoped<IBlobContainerWrapper, BlobContainerWrapper>();
        services.AddScoped<JsConsole>();
        services.AddScoped<INavigationManager, MMNavigationManager>();
        services.AddScoped<ICookie, Cookie>();
        services.AddSingleton<IUploadImagesService, UploadImagesService>();
        services.AddSingleton<IWizardService, WizardService>();
        services.AddScoped<OpenApiClients.ServerServices.IUserService, OpenApiClients.ServerServices.UserService>();
        services.AddScoped<IMapsToolkit, MapsToolkit>();
        services.AddScoped<IBrowserHelper, BrowserHelper>();
        services.AddScoped<IGalleryStateService, GalleryStateService>();
        // Registered last, so it is the provider resolved for IAccessTokenProvider in place of any
        // registered earlier.
        services.AddSingleton<IAccessTokenProvider, NoAccessToken>();
        return ctx;
    }

    /// <summary>MSAL has no token here: every silent request asks for the sign-in redirect.</summary>
    private sealed class NoAccessToken : IAccessTokenProvider
    {
        public ValueTask<AccessTokenResult> RequestAccessToken() => RequestAccessToken(new AccessTokenRequestOptions());

        /// <summary>
        /// Returns RequiresRedirect with no token and "authentication/login" as the redirect
        /// target, for both overloads alike.
        /// </summary>
        public ValueTask<AccessTokenResult> RequestAccessToken(AccessTokenRequestOptions options) =>
            ValueTask.FromResult(new AccessTokenResult(AccessTokenResultStatus.RequiresRedirect, null, "authentication/login", null));
    }
}

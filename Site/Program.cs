using Blazored.LocalStorage;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.BlazorClientAppConfig;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Components;

var builder = WebApplication.CreateBuilder(args);
// Serves the client's and the packages' web roots from the build output under `dotnet run` in any environment.
builder.WebHost.UseStaticWebAssets();

builder.Services.AddRazorComponents()
    .AddInteractiveServerComponents()
    .AddInteractiveWebAssemblyComponents();

// The client's services that the statically rendered layouts and their interactive Server islands inject.
builder.Services.AddLocalization();
builder.Services.AddBlazoredLocalStorage();
builder.Services.RegisterServices();
builder.Services.AddScoped<INavigationManager, MMNavigationManager>();
builder.Services.AddScoped<IBrowserHelper, BrowserHelper>();

var app = builder.Build();

app.UseAntiforgery();
app.MapStaticAssets();

// The client reads its settings from here before it starts; no sign-in needed.
app.MapGet("/api/GetBlazorAppConfigs", (IConfiguration configuration) =>
    configuration.GetSection("BlazorAppConfigValues").Get<BlazorAppConfigValues>());

app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddInteractiveWebAssemblyRenderMode()
    .AddAdditionalAssemblies(typeof(MainLayout).Assembly);

app.Run();

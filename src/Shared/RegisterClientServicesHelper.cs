/*
 * Extension methods that fill the client's dependency injection container. RegisterViewModels
 * scans the given assemblies and registers each concrete type implementing IBaseViewModel as
 * transient. RegisterServices wires notification, progress, dialog, payment, card and
 * device-activation dialog services, each with its own lifetime.
 */
using Microsoft.Extensions.DependencyInjection;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.ComponentDialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Zuora;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.ServerServices;
using System.Reflection;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public static class RegisterClientServicesHelper
{
    public static IServiceCollection RegisterViewModels(this IServiceCollection services, params Assembly[] assemblies)
    {
        foreach (var assembly in assemblies)
        {
            // GetInterface matches by the simple interface name. Abstract types are skipped
            // because the container cannot construct them.
            var viewModelTypes = assembly.DefinedTypes.Where(t => !t.IsAbstract && t.GetInterface(nameof(IBaseViewModel)) != null);
            foreach (var type in viewModelTypes)
            {
                // Each resolution creates a new instance, so two components injecting the same
                // view model type share no state.
                services.AddTransient(type);
            }
        }

        return services;
    }

    public static IServiceCollection RegisterServices(
        this IServiceCollection services)
    {
        services.AddSingleton<INotificationService, ConsumerNotificationService>(); // singleton, because otherwise notification arrives just when next page opens 
        services.AddSingleton<IProgressService, ProgressService>(); // singleton, because otherwise after navigating to page, ProgressIndicator not hidden disappears
        // Scoped registrations give one instance per DI scope, unlike the two singletons above,
        // which are shared by the whole app.
        services.AddScoped<IDialogService, ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService.DialogService>();

        services.AddTransient<IZuoraService, ZuoraService>();
        services.AddScoped<ICardService, Site.OpenApiClients.ServerServices.CardService>();
        services.AddScoped<IComponentDialogService, ELLEDEX.Blazor.Consumer.Site.Client.Services.ComponentDialogService.ComponentDialogService>();
        services.AddScoped<IActivateDeviceDialogService, ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService.ActivateDeviceDialogService>();

        return services;
    }
}

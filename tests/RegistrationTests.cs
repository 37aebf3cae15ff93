/*
 * Resolves the view model of every routable page from the client's registrations. Reflection finds
 * non-abstract types with a RouteAttribute, walks their base classes, and takes the single generic
 * argument of any base whose argument implements IBaseViewModel. GetRequiredService throws for a
 * missing registration, so a failure names the type. The count checks keep the test from passing
 * when reflection finds nothing.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace ELLEDEX.Blazor.Consumer.Site.Tests;

public class RegistrationTests(Backend backend) : IClassFixture<Backend>
{
    [Fact]
    public void EveryPagesViewModelResolvesFromTheClientsRegistrations()
    {
        // No email is passed because only service resolution is exercised here.
        using var ctx = Client.Context(backend);
        var pages = typeof(MainLayout).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && t.GetCustomAttributes(typeof(RouteAttribute), true).Length > 0).ToList();
        // Walking the whole base chain finds the view model even when the generic base sits
        // several levels above the page.
        var viewModels = pages.SelectMany(p => Bases(p))
            .Where(b => b.IsGenericType && b.GetGenericArguments().Length == 1 && typeof(IBaseViewModel).IsAssignableFrom(b.GetGenericArguments()[0]))
            .Select(b => b.GetGenericArguments()[0]).Distinct().ToList();

        Assert.True(pages.Count > 40);
        Assert.True(viewModels.Count > 30);
        foreach (var viewModel in viewModels)
            Assert.NotNull(ctx.Services.GetRequiredService(viewModel));
    }

    /// <summary>
    /// Yields each base type up to object, excluding the type itself.
    /// </summary>
    static IEnumerable<Type> Bases(Type type)
    {
        for (var t = type.BaseType; t != null; t = t.BaseType) yield return t;
    }
}

/*
 * Renders the camera plan summary for plan 112 and waits until the savings sentence appears with
 * its amount filled in. 29.89 is 14.99 × 12 − 149.99, so this checks that a format resource
 * receives its argument.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.PlanSelection.CameraPlanSelection;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace ELLEDEX.Blazor.Consumer.Site.Tests;

public class ResourcesTests(Backend backend) : IClassFixture<Backend>
{
    [Fact]
    public void APageShowsAFormatKeyWithItsArgument()
    {
        using var ctx = Client.Context(backend, "strings@example.com");
        // Navigation precedes rendering so the page reads this address, token included, when it
        // initializes.
        ctx.Services.GetRequiredService<NavigationManager>().NavigateTo($"/camera-plan-summary/112?token={backend.Token("strings@example.com")}");
        var page = ctx.Render<CameraPlanSummary>(p => p.Add(x => x.PlanId, 112));
        // The page loads data asynchronously, so the markup is polled for up to ten seconds.
        page.WaitForAssertion(() => Assert.Contains("Save $29.89 a year compared to monthly billing", page.Markup), TimeSpan.FromSeconds(10));
    }
}

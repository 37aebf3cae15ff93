/*
 * Code-behind for the page routed at /Error. It holds no logic and only injects a localizer keyed
 * to App.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Components.Web;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Payment;

[Route("/Error")]
public partial class Error 
{
    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = default!;
}

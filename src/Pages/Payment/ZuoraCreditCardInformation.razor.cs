/*
 * Code-behind for the new-card page, which uses the same view model type as the billing address
 * page. During initialization it sets the view model's back link before base initialization runs.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Payment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Payment;

[Route("/credit-card-information/new-card")]
public partial class ZuoraCreditCardInformation : AuthenticatedComponent<ZuoraCreditCardInformationViewModel>
{
    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = default!;

    protected override Task OnInitializedAsync()
    {
        // The back link is fixed, so setting it once at initialization is enough.
        ViewModel.BackUrl = "/credit-card-information";
        return base.OnInitializedAsync();
    }
}

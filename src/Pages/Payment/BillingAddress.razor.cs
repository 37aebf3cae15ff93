/*
 * Code-behind for the billing address step, routed with an integer PlanId and backed by a
 * ZuoraCreditCardInformationViewModel. Each time parameters are set, it rebuilds the forward and
 * back URLs from PlanId before the base handler runs.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Payment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Payment;

[Route("/billing-address/{PlanId:int}")]
public partial class BillingAddress : AuthenticatedComponent<ZuoraCreditCardInformationViewModel>
{
    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = default!;

    private string _redirectUrl = string.Empty;

    [Parameter]
    public int PlanId { get; set; }

    protected override Task OnParametersSetAsync()
    {
        // These are recomputed on every parameter change so they follow the current PlanId. For
        // example, PlanId 7 gives /final-summary/7 and a back link of /payment/7.
        _redirectUrl = $"/final-summary/{PlanId}";
        ViewModel.BackUrl = $"/payment/{PlanId}";
        return base.OnParametersSetAsync();
    }
}

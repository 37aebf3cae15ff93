/*
 * Code-behind for a plan-change page component that receives a subscription id as a parameter and
 * hands it to its view model during initialization.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManagePlan;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManagePlan.ChangePlan;

public partial class CameraChangePlan : AuthenticatedComponent<CameraChangePlanViewModel>
{
    /// <summary>
    /// Public constants, so these id values can be referenced from outside the component.
    /// </summary>
    public const string CANCEL_AUTOMATION_ID = "cancel-change-plan";
    public const string CHANGE_PLAN_AUTOMATION_ID = "change-plan";
    public const string PLAN_RADIO_GROUP_AUTOMATION_ID = "plan-radio-group";
    public const string PLAN_TAB_TYPE_AUTOMATION_ID = "plan-tab-type-group";

    [Inject] private IStringLocalizer<App> Loc { get; set; } = null!;
    [Parameter] public long SubscriptionId { get; set; }

    protected override void OnInitialized()
    {
        // Set before the base call so the view model already holds the id when base initialization
        // runs.
        ViewModel.SubscriptionId = SubscriptionId;
        base.OnInitialized();
    }
}

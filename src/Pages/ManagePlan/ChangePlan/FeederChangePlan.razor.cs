/*
 * Code-behind for the feeder variant of the plan-change component; like the camera variant, it
 * receives a subscription id as a parameter, copies it into its view model on initialization and
 * exposes string ids as constants.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManagePlan;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManagePlan.ChangePlan;

public partial class FeederChangePlan : AuthenticatedComponent<FeederChangePlanViewModel>
{
    public const string CHANGE_PLAN_DESCRIPTION_AUTOMATION_ID = "change-plan-description";
    public const string DEVICE_SELECTION_CARD_AUTOMATION_ID = "device-selection-card";
    public const string SAVED_PERCENTAGE_AUTOMATION_ID = "saved-percentage";
    /// <summary>
    /// These two values carry a feeder- prefix, unlike the camera component's, while the plan radio
    /// group value is identical in both.
    /// </summary>
    public const string CANCEL_AUTOMATION_ID = "feeder-cancel-change-plan";
    public const string CHANGE_PLAN_AUTOMATION_ID = "feeder-change-plan";
    public const string PLAN_RADIO_GROUP_AUTOMATION_ID = "plan-radio-group";

    [Inject] private IStringLocalizer<App> Loc { get; set; } = null!;

    [Parameter] public long SubscriptionId { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.SubscriptionId = SubscriptionId;
        base.OnInitialized();
    }
}

/*
 * Routable page that shows plan details for the subscription whose numeric id comes from the
 * route. It builds on AuthenticatedComponent with a PlanInfoViewModel. The route value binds to
 * SubscriptionId and is copied into the view model during initialization.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.PlanInfo;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.PlanInfo
{
    [Route("/plan-info/{SubscriptionId:long}")]
    public partial class PlanInfo : AuthenticatedComponent<PlanInfoViewModel>
    {
        /// <summary>
        /// Exposed as public constants so the markup and UI tests share one set of element
        /// identifiers, and tests must match these exact strings.
        /// </summary>
        public const string PLAN_INFO_CONTAINER_AUTOMATION_ID = "plan-info-container";
        public const string PLAN_INFO_CARD_AUTOMATION_ID = "plan-info-card";
        public const string PLAN_INFO_PLAN_NAME_AUTOMATION_ID = "plan-info-plan-name";
        public const string PLAN_INFO_CURRENT_PLAN_AUTOMATION_ID = "plan-info-current_plan";
        public const string PLAN_INFO_MANAGE_PLAN_AUTOMATION_ID = "plan-info-manage-plan";
        public const string PLAN_INFO_PICTURES_USED_TITLE_AUTOMATION_ID = "plan-info-pictures-used-title";
        public const string PLAN_INFO_PICTURES_USED_AUTOMATION_ID = "plan-info-pictures-used";
        public const string PLAN_INFO_VIDEOS_USED_TITLE_AUTOMATION_ID = "plan-info-videos-used-title";
        public const string PLAN_INFO_VIDEOS_USED_AUTOMATION_ID = "plan-info-videos-used";
        public const string PLAN_INFO_COUNT_RESETS_TITLE_AUTOMATION_ID = "plan-info-count-resets-title";
        public const string PLAN_INFO_COUNT_RESETS_AUTOMATION_ID = "plan-info-count-resets";
        public const string PLAN_INFO_SUBSCRIPTION_RENEWS_TITLE_AUTOMATION_ID = "plan-info-renews_title";
        public const string PLAN_INFO_SUBSCRIPTION_RENEWS_AUTOMATION_ID = "plan-info-renews";

        [Inject]
        private IStringLocalizer<App> Loc { get; set; } = null!;

        [Parameter]
        public long SubscriptionId { get; set; }
        
        protected override void OnInitialized()
        {
            // Set before base.OnInitialized so the view model already holds the id when the base
            // initialization runs; the long route constraint keeps non-numeric segments from
            // matching this page.
            ViewModel.SubscriptionId = SubscriptionId;

            base.OnInitialized();
        }
    }
}

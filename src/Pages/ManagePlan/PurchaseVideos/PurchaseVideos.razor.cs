/*
 * Code-behind for a Blazor page that buys videos for one subscription. It reads the subscription
 * id from the route and the "app" value from the query string. On initialization it copies both
 * into the inherited ViewModel before calling base.OnInitialized, so the base class sees them
 * already set.
 */
#nullable enable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageAccount;
using Newtonsoft.Json;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManagePlan.PurchaseVideos
{
    public partial class PurchaseVideos : AuthenticatedComponent<PurchaseVideosViewModel>
    {
        #region Automation Ids

        /// <summary>
        /// Public constants, so markup and other code can share the same identifier strings instead
        /// of repeating literals.
        /// </summary>
        public const string CAMERA_NAME_AUTOMATION_ID = "camera-name";
        public const string CAMERA_MEID_AUTOMATION_ID = "camera-meid";
        public const string PURCHASE_VIDEO_DESCRIPTION_AUTOMATION_ID = "purchase-video-description";
        public const string PLAN_NAME_AUTOMATION_ID = "plan-name";
        public const string COST_AUTOMATION_ID = "plan-cost";
        public const string TAX_AUTOMATION_ID = "plan-tax";
        public const string SUBTOTAL_AUTOMATION_ID = "plan-subtotal";
        public const string TOTAL_AUTOMATION_ID = "plan-total";
        public const string VIDEO_COUNT_AUTOMATION_ID = "video-count";
        public const string CARD_NAME_AUTOMATION_ID = "card-name";
        public const string CARD_NUMBER_AUTOMATION_ID = "card-number";
        public const string CARD_EXPIRY_AUTOMATION_ID = "card-expiry";
        public const string PURCHASE_VIDEO_AUTOMATION_ID = "purchase-videos";

        #endregion

        #region Parameters

        /// <summary>
        /// Filled from a route segment of the same name.
        /// </summary>
        [Parameter]
        public long SubscriptionId { get; set; }

        /// <summary>
        /// Bound from the "app" query key. The null! initializer only silences the nullable
        /// warning, so the value can still be null when the key is absent.
        /// </summary>
        [SupplyParameterFromQuery(Name = "app")]
        public string AppType { get; set; } = null!;

        #endregion

        #region Inject

        [Inject]
        private IStringLocalizer<App> Loc { get; set; } = default!;



        #endregion
        protected override void OnInitialized()
        {
            // Assigned before base.OnInitialized runs, so base initialization sees both values.
            ViewModel.SubscriptionId = SubscriptionId;
            ViewModel.AppType = AppType;
            base.OnInitialized();
        }

    }
}

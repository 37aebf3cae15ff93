/*
 * Holds the code-behind of a Blazor page for buying images for one subscription. The subscription
 * id arrives as a component parameter and the app type comes from the query string. Both are
 * copied into the view model once, during initialization. The public string constants give fixed
 * identifiers for the page's elements.
 */
#pragma warning disable 1591

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManagePlan.PurchaseImages
{
    using ELLEDEX.Blazor.Consumer.Site.Client.Models;
    using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
    using ELLEDEX.Blazor.Consumer.Site.Client.Services;
    using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
    using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageAccount;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.Extensions.Localization;

    public partial class PurchaseImages : AuthenticatedComponent<PurchaseImagesViewModel>
    {
        /// <summary>
        /// Public constants, so other code can refer to the same element identifiers without
        /// repeating the strings.
        /// </summary>
        public const string CAMERA_NAME_AUTOMATION_ID = "camera-name";
        public const string CAMERA_MEID_AUTOMATION_ID = "camera-meid";
        public const string PURCHASE_IMAGE_DESCRIPTION_AUTOMATION_ID = "purchase-image-description";
        public const string PLAN_NAME_AUTOMATION_ID = "plan-name";
        public const string COST_AUTOMATION_ID = "plan-cost";
        public const string TAX_AUTOMATION_ID = "plan-tax";
        public const string TOTAL_AUTOMATION_ID = "plan-total";
        public const string IMAGE_COUNT_AUTOMATION_ID = "image-count";
        public const string CARD_NAME_AUTOMATION_ID = "card-name";
        public const string CARD_NUMBER_AUTOMATION_ID = "card-number";
        public const string CARD_EXPIRY_AUTOMATION_ID = "card-expiry";
        public const string PURCHASE_IMAGES_AUTOMATION_ID = "purchase-images";
        public const string PURCHASE_IMAGES_BUTTON_AUTOMATION_ID = "purchase-images-btn";

        /// <summary>
        /// Read from the "app" query-string key, and null when that key is absent.
        /// </summary>
        [SupplyParameterFromQuery(Name = "app")]
        public string AppType { get; set; }

        /// <summary>
        /// Stays 0 when no value is supplied.
        /// </summary>
        [Parameter]
        public long SubscriptionId { get; set; }

        [Inject]
        private IStringLocalizer<App> Loc { get; set; }

        protected override void OnInitialized()
        {
            // The values are assigned before base.OnInitialized, so the view model already holds
            // both when the base initialization runs.
            ViewModel.SubscriptionId = SubscriptionId;
            ViewModel.AppType = AppType;
            base.OnInitialized();
        }
    }
}
#pragma warning restore 1591

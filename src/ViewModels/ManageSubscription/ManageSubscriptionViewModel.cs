using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageSubscription
{
    /// <summary>
    /// Represents the view model for managing user subscription options, including navigation to subscription-related
    /// pages and handling of custom back navigation.
    /// </summary>
    /// <remarks>ManageSubscriptionViewModel provides properties and commands to support the management of
    /// subscription details in a user interface. It exposes navigation methods for updating payment information,
    /// viewing subscription details, and handling custom back behavior. This class is typically used in conjunction
    /// with a corresponding view to implement subscription management features in an application. Thread safety is not
    /// guaranteed; ensure proper synchronization if accessed from multiple threads.</remarks>
    public class ManageSubscriptionViewModel : AuthenticatedBaseViewModel
    {
        private readonly ILocalStorageService _localStorageService;
        private readonly INotificationService _notificationService;
        private readonly IStringLocalizer<App> _localizer;
        private readonly string _consumerScope;
        /// <summary>
        /// Held here but not used by any member shown in this class.
        /// </summary>
        private IAccessTokenProvider _tokenProvider;

        [SupplyParameterFromQuery(Name = "token")]
        public string BearerToken { get; set; }

        /// <summary>
        /// Initializes a new instance of the ManageSubscriptionViewModel class, which manages subscription management
        /// operations and user authentication flows.
        /// </summary>
        /// <param name="progressService">The service used to track and report progress during asynchronous operations.</param>
        /// <param name="notificationService">The service responsible for managing and displaying user notifications.</param>
        /// <param name="localizer">The localization service used to retrieve localized strings for the user interface.</param>
        /// <param name="tokenProvider">The provider used to acquire access tokens for authenticating API requests.</param>
        /// <param name="config">The configuration settings required for subscription management operations.</param>
        /// <param name="navigationManager">The service used to navigate between different views and pages in the application.</param>
        /// <param name="browserHelper">The helper for back button and tracking lifecycle and state of the view model.</param>
        public ManageSubscriptionViewModel(
            ILocalStorageService localStorageService,
            IProgressService progressService,
            INotificationService notificationService,
            IStringLocalizer<App> localizer,
            IAccessTokenProvider tokenProvider,
            IConfiguration config,
            INavigationManager navigationManager,
            IBrowserHelper browserHelper)
        : base(progressService, navigationManager, browserHelper)
        {
            _localStorageService = localStorageService;
            _notificationService = notificationService;
            _localizer = localizer;
            _tokenProvider = tokenProvider;
            // A missing ConsumerScope setting becomes an empty string, not null.
            _consumerScope = config["ConsumerScope"] ?? "";
        }

        /// <summary>
        /// Handles custom back navigation for the subscription management workflow.
        /// </summary>
        /// <remarks>This method updates the navigation to return the user to the appropriate view when
        /// the back action is triggered. It is typically called in response to a custom back event in the user
        /// interface.</remarks>
        /// <returns>True if the back navigation was handled and navigation to the previous view was initiated; otherwise,
        /// false.</returns>
        public override bool HandleCustomBack()
        {
            // Back from this page always goes to the account page, whatever the browser history
            // holds.
            var returnPath = "/manage-account";
            _navigationManager.NavigateTo(returnPath, isBackNavigation: true);
            return true;
        }

        /// <summary>
        /// Initiates navigation to the credit card information page.
        /// </summary>
        /// <remarks>Call this method to direct the user to the page where they can view or update their
        /// stored credit card information. Navigation state will be marked as a back navigation, which affects
        /// navigation history.</remarks>
        public void NavToCreditCardPage()
        {
            // Not awaited, so navigation can begin before the flag is written; the card page is
            // expected to read this key to offer the stored card.
            _localStorageService.SetItemAsync("USE_CARD_ON_FILE", true);
            // Every forward navigation in this class passes isBackNavigation true, the same as the
            // custom back handler.
            _navigationManager.NavigateTo("/credit-card-information", isBackNavigation: true);
        }

        public void NavToBillingHistory()
        {
            _navigationManager.NavigateTo("/manage-subscriptions/billing-history", isBackNavigation: true);
        }

        public void NavToActivateDevice()
        {
            _navigationManager.NavigateTo("/activate-device", isBackNavigation: true);
        }

        /// <summary>
        /// Navigates to the device subscriptions management page.
        /// </summary>
        /// <remarks>Call this method to redirect the user to the page where they can view and manage
        /// their device subscriptions.</remarks>
        public void NavToDeviceSubscriptions()
        {
            _navigationManager.NavigateTo("/device-subscriptions", isBackNavigation: true);
        }

        /// <summary>
        /// Navigates to the page displaying canceled device subscriptions.
        /// </summary>
        /// <remarks>Call this method to direct the user to the canceled device subscriptions view, such
        /// as in response to a user action or workflow step.</remarks>
        public void NavToCanceledDeviceSubscriptions()
        {
            _navigationManager.NavigateTo("/canceled-device-subscriptions", isBackNavigation: true);
        }
    }
}

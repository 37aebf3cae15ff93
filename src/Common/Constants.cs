/*
 * Collects the client's shared literals in one class: regular-expression patterns, keys for stored
 * values, query parameter names, message identifiers and literal message text, feature flag names,
 * device type names and numeric limits. The class has no methods or state, so nothing here depends
 * on call order. The four patterns at the top are static readonly fields read at run time. Every
 * other member is const, so its value is compiled into each caller, and other assemblies see a
 * change only after they are rebuilt.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Common
{
    public class Constants
    {
        /// <summary>
        /// Unanchored, so it can match anywhere in the input. It needs at least one ASCII lowercase
        /// letter and one ASCII uppercase letter, in either order. "xaBy" matches through the first
        /// branch and "Ab" through the second, while "abc" and "ABC" do not match.
        /// </summary>
        public static readonly string LOWER_UPPER_REGEX = @"([a-z].*[A-Z])|([A-Z].*[a-z])";
        /// <summary>
        /// Matches one ASCII letter anywhere in the input, so digits alone, as in "1234", do not
        /// match.
        /// </summary>
        public static readonly string ALPHA_NUMERIC_REGEX = @"[a-zA-Z]";
        public static readonly string SPECIAL_CHAR_REGEX = @"[!,%,&,@,#,$,^,*,?,_,~]";
        /// <summary>
        /// Needs two characters from the bracketed set anywhere in the input, and they need not be
        /// adjacent. "a!b#c" matches, but "a!bc", with only one, does not.
        /// </summary>
        public static readonly string DOUBLE_SPECIAL_CHAR_REGEX = @".*[!,%,&,@,#,$,^,*,?,_,~].*[!,%,&,@,#,$,^,*,?,_,~]";
        /// <summary>
        /// This value and the next are single identifier-like words, as are most message constants
        /// further down. PLAN_ALREADY_CANCELLED_ERROR_MESSAGE, INVALID_COUPON_CODE and the other
        /// sentence-like values are literal text instead.
        /// </summary>
        public const string GENERIC_ERROR_MESSAGE = "GenericErrorMessage";
        public const string SELECTED_PLAN_ERROR_MESSAGE = "SelectedPlanErrorMessage";
        public const string PLAN_ALREADY_CANCELLED_ERROR_MESSAGE = "Subscription already has a pending cancellation. Please undo cancellation before proceeding";
        public const string UNLIMITED_CLOUD_STORAGE = "UnlimitedCloudStorage";
        public const string HIGH_RESOLUTION_DOWNLOAD = "HighResolutionDownload";
        public const string ADVANCED_IMAGE_RECOGNITION = "AdvancedImageRecognition";
        public const string UNLIMITED_IMAGES = "UnlimitedImages";
        public const string ADDITIONAL_FOR_PURCHASE = "AdditionalForPurchase";
        public const string STANDARD_PLAN = "Standard";

        public const string CONSUMER_API_BEARER_TOKEN_KEY = "MMBlazorBearerToken";
        public const string DEVICE_SERIAL_NUMBER_STORAGE_KEY = "SerialNumber";

        // like camera or feeder
        public const string DEVICE_ACTIVATION_MODE = "DeviceActivationMode";
        public const string DEVICE_ACTIVATION_MEID_SERIAL_LENGTH_ERROR_MESSAGE = "Must contain 15 digits.";

        public const string DEVICE_MEID_STORAGE_KEY = "Meid";
        public const string DEVICE_TYPE_STORAGE_KEY = "DeviceType";
        /// <summary>
        /// The query parameter names differ from the matching storage keys above, for example
        /// "meid" versus "Meid", so the two sets of names cannot be used in place of each other.
        /// </summary>
        public const string BEARER_TOKEN_QUERY_PARAM = "token";
        public const string DEVICE_SERIAL_NUMBER_QUERY_PARAM = "serialNumber";
        public const string DEVICE_MEID_QUERY_PARAM = "meid";

        public const string DEEP_LINK_HOST_KEY = "DeepLink_Host";

        //Subscription Selection
        public const string SELECTED_FEEDER_PLAN_STORAGE_KEY = "selectedFeederPlan";
        public const string SELECTED_CAMERA_PLAN_STORAGE_KEY = "selectedCameraPlan";
        public const string SELECTED_CAMERA_BILLING_CYCLE_STORAGE_KEY = "selectedCameraBillingCycle";
        public const string SELECTED_CAMERA_CHANGE_PLAN_BILLING_CYCLE_STORAGE_KEY = "selectedCameraChangePlanBillingCycle";
        public const string SUBSCRIPTION_ID_STORAGE_KEY = "subscriptionId";
        public const string SUBSCRIPTION_END_DATE_STORAGE_KEY = "subscriptionEndDate";
        public const string DEMO_USER = "demo@trailcam-vendor.example";
        /// <summary>
        /// This path segment is a different string from the "activate" action value in
        /// RedirectToMobileWorkflow.SubscriptionAction, and the two are not interchangeable.
        /// </summary>
        public const string ACTIVATE_DEVICE_PATH = "activate-device";
        public const string CANCELLATION_REASON_STORAGE_KEY = "cancellationReason";
        public const string CANCELLATION_SECTION_STORAGE_KEY = "cancellationSection";
        public const string DEVICE_NAME_STORAGE_KEY = "deviceName";
        public const string MODEM_TYPE_STORAGE_KEY = "modemType";
        public const string NEW_PLAN_ID_QUERY_PARAM = "selectedPlan";
        public const string REACTIVATING_SUBSCRIPTION_STORAGE_KEY = "IsReactivating";

        // Dependent VBF items
        public const string USE_CARD_ON_FILE = "USE_CARD_ON_FILE";

        public const string DEMO_BODY_DEVICES = "Alert_DemoAccountDevices";
        public const string DEMO_BODY_NOACCESS = "Alert_DemoAccountNoAccess";
        public const string DEMO_TITLE = "Alert_DemoAccount_Title";

        //Regex
        public const string EmailRegex = @"^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,}$";
        /// <summary>
        /// Anchored at both ends. It accepts a letter, a digit and a letter, then an optional
        /// separator of one space, one hyphen or " - ", then a digit, a letter and a digit. Both
        /// letter cases are listed instead of using an ignore-case option. "A1B 2C3" and "a1b2c3"
        /// match, and "A1B - 2C3" is 9 characters, the same as CanadaPostalCodeMaxLength.
        /// </summary>
        public const string CanadaPostalCodeRegex = @"^[ABCEGHJKLMNPRSTVXYabceghjklmnprstvxy][0-9][ABCEGHJKLMNPRSTVWXYZabceghjklmnprstvwxyz]( - |[ -])?[0-9][ABCEGHJKLMNPRSTVWXYZabceghjklmnprstvwxyz][0-9]$";
        /// <summary>
        /// Accepts any non-empty run of digits. The five-character limit comes only from
        /// UsaPostalCodeMaxLength, not from this pattern.
        /// </summary>
        public const string UsaPostalCodeRegex = "^[0-9]+$";
        public const int CanadaPostalCodeMaxLength = 9;
        public const int UsaPostalCodeMaxLength = 5;
        public const string PASSWORD_SPECIAL_CHARACTERS = "!@#$%^&*()+";
        /// <summary>
        /// Needs eight or more characters, with at least one from the same set as
        /// PASSWORD_SPECIAL_CHARACTERS, and has no letter or digit rule. "abcdefg!" (8 characters)
        /// matches, while "abcdef!" (7) and "abcdefgh" (no special character) do not.
        /// </summary>
        public const string PASSWORD_REGEX = @"^(?=.*[!@#\$%\^&\*\(\)\+]).{8,}$";

        //VBF Constants
        public const string SUPPORT_CALL = "Support";
        public const string SUPPORT_CHAT = "Support_Chat";
        public const string SUPPORT_CALL_NUMBER = "1-800-555-0100";
        public const string SUPPORT_CHAT_LINK = "https://support.trailcam-vendor.example/hc/en-us";
        public const string NO_DEVICES_FOUND = "NoDevicesFound";

        public const string CANCELLATION_OPTION_TYPE_CHECKBOX = "Checkbox";
        public const string CANCELLATION_OPTION_TYPE_TEXT = "Text";
        public const string CANCELLATION_REASON_TEMPORARY = "Temporary";

        public const string INVALID_COUPON_CODE = "Invalid code";
        public const string VALIDATING_COUPON_CODE = "Calculating";
        public const string REQUIRED_ERROR_MESSAGE = "Required";
        public const string DEFAULT_DATEPICKER_TEXT = "Date";
        /// <summary>
        /// Filling {0} with string.Format and UsaPostalCodeMaxLength gives "Must be 5 digits".
        /// </summary>
        public const string ZIPCODE_LENGTH_ERROR_MESSAGE = "Must be {0} digits";
        public const string CAMERA_DEVICE_TYPE = "camera";
        public const string FEEDER_DEVICE_TYPE = "feeder";
        public const string ZIPCODE_COMBO_ERROR_MESSAGE = "Invalid Combo";
        public const string GENERIC_LOADING_TEXT = "LoadingText";
        public const string CREDIT_CARD_SAVED_MESSAGE = "CreditCardSavedMessage";
        public const string UNDO_CANCEL_PLAN_SUCCESS_MESSAGE = "UndoCancelPlanSuccessMessage";
        public const string UNDO_CANCELLATION_SUCCESS = "UndoCancellationSuccess";
        public const string DEVICE_ACTIVATED_MESSAGE = "DeviceActivatedMessage";
        public const string PROCESSING_ACTIVATION_MESSAGE = "ProcessingActivationMessage";
        public const string ACTIVATION_ERROR = "ErrorActivationMessage";
        public const string ACTIVATION_ERROR_SUBSCRIPTION = "ErrorActivationMessageSubscription";

        public const string RECEIPT_PAYMENT_INFO_KEY = "ReceiptPaymentInfo";
        public const string INVALID_PLAN_ID_ERROR_MESSAGE = "InvalidPlanErrorMessage";

        public const string CHANGE_PLAN_SUBSCRIPTION_DETAILS_KEY = "ChangePlanSubscriptionDetails";
        public const string DO_NOT_SHOW_OVERVIEW_STORAGE_KEY = "DoNotShowOverview";

        public const string IMAGE_UPLOAD_FEATURE_FLAG = "web-imageimport";
        public const string WEBSUBSCRIPTION_CONTINGENCY_FEATURE_FLAG = "app-websubscriptionmanagementcontingency";
        public const string CANADA_FEATURE_FLAG = "app-canada";

        public const string RETRY_CAPTION = "Retry";
        public const string BACK_TO_APP_CAPTION = "BackToApp";
        public const string PLAN_PREVIEW_FAILED_CAPTION = "PreviewFailedTitle";
        public const string PLAN_PREVIEW_FAILED_MESSAGE = "PreviewFailedMessage";

        public const int IMAGE_UPLOAD_FOLDER_MAX_LENGTH = 20;

        public const string CARD_INVALID_OR_EXPIRED = "Card is invalid or expired";

        public const string IS_NEW_FOLDER_FLOW = "IsNewFolderFlow";
        public const string IS_UPLOAD_COMPLETE = "IsUploadComplete";

        public const string SELECTED_HP_PLAN_STORAGE_KEY = "SelectedHPSubscription";

        // Setting Name Short Texts
        public const string CAMERA_NAME_SHORT_SETTING_TEXT = "CNM";
        public const string DEVICE_NAME_SHORT_SETTING_TEXT = "DNM";
        public const string CAPTURE_MODE_NAME_SHORT_SETTING_TEXT = "CCM";
        public const string MOTION_DETECT_NAME_SHORT_SETTING_TEXT = "CTD";
    }
}

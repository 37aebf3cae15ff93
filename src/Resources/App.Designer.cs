namespace ELLEDEX.Blazor.Consumer.Site.Client.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class App {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal App() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ELLEDEX.Blazor.Consumer.Site.Client.Resources.App", typeof(App).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AdditionalForPurchase {
            get {
                return ResourceManager.GetString("AdditionalForPurchase", resourceCulture);
            }
        }
        
        public static string AdvancedImageRecognition {
            get {
                return ResourceManager.GetString("AdvancedImageRecognition", resourceCulture);
            }
        }
        
        public static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        public static string Annually {
            get {
                return ResourceManager.GetString("Annually", resourceCulture);
            }
        }
        
        public static string AutomaticallyRenewsMonthly {
            get {
                return ResourceManager.GetString("AutomaticallyRenewsMonthly", resourceCulture);
            }
        }
        
        public static string AutomaticallyRenewsYearly {
            get {
                return ResourceManager.GetString("AutomaticallyRenewsYearly", resourceCulture);
            }
        }
        
        public static string Billed {
            get {
                return ResourceManager.GetString("Billed", resourceCulture);
            }
        }
        
        public static string BilledAnnually {
            get {
                return ResourceManager.GetString("BilledAnnually", resourceCulture);
            }
        }
        
        public static string BilledMonthly {
            get {
                return ResourceManager.GetString("BilledMonthly", resourceCulture);
            }
        }
        
        public static string BillingHistory {
            get {
                return ResourceManager.GetString("BillingHistory", resourceCulture);
            }
        }
        
        public static string BuyMoreImages {
            get {
                return ResourceManager.GetString("BuyMoreImages", resourceCulture);
            }
        }
        
        public static string BuyMoreVideos {
            get {
                return ResourceManager.GetString("BuyMoreVideos", resourceCulture);
            }
        }
        
        public static string CameraName {
            get {
                return ResourceManager.GetString("CameraName", resourceCulture);
            }
        }
        
        public static string CameraPlanName {
            get {
                return ResourceManager.GetString("CameraPlanName", resourceCulture);
            }
        }
        
        public static string CancelPlan {
            get {
                return ResourceManager.GetString("CancelPlan", resourceCulture);
            }
        }
        
        public static string CancelPlanDescription {
            get {
                return ResourceManager.GetString("CancelPlanDescription", resourceCulture);
            }
        }
        
        public static string CardDetails {
            get {
                return ResourceManager.GetString("CardDetails", resourceCulture);
            }
        }
        
        public static string CardCvc {
            get {
                return ResourceManager.GetString("CardCvc", resourceCulture);
            }
        }
        
        public static string CardholderName {
            get {
                return ResourceManager.GetString("CardholderName", resourceCulture);
            }
        }
        
        public static string CardNumber {
            get {
                return ResourceManager.GetString("CardNumber", resourceCulture);
            }
        }
        
        public static string CardOnFile {
            get {
                return ResourceManager.GetString("CardOnFile", resourceCulture);
            }
        }
        
        public static string ChangePlan {
            get {
                return ResourceManager.GetString("ChangePlan", resourceCulture);
            }
        }
        
        public static string Choose {
            get {
                return ResourceManager.GetString("Choose", resourceCulture);
            }
        }
        
        public static string ChoosePlan {
            get {
                return ResourceManager.GetString("ChoosePlan", resourceCulture);
            }
        }
        
        public static string ChoosePlanFeeder {
            get {
                return ResourceManager.GetString("ChoosePlanFeeder", resourceCulture);
            }
        }
        
        public static string ConfirmationBuyImages {
            get {
                return ResourceManager.GetString("ConfirmationBuyImages", resourceCulture);
            }
        }
        
        public static string ConfirmationBuyVideos {
            get {
                return ResourceManager.GetString("ConfirmationBuyVideos", resourceCulture);
            }
        }
        
        public static string ConfirmationTitleBuyImages {
            get {
                return ResourceManager.GetString("ConfirmationTitleBuyImages", resourceCulture);
            }
        }
        
        public static string ConfirmationTitleBuyVideos {
            get {
                return ResourceManager.GetString("ConfirmationTitleBuyVideos", resourceCulture);
            }
        }
        
        public static string ContinueToCancel {
            get {
                return ResourceManager.GetString("ContinueToCancel", resourceCulture);
            }
        }
        
        public static string Coupon {
            get {
                return ResourceManager.GetString("Coupon", resourceCulture);
            }
        }
        
        public static string CouponAdd {
            get {
                return ResourceManager.GetString("CouponAdd", resourceCulture);
            }
        }
        
        public static string CreditCardInformation {
            get {
                return ResourceManager.GetString("CreditCardInformation", resourceCulture);
            }
        }
        
        public static string CreditCardOnFile {
            get {
                return ResourceManager.GetString("CreditCardOnFile", resourceCulture);
            }
        }
        
        public static string CreditCardOnFileNameOnCard {
            get {
                return ResourceManager.GetString("CreditCardOnFileNameOnCard", resourceCulture);
            }
        }
        
        public static string CreditCardOnFileCardEnding {
            get {
                return ResourceManager.GetString("CreditCardOnFileCardEnding", resourceCulture);
            }
        }
        
        public static string CreditCardOnFileExpires {
            get {
                return ResourceManager.GetString("CreditCardOnFileExpires", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string DeviceNotFound {
            get {
                return ResourceManager.GetString("DeviceNotFound", resourceCulture);
            }
        }
        
        public static string DidYouKnow {
            get {
                return ResourceManager.GetString("DidYouKnow", resourceCulture);
            }
        }
        
        public static string EnterCouponCode {
            get {
                return ResourceManager.GetString("EnterCouponCode", resourceCulture);
            }
        }
        
        public static string ErrorDeviceValidation {
            get {
                return ResourceManager.GetString("ErrorDeviceValidation", resourceCulture);
            }
        }
        
        public static string FeederPlanSummary {
            get {
                return ResourceManager.GetString("FeederPlanSummary", resourceCulture);
            }
        }
        
        public static string FeederUsageDetails {
            get {
                return ResourceManager.GetString("FeederUsageDetails", resourceCulture);
            }
        }
        
        public static string Friday {
            get {
                return ResourceManager.GetString("Friday", resourceCulture);
            }
        }
        
        public static string GenericErrorMessage {
            get {
                return ResourceManager.GetString("GenericErrorMessage", resourceCulture);
            }
        }
        
        public static string HighResolutionDownload {
            get {
                return ResourceManager.GetString("HighResolutionDownload", resourceCulture);
            }
        }
        
        public static string InvalidUser {
            get {
                return ResourceManager.GetString("InvalidUser", resourceCulture);
            }
        }
        
        public static string KeepPlan {
            get {
                return ResourceManager.GetString("KeepPlan", resourceCulture);
            }
        }
        
        public static string ManageAccount {
            get {
                return ResourceManager.GetString("ManageAccount", resourceCulture);
            }
        }
        
        public static string ManagePlan {
            get {
                return ResourceManager.GetString("ManagePlan", resourceCulture);
            }
        }
        
        public static string BuyImages {
            get {
                return ResourceManager.GetString("BuyImages", resourceCulture);
            }
        }
        
        public static string BuyVideos {
            get {
                return ResourceManager.GetString("BuyVideos", resourceCulture);
            }
        }
        
        public static string ModemId {
            get {
                return ResourceManager.GetString("ModemId", resourceCulture);
            }
        }
        
        public static string Monday {
            get {
                return ResourceManager.GetString("Monday", resourceCulture);
            }
        }
        
        public static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        public static string Monthly {
            get {
                return ResourceManager.GetString("Monthly", resourceCulture);
            }
        }
        
        public static string MonthlySubscription {
            get {
                return ResourceManager.GetString("MonthlySubscription", resourceCulture);
            }
        }
        
        public static string MonthPickerTitle {
            get {
                return ResourceManager.GetString("MonthPickerTitle", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoDevicesFound {
            get {
                return ResourceManager.GetString("NoDevicesFound", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string Pay {
            get {
                return ResourceManager.GetString("Pay", resourceCulture);
            }
        }
        
        public static string PaymentInformation {
            get {
                return ResourceManager.GetString("PaymentInformation", resourceCulture);
            }
        }
        
        public static string PlanPrice {
            get {
                return ResourceManager.GetString("PlanPrice", resourceCulture);
            }
        }
        
        public static string Plans {
            get {
                return ResourceManager.GetString("Plans", resourceCulture);
            }
        }
        
        public static string PlanSummary {
            get {
                return ResourceManager.GetString("PlanSummary", resourceCulture);
            }
        }
        
        public static string ProratedPrice {
            get {
                return ResourceManager.GetString("ProratedPrice", resourceCulture);
            }
        }
        
        public static string Purchase {
            get {
                return ResourceManager.GetString("Purchase", resourceCulture);
            }
        }
        
        public static string PurchaseImages {
            get {
                return ResourceManager.GetString("PurchaseImages", resourceCulture);
            }
        }
        
        public static string PurchaseImagesDescription {
            get {
                return ResourceManager.GetString("PurchaseImagesDescription", resourceCulture);
            }
        }
        
        public static string PurchaseVideos {
            get {
                return ResourceManager.GetString("PurchaseVideos", resourceCulture);
            }
        }
        
        public static string PurchaseVideosDescription {
            get {
                return ResourceManager.GetString("PurchaseVideosDescription", resourceCulture);
            }
        }
        
        public static string PurchasingImagesLoading {
            get {
                return ResourceManager.GetString("PurchasingImagesLoading", resourceCulture);
            }
        }
        
        public static string PurchasingVideosLoading {
            get {
                return ResourceManager.GetString("PurchasingVideosLoading", resourceCulture);
            }
        }
        
        public static string Reload {
            get {
                return ResourceManager.GetString("Reload", resourceCulture);
            }
        }
        
        public static string Saturday {
            get {
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string Savings {
            get {
                return ResourceManager.GetString("Savings", resourceCulture);
            }
        }
        
        public static string SelectedPlan {
            get {
                return ResourceManager.GetString("SelectedPlan", resourceCulture);
            }
        }
        
        public static string SelectedPlanErrorMessage {
            get {
                return ResourceManager.GetString("SelectedPlanErrorMessage", resourceCulture);
            }
        }
        
        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }
        
        public static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }
        
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        public static string SuccessfullyPurchased {
            get {
                return ResourceManager.GetString("SuccessfullyPurchased", resourceCulture);
            }
        }
        
        public static string PurchaseMorePrice {
            get {
                return ResourceManager.GetString("PurchaseMorePrice", resourceCulture);
            }
        }
        
        public static string PurchaseMoreEstTax {
            get {
                return ResourceManager.GetString("PurchaseMoreEstTax", resourceCulture);
            }
        }
        
        public static string PurchaseMoreEstTotal {
            get {
                return ResourceManager.GetString("PurchaseMoreEstTotal", resourceCulture);
            }
        }
        
        public static string PurchaseMoreImages {
            get {
                return ResourceManager.GetString("PurchaseMoreImages", resourceCulture);
            }
        }
        
        public static string PurchaseMoreVideos {
            get {
                return ResourceManager.GetString("PurchaseMoreVideos", resourceCulture);
            }
        }
        
        public static string Sunday {
            get {
                return ResourceManager.GetString("Sunday", resourceCulture);
            }
        }
        
        public static string Tax {
            get {
                return ResourceManager.GetString("Tax", resourceCulture);
            }
        }
        
        public static string UnhandledError {
            get {
                return ResourceManager.GetString("UnhandledError", resourceCulture);
            }
        }
        
        public static string UnlimitedCloudStorage {
            get {
                return ResourceManager.GetString("UnlimitedCloudStorage", resourceCulture);
            }
        }
        
        public static string UnlimitedImages {
            get {
                return ResourceManager.GetString("UnlimitedImages", resourceCulture);
            }
        }
        
        public static string UnlimitedStorageDescription {
            get {
                return ResourceManager.GetString("UnlimitedStorageDescription", resourceCulture);
            }
        }
        
        public static string VideoPerMonth {
            get {
                return ResourceManager.GetString("VideoPerMonth", resourceCulture);
            }
        }
        
        public static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
        
        public static string YearlySubscription {
            get {
                return ResourceManager.GetString("YearlySubscription", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string ChangePlanDescription {
            get {
                return ResourceManager.GetString("ChangePlanDescription", resourceCulture);
            }
        }
        
        public static string FeederChangePlanConfirmationMessage {
            get {
                return ResourceManager.GetString("FeederChangePlanConfirmationMessage", resourceCulture);
            }
        }
        
        public static string FeederChangePlanConfirmationTitle {
            get {
                return ResourceManager.GetString("FeederChangePlanConfirmationTitle", resourceCulture);
            }
        }
        
        public static string NoChooseAnotherPlan {
            get {
                return ResourceManager.GetString("NoChooseAnotherPlan", resourceCulture);
            }
        }
        
        public static string YesProceedWithActualPlan {
            get {
                return ResourceManager.GetString("YesProceedWithActualPlan", resourceCulture);
            }
        }
        
        public static string UndoCancellationSuccess {
            get {
                return ResourceManager.GetString("UndoCancellationSuccess", resourceCulture);
            }
        }
        
        public static string UndoCancelPlanSuccessMessage {
            get {
                return ResourceManager.GetString("UndoCancelPlanSuccessMessage", resourceCulture);
            }
        }
        
        public static string PendingCancellationStatusMessage {
            get {
                return ResourceManager.GetString("PendingCancellationStatusMessage", resourceCulture);
            }
        }
        
        public static string UndoPendingCancellation {
            get {
                return ResourceManager.GetString("UndoPendingCancellation", resourceCulture);
            }
        }
        
        public static string Device {
            get {
                return ResourceManager.GetString("Device", resourceCulture);
            }
        }
        
        public static string DeviceActivatedMessage {
            get {
                return ResourceManager.GetString("DeviceActivatedMessage", resourceCulture);
            }
        }
        
        public static string ProcessingActivationMessage {
            get {
                return ResourceManager.GetString("ProcessingActivationMessage", resourceCulture);
            }
        }
        
        public static string Plan {
            get {
                return ResourceManager.GetString("Plan", resourceCulture);
            }
        }
        
        public static string ErrorActivationMessage {
            get {
                return ResourceManager.GetString("ErrorActivationMessage", resourceCulture);
            }
        }
        
        public static string ErrorActivationMessageSubscription {
            get {
                return ResourceManager.GetString("ErrorActivationMessageSubscription", resourceCulture);
            }
        }
        
        public static string IDLabel {
            get {
                return ResourceManager.GetString("IDLabel", resourceCulture);
            }
        }
        
        public static string Receipt {
            get {
                return ResourceManager.GetString("Receipt", resourceCulture);
            }
        }
        
        public static string SerialLabel {
            get {
                return ResourceManager.GetString("SerialLabel", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string SomethingWrong {
            get {
                return ResourceManager.GetString("SomethingWrong", resourceCulture);
            }
        }
        
        public static string CameraPlanSelection {
            get {
                return ResourceManager.GetString("CameraPlanSelection", resourceCulture);
            }
        }
        
        public static string FeederPlanSelection {
            get {
                return ResourceManager.GetString("FeederPlanSelection", resourceCulture);
            }
        }
        
        public static string CameraChangePlanWhenCurrentPlanIsTieredMessage {
            get {
                return ResourceManager.GetString("CameraChangePlanWhenCurrentPlanIsTieredMessage", resourceCulture);
            }
        }
        
        public static string CameraChangePlanWhenCurrentPlanIsTieredTitle {
            get {
                return ResourceManager.GetString("CameraChangePlanWhenCurrentPlanIsTieredTitle", resourceCulture);
            }
        }
        
        public static string ChangePlanConfirmationError {
            get {
                return ResourceManager.GetString("ChangePlanConfirmationError", resourceCulture);
            }
        }
        
        public static string ChangePlanConfirmationSuccessful {
            get {
                return ResourceManager.GetString("ChangePlanConfirmationSuccessful", resourceCulture);
            }
        }
        
        public static string Confirmation {
            get {
                return ResourceManager.GetString("Confirmation", resourceCulture);
            }
        }
        
        public static string ConfirmPlanChange {
            get {
                return ResourceManager.GetString("ConfirmPlanChange", resourceCulture);
            }
        }
        
        public static string FeederPlanDescription {
            get {
                return ResourceManager.GetString("FeederPlanDescription", resourceCulture);
            }
        }
        
        public static string InvalidPlanErrorMessage {
            get {
                return ResourceManager.GetString("InvalidPlanErrorMessage", resourceCulture);
            }
        }
        
        public static string PlanChangeDetails {
            get {
                return ResourceManager.GetString("PlanChangeDetails", resourceCulture);
            }
        }
        
        public static string RedirectToMobile {
            get {
                return ResourceManager.GetString("RedirectToMobile", resourceCulture);
            }
        }
        
        public static string Videos {
            get {
                return ResourceManager.GetString("Videos", resourceCulture);
            }
        }
        
        public static string YesConfirm {
            get {
                return ResourceManager.GetString("YesConfirm", resourceCulture);
            }
        }
        
        public static string BackToApp {
            get {
                return ResourceManager.GetString("BackToApp", resourceCulture);
            }
        }
        
        public static string Retry {
            get {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }
        
        public static string FolderNameIsEmpty {
            get {
                return ResourceManager.GetString("FolderNameIsEmpty", resourceCulture);
            }
        }
        
        public static string NoFilesFoundTopload {
            get {
                return ResourceManager.GetString("NoFilesFoundTopload", resourceCulture);
            }
        }
        
        public static string PreviewFailedTitle {
            get {
                return ResourceManager.GetString("PreviewFailedTitle", resourceCulture);
            }
        }
        
        public static string PreviewFailedMessage {
            get {
                return ResourceManager.GetString("PreviewFailedMessage", resourceCulture);
            }
        }
        
        public static string UploadFailed {
            get {
                return ResourceManager.GetString("UploadFailed", resourceCulture);
            }
        }
        
        public static string UploadFailedDetails {
            get {
                return ResourceManager.GetString("UploadFailedDetails", resourceCulture);
            }
        }
        
        public static string UploadSuccessful {
            get {
                return ResourceManager.GetString("UploadSuccessful", resourceCulture);
            }
        }
        
        public static string UploadSuccessfulInfo {
            get {
                return ResourceManager.GetString("UploadSuccessfulInfo", resourceCulture);
            }
        }
        
        public static string Alert_DemoAccountDevices {
            get {
                return ResourceManager.GetString("Alert_DemoAccountDevices", resourceCulture);
            }
        }
        
        public static string Alert_DemoAccountNoAccess {
            get {
                return ResourceManager.GetString("Alert_DemoAccountNoAccess", resourceCulture);
            }
        }
        
        public static string Alert_DemoAccount_Title {
            get {
                return ResourceManager.GetString("Alert_DemoAccount_Title", resourceCulture);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        public static string DeviceName {
            get {
                return ResourceManager.GetString("DeviceName", resourceCulture);
            }
        }
        
        public static string Devices {
            get {
                return ResourceManager.GetString("Devices", resourceCulture);
            }
        }
        
        public static string DevicesSubtitle {
            get {
                return ResourceManager.GetString("DevicesSubtitle", resourceCulture);
            }
        }
        
        public static string LastConnection {
            get {
                return ResourceManager.GetString("LastConnection", resourceCulture);
            }
        }
        
        public static string MEID {
            get {
                return ResourceManager.GetString("MEID", resourceCulture);
            }
        }
        
        public static string NoDevices {
            get {
                return ResourceManager.GetString("NoDevices", resourceCulture);
            }
        }
        
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        public static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        public static string ConfirmEmail {
            get {
                return ResourceManager.GetString("ConfirmEmail", resourceCulture);
            }
        }
        
        public static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        public static string Optional {
            get {
                return ResourceManager.GetString("Optional", resourceCulture);
            }
        }
        
        public static string PostalCode {
            get {
                return ResourceManager.GetString("PostalCode", resourceCulture);
            }
        }
        
        public static string PrimaryPhone {
            get {
                return ResourceManager.GetString("PrimaryPhone", resourceCulture);
            }
        }
        
        public static string Province {
            get {
                return ResourceManager.GetString("Province", resourceCulture);
            }
        }
        
        public static string SaveSettings {
            get {
                return ResourceManager.GetString("SaveSettings", resourceCulture);
            }
        }
        
        public static string SecondaryPhone {
            get {
                return ResourceManager.GetString("SecondaryPhone", resourceCulture);
            }
        }
        
        public static string SelectYourCountry {
            get {
                return ResourceManager.GetString("SelectYourCountry", resourceCulture);
            }
        }
        
        public static string SelectYourProvince {
            get {
                return ResourceManager.GetString("SelectYourProvince", resourceCulture);
            }
        }
        
        public static string SelectYourState {
            get {
                return ResourceManager.GetString("SelectYourState", resourceCulture);
            }
        }
        
        public static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        
        public static string UnitApartment {
            get {
                return ResourceManager.GetString("UnitApartment", resourceCulture);
            }
        }
        
        public static string ZipCode {
            get {
                return ResourceManager.GetString("ZipCode", resourceCulture);
            }
        }
        
        public static string UserProfileSubtitle {
            get {
                return ResourceManager.GetString("UserProfileSubtitle", resourceCulture);
            }
        }
        
        public static string UserProfile {
            get {
                return ResourceManager.GetString("UserProfile", resourceCulture);
            }
        }
        
        public static string Messages {
            get {
                return ResourceManager.GetString("Messages", resourceCulture);
            }
        }
        
        public static string NoMessagesFound {
            get {
                return ResourceManager.GetString("NoMessagesFound", resourceCulture);
            }
        }
        
        public static string Received {
            get {
                return ResourceManager.GetString("Received", resourceCulture);
            }
        }
        
        public static string InvalidEmailError {
            get {
                return ResourceManager.GetString("InvalidEmailError", resourceCulture);
            }
        }
        
        public static string OnlyDigitsError {
            get {
                return ResourceManager.GetString("OnlyDigitsError", resourceCulture);
            }
        }
        
        public static string StringLengthError {
            get {
                return ResourceManager.GetString("StringLengthError", resourceCulture);
            }
        }
        
        public static string EmailNotMatchedError {
            get {
                return ResourceManager.GetString("EmailNotMatchedError", resourceCulture);
            }
        }
        
        public static string PostalCodeInvalidFormat {
            get {
                return ResourceManager.GetString("PostalCodeInvalidFormat", resourceCulture);
            }
        }
        
        public static string ZipCodeLength {
            get {
                return ResourceManager.GetString("ZipCodeLength", resourceCulture);
            }
        }
        
        public static string InvalidZipStateCountryCombo {
            get {
                return ResourceManager.GetString("InvalidZipStateCountryCombo", resourceCulture);
            }
        }
        
        public static string UserProfileUpdateError {
            get {
                return ResourceManager.GetString("UserProfileUpdateError", resourceCulture);
            }
        }
        
        public static string UserProfileUpdateSuccess {
            get {
                return ResourceManager.GetString("UserProfileUpdateSuccess", resourceCulture);
            }
        }
        
        public static string InvalidPostalCodeProvinceCombo {
            get {
                return ResourceManager.GetString("InvalidPostalCodeProvinceCombo", resourceCulture);
            }
        }
        
        public static string SavingMessage {
            get {
                return ResourceManager.GetString("SavingMessage", resourceCulture);
            }
        }
        
        public static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        public static string ConfirmNewPassword {
            get {
                return ResourceManager.GetString("ConfirmNewPassword", resourceCulture);
            }
        }
        
        public static string ConfirmPasswordError {
            get {
                return ResourceManager.GetString("ConfirmPasswordError", resourceCulture);
            }
        }
        
        public static string CurrentPassword {
            get {
                return ResourceManager.GetString("CurrentPassword", resourceCulture);
            }
        }
        
        public static string CurrentPasswordNotCorrect {
            get {
                return ResourceManager.GetString("CurrentPasswordNotCorrect", resourceCulture);
            }
        }
        
        public static string InvalidPasswordError {
            get {
                return ResourceManager.GetString("InvalidPasswordError", resourceCulture);
            }
        }
        
        public static string NewPassword {
            get {
                return ResourceManager.GetString("NewPassword", resourceCulture);
            }
        }
        
        public static string NewPasswordMatchCurrentPasswordError {
            get {
                return ResourceManager.GetString("NewPasswordMatchCurrentPasswordError", resourceCulture);
            }
        }
        
        public static string NoSpacesError {
            get {
                return ResourceManager.GetString("NoSpacesError", resourceCulture);
            }
        }
        
        public static string PasswordChangeSuccess {
            get {
                return ResourceManager.GetString("PasswordChangeSuccess", resourceCulture);
            }
        }
        
        public static string PasswordRequrements {
            get {
                return ResourceManager.GetString("PasswordRequrements", resourceCulture);
            }
        }
        
        public static string Battery {
            get {
                return ResourceManager.GetString("Battery", resourceCulture);
            }
        }
        
        public static string FeedLevel {
            get {
                return ResourceManager.GetString("FeedLevel", resourceCulture);
            }
        }
        
        public static string FeedLevelInformation {
            get {
                return ResourceManager.GetString("FeedLevelInformation", resourceCulture);
            }
        }
        
        public static string NextFeed {
            get {
                return ResourceManager.GetString("NextFeed", resourceCulture);
            }
        }
        
        public static string DeviceInformation {
            get {
                return ResourceManager.GetString("DeviceInformation", resourceCulture);
            }
        }
        
        public static string CommonOf {
            get {
                return ResourceManager.GetString("CommonOf", resourceCulture);
            }
        }
        
        public static string CurrentPlan {
            get {
                return ResourceManager.GetString("CurrentPlan", resourceCulture);
            }
        }
        
        public static string CycleDates {
            get {
                return ResourceManager.GetString("CycleDates", resourceCulture);
            }
        }
        
        public static string PlanInformation {
            get {
                return ResourceManager.GetString("PlanInformation", resourceCulture);
            }
        }
        
        public static string PlanUsage {
            get {
                return ResourceManager.GetString("PlanUsage", resourceCulture);
            }
        }
        
        public static string PlanUsageTotalImagesUnlimited {
            get {
                return ResourceManager.GetString("PlanUsageTotalImagesUnlimited", resourceCulture);
            }
        }
        
        public static string VideoPlanUsage {
            get {
                return ResourceManager.GetString("VideoPlanUsage", resourceCulture);
            }
        }
        
        public static string DeviceBattery {
            get {
                return ResourceManager.GetString("DeviceBattery", resourceCulture);
            }
        }
        
        public static string MotorBattery {
            get {
                return ResourceManager.GetString("MotorBattery", resourceCulture);
            }
        }
        
        public static string DeviceModel {
            get {
                return ResourceManager.GetString("DeviceModel", resourceCulture);
            }
        }
        
        public static string DeviceFirmware {
            get {
                return ResourceManager.GetString("DeviceFirmware", resourceCulture);
            }
        }
        
        public static string DeviceFirmwareUpdateAvailable {
            get {
                return ResourceManager.GetString("DeviceFirmwareUpdateAvailable", resourceCulture);
            }
        }
        
        public static string SignalStrength {
            get {
                return ResourceManager.GetString("SignalStrength", resourceCulture);
            }
        }
        
        public static string SignalStrengthGreat {
            get {
                return ResourceManager.GetString("SignalStrengthGreat", resourceCulture);
            }
        }
        
        public static string SignalStrengthGood {
            get {
                return ResourceManager.GetString("SignalStrengthGood", resourceCulture);
            }
        }
        
        public static string SignalStrengthFair {
            get {
                return ResourceManager.GetString("SignalStrengthFair", resourceCulture);
            }
        }
        
        public static string SignalStrengthWeak {
            get {
                return ResourceManager.GetString("SignalStrengthWeak", resourceCulture);
            }
        }
        
        public static string SignalStrengthNone {
            get {
                return ResourceManager.GetString("SignalStrengthNone", resourceCulture);
            }
        }
        
        public static string DeviceSDCardMemory {
            get {
                return ResourceManager.GetString("DeviceSDCardMemory", resourceCulture);
            }
        }
        
        public static string DeviceFirmwareUpdateLowBatteryTitle {
            get {
                return ResourceManager.GetString("DeviceFirmwareUpdateLowBatteryTitle", resourceCulture);
            }
        }
        
        public static string DeviceFirmwareUpdateLowBatteryDescription1 {
            get {
                return ResourceManager.GetString("DeviceFirmwareUpdateLowBatteryDescription1", resourceCulture);
            }
        }
        
        public static string DeviceFirmwareUpdateLowBatteryDescription2 {
            get {
                return ResourceManager.GetString("DeviceFirmwareUpdateLowBatteryDescription2", resourceCulture);
            }
        }
        
        public static string DeviceFirmwareUpdateLowBatteryDescription3 {
            get {
                return ResourceManager.GetString("DeviceFirmwareUpdateLowBatteryDescription3", resourceCulture);
            }
        }
        
        public static string DeviceFirmwareUpdateRequestedTitle {
            get {
                return ResourceManager.GetString("DeviceFirmwareUpdateRequestedTitle", resourceCulture);
            }
        }
        
        public static string DeviceFirmwareUpdateRequestedDescription1 {
            get {
                return ResourceManager.GetString("DeviceFirmwareUpdateRequestedDescription1", resourceCulture);
            }
        }
        
        public static string DeviceFirmwareUpdateRequestedDescription2 {
            get {
                return ResourceManager.GetString("DeviceFirmwareUpdateRequestedDescription2", resourceCulture);
            }
        }
        
        public static string EffectiveDate {
            get {
                return ResourceManager.GetString("EffectiveDate", resourceCulture);
            }
        }
        
        public static string PlanChangePending {
            get {
                return ResourceManager.GetString("PlanChangePending", resourceCulture);
            }
        }
        
        public static string PlanChangePendingBody {
            get {
                return ResourceManager.GetString("PlanChangePendingBody", resourceCulture);
            }
        }
        
        public static string PlanPending {
            get {
                return ResourceManager.GetString("PlanPending", resourceCulture);
            }
        }
        
        public static string UndoPendingCancellationBody {
            get {
                return ResourceManager.GetString("UndoPendingCancellationBody", resourceCulture);
            }
        }
        
        public static string AreYouSure {
            get {
                return ResourceManager.GetString("AreYouSure", resourceCulture);
            }
        }
        
        public static string StayCanceled {
            get {
                return ResourceManager.GetString("StayCanceled", resourceCulture);
            }
        }
        
        public static string YesUndoCancellation {
            get {
                return ResourceManager.GetString("YesUndoCancellation", resourceCulture);
            }
        }
        
        public static string UndoSubscriptionCancellation {
            get {
                return ResourceManager.GetString("UndoSubscriptionCancellation", resourceCulture);
            }
        }
        
        public static string PendingCancellation {
            get {
                return ResourceManager.GetString("PendingCancellation", resourceCulture);
            }
        }
        
        public static string CancelsOn {
            get {
                return ResourceManager.GetString("CancelsOn", resourceCulture);
            }
        }
        
        public static string Email_Hint {
            get {
                return ResourceManager.GetString("Email_Hint", resourceCulture);
            }
        }
        
        public static string Push_Hint {
            get {
                return ResourceManager.GetString("Push_Hint", resourceCulture);
            }
        }
        
        public static string SMS_Hint {
            get {
                return ResourceManager.GetString("SMS_Hint", resourceCulture);
            }
        }
        
        public static string TogglePerDevice_Hint {
            get {
                return ResourceManager.GetString("TogglePerDevice_Hint", resourceCulture);
            }
        }
        
        public static string Email_Notification {
            get {
                return ResourceManager.GetString("Email_Notification", resourceCulture);
            }
        }
        
        public static string Push_Notification {
            get {
                return ResourceManager.GetString("Push_Notification", resourceCulture);
            }
        }
        
        public static string SMS_Notification {
            get {
                return ResourceManager.GetString("SMS_Notification", resourceCulture);
            }
        }
        
        public static string NotificationSettings {
            get {
                return ResourceManager.GetString("NotificationSettings", resourceCulture);
            }
        }
        
        public static string DeviceNotification {
            get {
                return ResourceManager.GetString("DeviceNotification", resourceCulture);
            }
        }
        
        public static string SmartTagNotification {
            get {
                return ResourceManager.GetString("SmartTagNotification", resourceCulture);
            }
        }
        
        public static string SmartTagNotificationsInfo {
            get {
                return ResourceManager.GetString("SmartTagNotificationsInfo", resourceCulture);
            }
        }
        
        public static string ToggleNotificationPerDevice {
            get {
                return ResourceManager.GetString("ToggleNotificationPerDevice", resourceCulture);
            }
        }
        
        public static string ErrorSavingNotificationSettings {
            get {
                return ResourceManager.GetString("ErrorSavingNotificationSettings", resourceCulture);
            }
        }
        
        public static string NotificationSettingsSaved {
            get {
                return ResourceManager.GetString("NotificationSettingsSaved", resourceCulture);
            }
        }
        
        public static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }
        
        public static string InvalidDevice {
            get {
                return ResourceManager.GetString("InvalidDevice", resourceCulture);
            }
        }
        
        public static string ManageDeviceSettings {
            get {
                return ResourceManager.GetString("ManageDeviceSettings", resourceCulture);
            }
        }
        
        public static string DeviceNotificationTooltip {
            get {
                return ResourceManager.GetString("DeviceNotificationTooltip", resourceCulture);
            }
        }
        
        public static string SmartTagNotificationTooltip {
            get {
                return ResourceManager.GetString("SmartTagNotificationTooltip", resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string Insights {
            get {
                return ResourceManager.GetString("Insights", resourceCulture);
            }
        }
        
        public static string AISpeciesTagging {
            get {
                return ResourceManager.GetString("AISpeciesTagging", resourceCulture);
            }
        }
        
        public static string PeakDeerMovement {
            get {
                return ResourceManager.GetString("PeakDeerMovement", resourceCulture);
            }
        }
        
        public static string BuckDoeRatio {
            get {
                return ResourceManager.GetString("BuckDoeRatio", resourceCulture);
            }
        }
        
        public static string ImageImports {
            get {
                return ResourceManager.GetString("ImageImports", resourceCulture);
            }
        }
        
        public static string Maps {
            get {
                return ResourceManager.GetString("Maps", resourceCulture);
            }
        }
        
        public static string TopographicAndSatelliteMap {
            get {
                return ResourceManager.GetString("TopographicAndSatelliteMap", resourceCulture);
            }
        }
        
        public static string CustomPins {
            get {
                return ResourceManager.GetString("CustomPins", resourceCulture);
            }
        }
        
        public static string AreaAndMeasurementTools {
            get {
                return ResourceManager.GetString("AreaAndMeasurementTools", resourceCulture);
            }
        }
        
        public static string CustomIdealWinds {
            get {
                return ResourceManager.GetString("CustomIdealWinds", resourceCulture);
            }
        }
        
        public static string PrivatePropertyLines {
            get {
                return ResourceManager.GetString("PrivatePropertyLines", resourceCulture);
            }
        }
        
        public static string Sharing {
            get {
                return ResourceManager.GetString("Sharing", resourceCulture);
            }
        }
        
        public static string ShareImagesWithFriends {
            get {
                return ResourceManager.GetString("ShareImagesWithFriends", resourceCulture);
            }
        }
        
        public static string FridayShort {
            get {
                return ResourceManager.GetString("FridayShort", resourceCulture);
            }
        }
        
        public static string MondayShort {
            get {
                return ResourceManager.GetString("MondayShort", resourceCulture);
            }
        }
        
        public static string SaturdayShort {
            get {
                return ResourceManager.GetString("SaturdayShort", resourceCulture);
            }
        }
        
        public static string SundayShort {
            get {
                return ResourceManager.GetString("SundayShort", resourceCulture);
            }
        }
        
        public static string ThursdayShort {
            get {
                return ResourceManager.GetString("ThursdayShort", resourceCulture);
            }
        }
        
        public static string TuesdayShort {
            get {
                return ResourceManager.GetString("TuesdayShort", resourceCulture);
            }
        }
        
        public static string WednesdayShort {
            get {
                return ResourceManager.GetString("WednesdayShort", resourceCulture);
            }
        }
        
        public static string CompleteButtonActivation {
            get {
                return ResourceManager.GetString("CompleteButtonActivation", resourceCulture);
            }
        }
        
        public static string ActivationComplete {
            get {
                return ResourceManager.GetString("ActivationComplete", resourceCulture);
            }
        }
        
        public static string HeadToAppDeviceActivation {
            get {
                return ResourceManager.GetString("HeadToAppDeviceActivation", resourceCulture);
            }
        }
        
        public static string CompleteTitle {
            get {
                return ResourceManager.GetString("CompleteTitle", resourceCulture);
            }
        }
        
        public static string HuntPlanningSubscription {
            get {
                return ResourceManager.GetString("HuntPlanningSubscription", resourceCulture);
            }
        }
        
        public static string CountResetIn {
            get {
                return ResourceManager.GetString("CountResetIn", resourceCulture);
            }
        }
        
        public static string PlanInfo {
            get {
                return ResourceManager.GetString("PlanInfo", resourceCulture);
            }
        }
        
        public static string GetHuntPlanning {
            get {
                return ResourceManager.GetString("GetHuntPlanning", resourceCulture);
            }
        }
        
        public static string HuntPlanningSubscriptions {
            get {
                return ResourceManager.GetString("HuntPlanningSubscriptions", resourceCulture);
            }
        }
        
        public static string SeparateSubscriptionDescription {
            get {
                return ResourceManager.GetString("SeparateSubscriptionDescription", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string PerYear {
            get {
                return ResourceManager.GetString("PerYear", resourceCulture);
            }
        }
        
        public static string PerMonth {
            get {
                return ResourceManager.GetString("PerMonth", resourceCulture);
            }
        }
        
        public static string InvalidTimeRangeError {
            get {
                return ResourceManager.GetString("InvalidTimeRangeError", resourceCulture);
            }
        }
        
        public static string AddSchedule {
            get {
                return ResourceManager.GetString("AddSchedule", resourceCulture);
            }
        }
        
        public static string StartTime {
            get {
                return ResourceManager.GetString("StartTime", resourceCulture);
            }
        }
        
        public static string EndTime {
            get {
                return ResourceManager.GetString("EndTime", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string UpdateSchedule {
            get {
                return ResourceManager.GetString("UpdateSchedule", resourceCulture);
            }
        }
        
        public static string CreateSchedule {
            get {
                return ResourceManager.GetString("CreateSchedule", resourceCulture);
            }
        }
        
        public static string TimeOverlapping {
            get {
                return ResourceManager.GetString("TimeOverlapping", resourceCulture);
            }
        }
        
        public static string SelectedPlans {
            get {
                return ResourceManager.GetString("SelectedPlans", resourceCulture);
            }
        }
        
        public static string PlansTotal {
            get {
                return ResourceManager.GetString("PlansTotal", resourceCulture);
            }
        }
        
        public static string TodayTotal {
            get {
                return ResourceManager.GetString("TodayTotal", resourceCulture);
            }
        }
        
        public static string CouponDiscount {
            get {
                return ResourceManager.GetString("CouponDiscount", resourceCulture);
            }
        }
        
        public static string SelectYourDevice {
            get {
                return ResourceManager.GetString("SelectYourDevice", resourceCulture);
            }
        }
        
        public static string ActivateDevice {
            get {
                return ResourceManager.GetString("ActivateDevice", resourceCulture);
            }
        }
        
        public static string AllFieldsRequired {
            get {
                return ResourceManager.GetString("AllFieldsRequired", resourceCulture);
            }
        }
        
        public static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        public static string InvalidSerialModemCombo {
            get {
                return ResourceManager.GetString("InvalidSerialModemCombo", resourceCulture);
            }
        }
        
        public static string InvalidValue {
            get {
                return ResourceManager.GetString("InvalidValue", resourceCulture);
            }
        }
        
        public static string ModemIDHelperText {
            get {
                return ResourceManager.GetString("ModemIDHelperText", resourceCulture);
            }
        }
        
        public static string SerialNumberHelperText {
            get {
                return ResourceManager.GetString("SerialNumberHelperText", resourceCulture);
            }
        }
        
        public static string ActivationNotProcessed {
            get {
                return ResourceManager.GetString("ActivationNotProcessed", resourceCulture);
            }
        }
        
        public static string SunsetDeviceText {
            get {
                return ResourceManager.GetString("SunsetDeviceText", resourceCulture);
            }
        }
        
        public static string SchedulerTitle {
            get {
                return ResourceManager.GetString("SchedulerTitle", resourceCulture);
            }
        }
        
        public static string HuntPlanning {
            get {
                return ResourceManager.GetString("HuntPlanning", resourceCulture);
            }
        }
        
        public static string ConfirmCancellation {
            get {
                return ResourceManager.GetString("ConfirmCancellation", resourceCulture);
            }
        }
        
        public static string PerDeviceNotification {
            get {
                return ResourceManager.GetString("PerDeviceNotification", resourceCulture);
            }
        }
        
        public static string DeviceSubscriptions {
            get {
                return ResourceManager.GetString("DeviceSubscriptions", resourceCulture);
            }
        }
        
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", resourceCulture);
            }
        }
        
        public static string DeviceSettingsSaveInfo {
            get {
                return ResourceManager.GetString("DeviceSettingsSaveInfo", resourceCulture);
            }
        }
        
        public static string DeviceSettingsSavedError {
            get {
                return ResourceManager.GetString("DeviceSettingsSavedError", resourceCulture);
            }
        }
        
        public static string DeviceSettingsSavedSuccessfully {
            get {
                return ResourceManager.GetString("DeviceSettingsSavedSuccessfully", resourceCulture);
            }
        }
        
        public static string Gallery {
            get {
                return ResourceManager.GetString("Gallery", resourceCulture);
            }
        }
        
        public static string Reactivate {
            get {
                return ResourceManager.GetString("Reactivate", resourceCulture);
            }
        }
        
        public static string RemoveDevice {
            get {
                return ResourceManager.GetString("RemoveDevice", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string ConfirmRemoveDescription {
            get {
                return ResourceManager.GetString("ConfirmRemoveDescription", resourceCulture);
            }
        }
        
        public static string ConfirmRemoveTitle {
            get {
                return ResourceManager.GetString("ConfirmRemoveTitle", resourceCulture);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string NoDevicesSubscriptionsTitle {
            get {
                return ResourceManager.GetString("NoDevicesSubscriptionsTitle", resourceCulture);
            }
        }
        
        public static string GetDevice {
            get {
                return ResourceManager.GetString("GetDevice", resourceCulture);
            }
        }
        
        public static string NoDevicesSubscriptionsSubtitle {
            get {
                return ResourceManager.GetString("NoDevicesSubscriptionsSubtitle", resourceCulture);
            }
        }
        
        public static string DevicesMenuItem {
            get {
                return ResourceManager.GetString("DevicesMenuItem", resourceCulture);
            }
        }
        
        public static string GalleryMenuItem {
            get {
                return ResourceManager.GetString("GalleryMenuItem", resourceCulture);
            }
        }
        
        public static string SupportMenuItem {
            get {
                return ResourceManager.GetString("SupportMenuItem", resourceCulture);
            }
        }
        
        public static string LogOutMenuItem {
            get {
                return ResourceManager.GetString("LogOutMenuItem", resourceCulture);
            }
        }
        
        public static string ImageImport {
            get {
                return ResourceManager.GetString("ImageImport", resourceCulture);
            }
        }
        
        public static string ManageSubscriptions {
            get {
                return ResourceManager.GetString("ManageSubscriptions", resourceCulture);
            }
        }
        
        public static string OpenPelsavanMobileApp {
            get {
                return ResourceManager.GetString("OpenPelsavanMobileApp", resourceCulture);
            }
        }
        
        public static string CanceledDeviceSubscriptions {
            get {
                return ResourceManager.GetString("CanceledDeviceSubscriptions", resourceCulture);
            }
        }
        
        public static string CanceledSubscriptions {
            get {
                return ResourceManager.GetString("CanceledSubscriptions", resourceCulture);
            }
        }
        
        public static string Explore {
            get {
                return ResourceManager.GetString("Explore", resourceCulture);
            }
        }
        
        public static string NoCanceledSubscriptionsSubtitle {
            get {
                return ResourceManager.GetString("NoCanceledSubscriptionsSubtitle", resourceCulture);
            }
        }
        
        public static string NoCanceledSubscriptionsTitle {
            get {
                return ResourceManager.GetString("NoCanceledSubscriptionsTitle", resourceCulture);
            }
        }
        
        public static string PicturesUsed {
            get {
                return ResourceManager.GetString("PicturesUsed", resourceCulture);
            }
        }
        
        public static string VideosUsed {
            get {
                return ResourceManager.GetString("VideosUsed", resourceCulture);
            }
        }
        
        public static string CountResetsIn {
            get {
                return ResourceManager.GetString("CountResetsIn", resourceCulture);
            }
        }
        
        public static string SubscriptionRenewsOn {
            get {
                return ResourceManager.GetString("SubscriptionRenewsOn", resourceCulture);
            }
        }
        
        public static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", resourceCulture);
            }
        }
        
        public static string NewAlbum {
            get {
                return ResourceManager.GetString("NewAlbum", resourceCulture);
            }
        }
        
        public static string LastModified {
            get {
                return ResourceManager.GetString("LastModified", resourceCulture);
            }
        }
        
        public static string MyAlbums {
            get {
                return ResourceManager.GetString("MyAlbums", resourceCulture);
            }
        }
        
        public static string EmptyCollectionNegation {
            get {
                return ResourceManager.GetString("EmptyCollectionNegation", resourceCulture);
            }
        }
        
        public static string EmptyCollectionGallery {
            get {
                return ResourceManager.GetString("EmptyCollectionGallery", resourceCulture);
            }
        }
        
        public static string ManageCollectionButton {
            get {
                return ResourceManager.GetString("ManageCollectionButton", resourceCulture);
            }
        }
        
        public static string SharedDate {
            get {
                return ResourceManager.GetString("SharedDate", resourceCulture);
            }
        }
        
        public static string SharedBy {
            get {
                return ResourceManager.GetString("SharedBy", resourceCulture);
            }
        }
        
        public static string SharedGalleries {
            get {
                return ResourceManager.GetString("SharedGalleries", resourceCulture);
            }
        }
        
        public static string DeerCensus {
            get {
                return ResourceManager.GetString("DeerCensus", resourceCulture);
            }
        }
        
        public static string ManageSubscriptionsSubtitle {
            get {
                return ResourceManager.GetString("ManageSubscriptionsSubtitle", resourceCulture);
            }
        }
        
        public static string PicturesOrVideos {
            get {
                return ResourceManager.GetString("PicturesOrVideos", resourceCulture);
            }
        }
        
        public static string DeviceActivationManualEntry {
            get {
                return ResourceManager.GetString("DeviceActivationManualEntry", resourceCulture);
            }
        }
        
        public static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        public static string DeviceInformationLabel {
            get {
                return ResourceManager.GetString("DeviceInformationLabel", resourceCulture);
            }
        }
        
        public static string DeviceActivationTitle {
            get {
                return ResourceManager.GetString("DeviceActivationTitle", resourceCulture);
            }
        }
        
        public static string DeviceActivationEnterManually {
            get {
                return ResourceManager.GetString("DeviceActivationEnterManually", resourceCulture);
            }
        }
        
        public static string DeviceActivationScanLabel {
            get {
                return ResourceManager.GetString("DeviceActivationScanLabel", resourceCulture);
            }
        }
        
        public static string ScanDeviceLabel {
            get {
                return ResourceManager.GetString("ScanDeviceLabel", resourceCulture);
            }
        }
        
        public static string ActivateADevice {
            get {
                return ResourceManager.GetString("ActivateADevice", resourceCulture);
            }
        }
        
        public static string DeviceActivationGetStarted {
            get {
                return ResourceManager.GetString("DeviceActivationGetStarted", resourceCulture);
            }
        }
        
        public static string NewSavedFilter {
            get {
                return ResourceManager.GetString("NewSavedFilter", resourceCulture);
            }
        }
        
        public static string SavedFilters {
            get {
                return ResourceManager.GetString("SavedFilters", resourceCulture);
            }
        }
        
        public static string RedirectingStore {
            get {
                return ResourceManager.GetString("RedirectingStore", resourceCulture);
            }
        }
        
        public static string RedirectingTitle {
            get {
                return ResourceManager.GetString("RedirectingTitle", resourceCulture);
            }
        }
        
        public static string RedirectText {
            get {
                return ResourceManager.GetString("RedirectText", resourceCulture);
            }
        }
        
        public static string SmartTags {
            get {
                return ResourceManager.GetString("SmartTags", resourceCulture);
            }
        }
        
        public static string UnsavedChangesBody {
            get {
                return ResourceManager.GetString("UnsavedChangesBody", resourceCulture);
            }
        }
        
        public static string SavePassword {
            get {
                return ResourceManager.GetString("SavePassword", resourceCulture);
            }
        }
        
        public static string PasswordSuccessfullyChanged {
            get {
                return ResourceManager.GetString("PasswordSuccessfullyChanged", resourceCulture);
            }
        }
        
        public static string PasswordIncorrect {
            get {
                return ResourceManager.GetString("PasswordIncorrect", resourceCulture);
            }
        }
        
        public static string TryAgain {
            get {
                return ResourceManager.GetString("TryAgain", resourceCulture);
            }
        }
        
        public static string MediaTagOnDemand {
            get {
                return ResourceManager.GetString("MediaTagOnDemand", resourceCulture);
            }
        }
        
        public static string MediaTagTamper {
            get {
                return ResourceManager.GetString("MediaTagTamper", resourceCulture);
            }
        }
        
        public static string MediaTagTest {
            get {
                return ResourceManager.GetString("MediaTagTest", resourceCulture);
            }
        }
        
        public static string NotNow {
            get {
                return ResourceManager.GetString("NotNow", resourceCulture);
            }
        }
        
        public static string RecurringSubscriptionOptIn {
            get {
                return ResourceManager.GetString("RecurringSubscriptionOptIn", resourceCulture);
            }
        }
        
        public static string AccountDeletionSubscriptionPlanText {
            get {
                return ResourceManager.GetString("AccountDeletionSubscriptionPlanText", resourceCulture);
            }
        }
        
        public static string AccountDeletionSubscriptionPlanTitle {
            get {
                return ResourceManager.GetString("AccountDeletionSubscriptionPlanTitle", resourceCulture);
            }
        }
        
        public static string AccountDeletionSubText {
            get {
                return ResourceManager.GetString("AccountDeletionSubText", resourceCulture);
            }
        }
        
        public static string AccountDeletionText {
            get {
                return ResourceManager.GetString("AccountDeletionText", resourceCulture);
            }
        }
        
        public static string AccountDeletionDeleteButtonText {
            get {
                return ResourceManager.GetString("AccountDeletionDeleteButtonText", resourceCulture);
            }
        }
        
        public static string AccountDeletionGalleryText {
            get {
                return ResourceManager.GetString("AccountDeletionGalleryText", resourceCulture);
            }
        }
        
        public static string AccountDeletionProfileText {
            get {
                return ResourceManager.GetString("AccountDeletionProfileText", resourceCulture);
            }
        }
        
        public static string AccountDeletionTakeMeBackButtonText {
            get {
                return ResourceManager.GetString("AccountDeletionTakeMeBackButtonText", resourceCulture);
            }
        }
        
        public static string AccountDeletionModalBody {
            get {
                return ResourceManager.GetString("AccountDeletionModalBody", resourceCulture);
            }
        }
        
        public static string AccountDeletionModalTitle {
            get {
                return ResourceManager.GetString("AccountDeletionModalTitle", resourceCulture);
            }
        }
        
        public static string AccountDeletionModalYesText {
            get {
                return ResourceManager.GetString("AccountDeletionModalYesText", resourceCulture);
            }
        }
        
        public static string Items {
            get {
                return ResourceManager.GetString("Items", resourceCulture);
            }
        }
        
        public static string DeerCensuses {
            get {
                return ResourceManager.GetString("DeerCensuses", resourceCulture);
            }
        }
        
        public static string CreatedOn {
            get {
                return ResourceManager.GetString("CreatedOn", resourceCulture);
            }
        }
        
        public static string ScannerTextHelper {
            get {
                return ResourceManager.GetString("ScannerTextHelper", resourceCulture);
            }
        }
        
        public static string SignOut {
            get {
                return ResourceManager.GetString("SignOut", resourceCulture);
            }
        }
    }
}

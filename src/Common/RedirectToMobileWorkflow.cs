/*
 * Builds query-string fragments that report the outcome of a subscription action. Each Get method
 * takes a value from the nested SubscriptionAction class and passes it, with the success flag, to
 * BuildRelativePath. Only the device activation variant adds an extra meid pair. The class holds
 * only constants and pure static methods, so calls can come in any order. The result has no
 * leading "?" or "&" and no host or path, so the caller must attach it to a URL.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Common
{
    public class RedirectToMobileWorkflow
    {
        public const string RESUME_SUBSCRIPTION_WORKFLOW_KEY = "dld";
        public const string RESUME_SUBSCRIPTION_WORKFLOW_VALUE = "resumesubscriptionworkflow";
        public const string SUBSCRIPTION_ACTION_KEY = "subscriptionaction";
        public const string RESUME_DEVICES_PAGE = "devices";
        public const string RESUME_SUBSCRIPTION_WORKFLOW_SUCCESS_KEY = "success";
        public const string RESUME_SUBSCRIPTION_WORKFLOW_MEID_KEY = "meid";

        /// <summary>
        /// Inserts action as given, without escaping, so it must already be safe in a query string.
        /// bool.ToString gives "True" or "False", which is lowered here, so GetChangePlanPath(true)
        /// yields
        /// "dld=resumesubscriptionworkflow&amp;subscriptionaction=changeplan&amp;success=true".
        /// </summary>
        public static string BuildRelativePath(string action, bool success) =>
            $"{RESUME_SUBSCRIPTION_WORKFLOW_KEY}={RESUME_SUBSCRIPTION_WORKFLOW_VALUE}&{SUBSCRIPTION_ACTION_KEY}={action}&{RESUME_SUBSCRIPTION_WORKFLOW_SUCCESS_KEY}={success.ToString().ToLower()}";

        /// <summary>
        /// Appends the MEID after the shared pairs, also without escaping. A null deviceMeid
        /// concatenates as empty text and leaves a trailing "meid=" with no value.
        /// </summary>
        public static string GetActivateDevicePath(bool success, string deviceMeid) 
            => BuildRelativePath(SubscriptionAction.ACTIVATE_DEVICE, success) + "&" + RESUME_SUBSCRIPTION_WORKFLOW_MEID_KEY + "=" + deviceMeid;
        public static string GetChangePlanPath(bool success) => BuildRelativePath(SubscriptionAction.CHANGE_PLAN, success);
        public static string GetCancelChangePlanPath(bool success) => BuildRelativePath(SubscriptionAction.CANCEL_CHANGE_PLAN, success);
        public static string GetCancelPlanPath(bool success) => BuildRelativePath(SubscriptionAction.CANCEL_PLAN, success);
        public static string GetCancelPlanAndRemoveDevicePath(bool success) => BuildRelativePath(SubscriptionAction.CANCEL_PLAN_AND_REMOVE_DEVICE, success);
        public static string GetKeepPlanPath(bool success) => BuildRelativePath(SubscriptionAction.KEEP_PLAN, success);
        public static string GetUndoCancelPlan(bool success) => BuildRelativePath(SubscriptionAction.UNDO_CANCEL_PLAN, success);
        public static string GetPurchaseImagesPath(bool success) => BuildRelativePath(SubscriptionAction.PURCHASE_IMAGES, success);
        public static string GetPurchaseVideosPath(bool success) => BuildRelativePath(SubscriptionAction.PURCHASE_VIDEOS, success);
        /// <summary>
        /// The only builder with a default: called with no argument, it reports success=true.
        /// </summary>
        public static string GetCancelWorkflowPath(bool success = true) => BuildRelativePath(SubscriptionAction.CANCEL_WORKFLOW, success);

        /// <summary>
        /// Values for the subscriptionaction parameter. Each one has a matching Get method above.
        /// </summary>
        public class SubscriptionAction
        {
            public const string ACTIVATE_DEVICE = "activate";
            public const string CHANGE_PLAN = "changeplan";
            public const string CANCEL_CHANGE_PLAN = "cancelchangeplan";
            public const string CANCEL_PLAN = "cancel";
            public const string CANCEL_PLAN_AND_REMOVE_DEVICE = "cancelandremove";
            public const string UNDO_CANCEL_PLAN = "undocancellation";
            public const string KEEP_PLAN = "keepplan";
            public const string PURCHASE_IMAGES = "purchaseimages";
            public const string PURCHASE_VIDEOS = "purchasevideos";
            public const string CANCEL_WORKFLOW = "cancelworkflow";
        }
    }
}

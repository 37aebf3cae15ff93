/*
 * Describes a device's subscription. Plan names and billing-cycle and downgrade dates are held as
 * ready-made strings, alongside image and video usage counts and flags for unlimited use, video
 * upload and undoing a cancellation.
 */
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class DeviceSubscriptionModel
    {
        public long SubscriptionId { get; set; }
        public string PlanName { get; set; } = string.Empty;
        public string CycleStartDate { get; set; } = string.Empty;
        public string CycleEndDate { get; set; } = string.Empty;
        public string PlanType { get; set; } = string.Empty;
        /// <summary>
        /// Starts as a new instance, so its members can be read without a null check.
        /// </summary>
        public PelsavanPlan PelsavanPlan { get; set; } = new PelsavanPlan();
        public string DowngradePlanName { get; set; } = string.Empty;
        public string DowngradeEffectiveDate { get; set; } = string.Empty;
        public bool CanUndoCancellation { get; set; }
        public bool IsUnlimited { get; set; }
        public bool CanUploadVideo { get; set; }
        public int TotalImagesUsed { get; set; }
        public int TotalImagesAvailable { get; set; }
        public int TotalVideoUsed { get; set; }
        public int TotalVideosAvailable { get; set; }
        public DateTimeOffset? EndOnDate { get; set; }
    }
}

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    /// <summary>
    /// Recurring plan with image and video quotas; Features starts as an empty list, never null.
    /// </summary>
    public class SubscriptionPlan : IIdentifiable
    {
        public string DisplayName { get; set; } = string.Empty;
        public string DisplayFullName { get; set; } = string.Empty;
        public string DisplayDescription { get; set; } = string.Empty;
        public string AdditionalDescription { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public ICollection<string> Features { get; set; } = new List<string>(); // List of key features or constraints
        public int Id { get; set; } // API ID
        public int VideoCount { get; set; } // e.g., Videos per month or year
        public int ImageCount { get; set; } // e.g., Images per month or year
        public double Price { get; set; } // Cost of the plan
        public bool IsAnnual { get; set; } // Whether the plan is annual or monthly
        public bool IsActive { get; set; } // Indicates if the plan is active or legacy
        /// <summary>
        /// Only code in this assembly can set it; outside callers can only read it.
        /// </summary>
        public double AnnualPrice { get; internal set; }
    }
}

/*
 * A subscription plan with id, name, description, Price and AnnualPrice, and flags for annual
 * billing and active status. Id satisfies IIdentifiable.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class HPSubscriptionPlan : IIdentifiable
    {
        public int Id { get; set; }

        public string Name { get; set; } = string.Empty;

        public double Price { get; set; }

        public string Description { get; set; } = string.Empty;

        public bool IsAnnual { get; set; }

        public bool IsActive { get; set; }

        public double AnnualPrice { get; set; }
    }
}

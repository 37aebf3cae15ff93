/*
 * A buyable video plan with display text, price, video count and flags. AnnualPrice and
 * PreviewCost have internal setters, so only this assembly can assign them.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class VideoPurchasePlan : IIdentifiable
    {
        public string DisplayName { get; set; } = string.Empty;
        public string DisplayDescription { get; set; } = string.Empty;
        public int Id { get; set; }
        public double Price { get; set; }
        public bool IsAnnual { get; set; }
        public bool IsActive { get; set; }
        public double AnnualPrice { get; internal set; }
        public int VideoCount { get; set; }
        public PreviewCost? PreviewCost { get; internal set; }
    }
}

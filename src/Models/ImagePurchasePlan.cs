/*
 * A buyable image plan with display text, price, image count and flags. AnnualPrice and
 * PreviewCost have internal setters, so only this assembly can assign them.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class ImagePurchasePlan : IIdentifiable
    {
        public string DisplayName { get; set; } = string.Empty;
        public string DisplayDescription { get; set; } = string.Empty;
        public int Id { get; set; }
        public double Price { get; set; }
        public bool IsAnnual { get; set; }
        public bool IsActive { get; set; }
        public double AnnualPrice { get; internal set; }
        public int ImageCount { get; set; }
        public PreviewCost? PreviewCost { get; internal set; }
    }
}

/*
 * Describes a purchasable device plan. It carries an Id from IIdentifiable, monthly and annual
 * prices with their display texts, and image and video allowances, and it has flags for annual,
 * tiered and unlimited plans.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Common;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

public interface IDevicePlan : IIdentifiable
{
    public double AnnualPrice { get; set; }
    public string Description { get; set; }
    public string DisplayDescription { get; set; }
    public bool IsAnnual { get; set; }
    public double Price { get; set; }
    public string PriceText { get; set; }
    public string PriceTextAnnually { get; set; }
    /// <summary>
    /// This is nullable, so a plan can carry no saving figure at all.
    /// </summary>
    public double? SavedPercentage { get; set; }
    public string DisplayAccentText { get; set; }
    public string PeriodTypeText { get; set; }
    public string AdditionalDescription { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// The video allowance is kept apart from ImageCount, so each media type has its own count.
    /// </summary>
    public int VideoCount { get; set; }
    public int ImageCount { get; set; }
    public string DisplayName { get; set; }
    public bool IsTieredPlan { get; set; }
    public bool IsUnlimited { get; set; }
}

/// <summary>
/// Backend returns cost proration for the following day only.
/// It also calculates Tax with subtotal prorated 
/// Hence, cost displayed in Plan Summary page will often be not the same as in other displays.
/// 
/// We need to add Amount Off to ProratedPrice in order to display the same cost
/// as on other pages.
/// </summary>
public class PreviewCost
{
    public string MonthlyImages { get; set; }
    public string DisplayMonthlyImages { get; set; }
    public float MonthlyPrice { get; set; }
    public float ProratedPrice { get; set; }
    public float SubTotal { get; set; }
    public float Tax { get; set; }
    public float Total { get; set; }
    public bool IsAnnual { get; set; }
    public float AnnualPrice { get; set; }
    public string PlanName { get; set; } = string.Empty;
    public string DisplayPlanName { get; set; } = string.Empty;
    public double? PercentOff { get; set; }
    public double? AmountOff { get; set; }
    public string Code { get; set; } = null!;
    
    public double Price => IsAnnual ? AnnualPrice : MonthlyPrice;
    /// <summary>
    /// Adds the discount back so the prorated figure matches the undiscounted price shown on other
    /// pages.
    /// </summary>
    public double PreviewProratedPrice => ProratedPrice + (AmountOff.HasValue ? AmountOff.Value : 0);
    public bool IsProrated => Price > PreviewProratedPrice;
    /// <summary>
    /// Example: Price 20, ProratedPrice 8, AmountOff 2, Tax 1 gives a preview prorated price of 10,
    /// which counts as prorated, so the total is 10 - 2 + 1 = 9.
    /// </summary>
    public double PreviewTotal => (IsProrated ? PreviewProratedPrice : Price) - (AmountOff.HasValue ? AmountOff.Value : 0) + Tax;
}

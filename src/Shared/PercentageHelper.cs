/*
 * Turns used and available amounts into a rounded whole percentage, e.g. 1 of 3 gives 33.33 and
 * returns 33. A missing value or zero available returns 0.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public static class PercentageHelper
{
    public static int CalculateUsagePercentage(int? totalUsed, int? totalAvailable)
    {
        if (totalUsed.HasValue && totalAvailable.HasValue && totalAvailable.Value != 0)
        {
            double percentage = (double)totalUsed.Value / totalAvailable.Value * 100;
            return (int)Math.Round(percentage);
        }

        return 0; // Default value when there's no data or invalid data
    }
}

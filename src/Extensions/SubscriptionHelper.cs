using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
namespace ELLEDEX.Blazor.Consumer.Site.Client.Extensions;

/// <summary>
/// Extension methods for subscription-related calculations and determinations.
/// </summary>
public static class SubscriptionHelper
{
    /// <summary>
    /// Calculates the percentage saved by buying a plan annually.
    /// </summary>
    /// <param name="plan">The plan with its monthly and annual price.</param>
    /// <param name="precision">The precision value to round the percentage</param>
    /// <returns>The percentage saved by buying annually, or null if the plan is not defined.</returns>
    public static double? CalculateAnnualDiscountPercentage(this DevicePlan? plan, int precision = 0)
    {
        if (plan is null)
            return null;

        // Example: Price 10 gives 120 a year at the monthly rate. An AnnualPrice of 96 gives (120
        // - 96) / 120 * 100 = 20, rounded to the given number of decimals.
        var monthlyTotal = plan.Price * 12;
        return Math.Round((monthlyTotal - plan.AnnualPrice) / monthlyTotal * 100, precision);
    }

    public static string GetVideoFeatures(IStringLocalizer<App> localizer, DevicePlan dataPlan)
    {
        var features = new List<string>();

        // A negative ImageCount marks unlimited images. Zero is still shown as a count.
        if(dataPlan.ImageCount < 0)
        {
            features.Add(localizer["UnlimitedImages"].ToString());
        }
        else
        {
            features.Add($"{dataPlan.ImageCount} {localizer["Images"]}");
        }

        // The video entry is left out entirely when VideoCount is zero or less.
        if (dataPlan.VideoCount > 0)
        {
            features.Add(localizer["VideoPerMonth", dataPlan.VideoCount].ToString());
        }

        var joinedFeatures = string.Join(", ", features);

        // The match is case-sensitive and matches anywhere in the name. The extra text is appended
        // directly after the joined list, with no separator added.
        if (dataPlan.Name.Contains("Standard"))
        {
            joinedFeatures += localizer["AdditionalForPurchase"];
        }

        return joinedFeatures;
    }
}

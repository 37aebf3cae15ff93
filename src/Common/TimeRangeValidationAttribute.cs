/*
 * Validates an end time given as "HH:mm" against the Start property of the same object. A missing
 * or unparsable end returns the Required message. The end is compared only when Start also parses.
 * An end that is not later than the start returns InvalidTimeRangeError.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Common;

public class TimeRangeValidationAttribute : ValidationAttribute
{
    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        var localizer = (validationContext.GetService(typeof(IStringLocalizer<App>)) as IStringLocalizer);
        // Start is read by property name, before the value is checked.
        var startStr = ObjectHelper.GetPropertyValue(validationContext.ObjectInstance, "Start")! as string;

        if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            return new ValidationResult((string)localizer["Required"]);

        var end = value.ToString()!;
        // Exact "HH:mm" parsing needs a two-digit 24-hour hour, so "09:30" parses and "9:30" does
        // not.
        if (!DateTime.TryParseExact(end, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime endTime))
        {
            return new ValidationResult((string)localizer["Required"]);
        }

        // If Start is missing or malformed, the end time alone is accepted.
        if (!DateTime.TryParseExact(startStr, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime startTime))
            return ValidationResult.Success;

        // Both times parse onto the same date, so the test compares times of day. Equal times
        // fail, and an overnight range such as "23:00" to "01:00" fails.
        if (endTime <= startTime)
        {
            return new ValidationResult((string)localizer["InvalidTimeRangeError"]);
        }

        return ValidationResult.Success;
    }
}

/*
 * Extension helpers that print dates as short local dates in a culture-dependent pattern. Another
 * helper builds localized gallery day labels.
 */
using System;
using System.Globalization;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public static class DateFormatter
{
    /// <summary>
    /// A Utc-kind value is converted to local time first, while Local and Unspecified values are
    /// formatted as they are.
    /// </summary>
    public static string ToShortDateLocal ( this DateTime t ) =>
        t.Kind == DateTimeKind.Utc
            ? t
                .ToLocalTime()
                .ToString(ReturnShortDatePattern(), CultureInfo.CurrentCulture)
            : t.ToString(ReturnShortDatePattern(), CultureInfo.CurrentCulture);

    /// <summary>
    /// LocalDateTime converts the offset value to the machine's local time before formatting.
    /// </summary>
    public static string ToShortDateLocal ( this DateTimeOffset t ) =>
        t.LocalDateTime.ToString(ReturnShortDatePattern() , CultureInfo.CurrentCulture);

    public static string ToShortDateLocal ( this DateTime? t) =>
        t.HasValue
            ? ToShortDateLocal(t.Value)
            : "";
    public static string ToShortDateLocal ( this DateTimeOffset? t ) =>
        t.HasValue
            ? ToShortDateLocal(t.Value)
            : "";

    /// <summary>
    /// DateOnly.MinValue marks a missing date, and today and yesterday get localized words. Other
    /// days show the weekday and month, with the year added only when it differs from the current
    /// year.
    /// </summary>
    public static string ToGalleryDateLabel ( IStringLocalizer<App> localizer , DateOnly day )
    {
        if ( day == DateOnly.MinValue ) return localizer["NoImageDate"].Value;

        if ( day == DateOnly.FromDateTime(DateTime.Today) ) return localizer["Today"].Value;
        if ( day == DateOnly.FromDateTime(DateTime.Today.AddDays(-1)) ) return localizer["Yesterday"].Value;

        return day.Year == DateOnly.FromDateTime(DateTime.Today).Year
            ? day.ToString("ddd, MMM dd")
            : day.ToString("ddd, MMM dd, yyyy");
    }
    
    /// <summary>
    /// Matching is on the exact culture name, so only "fr-CA" and the neutral "es" get day-first; a
    /// name like "es-ES" falls to month-first.
    /// </summary>
    private static string ReturnShortDatePattern () =>
        CultureInfo.CurrentCulture.ToString() switch
        {
            "fr-CA" => "dd/MM/yy",
            "es" => "dd/MM/yy",
            _ => "MM/dd/yy"
        };
}

/*
 * Both methods parse a date string, convert it to UTC and format it, returning an empty string if
 * parsing fails. A value parsed without an offset counts as local time, so the shown day may
 * shift.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Extensions;

using System;

public static class DateExtensions
{
    public static string GetCycleDates(this string date)
    {
        if (DateTime.TryParse(date, out DateTime dateObj))
        {
            return dateObj.ToUniversalTime().ToString("MM/dd");
        }
        return string.Empty;
    }

    public static string GetDateFormatted(this string date, string format)
    {
        if (DateTime.TryParse(date, out DateTime dateObj))
        {
            return dateObj.ToUniversalTime().ToString(format);
        }
        return string.Empty;
    }
}

/*
 * Formats a date for display from either a string or a nullable DateTimeOffset, selected by a
 * format key. The string overload first parses the text against a fixed list of patterns. Both
 * overloads can convert to the time zone named in configuration. Keys ending in UTC ignore that
 * conversion and use the invariant culture. Other named keys follow the current culture, and any
 * unknown key is used directly as a .NET format string. The fr-CA culture gets year-first patterns
 * and a French long form.
 */
using System;
using System.Globalization;
using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;
using Microsoft.Extensions.Configuration;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public class DateConverter
{

    public static string ConvertDate ( string date , string dateFormat, IConfiguration configuration, bool convertLocalTime = false )
    {
        var cultureName = CultureInfo.CurrentCulture.Name;
        // For fr-CA the numeric patterns run year/month/day; every other culture gets
        // month/day/year.
        string dateFormatCanada = cultureName == "fr-CA" ? "yyyy/MM/dd" : "MM/dd/yyyy";
        string dateFormatShortCanada = cultureName == "fr-CA" ? "yy/MM/dd" : "MM/dd/yy";
        string dateLongFormat = cultureName == "fr-CA" ? "dddd d MMMM yyyy 'à' HH 'h' mm" : "dddd, MMMM d, yyyy 'at' h:mm tt";
        
        // Patterns are tried in order, so when both leading fields are 12 or less, the day-first
        // pattern listed first wins over the month-first one.
        string[] formats = new[]
        {
            "dd/MM/yyyy HH:mm:ss",
            "MM/dd/yyyy HH:mm:ss",
            "dd/MM/yyyy",
            "MM/dd/yyyy",
            "yyyy-MM-dd",
            "yyyy-MM-ddTHH:mm:ssZ",
            "yyyy/MM/dd",
            "dd-MM-yyyy",
            "MM-dd-yyyy",
            "yyyy/MM/dd HH:mm:ss",
            "yyyy-MM-dd HH:mm:ss"
        };

        if ( !string.IsNullOrEmpty(date) )
        {
            // AssumeUniversal treats text with no offset as UTC, and AdjustToUniversal keeps the
            // result at offset zero. Text matching no pattern comes back unchanged.
            if ( !DateTimeOffset.TryParseExact(date, formats, CultureInfo.InvariantCulture, 
                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, 
                    out DateTimeOffset parsedDateUTC) )
                return date;

            var parsedDate = parsedDateUTC;// default is UTC
            if (convertLocalTime)
            {
                // The zone id comes from configuration; FindSystemTimeZoneById throws if the
                // system does not know that id.
                var cst = TimeZoneInfo.FindSystemTimeZoneById(configuration.GetTimeZone());
                parsedDate = TimeZoneInfo.ConvertTime(parsedDateUTC, cst);
            }
            // The UTC keys format the unconverted value with the invariant culture. The other
            // named keys use the possibly converted value in the current culture. Any unrecognized
            // key becomes a custom format string, and an invalid one throws FormatException.
            var result = dateFormat switch
            {
                "ELLEDEX/DD/YYYY" => parsedDate.ToString(dateFormatCanada),
                "ELLEDEX/DD/YY" => parsedDate.ToString(dateFormatShortCanada),
                "ELLEDEX/DD/YY UTC" => parsedDateUTC.ToString(dateFormatShortCanada, CultureInfo.InvariantCulture),
                "ELLEDEX/DD/YYYY HH:mmA UTC" => parsedDateUTC.ToString($"{dateFormatCanada} hh:mm tt", CultureInfo.InvariantCulture),
                "ELLEDEX/DD/YYYY UTC" => parsedDateUTC.ToString(dateFormatCanada, CultureInfo.InvariantCulture),
                "ELLEDEX/DD/YY HH:mmA" => parsedDate.ToString($"{dateFormatShortCanada} hh:mm tt"),
                "longForm" => parsedDate.ToString("D", CultureInfo.CurrentCulture),
                "messages" => parsedDate.ToString("D", CultureInfo.CurrentCulture) + " " + parsedDate.ToString("hh:mm tt"),
                "date" => parsedDate.ToString("hh:mm tt", CultureInfo.CurrentCulture),
                "shortDate" => parsedDate.ToString("d", CultureInfo.CurrentCulture),
                "dddd, MMMM d, yyyy 'at' h:mm tt" => parsedDate.ToString(dateLongFormat),
                _ => parsedDate.ToString(dateFormat)
            };
            return result;
        }
        // A null or empty input gives an empty string rather than an error.
        return string.Empty;
    }
    
    /// <summary>
    /// Same key mapping as the string overload, without parsing. The value keeps its own offset, so
    /// the UTC keys print it in that offset rather than normalizing it to zero.
    /// </summary>
    public static string ConvertDate ( DateTimeOffset? date , string dateFormat, IConfiguration configuration,
                                       bool convertLocalTime = false )
    {
        var cultureName = CultureInfo.CurrentCulture.Name;
        string dateFormatCanada = cultureName == "fr-CA" ? "yyyy/MM/dd" : "MM/dd/yyyy";
        string dateFormatShortCanada = cultureName == "fr-CA" ? "yy/MM/dd" : "MM/dd/yy";
        string dateLongFormat = cultureName == "fr-CA" ? "dddd d MMMM yyyy 'à' HH 'h' mm" : "dddd, MMMM d, yyyy 'at' h:mm tt";
        
        if ( date.HasValue)
        {
            DateTimeOffset parsedDateUTC = date.Value;

            var parsedDate = parsedDateUTC;// default is UTC
            if (convertLocalTime)
            {
                var cst = TimeZoneInfo.FindSystemTimeZoneById(configuration.GetTimeZone());
                parsedDate = TimeZoneInfo.ConvertTime(parsedDateUTC, cst);
            }
            var result = dateFormat switch
            {
                "ELLEDEX/DD/YYYY" => parsedDate.ToString(dateFormatCanada),
                "ELLEDEX/DD/YY" => parsedDate.ToString(dateFormatShortCanada),
                "ELLEDEX/DD/YY UTC" => parsedDateUTC.ToString(dateFormatShortCanada, CultureInfo.InvariantCulture),
                "ELLEDEX/DD/YYYY HH:mmA UTC" => parsedDateUTC.ToString($"{dateFormatCanada} hh:mm tt", CultureInfo.InvariantCulture),
                "ELLEDEX/DD/YYYY UTC" => parsedDateUTC.ToString(dateFormatCanada, CultureInfo.InvariantCulture),
                "ELLEDEX/DD/YY HH:mmA" => parsedDate.ToString($"{dateFormatShortCanada} hh:mm tt"),
                "longForm" => parsedDate.ToString("D", CultureInfo.CurrentCulture),
                "messages" => parsedDate.ToString("D", CultureInfo.CurrentCulture) + " " + parsedDate.ToString("hh:mm tt"),
                "date" => parsedDate.ToString("hh:mm tt", CultureInfo.CurrentCulture),
                "shortDate" => parsedDate.ToString("d", CultureInfo.CurrentCulture),
                "dddd, MMMM d, yyyy 'at' h:mm tt" => parsedDate.ToString(dateLongFormat),
                _ => parsedDate.ToString(dateFormat)
            };
            return result;
        }
        // A null value gives an empty string.
        return string.Empty;
    }
}

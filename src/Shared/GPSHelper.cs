namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public static class GPSHelper
{
    /// <summary>
    /// The hemisphere letter carries the sign; 0 counts as N or E.
    /// </summary>
    public static GPSDegressFromat ConvertFromDecimalSystem(double latitude, double longitude)
    {
        var degreesFormat = new GPSDegressFromat();
        degreesFormat.GPSLatitudeRef = latitude >= 0 ? "N" : "S";
        degreesFormat.GPSLongitudeRef = longitude >= 0 ? "E" : "W";
        degreesFormat.GPSLatitude = ConvertToDMS(latitude);
        degreesFormat.GPSLongitude = ConvertToDMS(longitude);

        return degreesFormat;
    }

    /// <summary>
    /// Produces rational-style text, e.g. 45.7625 becomes "45/1, 45/1, 45/1" (0.7625*60 = 45.75
    /// min, 0.75*60 = 45 s); seconds keep up to three decimals, with a decimal point in every culture.
    /// </summary>
    public static string ConvertToDMS(double decimalCoordinate)
    {
        var absCoordinate = Math.Abs(decimalCoordinate); // The sign would appear in "GPSLatitudeRef" and "GPSLongitudeRef" instead
        var degrees = (int)absCoordinate;
        var minutes = (int)((absCoordinate - degrees) * 60);
        var seconds = ((absCoordinate - degrees) * 60 - minutes) * 60;

        return FormattableString.Invariant($"{degrees}/1, {minutes}/1, {seconds:0.###}/1");
    }
}

public class GPSDegressFromat
{
    public string GPSLatitudeRef { get; set; }
    public string GPSLongitudeRef { get; set; }
    public string GPSLatitude { get; set; }
    public string GPSLongitude { get; set; }
}

/*
 * Filter values for an image search: id lists for cameras, folders, tags, ratings and moon phases,
 * and low/high pairs for temperature, pressure, date and time of day. Date bounds are
 * DateTimeOffset, while time bounds are strings. IsSharedGallery and RecycleBin default to false,
 * and the other flags are nullable and start null.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery
{
    public class ImageSearchParametersModel
    {
        public bool IsSharedGallery { get; set; }
        public bool? HighRes { get; set; }
        public bool? IsVideo { get; set; }
        public ICollection<int>? CameraIds { get; set; }
        public ICollection<int>? FolderIds { get; set; }
        public ICollection<int>? TagIds { get; set; }
        public ICollection<string>? IrTagIds { get; set; }
        public ICollection<int>? Ratings { get; set; }
        public ICollection<int>? MoonPhases { get; set; }
        public int? TemperatureLow { get; set; }
        public int? TemperatureHigh { get; set; }
        public float? PressureLow { get; set; }
        public float? PressureHigh { get; set; }
        public bool? Flash { get; set; }
        public DateTimeOffset? DateLow { get; set; }
        public DateTimeOffset? DateHigh { get; set; }
        public string? TimeLow { get; set; }
        public string? TimeHigh { get; set; }
        public bool RecycleBin { get; set; }
    }
}

/*
 * Geocoding result features. The list is null until assigned.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload
{
    public class GeocodingModel
    {
        public List<Feature> Features { get; set; } = null!;
    }
}

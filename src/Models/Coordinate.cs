/*
 * Mutable point built longitude first; ToString prints {longitude, latitude}, e.g. {10.5, 45.2}.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

public class Coordinate(double longitude, double latitude)
{
	public double Latitude { get; set; } = latitude;
	public double Longitude { get; set; } = longitude;

	public override string ToString()
	{
		return $"{{{Longitude}, {Latitude}}}";
	}
}

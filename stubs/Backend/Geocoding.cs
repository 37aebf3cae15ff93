// Stands for Mapbox geocoding v5 (mapbox.places): reverse lookup to the nearest city of a small table, and forward
// lookup by city name prefix for the map's search box; and the styles API, whose every style is a plain background
// (no tiles exist here). Any access_token is accepted.
using System.Globalization;
using System.Text;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public static class Geocoding
{
    sealed record City(string Name, string Region, string RegionCode, string Postcode, double Lat, double Lon)
    {
        public bool Canada => RegionCode.StartsWith("CA-");
        public string Country => Canada ? "Canada" : "United States";
    }

    static readonly City[] Cities =
    [
        new("New York", "New York", "US-NY", "10007", 40.7128, -74.0060),
        new("Los Angeles", "California", "US-CA", "90012", 34.0522, -118.2437),
        new("Chicago", "Illinois", "US-IL", "60602", 41.8781, -87.6298),
        new("Houston", "Texas", "US-TX", "77002", 29.7604, -95.3698),
        new("Dallas", "Texas", "US-TX", "75201", 32.7767, -96.7970),
        new("Phoenix", "Arizona", "US-AZ", "85003", 33.4484, -112.0740),
        new("Denver", "Colorado", "US-CO", "80202", 39.7392, -104.9903),
        new("Seattle", "Washington", "US-WA", "98104", 47.6062, -122.3321),
        new("Minneapolis", "Minnesota", "US-MN", "55401", 44.9778, -93.2650),
        new("Atlanta", "Georgia", "US-GA", "30303", 33.7490, -84.3880),
        new("Boston", "Massachusetts", "US-MA", "02108", 42.3601, -71.0589),
        new("Nashville", "Tennessee", "US-TN", "37201", 36.1627, -86.7816),
        new("Oklahoma City", "Oklahoma", "US-OK", "73102", 35.4676, -97.5164),
        new("Kansas City", "Missouri", "US-MO", "64106", 39.0997, -94.5786),
        new("Salt Lake City", "Utah", "US-UT", "84111", 40.7608, -111.8910),
        new("Billings", "Montana", "US-MT", "59101", 45.7833, -108.5007),
        new("Boise", "Idaho", "US-ID", "83702", 43.6150, -116.2023),
        new("Jackson", "Mississippi", "US-MS", "39201", 32.2988, -90.1848),
        new("Toronto", "Ontario", "CA-ON", "M5H", 43.6532, -79.3832),
        new("Montréal", "Québec", "CA-QC", "H2Y", 45.5017, -73.5673),
        new("Vancouver", "British Columbia", "CA-BC", "V6B", 49.2827, -123.1207),
        new("Calgary", "Alberta", "CA-AB", "T2P", 51.0447, -114.0719),
        new("Winnipeg", "Manitoba", "CA-MB", "R3C", 49.8951, -97.1384),
        new("Regina", "Saskatchewan", "CA-SK", "S4P", 50.4452, -104.6189),
        new("Halifax", "Nova Scotia", "CA-NS", "B3J", 44.6488, -63.5752),
    ];

    static readonly string[] Regions = Cities.Select(c => c.RegionCode).Distinct().ToArray();

    public static void Map(WebApplication app)
    {
        // Owner and style are ignored, so any style name answers this one grey background with no
        // sources, where Mapbox answers 404 for a style that does not exist and serves real tile
        // sources.
        app.MapGet("/styles/v1/{owner}/{style}", () => Results.Json(new
        {
            version = 8, sources = new { },
            layers = new[] { new { id = "background", type = "background", paint = new Dictionary<string, string> { ["background-color"] = "#ccc" } } },
        }));
        app.MapGet("/geocoding/v5/mapbox.places/{query}.json", (string query, int? limit) =>
        {
            if (Coordinates(query) is var (lon, lat))
            {
                if (lon is < -180 or > 180 || lat is < -90 or > 90)
                    return Results.Json(new { message = "Invalid coordinates" }, statusCode: 422);
                // Mapbox returns the features whose areas hold the point. Here the nearest of the
                // 25 cities wins by great-circle distance on a 6371 km sphere, so any valid point,
                // even far out at sea, gets a city.
                var c = Cities.MinBy(c => Distance(lat, lon, c.Lat, c.Lon))!;
                // most specific first, as Mapbox answers: postcode (its context names place, region, country), place, region, country
                return Collection(new[] { lon, lat }, [PostcodeFeature(c, lon, lat), PlaceFeature(c), RegionFeature(c), CountryFeature(c)]);
            }
            var words = Fold(query).Split([' ', ','], StringSplitOptions.RemoveEmptyEntries);
            // Mapbox searches addresses, places and points of interest with fuzzy matching. Here
            // only word prefixes of a city and its region match, and only place features come
            // back.
            var found = Cities.Where(c => Matches(c, words)).OrderBy(c => !Fold(c.Name).StartsWith(string.Join(' ', words)))
                .Take(Math.Clamp(limit ?? 5, 1, 10)).Select(PlaceFeature).ToArray();
            return Collection(words, found);
        });
    }

    static IResult Collection(object query, object[] features) =>
        Results.Json(new { type = "FeatureCollection", query, features, attribution = "Stand-in geocoding: sample cities only." });

    /// <summary>"lon,lat"; also a culture's decimal comma ("-97,5,35,4") when it splits into four parts.</summary>
    static (double Lon, double Lat)? Coordinates(string q)
    {
        var p = q.Split(',', StringSplitOptions.TrimEntries);
        if (p.Length == 4) p = [$"{p[0]}.{p[1]}", $"{p[2]}.{p[3]}"];
        return p.Length == 2 && double.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon)
            && double.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat) ? (lon, lat) : null;
    }

    // every word of the query starts a word of "city region" (so "new y", "kansas city mis", "montreal" match); city names first
    static bool Matches(City c, string[] words)
    {
        var name = Fold($"{c.Name} {c.Region}").Split(' ');
        return words.Length > 0 && words.All(w => name.Any(n => n.StartsWith(w)));
    }

    static string Fold(string s) =>
        new string(s.Normalize(NormalizationForm.FormD).Where(ch => CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark).ToArray())
            .ToLowerInvariant().Trim();

    static double Distance(double lat1, double lon1, double lat2, double lon2)
    {
        double R(double d) => d * Math.PI / 180;
        var a = Math.Pow(Math.Sin(R(lat2 - lat1) / 2), 2) + Math.Cos(R(lat1)) * Math.Cos(R(lat2)) * Math.Pow(Math.Sin(R(lon2 - lon1) / 2), 2);
        return 2 * 6371 * Math.Asin(Math.Sqrt(a));
    }

    static int Index(City c) => Array.IndexOf(Cities, c);
    static object PlaceCtx(City c) => new { id = $"place.{1000 + Index(c)}", text = c.Name };
    static object RegionCtx(City c) => new { id = $"region.{100 + Array.IndexOf(Regions, c.RegionCode)}", short_code = c.RegionCode, text = c.Region };
    static object CountryCtx(City c) => new { id = c.Canada ? "country.2" : "country.1", short_code = c.Canada ? "ca" : "us", text = c.Country };

    /// <summary>
    /// Relevance is fixed at 1, where Mapbox scores each feature between 0 and 1.
    /// </summary>
    static object Feature(string id, string type, string text, string placeName, double lon, double lat, object[] context) => new
    {
        id, type = "Feature", place_type = new[] { type }, relevance = 1, properties = new { }, text, place_name = placeName,
        center = new[] { lon, lat }, geometry = new { type = "Point", coordinates = new[] { lon, lat } }, context,
    };

    static object PostcodeFeature(City c, double lon, double lat) =>
        Feature($"postcode.{2000 + Index(c)}", "postcode", c.Postcode, $"{c.Name}, {c.Region} {c.Postcode}, {c.Country}", lon, lat,
            [PlaceCtx(c), RegionCtx(c), CountryCtx(c)]);

    static object PlaceFeature(City c) =>
        Feature($"place.{1000 + Index(c)}", "place", c.Name, $"{c.Name}, {c.Region}, {c.Country}", c.Lon, c.Lat, [RegionCtx(c), CountryCtx(c)]);

    static object RegionFeature(City c) =>
        Feature($"region.{100 + Array.IndexOf(Regions, c.RegionCode)}", "region", c.Region, $"{c.Region}, {c.Country}", c.Lon, c.Lat, [CountryCtx(c)]);

    static object CountryFeature(City c) =>
        Feature(c.Canada ? "country.2" : "country.1", "country", c.Country, c.Country, c.Lon, c.Lat, []);
}

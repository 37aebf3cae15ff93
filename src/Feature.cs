/*
 * Deserialization shape for a feature: place_name maps to PlaceName, plus Id/Text context entries.
 */
using Newtonsoft.Json;

public class Feature
{
    [JsonProperty("place_name")]
    public string? PlaceName { get; set; }
    public List<Context>? Context { get; set; }
}

public class Context
{
    public string? Id { get; set; }
    public string? Text { get; set; }
}

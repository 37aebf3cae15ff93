using Newtonsoft.Json;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public static class ObjectExtentions
{
    /// <summary>
    /// Copies by JSON round-trip, so only members Newtonsoft.Json serializes survive; Replace makes
    /// collections and objects set in constructors be overwritten rather than appended to.
    /// </summary>
    public static T? DeepCopy<T>(this T source)
    {
        if (source == null)
            return default;

        // This is a workaround since library MsValidates don't support private setters to properties, so after deep copy defaults are missing (like default Selection type)
        var settings = new JsonSerializerSettings()
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        return (T?)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(source), source.GetType(), settings);
    }
}

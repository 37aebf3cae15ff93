/*
 * Sets a cookie value with an optional lifetime in days, and reads one with a fallback value.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public interface ICookie
{
    Task SetValue(string key, string value, int? days = null);
    Task<string> GetValue(string key, string def = "");
}

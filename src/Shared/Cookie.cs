/*
 * Keeps string values in browser cookies by running document.cookie script through IJSRuntime's
 * eval. SetValue writes one escaped value at path / with an optional UTC expiry. GetValue splits
 * the whole cookie string and returns the first entry whose name matches, decoded, or else the
 * given default.
 */
using System.Text.Json;
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

/// <summary>
/// Reads and writes browser cookies through document.cookie; without days the cookie lasts for the
/// browser session.
/// </summary>
public class Cookie : ICookie
{
    private readonly IJSRuntime _jsRuntime;

    public Cookie(IJSRuntime jsRuntime)
    {
        _jsRuntime = jsRuntime;
    }

    public async Task SetValue(string key, string value, int? days = null)
    {
        var expires = days.HasValue ? $"; expires={DateTime.UtcNow.AddDays(days.Value):R}" : string.Empty;
        var cookie = $"{key}={Uri.EscapeDataString(value ?? string.Empty)}{expires}; path=/";
        await _jsRuntime.InvokeVoidAsync("eval", $"document.cookie = {JsonSerializer.Serialize(cookie)}");
    }

    public async Task<string> GetValue(string key, string def = "")
    {
        var cookies = await _jsRuntime.InvokeAsync<string>("eval", "document.cookie");
        foreach (var item in (cookies ?? string.Empty).Split(';'))
        {
            var pair = item.Trim().Split('=', 2);
            // Splitting at the first '=' keeps any '=' inside a value. The name match is
            // case-sensitive, and SetValue never escapes the key itself.
            if (pair.Length == 2 && pair[0] == key)
            {
                return Uri.UnescapeDataString(pair[1]);
            }
        }

        return def;
    }
}

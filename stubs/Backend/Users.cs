// Stands for the APIs' user handling: the signed-in user is the e-mail in the sign-in stand-in's access token,
// and each user has one in-memory store, made on first use.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

/// <summary>One user's state. Each area adds its own part in its own file (<c>partial class UserStore</c>);
/// a part seeds itself on first use and may read Email, UserId and other parts, e.g.
/// <c>public List&lt;Device&gt; Devices =&gt; field ??= SeedDevices();</c>.
/// Operations run one at a time per store (Api.MapApi locks it).</summary>
public sealed partial class UserStore(string email)
{
    public string Email { get; } = email;
    public int UserId { get; } = 100_000 + (int)(BitConverter.ToUInt32(SHA256.HashData(Encoding.UTF8.GetBytes(email))) % 900_000);
}

/// <summary>The stores of one app, keyed by lower-cased e-mail (a singleton service).</summary>
public sealed class Users
{
    readonly ConcurrentDictionary<string, UserStore> stores = new();

    public UserStore Get(string email) => stores.GetOrAdd(email.ToLowerInvariant(), e => new UserStore(e));

    /// <summary>The lower-cased e-mail of a valid <c>Authorization: Bearer</c> token this app issued, else null.</summary>
    public static string? Email(HttpRequest r)
    {
        var auth = r.Headers.Authorization.ToString();
        if (!auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return null;
        var parts = auth[7..].Trim().Split('.');
        if (parts.Length != 3) return null;
        try
        {
            using var header = JsonDocument.Parse(SignIn.UnB64(parts[0]));
            using var payload = JsonDocument.Parse(SignIn.UnB64(parts[1]));
            var p = payload.RootElement;
            if (header.RootElement.GetProperty("alg").GetString() != "none"
                || p.GetProperty("iss").GetString()?.StartsWith($"https://{r.Host}/", StringComparison.OrdinalIgnoreCase) != true
                || p.GetProperty("exp").GetInt64() <= DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                return null;
            var email = p.GetProperty("email").GetString();
            return string.IsNullOrWhiteSpace(email) ? null : email.ToLowerInvariant();
        }
        catch (Exception e) when (e is FormatException or JsonException or KeyNotFoundException or InvalidOperationException)
        {
            return null;
        }
    }
}

// Stands for the sign-in service (Azure AD B2C): the OpenID endpoints MSAL.js uses, with a one-field e-mail form.
// Authority: https://localhost/<tenant>/<policy> (port 443, no port in the authority). Tokens are unsigned JWTs (alg none).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public static class SignIn
{
    const string Prefix = "/{tenant}/{policy}";

    public static void Map(WebApplication app)
    {
        // Metadata: MSAL GETs <authority>/v2.0/.well-known/openid-configuration (jwks_uri is never fetched).
        app.MapGet(Prefix + "/v2.0/.well-known/openid-configuration", (HttpRequest r, string tenant, string policy) =>
        {
            var b = Base(r, tenant, policy);
            return Results.Json(new
            {
                issuer = $"{b}/v2.0/",
                authorization_endpoint = $"{b}/oauth2/v2.0/authorize",
                token_endpoint = $"{b}/oauth2/v2.0/token",
                end_session_endpoint = $"{b}/oauth2/v2.0/logout",
                jwks_uri = $"{b}/discovery/v2.0/keys",
            });
        });

        // Authorize: the e-mail form, or a silent sign-in for prompt=none with login_hint; back to redirect_uri with a code.
        app.MapGet(Prefix + "/oauth2/v2.0/authorize", (HttpRequest r) =>
        {
            var q = r.Query;
            if (q["prompt"] == "none")
                return string.IsNullOrEmpty(q["login_hint"]) ? Back(q, "error=login_required") : SignInAs(q, q["login_hint"]!);
            return Results.Content("""
                <!DOCTYPE html><title>Sign in</title>
                <form method="post">Email: <input name="email" type="email" value="test.user@example.com" required> <button type="submit">Sign in</button></form>
                """, "text/html");
        });
        app.MapPost(Prefix + "/oauth2/v2.0/authorize", async (HttpRequest r) => SignInAs(r.Query, (await r.ReadFormAsync())["email"]!));

        // Token: authorization_code and refresh_token grants (MSAL only decodes the id_token and checks its nonce).
        app.MapPost(Prefix + "/oauth2/v2.0/token", async (HttpRequest r, string tenant, string policy) =>
        {
            var f = await r.ReadFormAsync();
            var grant = JsonDocument.Parse(UnB64(f["grant_type"] == "refresh_token" ? f["refresh_token"].ToString() : f["code"].ToString())).RootElement;
            var email = grant.GetProperty("email").GetString()!;
            var clientId = (string?)f["client_id"];
            var scope = (string?)f["scope"] ?? "openid offline_access";
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var iss = $"{Base(r, tenant, policy)}/v2.0/";
            var nonce = grant.TryGetProperty("nonce", out var n) ? n.GetString() : null;
            return Results.Json(new
            {
                token_type = "Bearer",
                scope,
                expires_in = 3600,
                ext_expires_in = 3600,
                access_token = AccessToken(iss, email, clientId, scope),
                id_token = Jwt(new { iss, sub = Sub(email), aud = clientId, iat = now, nbf = now, exp = now + 3600, nonce, name = email, emails = new[] { email }, tid = tenant, ver = "1.0" }),
                refresh_token = B64(new { email }),
                client_info = ClientInfo(email),
            });
        });

        // Logout: back to the app, with Blazor's 'state' echoed on post_logout_redirect_uri.
        app.MapGet(Prefix + "/oauth2/v2.0/logout", (HttpRequest r) =>
        {
            var back = (string?)r.Query["post_logout_redirect_uri"] ?? "/";
            var state = (string?)r.Query["state"];
            return Results.Redirect(state is null ? back : $"{back}{(back.Contains('?') ? '&' : '?')}state={Uri.EscapeDataString(state)}");
        });
    }

    /// <summary>An access token as the token endpoint issues it, for an app at <paramref name="baseUrl"/>
    /// (e.g. "https://127.0.0.1:5123"): lets a test call the APIs without the form.</summary>
    public static string AccessToken(string baseUrl, string email) =>
        AccessToken($"{baseUrl.TrimEnd('/')}/tenant.onmicrosoft.com/B2C_1_signin/v2.0/", email, null, "openid");

    static string AccessToken(string iss, string email, string? clientId, string scope)
    {
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        return Jwt(new { iss, sub = Sub(email), aud = clientId, scp = scope, iat = now, nbf = now, exp = now + 3600, email });
    }

    static string Base(HttpRequest r, string tenant, string policy) => $"https://{r.Host}/{tenant}/{policy}";

    static IResult SignInAs(IQueryCollection q, string email) =>
        Back(q, "code=" + B64(new { email, nonce = (string?)q["nonce"], client_id = (string?)q["client_id"] }) + "&client_info=" + ClientInfo(email));

    static IResult Back(IQueryCollection q, string parameters) =>
        Results.Redirect($"{q["redirect_uri"]}{(q["response_mode"] == "query" ? "?" : "#")}{parameters}&state={Uri.EscapeDataString(q["state"]!)}");

    static string B64(object o) => Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(o)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    internal static string UnB64(string s)
    {
        s = s.Replace('-', '+').Replace('_', '/');
        return Encoding.UTF8.GetString(Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '=')));
    }
    static string Jwt(object payload) => B64(new { alg = "none", typ = "JWT" }) + "." + B64(payload) + "."; // unsigned
    static string Sub(string email) => new Guid(MD5.HashData(Encoding.UTF8.GetBytes(email.ToLowerInvariant()))).ToString();
    static string ClientInfo(string email) => B64(new { uid = Sub(email), utid = "00000000-0000-0000-0000-000000000001" });
}

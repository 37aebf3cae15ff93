// Stands for the product's API hosts (core, core2, subscription, survey, server): the HTTP convention of the API
// clients. Each operation is POST {area}/{Operation} with a JSON object of parameters by name, for the signed-in user.
using System.Text.Json;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public static class Api
{
    /// <summary>camelCase, case-insensitive read, enums as numbers.</summary>
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    static readonly AsyncLocal<string> baseUrl = new();

    /// <summary>The scheme and host of the request being answered, ending in '/'.</summary>
    public static string BaseUrl => baseUrl.Value!;

    public static void Map(WebApplication app)
    {
        app.MapApi("core/GetCurrentUserId", (u, a) => u.UserId);
    }

    /// <summary>An operation with a result: its JSON; an IResult (file, status, problem) is sent as it is;
    /// throwing <see cref="ApiError"/> answers application/problem+json. No/invalid token: 401.</summary>
    public static RouteHandlerBuilder MapApi(this IEndpointRouteBuilder app, string path, Func<UserStore, Args, object?> op) =>
        app.MapPost(path, async (HttpRequest r, Users users) =>
        {
            if (Users.Email(r) is not { } email) return Results.Unauthorized();
            var text = await new StreamReader(r.Body).ReadToEndAsync();
            JsonElement body;
            try { body = JsonSerializer.Deserialize<JsonElement>(string.IsNullOrWhiteSpace(text) ? "{}" : text); }
            catch (JsonException) { return Results.BadRequest(); }
            if (body.ValueKind != JsonValueKind.Object) return Results.BadRequest();
            var store = users.Get(email);
            baseUrl.Value = $"{r.Scheme}://{r.Host}/";
            object? result;
            try { lock (store) result = op(store, new Args(body)); }
            catch (ApiError e) { return Results.Problem(e.Detail, statusCode: e.Status, title: e.Title); }
            return result as IResult ?? Results.Json(result, Json);
        });

    /// <summary>An operation without a result: 200 with an empty body.</summary>
    public static RouteHandlerBuilder MapApi(this IEndpointRouteBuilder app, string path, Action<UserStore, Args> op) =>
        app.MapApi(path, (u, a) => { op(u, a); return Results.Ok(); });
}

/// <summary>The request's parameters by name.</summary>
public readonly record struct Args(JsonElement Body)
{
    /// <summary>The parameter <paramref name="name"/> as T (default when absent).</summary>
    public T? Get<T>(string name)
    {
        foreach (var p in Body.EnumerateObject())
            if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p.Value.Deserialize<T>(Api.Json);
        return default;
    }
}

/// <summary>Thrown by an operation to answer a ProblemDetails error (application/problem+json).</summary>
public sealed class ApiError(int status, string? detail = null, string? title = null) : Exception(detail ?? title)
{
    public int Status { get; } = status;
    public string? Detail { get; } = detail;
    public string? Title { get; } = title;
}

// The product's API client plumbing (base client, exceptions, registration), written as a plain HTTP client.
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text.Json;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.AnimalSurveyApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApiV2;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.ServerServices;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace ELLEDEX.Blazor.Consumer.Site.OpenApiClients;

// Every operation is one POST to {base}{area}/{Operation} with the parameters as one JSON object.
public abstract class ApiClientBase(HttpClient httpClient, string area)
{
    /// <summary>
    /// Web defaults write camelCase names and match names case-insensitively on read.
    /// AllowOutOfOrderMetadataProperties lets the "deviceType" discriminator used by Device appear
    /// anywhere in an object, not only as its first property. ApiException also uses this instance
    /// to parse problem bodies.
    /// </summary>
    internal static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web) { AllowOutOfOrderMetadataProperties = true };

    /// <summary>
    /// CallerMemberName supplies the calling method's name, so a client method must call Post
    /// directly for the path to match it. A call made through a helper method would use the
    /// helper's name instead.
    /// </summary>
    protected Task<T> Post<T>(object? body = null, [CallerMemberName] string operation = "") => Send<T>(PathOf(operation), body, true);

    /// <summary>
    /// Used for operations with no result. The response body is never read, so the task only
    /// signals success or throws an ApiException.
    /// </summary>
    protected Task Post(object? body = null, [CallerMemberName] string operation = "") => Send<object>(PathOf(operation), body, false);

    /// <summary>
    /// Strips a trailing "Async" (5 characters): Feature2Async in area "core" gives
    /// "core/Feature2", and GetCancellationFlowQuestionsV2Async keeps its V2. The path has no
    /// leading slash, so it resolves beneath the base address.
    /// </summary>
    private string PathOf(string operation) => $"{area}/{(operation.EndsWith("Async") ? operation[..^5] : operation)}";

    protected async Task<T> Send<T>(string path, object? body, bool readResult = true)
    {
        // A null body is sent as {}, so every operation posts a JSON object.
        using var content = JsonContent.Create(body ?? new object(), options: JsonOptions);
        using var response = await httpClient.PostAsync(path, content);
        // The status is checked before any result is read, so a failing call never reaches
        // deserialization.
        if (!response.IsSuccessStatusCode)
            throw await ApiException.FromResponseAsync(response);
        if (!readResult)
            return default!;
        // A byte[] result is returned as the raw body, because a JSON reader would expect a base64
        // string there.
        if (typeof(T) == typeof(byte[]))
            return (T)(object)await response.Content.ReadAsByteArrayAsync();
        var text = await response.Content.ReadAsStringAsync();
        // An empty or whitespace body yields default: null for classes, 0 for int and false for
        // bool.
        return string.IsNullOrWhiteSpace(text) ? default! : JsonSerializer.Deserialize<T>(text, JsonOptions)!;
    }
}

public class ApiException(string message, int statusCode, string? response, IReadOnlyDictionary<string, IEnumerable<string>> headers, Exception? innerException)
    : Exception(message, innerException)
{
    public int StatusCode { get; } = statusCode;
    public string? Response { get; } = response;
    public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; } = headers;

    internal static async Task<ApiException> FromResponseAsync(HttpResponseMessage response)
    {
        var status = (int)response.StatusCode;
        var text = await response.Content.ReadAsStringAsync();
        // Response and content headers are merged under case-insensitive keys. When a name appears
        // in both, the content header's values are kept because they are written last.
        var headers = new Dictionary<string, IEnumerable<string>>(StringComparer.OrdinalIgnoreCase);
        foreach (var header in response.Headers.Concat(response.Content.Headers))
            headers[header.Key] = header.Value;
        // Every failure gets this same text, for example "...(404).", so callers should inspect
        // StatusCode, Response and Headers for details.
        var message = $"The HTTP status code of the response was not expected ({status}).";
        // MediaType excludes parameters such as charset, so "application/problem+json;
        // charset=utf-8" still matches. Any other content type gets a plain ApiException.
        if (response.Content.Headers.ContentType?.MediaType == "application/problem+json")
        {
            try
            {
                var problem = JsonSerializer.Deserialize<ProblemDetails>(text, ApiClientBase.JsonOptions)!;
                return new ApiException<ProblemDetails>(message, status, text, headers, problem, null);
            }
            catch (JsonException e)
            {
                // A problem body that isn't valid JSON, including an empty one, falls back to a
                // plain ApiException with the JsonException as its inner exception.
                return new ApiException(message, status, text, headers, e);
            }
        }
        return new ApiException(message, status, text, headers, null);
    }
}

/// <summary>
/// Catching ApiException&lt;ProblemDetails&gt; exposes the parsed body through Result. A catch for
/// ApiException also catches this type.
/// </summary>
public class ApiException<TResult>(string message, int statusCode, string? response, IReadOnlyDictionary<string, IEnumerable<string>> headers, TResult result, Exception? innerException)
    : ApiException(message, statusCode, response, headers, innerException)
{
    public TResult Result { get; } = result;
}

public static class OpenApiServiceCollectionExtensions
{
    public const string ServerServicesClientName = "ServerServices";

    public static IServiceCollection AddOpenApiDependencies<THandler>(this IServiceCollection services, IConfiguration configuration)
        where THandler : DelegatingHandler
    {
        // The factory resolves the handler afresh for each client pipeline it builds, so a
        // transient registration keeps one instance from being shared between pipelines.
        services.AddTransient<THandler>();
        void Configure(HttpClient client)
        {
            // Runs when a client is created, so a missing CoreWebConsumerApiUrl throws
            // InvalidOperationException at first use rather than at registration.
            var url = configuration["CoreWebConsumerApiUrl"] ?? throw new InvalidOperationException("CoreWebConsumerApiUrl is not configured.");
            client.BaseAddress = new Uri(url.EndsWith('/') ? url : url + "/");
        }
        void Add<TClient, TImplementation>() where TClient : class where TImplementation : class, TClient
            => services.AddHttpClient<TClient, TImplementation>(Configure).AddHttpMessageHandler<THandler>();

        Add<ICoreConsumerApiClient, CoreConsumerApiClient>();
        Add<ICoreConsumerApiClientV2, CoreConsumerApiClientV2>();
        Add<ICoreSubscriptionApiClient, CoreSubscriptionApiClient>();
        Add<IAnimalSurveyApiClient, AnimalSurveyApiClient>();
        // UserService and CardService are also registered by the client itself (scoped), so they take
        // the named client from IHttpClientFactory rather than being typed clients.
        services.AddHttpClient(ServerServicesClientName, Configure).AddHttpMessageHandler<THandler>();
        // TryAddScoped leaves any earlier registration of these interfaces in place, so the first
        // registration wins.
        services.TryAddScoped<IUserService, UserService>();
        services.TryAddScoped<ICardService, CardService>();
        return services;
    }
}

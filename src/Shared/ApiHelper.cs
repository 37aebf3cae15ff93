/*
 * Flattens the extra fields of a ProblemDetails error from the API into a key-to-text dictionary.
 * Null values are skipped, and each remaining value is stripped of JSON array brackets and quotes.
 */
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients;
using static System.Net.WebRequestMethods;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public static class ApiHelper
{
    public static Dictionary<string, string> ParseApiResponseAdditionalProperties(this ApiException<ProblemDetails> apiException)
    {
        Dictionary<string, string> response = new Dictionary<string, string>();
        foreach (var item in apiException.Result.AdditionalProperties)
        {
            if (item.Value != null)
            {
                // The JSON array text of brackets and newlines around "Email is invalid" comes out
                // as Email is invalid once the bracket pairs and quotes are removed and the spaces
                // are trimmed.
                var itemValue = item.Value.ToString().Replace("[\n", "").Replace("\n]", "").Replace("\"", "").Trim();
                response.Add(item.Key, itemValue);
            }
        }

        return response;
    }
}

/*
 * Request body with page id, method and URI, written under lower camel case names by
 * Newtonsoft.Json attributes.
 */
using Newtonsoft.Json;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class RsaSignatureRequest
    {
        [JsonProperty(PropertyName = "pageId")]
        public string PageId { get; set; }

        [JsonProperty(PropertyName = "method")]
        public string Method { get; set; }

        [JsonProperty(PropertyName = "uri")]
        public string Uri { get; set; }
    }
}

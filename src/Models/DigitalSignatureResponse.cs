/*
 * Signature, token, key and tenant id returned together with a success flag; the four strings are
 * required at construction.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class DigitalSignatureResponse
    {
        public required string Signature { get; set; }
        public required string Token { get; set; }
        public required string Key { get; set; }
        public required string TenantId { get; set; }
        public bool Success { get; set; }
    }
}

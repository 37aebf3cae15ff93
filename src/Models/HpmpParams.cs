/*
 * Groups tenant, page id, token, key, signature, URL, locale, payment gateway and style, all
 * required at construction. The optional SubmitEnabled flag starts null.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class HpmpParams
    {
        public required string TenantId { get; set; }
        public required string PageId { get; set; }
        public required string Token { get; set; }
        public required string Key { get; set; }
        public required string Url { get; set; }
        public required string Locale { get; set; }
        public bool? SubmitEnabled { get; set; }
        public required string PaymentGateway { get; set; }
        public required string Style { get; set; }
        public required string Signature { get; set; }
    }
}

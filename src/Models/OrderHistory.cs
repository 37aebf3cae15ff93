/*
 * One past order: an optional date, the amount as text, a receipt URL, a customer id and an
 * invoice id.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    ///OrderDate Type = date
    public class OrderHistory
    {
        public DateOnly? OrderDate { get; set; }
        public string OrderAmount { get; set; }
        public string OrderReceiptUrl { get; set; }
        public string CustomerId { get; set; }
        public string InvoiceId { get; set; }
    }
}

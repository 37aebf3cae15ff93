/*
 * Receipt amounts: tax, an optional discount and code, the price, a prorated preview price with
 * its flag, and a preview total.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class ReceiptPaymentInfo
    {
        public float Tax { get; set; } = 0;
        public double? AmountOff { get; set; }
        public string? Code { get; set; }
        public double Price { get; set; }
        public double PreviewProratedPrice { get; set; }
        public bool IsProrated { get; set; } = false;
        public double PreviewTotal { get; set; }
    }
}

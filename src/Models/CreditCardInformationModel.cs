/*
 * Card holder name, card number and an optional expiration; the strings default to empty.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;


public class CreditCardInformationModel
{
	public string NameOnCard { get; set; } = string.Empty;
	public string CreditCardNumber { get; set; } = string.Empty;
	public DateTimeOffset? ExpirationInformation { get; set; }
}

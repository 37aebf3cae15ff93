/*
 * Card entry fields, with a nullable expiration date and a separately stored formatted card
 * number.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

public interface ICreditCard
{
    string CardholderName { get; set; }
    string CardNumber { get; set; }
    DateTimeOffset? ExpirationDate { get; set; }
    string CardCvc { get; set; }
    string FormatedCreditCardNumber { get; set; }
}

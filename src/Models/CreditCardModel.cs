/*
 * Collects a new credit card and validates it with data annotations. CardNumber and
 * FormatedCreditCardNumber share backing fields. Setting CardNumber copies the unformatted text
 * into the formatted field, while setting FormatedCreditCardNumber runs FormatCreditCardNumber, so
 * set the formatted property after CardNumber when formatting is wanted.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

using System.ComponentModel.DataAnnotations;

using ELLEDEX.Blazor.Consumer.Site.Client.Extensions;

/// <summary>
/// Credit card information used for new card registration.
/// </summary>
public class CreditCardModel : ICreditCard
{
	/// <summary>
	/// Extra characters allowed in the formatted number. With 16 digits the formatted maximum is
	/// 19, and with 14 digits the formatted minimum is 17.
	/// </summary>
	private const int NumberOfWhiteSpaces = 3;
	private const int CreditNumberMaxLength = 16;
	private const int CreditNumberMinLength = 14;

	private string _formattedCreditCardNumber = "";
	private string _cardNumber = "";

	[Required(ErrorMessage = "Required")]
	[MinLength(1, ErrorMessage = "Required")]
	public required string CardholderName { get; set; }

	/// <summary>
	/// The raw number must be 14 to 16 characters, and any length outside that range reports
	/// "Required".
	/// </summary>
	[Required(ErrorMessage = "Required")]
	[StringLength(CreditNumberMaxLength, MinimumLength = CreditNumberMinLength, ErrorMessage = "Required")]
	public required string CardNumber
	{
		get => _cardNumber;
		set
		{
			_cardNumber = value;
			_formattedCreditCardNumber = value;
		}
	}

	[Required(ErrorMessage = "Required")]
	[CreditCardExpirationDateValidation(ErrorMessage = "Card is invalid or expired")]
	public DateTimeOffset? ExpirationDate { get; set; }

	/// <summary>
	/// Only a minimum of three characters is enforced for the CVC.
	/// </summary>
	[Required(ErrorMessage = "Required")]
	[MinLength(3, ErrorMessage = "Required")]
	public string CardCvc { get; set; }

	/// <summary>
	/// Property that auto formats every credit card number into expected pattern
	/// </summary>
	[Required(ErrorMessage = "Required")]
	[StringLength(CreditNumberMaxLength + NumberOfWhiteSpaces, MinimumLength = CreditNumberMinLength + NumberOfWhiteSpaces, ErrorMessage = "Required")]
	public string FormatedCreditCardNumber 
	{
		get => _formattedCreditCardNumber;
		set => _formattedCreditCardNumber = value.FormatCreditCardNumber();
	}


	/// <summary>
	/// CardNumber is assigned before FormatedCreditCardNumber, so the formatted field ends with
	/// whatever FormatCreditCardNumber returns for an empty string.
	/// </summary>
	public static CreditCardModel Empty() => 
		new()
	    {
		    CardholderName = string.Empty,
		    CardNumber = string.Empty,
		    ExpirationDate = null,
		    CardCvc = string.Empty,
		    FormatedCreditCardNumber = string.Empty
		};
}

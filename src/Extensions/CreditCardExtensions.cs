using System.Text;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Extensions;

public static class CreditCardExtensions
{
    /// <summary>
    /// Formats a credit card number by inserting spaces between every four digits.
    /// </summary>
    /// <param name="creditNumber">The unformatted credit card number.</param>
    /// <returns>The formatted credit card number as a string.</returns>
    public static string FormatCreditCardNumber(this string creditNumber)
    {
        if (string.IsNullOrEmpty(creditNumber))
            return string.Empty;

        // Remove any non-digit characters
        var digits = new string(creditNumber.Where(char.IsDigit).ToArray());
        var formattedCardNumber = new StringBuilder();

        for (var i = 0; i < digits.Length; i++)
        {
            // A space goes before every fourth digit after the first. Example: "1234-5678 9012"
            // becomes "1234 5678 9012". Any trailing group keeps fewer digits.
            if (i > 0 && i % 4 == 0)
            {
                formattedCardNumber.Append(" ");
            }
            formattedCardNumber.Append(digits[i]);
        }

        return formattedCardNumber.ToString();
    }
}

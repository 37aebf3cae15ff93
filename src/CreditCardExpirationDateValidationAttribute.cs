/*
 * Validates a card expiration date given as a DateTimeOffset. It passes only when the date falls
 * on or after the first day of the current month. Null and any other value type fail with the same
 * error, which is tied to the member being validated.
 */
using System.ComponentModel.DataAnnotations;

public class CreditCardExpirationDateValidationAttribute : ValidationAttribute
{
    protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
    {
        DateTime cardExpirationLowerLimit = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);     // The card expires at the first of the month. 
        if (value == null) { return InvalidExpirationDate(validationContext); }

        if (value is DateTimeOffset date)
        {
            // Years below 2000 are moved forward a century before comparing, so 1926-03-01 is
            // checked as 2026-03-01.
            if (date.Year < 2000 ? date.AddYears(100) >= cardExpirationLowerLimit : date.Date >= cardExpirationLowerLimit) { return ValidationResult.Success; }
        }
        else
        {
            return InvalidExpirationDate(validationContext);
        }

        return InvalidExpirationDate(validationContext);
    }
    
    private static ValidationResult InvalidExpirationDate(ValidationContext? validationContext)
    {
        var memberNames = validationContext?.MemberName != null ? new[] { validationContext.MemberName } : Array.Empty<string>();
        return new ValidationResult("Card is invalid or expired", memberNames);
    }
}

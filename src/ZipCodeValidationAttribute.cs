/*
 * Validates a postal code according to the country code held in another property of the validated
 * object. Null fails with the literal message "Required". For any country other than "CA" the code
 * must be exactly five characters, all digits; for "CA" only the Canadian pattern is applied, with
 * no length check. Errors come from the App localizer and are tied to the member being validated.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public class ZipCodeValidationAttribute(string countryPropertyName) : ValidationAttribute
{
    private readonly string _countryPropertyName = countryPropertyName;

    protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
    {
        if (value == null) { return ZipError(validationContext, "Required"); }
        var zipCode = value as string;
        var zipCodeCountry = ObjectHelper.GetPropertyValue(validationContext.ObjectInstance, _countryPropertyName) as string;

        var localizer = validationContext.GetService(typeof(IStringLocalizer<App>)) as IStringLocalizer;
        
        int length = 5;
        var invalidLengthMessage = (string)localizer!["ZipCodeLength", length];
        var zipRegex = "^[0-9]+$";
        
        if (zipCodeCountry == "CA")
        {
            // Accepts letter, digit, letter, then an optional " - ", space or dash, then digit,
            // letter, digit, as in "A1B 2C3" or "a1b-2c3".
            zipRegex = @"^[ABCEGHJKLMNPRSTVXYabceghjklmnprstvxy][0-9][ABCEGHJKLMNPRSTVWXYZabceghjklmnprstvwxyz]( - |[ -])?[0-9][ABCEGHJKLMNPRSTVWXYZabceghjklmnprstvwxyz][0-9]$";
            length = 9; // 6 char + 1 dash + 1 centre + 1 space
            invalidLengthMessage = (string)localizer["PostalCodeInvalidFormat"];
        }
        
        if (zipCodeCountry != "CA")
        {
            // For example, "1234" fails here on length, while "12a45" passes length and then fails
            // the digit pattern below with the same message.
            if (zipCode?.Length != length) { return ZipError(validationContext, invalidLengthMessage); }
        }
        
        var regex = new Regex(zipRegex);
        if (!regex.IsMatch(zipCode!)) { return ZipError(validationContext, invalidLengthMessage); }

        return ValidationResult.Success;
    }

    private static ValidationResult ZipError(ValidationContext? validationContext, string errorMessage)
    {
        var memberNames = validationContext?.MemberName != null ? new[] { validationContext.MemberName } : Array.Empty<string>();
        return new ValidationResult(errorMessage, memberNames);
    }
}

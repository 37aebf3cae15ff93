/*
 * Validates a confirmation email against a sibling email property named in the constructor, read
 * from the validated object through ObjectHelper.GetPropertyValue. A null value fails with the
 * literal message "Required". Otherwise the two strings must match ignoring case under the current
 * culture, and only then is the confirmation tested against the supplied pattern. Failure messages
 * come from the App string localizer using the two keys, and each error is tied to the member
 * being validated.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public class EmailConfirmationValidationAttribute(
    string emailPropertyName,
    // ReSharper disable once InconsistentNaming
    string pattern,
    string emailNotMatchedMessageKey,
    string invalidFormatMessageKey)
    : ValidationAttribute
{
    private readonly string _emailPropertyName = emailPropertyName;
    private readonly string _pattern = pattern;
    private readonly string _emailNotMatchedMessageKey = emailNotMatchedMessageKey;
    private readonly string _invalidFormatMessageKey = invalidFormatMessageKey;

    protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
    {
        if (value == null) { return ConfirmEmailError(validationContext, "Required"); }
        var confirmEmail = value as string;
        var email = ObjectHelper.GetPropertyValue(validationContext.ObjectInstance, _emailPropertyName) as string;

        var localizer = validationContext.GetService(typeof(IStringLocalizer<App>)) as IStringLocalizer;
        // Mismatch is checked before format, so an address that both mismatches and is badly
        // formed reports only the mismatch message.
        if (!confirmEmail!.Equals(email, StringComparison.CurrentCultureIgnoreCase))
        {
            return ConfirmEmailError(validationContext, localizer![_emailNotMatchedMessageKey]);
        }
        
        var regex = new Regex(_pattern);
        if (!regex.IsMatch(confirmEmail))
        {
            return ConfirmEmailError(validationContext, localizer![_invalidFormatMessageKey]);
        }

        return ValidationResult.Success;
    }

    private static ValidationResult ConfirmEmailError(ValidationContext? validationContext, string errorMessage)
    {
        var memberNames = validationContext?.MemberName != null ? new[] { validationContext.MemberName } : Array.Empty<string>();
        return new ValidationResult(errorMessage, memberNames);
    }
}

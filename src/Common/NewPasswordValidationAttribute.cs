/*
 * Validates a new password in a fixed order. An empty or whitespace value passes. Any space
 * character is rejected. The value must then match the format pattern. Finally it must differ from
 * the CurrentPassword property of the same object. Each failure returns its own localized message.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Common;

public class NewPasswordValidationAttribute : ValidationAttribute
{
    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        var localizer = (validationContext.GetService(typeof(IStringLocalizer<App>)) as IStringLocalizer);

        if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
        {
            return ValidationResult.Success;
        }

        var newPassword = value.ToString()!;

        // This runs before the pattern, so a password containing a space gets NoSpacesError
        // instead of the format error.
        if (newPassword.Contains(" "))
        {
            return new ValidationResult((string)localizer["NoSpacesError"]);
        }

        // ^(?=.*[!@#\$%\^&\*\(\)\+])
        // Validates that the password contains at least one of the special characters: ! @ # $ % ^ & * ( ) +.
        //.{8,}
        // Ensures that the password is at least 8 characters long.
        if (!Regex.IsMatch(newPassword, @"^(?=.*[!@#\$%\^&\*\(\)\+]).{8,}$"))
        {
            // For example, "abc!defg" has eight characters and a "!" and passes, while "abcdefgh"
            // has no listed special character and fails.
            return new ValidationResult((string)localizer["InvalidPasswordError"]);
        }

        // Reads CurrentPassword by name from the validated object. A null value never equals the
        // new password, so the check passes.
        var currentPassword = ObjectHelper.GetPropertyValue(validationContext.ObjectInstance, "CurrentPassword")! as string;

        // The comparison is ordinal and case-sensitive, so changing only the letter case counts as
        // a different password.
        if (newPassword.Equals(currentPassword))
        {
            return new ValidationResult((string)localizer["NewPasswordMatchCurrentPasswordError"]);
        }

        return ValidationResult.Success;
    }
}

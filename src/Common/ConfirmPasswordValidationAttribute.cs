/*
 * Checks that a confirmation field holds the same text as the NewPassword property of the object
 * being validated. An empty or whitespace value passes this check. A mismatch returns the
 * localized ConfirmPasswordError message.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Common;

public class ConfirmPasswordValidationAttribute : ValidationAttribute
{
    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        // Message texts come from the IStringLocalizer for App, taken from the services of the
        // validation context.
        var localizer = (validationContext.GetService(typeof(IStringLocalizer<App>)) as IStringLocalizer);

        if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
        {
            return ValidationResult.Success;
        }

        // Reads the property by the name NewPassword, so the validated model must have a property
        // with that exact name.
        var newPassword = ObjectHelper.GetPropertyValue(validationContext.ObjectInstance, "NewPassword")! as string;

        // String Equals compares ordinally and is case-sensitive, so "Abc!" against "abc!" fails.
        // A null NewPassword never matches.
        if (value == null || string.IsNullOrEmpty(value.ToString()) || !value.ToString().Equals(newPassword))
        {
            return new ValidationResult((string)localizer["ConfirmPasswordError"]);
        }

        return ValidationResult.Success;
    }
}

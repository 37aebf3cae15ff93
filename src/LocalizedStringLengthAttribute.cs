/*
 * Checks string length between the given minimum and maximum. The error message is looked up by
 * key from the App localizer and formatted with MinimumLength as its argument.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;

public class LocalizedStringLengthAttribute : StringLengthAttribute
{
    private readonly string _errorMessageKey;
    private bool _isOptional;

    public LocalizedStringLengthAttribute(
        int maximumLength,
        int minimumLength,
        string errorMessageKey,
        bool isOptional = false) : base(maximumLength)
    {
        MinimumLength = minimumLength;
        _errorMessageKey = errorMessageKey;
        _isOptional = isOptional;
    }

    protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
    {
        // When optional, null, empty or whitespace-only input succeeds before any length check.
        // For example, "  " passes here but is length-checked when isOptional is false.
        if (_isOptional)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString())) { return ValidationResult.Success; }
        }
        var localizer = validationContext.GetService(typeof(IStringLocalizer<App>)) as IStringLocalizer;
        if (localizer != null)
        {
            ErrorMessage = localizer[_errorMessageKey, MinimumLength];
        }

        return base.IsValid(value, validationContext);
    }
}

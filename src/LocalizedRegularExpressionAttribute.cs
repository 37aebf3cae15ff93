/*
 * Runs the base regular-expression check after swapping in a message looked up by key from the App
 * string localizer. With no localizer in services, the existing ErrorMessage stays.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;

public class LocalizedRegularExpressionAttribute : RegularExpressionAttribute
{
    private readonly string _errorMessageKey;

    public LocalizedRegularExpressionAttribute(
        // ReSharper disable once InconsistentNaming
        string pattern,
        string errorMessageKey) : base(pattern)
    {
        _errorMessageKey = errorMessageKey;
    }

    protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
    {
        var localizer = validationContext.GetService(typeof(IStringLocalizer<App>)) as IStringLocalizer;
        if (localizer != null)
        {
            // ErrorMessage lives on the attribute instance, so each validation overwrites it.
            ErrorMessage = localizer[_errorMessageKey];
        }

        return base.IsValid(value, validationContext);
    }
}

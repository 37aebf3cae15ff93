/*
 * Builds the CSS class string for a form field from its EditContext state. It combines the
 * modified flag with the validation result.
 */
using System.Linq;
using Microsoft.AspNetCore.Components.Forms;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public static class CssHelper
{
    public static string GetCssClass ( EditContext editContext , FieldIdentifier fieldIdentifier )
    {
        var cssClass = @"form-control";
        var isModified = editContext.IsModified(fieldIdentifier);
        var hasErrors = editContext.GetValidationMessages(fieldIdentifier).Any();

        if ( isModified )
            cssClass += " modified";
        // Errors win over validity. A modified field with messages gives "form-control modified
        // invalid", a modified clean field gives "form-control modified valid", and an untouched
        // clean field gives just "form-control".
        if ( hasErrors )
            cssClass += " invalid";
        else if ( isModified )
            cssClass += " valid";
        
        return cssClass;
    }
}

/*
 * Builds automation identifiers by joining a base name, a hyphen and the component's type string
 * from ToGenericTypeString.
 */
using Microsoft.AspNetCore.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared
{
    public static class AutomationExtensions
    {
        public static string GetAutomationId(this ComponentBase component, string baseName)
        {
            return baseName + "-" + component.GetType().ToGenericTypeString();
        }

        public static string GetAutomationId(this ComponentBase component, string baseName, string suffix)
        {
            // The suffix is appended with no separator, so base name submit and suffix -1 give
            // submit-, then the type string, then -1.
            return baseName + "-" + component.GetType().ToGenericTypeString() + suffix;
        }
    }
}

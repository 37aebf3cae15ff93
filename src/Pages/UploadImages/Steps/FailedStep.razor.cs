/*
 * Renders the fixed panel shown when an image upload fails. The panel is a row div holding an
 * error icon, a localized title and a localized paragraph of details. It takes no parameters and
 * keeps no state. Its only input is the injected localizer, read under UploadFailed and
 * UploadFailedDetails on each render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.UploadImages.Steps
{
    public class FailedStep : ComponentBase
    {
        /// <summary>
        /// Key passed with this component to AutomationExtensions.GetAutomationId to form the
        /// container's data-testid value, so tests can locate the panel.
        /// </summary>
        public const string IMAGE_UPLOAD_FAILED_STEP_CONTAINER = "image-upload-failed-step-container";

        private const string ScopeId = "b-tf4npmrlqj";

        [Inject] IStringLocalizer<ELLEDEX.Blazor.Consumer.Site.Client.Resources.App> Loc { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row upload-area-content");
            builder.AddAttribute(2, "data-testid", AutomationExtensions.GetAutomationId(this, IMAGE_UPLOAD_FAILED_STEP_CONTAINER));
            // ScopeId is added as a valueless attribute on every element and written literally
            // inside the icon markup. This lets styles scoped by that attribute match each part of
            // the panel, so any new element needs it too.
            builder.AddAttribute(3, ScopeId);
            builder.AddMarkupContent(4, "<i class=\"material-icons-round pb-3\" b-tf4npmrlqj>error</i>\n    ");

            builder.OpenElement(5, "p");
            builder.AddAttribute(6, "class", "upload-title mb-2");
            builder.AddAttribute(7, ScopeId);
            builder.AddContent(8, Loc["UploadFailed"]);
            builder.CloseElement();

            builder.AddMarkupContent(9, "\n    ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "col-md-8");
            builder.AddAttribute(12, ScopeId);
            builder.OpenElement(13, "p");
            builder.AddAttribute(14, "class", "upload-description mb-0");
            builder.AddAttribute(15, ScopeId);
            builder.AddContent(16, Loc["UploadFailedDetails"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}

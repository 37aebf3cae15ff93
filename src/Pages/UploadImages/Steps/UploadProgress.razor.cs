/*
 * Shows upload progress and starts the upload itself. On initialization it hands the Files
 * parameter to the view model, and after the first render it awaits ViewModel.UploadFiles, so the
 * bar is on screen before the work begins. Each render reads ViewModel.Progress as a fraction and
 * uses it both for the width of the inner bar and for the percentage text laid over it. The
 * explanatory texts below the bar are fixed markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages.Steps;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.UploadImages.Steps
{
    public class UploadProgress : BaseComponent<UploadProgressViewModel>
    {
        /// <summary>
        /// Keys passed with this component to AutomationExtensions.GetAutomationId to build the
        /// data-testid values for the container and the percentage label.
        /// </summary>
        public const string IMAGE_UPLOAD_PROGRESS_STEP_CONTAINER = "image-upload-progress-step-container";
        public const string IMAGE_UPLOAD_PROGRESS_LABEL = "image-upload-progress-label";
        private const string CssScope = "b-9plvj7z2wk";
        /// <summary>
        /// Defaults to an empty list, so when the parent omits the parameter the view model gets an
        /// empty list rather than null.
        /// </summary>
        [Parameter] public List<UploadedFile> Files { get; set; } = new List<UploadedFile>();
        [Parameter] public EventCallback<object> NextStep { get; set; }
        [Parameter] public EventCallback PreviousStep { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The view model gets the same list instance, not a copy, and only at initialization.
            // A different list passed later by the parent is not handed on here.
            ViewModel.FilesToUpload = Files;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            // Only the first render starts the upload, so any later re-render does not start it
            // again.
            if (firstRender)
            {
                await ViewModel.UploadFiles();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // "P2" multiplies by 100 and keeps two decimals, so 0.425 becomes "42.50%" in en-US.
            // The label shows this text in the current culture.
            var progressText = ViewModel.Progress.ToString("P2");

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row upload-area-content");
            builder.AddAttribute(2, "data-testid", AutomationExtensions.GetAutomationId(this, IMAGE_UPLOAD_PROGRESS_STEP_CONTAINER));
            builder.AddAttribute(3, CssScope);

            // Progress bar
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-md-7 d-flex align-items-center justify-content-center position-relative");
            builder.AddAttribute(6, CssScope);
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "upload-progress-background");
            builder.AddAttribute(9, CssScope);
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "upload-progress-actual");
            // The width is written invariantly, since CSS needs a form such as "42.5%".
            builder.AddAttribute(12, "style", "width: " + (ViewModel.Progress * 100).ToString(CultureInfo.InvariantCulture) + "%");
            builder.AddAttribute(13, CssScope);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(14, "\n        ");
            builder.OpenElement(15, "div");
            // position-absolute lays the text over the bar, inside the position-relative column
            // opened above.
            builder.AddAttribute(16, "class", "upload-progress-percentage position-absolute");
            builder.AddAttribute(17, "data-testid", AutomationExtensions.GetAutomationId(this, IMAGE_UPLOAD_PROGRESS_LABEL));
            builder.AddAttribute(18, CssScope);
            builder.AddContent(19, progressText);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(20, "\n    ");

            // Texts
            builder.AddMarkupContent(21, "<p class=\"upload-title mb-1 pt-4\" " + CssScope + ">Uploading images in progress...</p>\n    ");
            builder.AddMarkupContent(22, "<div class=\"col-md-8\" " + CssScope + "><p class=\"upload-description mb-0\" " + CssScope + ">Please leave this window open while importing is in progress.</p></div>");
            builder.CloseElement();
        }
    }
}

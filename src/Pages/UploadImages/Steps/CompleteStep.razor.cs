/*
 * Shows the last step of the image upload flow: a check-circle icon, a localized success title and
 * a localized explanatory sentence. When the component initializes, it stores the string "True"
 * under the cookie key "IsUploadComplete" through the injected ICookie service. The rendered
 * markup does not depend on that call or on any field, so every render produces the same tree
 * apart from the localized text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System.Threading.Tasks;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.UploadImages.Steps
{
    public class CompleteStep : ComponentBase
    {
        /// <summary>
        /// Attribute name added with no value to every element here and inside the raw markup
        /// string, so style rules keyed on that attribute reach all of them.
        /// </summary>
        private const string CssScope = "b-6emtvrfouk";

        [Parameter] public EventCallback NextStep { get; set; }
        [Parameter] public EventCallback PreviousStep { get; set; }

        [Inject] private IStringLocalizer<Resources.App> Loc { get; set; }
        [Inject] private ICookie cookieService { get; set; }

        private int selectedValue;
        private string cameraFolderName;
        private string location;

        protected override async Task OnInitializedAsync()
        {
          // This runs once per component instance, and the value is stored as the text "True", not
          // as a boolean.
          await cookieService.SetValue("IsUploadComplete", "True");
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-md-9 flex-grow-1");
            builder.AddAttribute(2, CssScope);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row upload-area-content");
            builder.AddAttribute(5, CssScope);
            builder.AddMarkupContent(6, "<i class=\"material-icons-round pb-3\" " + CssScope + ">check_circle</i>\n        ");
            builder.OpenElement(7, "p");
            builder.AddAttribute(8, "class", "upload-title mb-2");
            builder.AddAttribute(9, CssScope);
            builder.AddContent(10, Loc["UploadSuccessful"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(11, "\n        ");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-md-8");
            builder.AddAttribute(14, CssScope);
            builder.OpenElement(15, "p");
            builder.AddAttribute(16, "class", "upload-description mb-0");
            builder.AddAttribute(17, CssScope);
            builder.AddContent(18, Loc["UploadSuccessfulInfo"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}

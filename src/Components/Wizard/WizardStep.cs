/*
 * Lays out one wizard step as two sibling blocks. The first is a content area holding
 * WizardContent. The second is a footer, in which WizardFooter sits inside a "row footer" div
 * nested in a col-md-9 column.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Wizard
{
    public class WizardStep : ComponentBase
    {
        /// <summary>
        /// Gets or sets the rendering content of the wizard.
        /// </summary>
        [Parameter]
        public RenderFragment WizardContent { get; set; } = default!;
        /// <summary>
        /// Gets or sets the wizard footer template.
        /// </summary>
        [Parameter]
        public RenderFragment WizardFooter { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "wizard-content");
            builder.AddContent(2, WizardContent);
            builder.CloseElement();

            // The footer is a sibling of the content div rather than a child of it, so the two can
            // be styled separately.
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-md-9");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row footer");
            builder.AddContent(7, WizardFooter);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}

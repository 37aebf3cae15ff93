/*
 * A tooltip for a form field whose content is a title block, a rule and the body text, given as
 * HTML. Visibility is kept in IsTooltipVisible. Showing the tooltip, toggling it visible and the
 * first render each call the JavaScript function bootstrapTooltipInit with the rendered element,
 * but only once that element reference has been attached.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared
{
    public partial class TooltipComponentJs
    {
        public const string FORM_FIELD_AUOTMATION_ID = "tooltip";
        [Parameter] public string FieldId { get; set; } = null!;

        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;

        [Parameter] public string ToolTipTitle { get; set; } = null!;

        [Parameter, EditorRequired] public required string ToolTipText { get; set; }
        private ElementReference TooltipElement;


        private bool IsTooltipVisible { get; set; } = false;

        /// <summary>
        /// Returns the same markup as ToolTipAsHtmlText, wrapped so Blazor renders it as HTML
        /// rather than as text.
        /// </summary>
        public MarkupString ToolTipAsHtml
        {
            get
            {
                return new MarkupString("<div class=\"ml-2\"> " + ToolTipTitle + " </div><hr /> " + ToolTipText);
            }
        }

        public string ToolTipAsHtmlText
        {
            get
            {
                return "<div class=\"ml-2\"> " + ToolTipTitle + " </div><hr /> " + ToolTipText;
            }
        }

        public string GetAutomationId()
        {
            return $"{FORM_FIELD_AUOTMATION_ID}-{FieldId}";
        }

        // Methods to show/hide tooltip
        private async Task ShowTooltip()
        {
            IsTooltipVisible = true;
            // A render is requested before the JavaScript call, so the visible state is already in
            // the markup when bootstrapTooltipInit runs.
            await InvokeAsync(StateHasChanged);
            await InvokeAsync(AdjustTooltipPosition);
        }

        private void HideTooltip()
        {
            IsTooltipVisible = false;
        }

        // Toggle tooltip visibility
        private async Task ToggleTooltip()
        {
            // Unlike ShowTooltip, toggling does not request a render itself. The JavaScript setup
            // runs only when the tooltip becomes visible.
            IsTooltipVisible = !IsTooltipVisible;

            if (IsTooltipVisible)
            {
                await AdjustTooltipPosition();
            }
        }

        private async Task AdjustTooltipPosition()
        {
            // Context stays null until the element has been rendered and captured, so calls made
            // before that do nothing.
            if (TooltipElement.Context != null)
            {
                await JSRuntime.InvokeVoidAsync("bootstrapTooltipInit", TooltipElement);
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            if (firstRender)
            {
                // Only initialize the tooltip after the first render
                if (TooltipElement.Context != null)
                {
                    await JSRuntime.InvokeVoidAsync("bootstrapTooltipInit", TooltipElement);
                }
            }
        }
    }
}

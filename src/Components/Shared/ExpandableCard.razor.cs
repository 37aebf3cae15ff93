using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;

/// <summary>
/// Collapsible card whose header button flips the body open and closed. The body's height is set
/// through JS interop, so the CSS class alone does not animate it.
/// </summary>
public class ExpandableCard : ComponentBase
{
    public const string EXPANDABLE_CARD_AUTOMATION_ID = "expandable-card";
    private const string CssScope = "b-o0388z94fz";
    private ElementReference collapseDiv;
    private bool appliedShowCardBody;

    /// <summary>
    /// The fragment containing the card body.
    /// </summary>
    [Parameter]
    public RenderFragment? CardBody { get; set; }

    /// <summary>
    /// The fragment containing the card header.
    /// </summary>
    [Parameter]
    public RenderFragment? CardHeader { get; set; }

    /// <summary>
    /// Determines if teh card body should be shown.
    /// </summary>
    [Parameter]
    public bool ShowCardBody { get; set; }

    #region Rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "accordion-item p-0 mb-3");
        builder.AddAttribute(2, "data-testid", AutomationExtensions.GetAutomationId(this, EXPANDABLE_CARD_AUTOMATION_ID));
        builder.AddAttribute(3, CssScope);

        // Header with the toggle button
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "accordion-header p-0");
        builder.AddAttribute(6, CssScope);
        builder.OpenElement(7, "button");
        // The "collapsed" class must track ShowCardBody so the header button's styling matches the
        // body state after each toggle.
        builder.AddAttribute(8, "class", "px-3 py-2 accordion-button " + (ShowCardBody ? "" : "collapsed"));
        builder.AddAttribute(9, "type", "button");
        builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Toggle));
        builder.AddAttribute(11, CssScope);
        builder.AddContent(12, CardHeader);
        builder.CloseElement();
        builder.CloseElement();

        // Collapsible body
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "div-collapse " + (ShowCardBody ? "div-show" : ""));
        builder.AddAttribute(16, CssScope);
        // The captured reference is only valid after the first render, which is why the height
        // call waits for OnAfterRenderAsync.
        builder.AddElementReferenceCapture(17, element => collapseDiv = element);
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "accordion-body pt-0");
        builder.AddAttribute(20, CssScope);
        builder.AddContent(21, CardBody);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
    #endregion

    #region Lifecycle Methods
    /// <summary>
    /// Handle set of the card to allow the card height to be calculated correctly when collapsed
    /// </summary>
    /// <param name="firstRender"></param>
    /// <returns></returns>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs on the first render so the starting height matches the initial ShowCardBody, and again
        // whenever ShowCardBody differs from the height last applied (e.g. a parent re-render).
        if (firstRender || appliedShowCardBody != ShowCardBody)
        {
            appliedShowCardBody = ShowCardBody;
            //Invoke the JS function to set the height of the expandable card.  This must be done here to ensure that the height is set correctly
            await JSRuntime.InvokeVoidAsync("expandableCard.setHeight", collapseDiv, ShowCardBody);
        }
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Toggle the display of the card body.
    /// </summary>
    /// <returns></returns>
    private async Task Toggle()
    {
        // This flips the component's own copy of the parameter. A parent that re-renders with a
        // different value will overwrite it.
        ShowCardBody = !ShowCardBody;
        appliedShowCardBody = ShowCardBody;
        await JSRuntime.InvokeVoidAsync("expandableCard.setHeight", collapseDiv, ShowCardBody);
    }
    #endregion

    #region Injected Properties
    [Inject]
    private IJSRuntime JSRuntime { get; set; } = null!;
    #endregion
}

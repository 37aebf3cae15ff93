/*
 * Shows one step of a multi-step flow at a time, optionally above a progress bar. Step content
 * arrives through the WizardStep parameter, whose setter appends to a list that is cleared at the
 * start of every parameter update. CurrentStep then picks which entry in that list is rendered.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;
namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Wizard;

public class Wizard : ComponentBase
{
    [Parameter]
    public double CurrentProgress { get; set; }

    [Parameter]
    public RenderFragment? WizardStep
    {
        // Each assignment appends, so steps keep the order in which they are supplied.
        set => WizardSteps.Add(value!);
    }

    [Parameter]
    public int CurrentStep { get; set; } = 1;

    [Parameter]
    public bool ShowProgress { get; set; } = true;

    private List<RenderFragment> WizardSteps = [];

    /// <summary>
    /// Clearing the list before the base applies parameters stops repeated updates from piling up
    /// duplicate steps.
    /// </summary>
    public override Task SetParametersAsync(ParameterView parameters)
    {
        WizardSteps.Clear();
        return base.SetParametersAsync(parameters);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "col-md-8 col-9");
        __builder.AddAttribute(2, "b-w5jcxis0g2");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "row header");
        __builder.AddAttribute(5, "b-w5jcxis0g2");
        __builder.OpenElement(6, "div");
        __builder.AddAttribute(7, "class", "pt-5 pb-4 mb-2");
        __builder.AddAttribute(8, "b-w5jcxis0g2");

        if (ShowProgress)
        {
            __builder.OpenComponent<WizardProgressBar>(9);
            __builder.AddComponentParameter(10, "CurrentProgress", (object)CurrentProgress);
            __builder.CloseComponent();
        }


        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.AddMarkupContent(11, "\n\n");

        // CurrentStep is 1-based and must stay between 1 and the number of steps; for example,
        // CurrentStep 3 renders WizardSteps[2].
        __builder.AddContent(12, WizardSteps[CurrentStep - 1]);
    }
}

/*
 * Renders a list of cancellation questions as either toggleable checkboxes or free-text inputs,
 * and writes each answer back into the question objects themselves. Checkbox state is held in a
 * dictionary keyed by label and seeded once from the incoming answers. Toggling a box flips its
 * entry and copies the new bool into Answer, while typing stores the raw text in Answer. After
 * every change the parent is signalled through OnAnswerChanged with no payload, so the answers are
 * read back from the Options list itself.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;

public class CheckboxGroup : ComponentBase
{
    public const string CHECKBOX_GROUP_AUTOMATION_ID = "checkbox-group";

    [Parameter]
    public List<CancellationQuestionsModel> Options { get; set; }
    [Parameter]
    public EventCallback OnAnswerChanged { get; set; }
    /// <summary>
    /// Checked state for each option label; options that share a label also share one entry.
    /// </summary>
    private Dictionary<string, bool> isChecked; // To keep track of check

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Built once per instance, so the map reflects Options as first supplied; every option
        // gets an entry, text options included.
        isChecked = new Dictionary<string, bool>();
        foreach (var option in Options)
        {
            bool parsedAnswer = false; // Default to false, because it is not checked

            // A bool answer is used as it is. A string answer is parsed with bool.TryParse, so
            // "True" or "false" in any casing works, while "yes", any other type or null leaves
            // the box unchecked.
            if (option.Answer is bool boolValue)
            {
                parsedAnswer = boolValue;
            }
            else if (option.Answer is string stringValue && bool.TryParse(stringValue, out bool result))
            {
                parsedAnswer = result;
            }

            isChecked[option.Label] = parsedAnswer;
        }
    }
    /// <summary>
    /// Flips the stored state and writes the bool into Answer, replacing any string it held; for
    /// example, a string "false" becomes the bool true after one toggle.
    /// </summary>
    private void ToggleCheck(CancellationQuestionsModel option)
    {
        isChecked[option.Label] = !isChecked[option.Label];
        option.Answer = isChecked[option.Label]; // Update the Answer based on the toggle
        // The parent receives no value, only the signal that some answer changed.
        OnAnswerChanged.InvokeAsync(null);
        StateHasChanged();
    }

    /// <summary>
    /// Bound to oninput, so Answer holds the full current text after every keystroke rather than
    /// only when the field loses focus.
    /// </summary>
    private void UpdateAnswer(CancellationQuestionsModel option, ChangeEventArgs e)
    {
        var eValue = e.Value.ToString();
        option.Answer = eValue; // Update the text answer
        OnAnswerChanged.InvokeAsync(null);
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "row justify-content-center");
        __builder.AddAttribute(2, "b-pzzvifja6x");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "col-md-6 p-0 m-0 mb-2");
        __builder.AddAttribute(5, "b-pzzvifja6x");
        __builder.OpenElement(6, "div");
        __builder.AddAttribute(7, "class", "list-group p-0");
        __builder.AddAttribute(8, "data-testid", AutomationExtensions.GetAutomationId(this, CHECKBOX_GROUP_AUTOMATION_ID));
        __builder.AddAttribute(9, "b-pzzvifja6x");
        foreach (var option in Options)
        {
            // Type is compared case-sensitively with "Checkbox" and "Text"; an option of any other
            // type renders nothing.
            if(option.Type == "Checkbox")
            {
                __builder.OpenElement(10, "label");
                // The label's for matches the hidden input's id, so a click anywhere in the row
                // toggles the checkbox; the visible icon below is drawn from isChecked.
                __builder.AddAttribute(11, "for", "flexCheckDefault" + option.Label);
                __builder.AddAttribute(12, "b-pzzvifja6x");
                __builder.OpenElement(13, "div");
                __builder.AddAttribute(14, "class", "form-check d-flex align-items-center px-4 py-3");
                __builder.AddAttribute(15, "b-pzzvifja6x");
                __builder.OpenElement(16, "input");
                __builder.AddAttribute(17, "type", "checkbox");
                __builder.AddAttribute(18, "class", "hidden-checkbox");
                __builder.AddAttribute(19, "id", "flexCheckDefault" + option.Label);
                __builder.AddAttribute(20, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, 
                        () => ToggleCheck(option)
                        ));
                __builder.AddAttribute(21, "checked", isChecked[option.Label]);
                __builder.AddAttribute(22, "b-pzzvifja6x");
                __builder.CloseElement();
                __builder.AddMarkupContent(23, "\n                            ");
                __builder.OpenElement(24, "i");
                // The class and the icon glyph follow the same stored state; for example, a
                // checked option gets checkbox-checked and the check_box glyph.
                __builder.AddAttribute(25, "class", "material-icons " + (isChecked[option.Label] ? "checkbox-checked" : "checkbox-default") + " checkbox pe-3");
                __builder.AddAttribute(26, "b-pzzvifja6x");
                if(isChecked[option.Label]){
                        __builder.AddContent(27, "check_box"
    );
                    }
                    else{
                        __builder.AddContent(28, "check_box_outline_blank"
    );
                    }
                __builder.CloseElement();
                __builder.AddMarkupContent(29, "\n                            ");
                __builder.AddContent(30, option.Label
);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else if (option.Type == "Text")
            {
                __builder.OpenElement(31, "div");
                __builder.AddAttribute(32, "class", "p-3");
                __builder.AddAttribute(33, "b-pzzvifja6x");
                __builder.OpenElement(34, "input");
                __builder.AddAttribute(35, "type", "text");
                __builder.AddAttribute(36, "class", "form-control reason-input pb-5");
                // The question label doubles as the placeholder text.
                __builder.AddAttribute(37, "placeholder", option.Label);
                __builder.AddAttribute(38, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, 
                            (ChangeEventArgs e) => UpdateAnswer(option, e)
                        ));
                __builder.AddAttribute(39, "b-pzzvifja6x");
                __builder.CloseElement();
                __builder.CloseElement();
            }
            
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}

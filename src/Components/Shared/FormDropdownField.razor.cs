/*
 * Renders a floating-label select bound to an EditContext, listing DataSource items through value
 * and text selectors supplied by the caller. The edited field is identified from FieldExpression
 * once, at initialization. That identifier drives the CSS class and the change notification, and
 * the same expression drives the validation message beneath the select. When the user picks an
 * option, the chosen value string is stored, reported through SelectedItemChanged and then
 * announced to the EditContext so validation state updates.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;

public class FormDropdownField<TItem> : ComponentBase where TItem : class
{
    /// <summary>
    /// Combined with FieldId to form the test id; for example, FieldId "country" yields
    /// "form-dropdown-field-country".
    /// </summary>
    public const string FORM_DROPDOWN_FIELD_AUOTMATION_ID = "form-dropdown-field";

    /// <summary>
    /// When true, the tooltip is not shown.
    /// </summary>
    [Parameter] public required bool IsMobile { get; set; }

    /// <summary>
    /// When non-empty, it is shown as a disabled, preselected first option with an empty value.
    /// </summary>
    [Parameter] public string DefaultFieldLabel { get; set; } = string.Empty;

    [CascadingParameter] private EditContext? EditContext { get; set; }

    /// <summary>
    /// Unique identifier for the element.
    /// </summary>
    [Parameter] public required string FieldId { get; set; }

    /// <summary>
    /// Represents the label in the input field.
    /// </summary>
    [Parameter] public required string FieldLabel { get; set; }

    /// <summary>
    /// Represents the text in the input field.
    /// </summary>
    [Parameter] public required string SelectedItemValue { get; set; }

    /// <summary>
    /// Represents the items in the drop down menu to display
    /// </summary>
    [Parameter] public required IEnumerable<TItem> DataSource { get; set; }

    /// <summary>
    /// Where there are validation errors for a given field, 
    /// contains the details of that field (except whether it's valid as that is implied by the lack of any validation errors).
    /// </summary>
    [Parameter]
    public required Expression<Func<string>> FieldExpression { get; set; }

    /// <summary>
    /// Its result becomes each option's value attribute and so reaches SelectionChanged as a
    /// string; an item whose selector returns 5 produces the value "5".
    /// </summary>
    [Parameter] public required Func<TItem, object> ValueSelector { get; set; }

    [Parameter] public required Func<TItem, string> TextSelector { get; set; }

    /// <summary>
    /// Callback that is invoked when the field is selected from the drop down field.
    /// The event args from the input event are passed along.
    /// </summary>
    [Parameter] public EventCallback<string> SelectedItemChanged { get; set; }

    /// <summary>
    /// Represents a tool tip message in the input field.
    /// </summary>
    [Parameter] public string ToolTip { get; set; } = string.Empty;

    /// <summary>
    /// Set in OnInitialized from FieldExpression; every later use depends on that having run first.
    /// </summary>
    private Microsoft.AspNetCore.Components.Forms.FieldIdentifier fieldIdentifier;

    /// <summary>
    /// Recomputed on every render from the EditContext and this field's identifier; the
    /// null-forgiving operator relies on the check in OnInitialized.
    /// </summary>
    private string CssClass => CssHelper.GetCssClass(EditContext!, fieldIdentifier);

    private string GetOptionAutomationId()
    {
        return $"{FORM_DROPDOWN_FIELD_AUOTMATION_ID}-{FieldId}";
    }

    protected override void OnInitialized()
    {
        // Without a cascading EditContext there is nothing to notify or validate against, so the
        // component throws instead of starting.
        if (EditContext is null)
        {
            throw new InvalidOperationException("FormInputField requires a cascading parameter of type EditContext.");
        }
        fieldIdentifier = Microsoft.AspNetCore.Components.Forms.FieldIdentifier.Create(FieldExpression);
    }

    private object GetValue(TItem item)
    {
        return ValueSelector(item);
    }

    private string GetText(TItem item)
    {
        return TextSelector(item);
    }

    private async Task SelectionChanged(ChangeEventArgs e)
    {
        // Only string values are handled; a value of any other type leaves the selection
        // unchanged.
        if (e.Value is string selectedValue)
        {
            SelectedItemValue = selectedValue;
            // The callback runs before NotifyFieldChanged, so a parent that writes the value into
            // its model does so before field-changed listeners such as validators react.
            await SelectedItemChanged.InvokeAsync(SelectedItemValue);

            EditContext?.NotifyFieldChanged(fieldIdentifier);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "col-12 col-md-6");
        __builder.AddAttribute(2, "b-k1u4npvt3k");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "form-floating mb-3");
        __builder.AddAttribute(5, "data-testid", GetOptionAutomationId());
        __builder.AddAttribute(6, "b-k1u4npvt3k");
        __builder.OpenElement(7, "select");
        __builder.AddAttribute(8, "class", CssClass);
        __builder.AddAttribute(9, "id", FieldId);
        __builder.AddAttribute(10, "placeholder", "");
        // An option appears selected only when SelectedItemValue equals that option's value string
        // as produced by ValueSelector.
        __builder.AddAttribute(11, "value", SelectedItemValue);
        __builder.AddAttribute(12, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectionChanged));
        __builder.AddAttribute(13, "b-k1u4npvt3k");

                       if (!string.IsNullOrEmpty(DefaultFieldLabel))
            {
                __builder.OpenElement(14, "option");
                __builder.AddAttribute(15, "class", "field-dropdown");
                // Empty, disabled and selected: the placeholder shows at first but cannot be
                // chosen again once another option is picked.
                __builder.AddAttribute(16, "value");
                __builder.AddAttribute(17, "disabled");
                __builder.AddAttribute(18, "selected");
                __builder.AddAttribute(19, "b-k1u4npvt3k");
                __builder.AddContent(20, DefaultFieldLabel
);
                __builder.CloseElement();
            }

            foreach (var item in DataSource)
            {
                __builder.OpenElement(21, "option");
                __builder.AddAttribute(22, "class", "field-dropdown");
                __builder.AddAttribute(23, "value", GetValue(item));
                __builder.AddAttribute(24, "b-k1u4npvt3k");
                __builder.AddContent(25, GetText(item)
);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        __builder.AddMarkupContent(26, "\n        ");
        __builder.AddMarkupContent(27, "<label for style=\"top: 50%; transform: translateY(-50%); position: absolute; right: 0;\" b-k1u4npvt3k><i class=\"material-icons\" style=\"position: absolute; right: 10px;\" b-k1u4npvt3k>expand_more</i></label>\n        ");
        __builder.OpenElement(28, "label");
        __builder.AddAttribute(29, "for");
        __builder.AddAttribute(30, "b-k1u4npvt3k");
        __builder.AddContent(31, FieldLabel
);
                              // The tooltip is skipped on mobile or when no tooltip text is given.
                              if (!string.IsNullOrEmpty(ToolTip) && !IsMobile)
            {
                __builder.OpenComponent<TooltipComponentJs>(32);
                __builder.AddComponentParameter(33, "ToolTipTitle", FieldLabel);
                __builder.AddComponentParameter(34, "ToolTipText", ToolTip);
                __builder.CloseComponent();
            }
        __builder.CloseElement();
        __builder.AddMarkupContent(35, "\n        ");
        __builder.OpenComponent<ValidationMessage<string>>(36);
        __builder.AddComponentParameter(37, "class", "validation-message position-absolute translate-middle-y mt-2");
        // Uses the same expression as the field identifier, so the messages shown here are the
        // ones recorded for this field.
        __builder.AddComponentParameter(38, "For", FieldExpression);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}

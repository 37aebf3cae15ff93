/*
 * Wraps a labeled text input bound to one field of a cascading EditContext. Initialization
 * requires that EditContext and builds a FieldIdentifier from FieldExpression, which the CSS class
 * and the validation lookup share. Each string change updates FieldValue, raises FieldValueChanged
 * and then notifies the EditContext. Each key press sets PreventDefault, which numeric fields use
 * to block keys that are not digits.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System.Linq.Expressions;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared
{
    public partial class FormInputField
    {
        public const string FORM_FIELD_AUTOMATION_ID = "form-input-field";

        [Parameter] public string FieldType { get; set; } = "text";
        [Parameter, EditorRequired] public required bool IsMobile { get; set; }

        [Parameter, EditorRequired] public required string FieldId { get; set; }
        [Parameter, EditorRequired] public required string FieldLabel { get; set; }
        [Parameter, EditorRequired] public required string FieldValue { get; set; }
        [Parameter, EditorRequired] public required Expression<Func<string>> FieldExpression { get; set; }
        [Parameter] public EventCallback<string> FieldValueChanged { get; set; }
        [Parameter] public int MaxLength { get; set; } = 50;
        [Parameter] public int MinLength { get; set; } = -1;
        [Parameter] public bool IsNumeric { get; set; } = false;
        [Parameter] public string AutomationId { get; set; }
        [Parameter] public string HelperText { get; set; } = string.Empty;

        [Parameter] public string ToolTip { get; set; } = string.Empty;

        [CascadingParameter] private EditContext? EditContext { get; set; }

        /// <summary>
        /// This is recomputed on every read, so the class follows the field's current state in the
        /// EditContext.
        /// </summary>
        private string CssClass => CssHelper.GetCssClass(EditContext, _fieldIdentifier);

        private string _previousFieldValue = string.Empty;
        private bool PreventDefault;
        private FieldIdentifier _fieldIdentifier;

        protected override void OnInitialized()
        {
            _previousFieldValue = FieldValue;

            // Without a cascading EditContext the field cannot be tracked, so initialization
            // throws instead of rendering an input that is not validated.
            if (EditContext == null)
            {
                throw new InvalidOperationException("FormInputField requires a cascading parameter of type EditContext.");
            }

            _fieldIdentifier = FieldIdentifier.Create(FieldExpression);

            base.OnInitialized();
        }

        private async Task OnValueChanged(ChangeEventArgs? e)
        {
            // A null event or a value that is not a string is ignored. The callback runs before
            // the EditContext is notified, so the parent has the new value before the field is
            // marked as changed.
            if (e?.Value is string)
            {
                FieldValue = (string?)e.Value;
                await FieldValueChanged.InvokeAsync(FieldValue);
                EditContext?.NotifyFieldChanged(_fieldIdentifier);
            }
        }

        private static readonly HashSet<string> AllowedKeys = new HashSet<string>
            {
                "Backspace", "ArrowLeft", "ArrowRight", "Delete", "Enter", "Tab", "ArrowUp", "ArrowDown"
            };
        private void OnKeyDown(KeyboardEventArgs e)
        {
            if(e.Key is null)
            {
                return;
            }

            // With Ctrl or Cmd held, copy, paste, select-all and cut are always let through, even
            // in numeric fields. Only the lowercase key names are matched.
            if (e.CtrlKey || e.MetaKey) 
            {
                if (e.Key == "v" || e.Key == "c" || e.Key == "a" || e.Key == "x")
                {
                    PreventDefault = false;
                    return;
                }
            }

            // For example, with IsNumeric true, "5" and "Tab" leave default handling on, while "e"
            // or "-" turn it off. Fields that are not numeric never block a key.
            PreventDefault = IsNumeric && !IsNumericKey(e.Key);
        }

        private bool IsNumericKey(string key)
        {
            if (AllowedKeys.Contains(key)) return true;
            if (key.Length == 1 && char.IsDigit(key[0])) return true;
            return false;
        }
        /// <summary>
        /// Returns true when the EditContext holds any message for this field. It relies on
        /// OnInitialized having rejected a null EditContext.
        /// </summary>
        private bool HasValidationError()
        {
            return EditContext
                .GetValidationMessages(_fieldIdentifier)
                .Any();
        }

        public string GetAutomationId()
        {
            return $"{FORM_FIELD_AUTOMATION_ID}-{FieldId}";
        }
    }
}

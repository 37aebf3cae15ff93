/*
 * A boolean toggle for forms that requires a cascading EditContext and ties itself to a field only
 * when a FieldExpression is given. Each toggle flips ToggleValue, reports the new value through
 * ToggleValueChanged, and then notifies the EditContext if a field identifier was built.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System.Linq.Expressions;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared
{
    public partial class FormToggleField
    {
        public const string FORM_FIELD_AUOTMATION_ID = "form-toggle-field";
        [Parameter, EditorRequired] public required bool IsMobile { get; set; }

        [Parameter, EditorRequired] public required string FieldId { get; set; }
        [Parameter, EditorRequired] public required string FieldLabel { get; set; }
        [Parameter, EditorRequired] public required bool ToggleValue { get; set; }
        [Parameter] public Expression<Func<bool>> FieldExpression {  get; set; }
        [Parameter] public EventCallback<bool> ToggleValueChanged {  get; set; }
        [Parameter] public bool HasBorder { get; set; } = false;

        [Parameter] public string ToolTip { get; set; } = string.Empty;

        [CascadingParameter] private EditContext? EditContext { get; set; }

        /// <summary>
        /// This is nullable because FieldExpression is optional. When it is absent, toggles still
        /// reach the parent but are not reported to the EditContext.
        /// </summary>
        private FieldIdentifier? fieldIdentifier;

        protected override void OnInitialized()
        {
            if(EditContext == null)
            {
                throw new InvalidOperationException("FormInputField requires a cascading parameter of type EditContext.");
            }

            if (FieldExpression != null )
            {
                fieldIdentifier = FieldIdentifier.Create(FieldExpression);
            }
        }

        private async Task ToggleChanged()
        {
            // The value is flipped locally first, so the callback receives the new value; for
            // example, false becomes true before it is sent.
            ToggleValue = !ToggleValue;
            await ToggleValueChanged.InvokeAsync(ToggleValue);
            if (fieldIdentifier.HasValue)
            {
                EditContext?.NotifyFieldChanged(fieldIdentifier.Value);
            }
        }

        public string GetAutomationId()
        {
            return $"{FORM_FIELD_AUOTMATION_ID}-{FieldId}";
        }
    }
}

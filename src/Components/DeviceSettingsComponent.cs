/*
 * Renders one device setting as an input control picked by its setting type, and writes edits back
 * into that same setting object. BuildRenderTree checks SettingTypeEnum together with Displayable
 * and emits a text box, a numeric text box, a dropdown or a toggle. If the setting is not
 * displayable, or its type matches no branch, nothing is rendered. Every control routes its change
 * callback to OnFieldValueChanged, which stores the new string in Setting.Value and then raises
 * SettingChanged with the same instance.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.DeviceSettings;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components
{
    public class DeviceSettingsComponent : ComponentBase
    {
        /// <summary>
        /// Gets or sets the device setting to be displayed.
        /// </summary>
        [Parameter]
        public GroupedDeviceSettingModel? Setting { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the current view is from a mobile device.
        /// </summary>
        [Parameter, EditorRequired]
        public required bool IsMobile { get; set; }

        /// <summary>
        /// An EventCallback raised when the value of the setting is changed.
        /// </summary>
        [Parameter]
        public EventCallback<GroupedDeviceSettingModel> SettingChanged { get; set; }

        /// <summary>
        /// Each branch uses its own range of sequence numbers (0–11, 12–24, 25–35, 36–44) so
        /// Blazor's diffing can tell the branches apart when the setting type changes between
        /// renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Setting must be supplied before the first render, because the first access
            // dereferences it directly.
            if (Setting!.SettingTypeEnum == SettingTypeEnum.TextBox && Setting.Displayable)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "col-12 col-md-6 mb-3");
                builder.OpenComponent<FormInputField>(2);
                builder.AddComponentParameter(3, "FieldId", Setting.Id.ToString());
                builder.AddComponentParameter(4, "FieldLabel", Setting.DisplaySettingText);
                builder.AddComponentParameter(5, "FieldValue", Setting.Value);
                // The value, change callback and an expression pointing at Setting.Value are
                // passed together, following Blazor's Value/ValueChanged/ValueExpression binding
                // pattern.
                builder.AddComponentParameter(6, "FieldExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => Setting.Value));
                builder.AddComponentParameter(7, "FieldValueChanged", EventCallback.Factory.Create<string>(this, OnFieldValueChanged));
                // An absent limit becomes int.MaxValue here and int.MinValue below, so the length
                // is effectively unbounded on that side.
                builder.AddComponentParameter(8, "MaxLength", Setting.MaxLimit.HasValue ? Setting.MaxLimit.Value : int.MaxValue);
                builder.AddComponentParameter(9, "MinLength", Setting.MinLimit.HasValue ? Setting.MinLimit.Value : int.MinValue);
                builder.AddComponentParameter(10, "ToolTip", Setting.ToolTip);
                builder.AddComponentParameter(11, "IsMobile", IsMobile);
                // Keying on the setting Id keeps the child component instance tied to its setting
                // when a parent list of settings is reordered.
                builder.SetKey(Setting.Id.ToString());
                builder.CloseComponent();
                builder.CloseElement();
            }
            else if (Setting.SettingTypeEnum == SettingTypeEnum.NumberInput && Setting.Displayable)
            {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "col-12 col-md-6 mb-3");
                builder.OpenComponent<FormInputField>(14);
                builder.AddComponentParameter(15, "FieldId", Setting.Id.ToString());
                builder.AddComponentParameter(16, "FieldLabel", Setting.DisplaySettingText);
                builder.AddComponentParameter(17, "FieldValue", Setting.Value);
                builder.AddComponentParameter(18, "FieldExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => Setting.Value));
                builder.AddComponentParameter(19, "FieldValueChanged", EventCallback.Factory.Create<string>(this, OnFieldValueChanged));
                builder.AddComponentParameter(20, "MaxLength", Setting.MaxLimit.HasValue ? Setting.MaxLimit.Value : int.MaxValue);
                builder.AddComponentParameter(21, "MinLength", Setting.MinLimit.HasValue ? Setting.MinLimit.Value : int.MinValue);
                // Apart from sequence numbers, this flag is the only parameter that differs from
                // the text box branch.
                builder.AddComponentParameter(22, "IsNumeric", true);
                builder.AddComponentParameter(23, "ToolTip", Setting.ToolTip);
                builder.AddComponentParameter(24, "IsMobile", IsMobile);
                builder.SetKey(Setting.Id.ToString());
                builder.CloseComponent();
                builder.CloseElement();
            }
            else if (Setting.SettingTypeEnum == SettingTypeEnum.Options && Setting.Displayable)
            {
                // Unlike the input branches, the dropdown is not wrapped in a column div.
                builder.OpenComponent<FormDropdownField<GroupedDeviceSettingOptionModel>>(25);
                builder.AddComponentParameter(26, "FieldId", Setting.Id.ToString());
                builder.AddComponentParameter(27, "FieldLabel", Setting.DisplaySettingText);
                builder.AddComponentParameter(28, "DataSource", Setting.Options);
                builder.AddComponentParameter(29, "SelectedItemValue", Setting.Value);
                builder.AddComponentParameter(30, "FieldExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => Setting.Value));
                builder.AddComponentParameter(31, "SelectedItemChanged", EventCallback.Factory.Create<string>(this, OnFieldValueChanged));
                // The option's Value is the selected value and DisplayText is the visible label.
                builder.AddComponentParameter(32, "ValueSelector", new Func<GroupedDeviceSettingOptionModel, object>((item) => item.Value));
                builder.AddComponentParameter(33, "TextSelector", new Func<GroupedDeviceSettingOptionModel, string>((item) => item.DisplayText));
                builder.AddComponentParameter(34, "ToolTip", Setting.ToolTip);
                builder.AddComponentParameter(35, "IsMobile", IsMobile);
                builder.SetKey(Setting.Id.ToString());
                builder.CloseComponent();
            }
            else if (Setting.SettingTypeEnum == SettingTypeEnum.Bool && Setting.Displayable)
            {
                // A value that bool.TryParse rejects (neither "true" nor "false", in any letter
                // case) renders no toggle at all.
                if (bool.TryParse(Setting.Value, out var valueAsBool))
                {
                    builder.OpenComponent<FormToggleField>(36);
                    builder.AddComponentParameter(37, "FieldId", Setting.Id.ToString());
                    builder.AddComponentParameter(38, "FieldLabel", Setting.DisplaySettingText);
                    builder.AddComponentParameter(39, "ToggleValue", valueAsBool);
                    // This expression captures the parsed local rather than Setting.Value, because
                    // the toggle works with a bool.
                    builder.AddComponentParameter(40, "FieldExpression", (System.Linq.Expressions.Expression<Func<bool>>)(() => valueAsBool));
                    builder.AddComponentParameter(41, "HasBorder", true);
                    // The new bool is turned back into text before it is stored. For example,
                    // switching the toggle on stores "True", which bool.TryParse reads back as
                    // true on the next render.
                    builder.AddComponentParameter(42, "ToggleValueChanged", EventCallback.Factory.Create<bool>(this, new Func<bool, Task>((value) => OnFieldValueChanged(value.ToString()))));
                    builder.AddComponentParameter(43, "ToolTip", Setting.ToolTip);
                    builder.AddComponentParameter(44, "IsMobile", IsMobile);
                    builder.SetKey(Setting.Id.ToString());
                    builder.CloseComponent();
                }
            }
        }

        /// <summary>
        /// Event handler for when the value of a setting field changes.
        /// </summary>
        /// <param name="value">The new value of the setting field.</param>
        private async Task OnFieldValueChanged(string value)
        {
            // The parent's own model instance is mutated in place, so the new value is kept even
            // when no listener is attached.
            this.Setting!.Value = value;

            // Invoking the callback only when a delegate is present skips a needless re-render
            // when the parent did not subscribe.
            if (SettingChanged.HasDelegate)
            {
                await SettingChanged.InvokeAsync(Setting);
            }
        }
    }
}

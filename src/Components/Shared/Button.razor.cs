/*
 * A button component that maps the chosen ButtonStyle to a CSS class stored in _buttonClass. The
 * click callback, text, disabled flag and required automation id all come from the caller.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared
{
    public partial class Button
    {
        [Parameter]
        public EventCallback OnButtonClick { get; set; }

        [Parameter]
        public string ButtonText { get; set; }

        [Parameter]
        public ButtonStyle ButtonStyle
        {
            get => _buttonStyle;
            set
            {
                _buttonStyle = value;
                // The class is set inside the setter, so it changes whenever the parameter is
                // assigned. Any other style falls back to "btn-primary", which is also the class
                // the field holds before the parameter is first set.
                _buttonClass = value switch
                {
                    ButtonStyle.outlined => "btn-outline-secondary",
                    ButtonStyle.destructive => "btn-destructive",
                    ButtonStyle.link => "btn-link",
                    _ => "btn-primary"
                };
            }
        }

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter, EditorRequired] public required string AutomationId { get; set; }
        private string _buttonClass = "btn-primary";
        private ButtonStyle _buttonStyle;
    }
}

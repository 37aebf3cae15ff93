using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components
{
    /// <summary>
    /// A clickable icon that toggles a checked state. The icon shown depends on the notification
    /// type.
    /// </summary>
    public class MaterialCheckbox : ComponentBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether the checkbox is checked.
        /// </summary>
        [Parameter]
        public bool IsChecked { get; set; }
        /// <summary>
        /// EventCallback that is invoked when the checked state of the checkbox changes.
        /// </summary>
        [Parameter]
        public EventCallback<bool> IsCheckedChanged { get; set; }

        /// <summary>
        /// Gets or sets the type of the notification.
        /// </summary>
        [Parameter]
        public NotificationType Type { get; set; }

        /// <summary>
        /// Optional test attribute.
        /// </summary>
        [Parameter]
        public string? DataTestId { get; set; }

        /// <summary>
        /// Email, SMS and Push always show their channel icon whatever the checked state. Only
        /// other types fall back to a checked or empty box glyph.
        /// </summary>
        private string Icon => Type switch
        {
            NotificationType.Email => "mail",
            NotificationType.SMS => "sms",
            NotificationType.Push => "notifications",
            _ => IsChecked ? "check_box" : "check_box_outline_blank"
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "material-custom-checkbox d-flex align-items-center px-3 py-2");
            builder.AddAttribute(2, "data-testid", DataTestId);
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleChecked));
            builder.OpenElement(4, "span");
            // The checked state is shown by switching between the filled and outlined icon fonts,
            // since the channel icons themselves do not change.
            builder.AddAttribute(5, "class", IsChecked ? "material-icons" : "material-icons-outlined");
            builder.AddContent(6, Icon);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Toggles the checked state of the checkbox and invokes the IsCheckedChanged event.
        /// </summary>
        /// <returns>A Task representing the asynchronous operation.</returns>
        private async Task ToggleChecked()
        {
            // The local state is flipped before the callback runs, so the icon updates even when
            // no parent binds IsCheckedChanged.
            IsChecked = !IsChecked;
            await IsCheckedChanged.InvokeAsync(IsChecked);
        }
    }
}

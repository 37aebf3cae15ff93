using ELLEDEX.Blazor.Consumer.Site.Client.Models;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.TabToggle
{
    /// <summary>
    /// Generate the tab toggle switcher.
    /// </summary>
    public partial class TabToggle
    {
        /// <summary>
        /// Used as the data-testid of the radio group, passed through GetAutomationId rather than
        /// used as is.
        /// </summary>
        public const string RADIO_BUTTON_AUTOMATION_ID = "radio-button-tab";
        public const string LABEL_OPTION_AUTOMATION_ID = "label-option-tab";

        /// <summary>
        /// Gets or sets an event to be triggered when current tab is changed.
        /// </summary>
        [Parameter, EditorRequired]
        public required EventCallback<int> OnTabChanged { get; set; }

        /// <summary>
        /// The list of tab options to be displayed on the switcher.
        /// </summary>
        [Parameter, EditorRequired]
        public required IEnumerable<TabOptionModel> OptionList { get; set; }

        /// <summary>
        /// Gets or sets the current active tab value.
        /// </summary>
        [Parameter]
        public int ActiveTab { get; set; }

        /// <summary>
        /// Initialize the component state.
        /// </summary>
        protected override void OnInitialized()
        {
            // Zero stands for "no tab chosen", so an option whose Value is 0 can never be the
            // preset active tab.
            if (ActiveTab == 0)
            {
                // First() throws if OptionList is empty, so callers must pass at least one option.
                ActiveTab = OptionList.First().Value;
            }
        }

        /// <summary>
        /// Action to invoke when the active tab is changed.
        /// </summary>
        /// <param name="selectedTab">The latest value of the selected tab.</param>
        /// <returns><see cref="Task"/></returns>
        private async Task OnTabChange(int selectedTab)
        {
            // Set locally before raising the callback so the "active" class follows the click even
            // if the parent does not bind ActiveTab back.
            ActiveTab = selectedTab;
            await OnTabChanged.InvokeAsync(ActiveTab);
        }

        /// <summary>
        /// Get the automation id for the option tab.
        /// </summary>
        /// <param name="itemId"><see cref="TabToggle.OptionList"/>.</param>
        /// <returns>The unique tag for the option.</returns>
        public string GetOptionAutomationId(int itemId)
        {
            // With itemId 2 this yields "label-option-tab-2"; Value must be unique per option or
            // test ids repeat.
            return $"{LABEL_OPTION_AUTOMATION_ID}-{itemId}";
        }
    }
}

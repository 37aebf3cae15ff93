using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.GalleryToolbar
{
    /// <summary>
    /// Represents the Gallery Toolbar in Razor component.
    /// </summary>
    public partial class GalleryToolbar
    {
        /// <summary>
        /// The automation id of the add button.
        /// </summary>
        public const string ADD_BUTTON_AUTOMATION_ID = "add-button";

        /// <summary>
        /// The automation id of the filter button.
        /// </summary>
        public const string FILTER_BUTTON_AUTOMATION_ID = "filter-button";

        /// <summary>
        /// The automation id of the grid view button.
        /// </summary>
        public const string GRID_VIEW_BUTTON_AUTOMATION_ID = "grid-view-button";

        /// <summary>
        /// The automation id of the sort button.
        /// </summary>
        public const string SORT_BUTTON_AUTOMATION_ID = "sort-button";

        /// <summary>
        /// The automation id of the select all button.
        /// </summary>
        public const string SELECT_ALL_BUTTON_AUTOMATION_ID = "select-all-button";

        /// <summary>
        /// The automation id of the filter badge.
        /// </summary>
        public const string FILTER_BADGE_AUTOMATION_ID = "filter-badge";

        /// <summary>
        /// Gets or sets the button to invoke the search functionality.
        /// </summary>
        [Parameter]
        public bool ShowSearchBox { get; set; }

        /// <summary>
        /// Gets or sets the button to invoke add functionality.
        /// </summary>
        [Parameter]
        public bool ShowAddButton { get; set; }

        /// <summary>
        /// Gets or sets the button to invoke filter functionality.
        /// </summary>
        [Parameter]
        public bool ShowFilterButton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show grid view option.
        /// </summary>
        [Parameter]
        public bool ShowGridViewButton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show sort button option.
        /// </summary>
        [Parameter]
        public bool ShowSortButton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show select all button option.
        /// </summary>
        [Parameter]
        public bool ShowSelectAllButton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating a icon to show when filters are applied to indicate filters are on.
        /// </summary>
        [Parameter]
        public bool ShowFilterBadge { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to disable all buttons of the toolbar.
        /// </summary>
        [Parameter]
        public bool DisableAllButtons { get; set; }

        /// <summary>
        /// Gets or sets an action to perform when search button is clicked.
        /// </summary>
        [Parameter]
        public EventCallback<string> OnSearchTextChanged { get; set; }

        /// <summary>
        /// Gets or sets an action to perform when add button is clicked.
        /// </summary>
        [Parameter]
        public EventCallback OnAddClicked { get; set; }

        /// <summary>
        /// Gets or sets an action to perform when filter button is clicked.
        /// </summary>
        [Parameter]
        public EventCallback OnFilterClicked { get; set; }

        /// <summary>
        /// Gets or sets an action to perform when grid view button is clicked.
        /// </summary>
        [Parameter]
        public EventCallback OnGridViewClicked { get; set; }

        /// <summary>
        /// Gets or sets an action to perform when sort button is clicked.
        /// </summary>
        [Parameter]
        public EventCallback OnSortClicked { get; set; }

        /// <summary>
        /// Gets or sets an action to perform when select all button is clicked.
        /// </summary>
        [Parameter]
        public EventCallback OnSelectAllClicked { get; set; }

        /// <summary>
        /// Gets the browser helper instance.
        /// </summary>
        [Inject]
        private IBrowserHelper _browserHelper { get; set; } = null!;

        /// <summary>
        /// Gets or sets a value indicating whether user is using computer or mobile.
        /// </summary>
        public bool IsMobile { get; private set; }

        /// <summary>
        /// Execute action after the component is loaded.
        /// </summary>
        /// <param name="firstRender">Indicates first time rendering or not.</param>
        /// <returns><see cref="Task"/>.</returns>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The browser can only be queried after the first render, so the layout is first drawn
            // as desktop and switches to mobile once the check returns.
            if (firstRender)
            {
                // Checked once per component instance; a later resize or device change is not
                // picked up.
                IsMobile = await _browserHelper.IsMobile();
                // Needed because a change made in OnAfterRenderAsync does not re-render on its
                // own; limiting it to the first render keeps it from looping.
                StateHasChanged();
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// The action to invoke when the search text is changed.
        /// </summary>
        /// <param name="searchText">The search text which user has entered.</param>
        /// <returns><see cref="Task"/></returns>
        private async Task SearchTextChanged(string searchText)
        {
            // Without this guard, a toolbar whose parent did not bind the search callback would
            // still raise an empty callback and trigger a needless re-render of the parent on
            // every keystroke.
            if (OnSearchTextChanged.HasDelegate)
            {
                await OnSearchTextChanged.InvokeAsync(searchText);
            }
        }
    }
}

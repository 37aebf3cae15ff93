/*
 * Shows the saved filters collection as a list that opens a details view for a clicked item. The
 * list toolbar offers search and sort, and the details toolbar offers sort, grid view and
 * select-all. Clicking an item that is not IsAdding stores it in SelectedItem, sets IsDetails and
 * passes GalleryViewMode.SavedFilters to the parent. When IsDetails is later false,
 * OnParametersSet tells the details component to close.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using System.Threading.Tasks;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Gallery.Collections;

public partial class SavedFiltersCollection : ComponentBase, IChipComponent
{
    public const string SAVED_FILTERES_COLLECTION_PAGE_CONTAINER = "saved-filteres-collection-page-container";
    public const string SAVED_FILTERES_COLLECTION_DETAILS_PAGE_CONTAINER = "saved-filteres-details-container";

    private GalleryToolbarOptions toolbarOptions;
    private GalleryToolbarOptions toolbarDetailsOptions;

    public string Title => "SavedFilters";
    public GalleryViewMode ViewMode => GalleryViewMode.SavedFilters;

    [Inject]
    protected IStringLocalizer<App> Localizer { get; set; }

    [Parameter]
    public bool IsDetails { get; set; }
    public CollectionItemModel? SelectedItem { get; set; }

    [Parameter]
    public EventCallback<GalleryViewMode> OnCollectionItemSelected { get; set; }

    private GenericCollectionDetailsComponent<SavedFiltersCollectionDetailsViewModel> detailsComponentRef;


    protected override async Task OnInitializedAsync()
    {
        // Runs after the parent's first parameter assignment, so it overrides any initial
        // IsDetails and the list view shows first. Later parameter updates from the parent replace
        // the value again.
        IsDetails = false;
        toolbarOptions = new GalleryToolbarOptions()
        {
            ShowSearchBox = true,
            ShowSortButton = true
        };

        toolbarDetailsOptions = new GalleryToolbarOptions()
        {
            ShowSortButton = true,
            ShowGridViewButton = true,
            ShowSelectAllButton = true
        };
    }

    protected override void OnParametersSet()
    {
        if (!IsDetails)
        {
            // On the first pass detailsComponentRef has not been assigned yet, so this
            // null-conditional call is skipped even though IsDetails has just been reset to false.
            detailsComponentRef?.OnDetailsChanged(false);
        }
    }

    private async Task HandleItemClick(CollectionItemModel item)
    {
        // Clicks on an IsAdding item return early, without selecting it or notifying the parent.
        if (item.IsAdding)
        {
            return;
        }

        SelectedItem = item;
        IsDetails = true;

        if (OnCollectionItemSelected.HasDelegate)
        {
            await OnCollectionItemSelected.InvokeAsync(GalleryViewMode.SavedFilters);
        }
    }
} 

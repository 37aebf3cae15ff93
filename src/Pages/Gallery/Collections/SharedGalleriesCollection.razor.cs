/*
 * Shows the shared galleries collection as a list that switches to a details view for the clicked
 * item. Two toolbar configurations are built once at initialization: search and sort for the list,
 * and sort, filter and grid view for details. HandleItemClick records the item, sets IsDetails and
 * raises OnCollectionItemSelected with GalleryViewMode.SharedGalleries. OnParametersSet closes the
 * details component when the parent sets IsDetails back to false.
 */
using System.Threading.Tasks;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;
using Microsoft.AspNetCore.Components;
using System;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Gallery.Collections;

public partial class SharedGalleriesCollection : ComponentBase, IChipComponent
{
    private GalleryToolbarOptions toolbarOptions;
    private GalleryToolbarOptions toolbarDetailsOptions;

    private GenericCollectionDetailsComponent<SharedGalleriesCollectionDetailsViewModel> detailsComponentRef;

    public const string SHARED_GALLERIES_COLLECTION_PAGE_CONTAINER = "shared-galleries-collection-page-container";
    public const string SHARED_GALLERIES_COLLECTION_DETAILS_PAGE_CONTAINER = "shared-galleries-details-container";

    public string Title => "SharedGalleries";
    public GalleryViewMode ViewMode => GalleryViewMode.SharedGalleries;

    public CollectionItemModel? SelectedItem { get; set; }

    [Parameter]
    public EventCallback<GalleryViewMode> OnCollectionItemSelected { get; set; }

    [Parameter]
    public bool IsDetails { get; set; }

    protected override async Task OnInitializedAsync()
    {
        toolbarOptions = new GalleryToolbarOptions()
        {
            ShowSearchBox = true,
            ShowSortButton = true
        };

        toolbarDetailsOptions = new GalleryToolbarOptions()
        {
            ShowSortButton = true,
            ShowFilterButton = true,
            ShowGridViewButton = true,
        };
    }

    protected override void OnParametersSet()
    {
        if (!IsDetails)
        {
            // Skipped while detailsComponentRef is null, since no details component has been
            // assigned to it yet.
            detailsComponentRef?.OnDetailsChanged(false);
        }
    }

    private async Task HandleItemClick(CollectionItemModel item)
    {
        if (item.IsAdding)
        {
            return;
        }

        SelectedItem = item;
        // IsDetails is set before the callback, so this component switches state even when no
        // parent handler is bound. The callback is raised only when a delegate is attached.
        IsDetails = true;

        if (OnCollectionItemSelected.HasDelegate)
        {
            await OnCollectionItemSelected.InvokeAsync(GalleryViewMode.SharedGalleries);
        }
    }

    private void HandleManageCollectionButtonClick()
    { 
    }
} 

/*
 * Shows the albums collection as a list that switches to a details view when an item is clicked.
 * OnInitializedAsync builds one toolbar configuration for the list and another for the details
 * view. HandleItemClick stores the clicked item, sets IsDetails and notifies the parent with
 * GalleryViewMode.Album. OnParametersSet tells the details component to close whenever the parent
 * passes IsDetails as false.
 */
using System.Threading.Tasks;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;
using Microsoft.AspNetCore.Components;
using System;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Gallery.Collections;

public partial class MyAlbumsCollection : ComponentBase, IChipComponent
{
    private GalleryToolbarOptions toolbarOptions;
    private GalleryToolbarOptions toolbarDetailsOptions;

    public const string MY_ALBUMS_COLLECTION_PAGE_CONTAINER = "my-albums-collection-page-container";
    public const string MY_ALBUMS_COLLECTION_DETAILS_PAGE_CONTAINER = "my-albums-details-container";

    private GenericCollectionDetailsComponent<MyAlbumsCollectionDetailsViewModel> detailsComponentRef;

    public string Title => "MyAlbums";
    public GalleryViewMode ViewMode => GalleryViewMode.Album;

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
            ShowAddButton = true,
            ShowSortButton = true,
            ShowFilterButton = true,
            ShowGridViewButton = true,
            ShowSelectAllButton = true,
        };
    }

    /// <summary>
    /// Runs after each parameter update. When IsDetails is false, the details component is told to
    /// leave its details state. While detailsComponentRef is still null, the null-conditional call
    /// does nothing.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (!IsDetails)
        {
            detailsComponentRef?.OnDetailsChanged(false);
        }
    }

    private async Task HandleItemClick(CollectionItemModel item)
    {
        // An item flagged IsAdding returns early here, so clicking it neither selects it nor
        // raises the callback.
        if (item.IsAdding)
        {
            return;
        }

        SelectedItem = item;
        IsDetails = true;

        if (OnCollectionItemSelected.HasDelegate)
        {
            await OnCollectionItemSelected.InvokeAsync(GalleryViewMode.Album);
        }
    }
} 

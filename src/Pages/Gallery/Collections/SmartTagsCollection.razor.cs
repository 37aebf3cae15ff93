/*
 * Shows the smart tags collection as a list that opens a details view for a clicked item.
 * OnInitializedAsync resets IsDetails and builds the list toolbar (search, sort) and the details
 * toolbar (sort, grid view, select-all). HandleItemClick stores the clicked item, sets IsDetails
 * and raises OnCollectionItemSelected. OnParametersSet tells the details component to close
 * whenever IsDetails is false after a parameter update.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery.Collections;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery.Collections.Details;
using Microsoft.AspNetCore.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using Microsoft.Extensions.Localization;
using System.Threading.Tasks;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Gallery.Collections;

public partial class SmartTagsCollection : ComponentBase, IChipComponent
{
    private GalleryToolbarOptions toolbarOptions;
    private GalleryToolbarOptions toolbarDetailsOptions;

    public const string SMART_TAGS_COLLECTION_PAGE_CONTAINER = "smart-tags-collection-page-container";
    public const string SMART_TAGS_COLLECTION_DETAILS_PAGE_CONTAINER = "smart-tags-details-container";

    private GenericCollectionDetailsComponent<SmartTagsCollectionDetailsViewModel> detailsComponentRef;

    public string Title => "SmartTags";
    public GalleryViewMode ViewMode => GalleryViewMode.SmartTags;

    public CollectionItemModel? SelectedItem { get; set; }

    [Parameter]
    public EventCallback<GalleryViewMode> OnCollectionItemSelected { get; set; }

    [Parameter]
    public bool IsDetails { get; set; }


    [Inject]
    protected IStringLocalizer<App> Localizer { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Runs after the parent's first parameter assignment, so it overrides any initial
        // IsDetails and the first render shows the list. The parent's next parameter update
        // replaces it.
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
            ShowSelectAllButton = true,
        };
    }

    protected override void OnParametersSet()
    {
        // On the first pass IsDetails has just been reset to false while detailsComponentRef is
        // still null, so the null-conditional call below is skipped.
        if (!IsDetails)
        {
            detailsComponentRef?.OnDetailsChanged(false);
        }
    }

    private async Task HandleItemClick(CollectionItemModel item)
    {
        // IsAdding items return early, so SelectedItem and IsDetails stay unchanged and no
        // callback is raised.
        if (item.IsAdding)
        {
            return;
        }

        SelectedItem = item;
        // Set locally before notifying the parent. Because IsDetails is a parameter, a later
        // parameter update from the parent can overwrite it.
        IsDetails = true;

        if (OnCollectionItemSelected.HasDelegate)
        {
            await OnCollectionItemSelected.InvokeAsync(GalleryViewMode.Album);
        }
    }
} 

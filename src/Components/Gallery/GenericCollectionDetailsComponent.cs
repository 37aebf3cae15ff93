using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.CollectionGalleryHeader;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.GalleryToolbar;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System.Linq;
using System.Threading.Tasks;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery.Collections;
namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery;

public partial class GenericCollectionDetailsComponent<TViewModel> : AuthenticatedComponent<TViewModel> 
    where TViewModel : ICollectionDetailsViewModel
{
    /// <summary>
    /// Represents the event callback for the button click event.
    /// </summary>
    [Parameter]
    public EventCallback OnButtonClick { get; set; }

/// <summary>
    /// Represents the GalleryToolbarOptions parameter.
    /// </summary>
    /// <remarks>
    /// This parameter is used to configure the options for the gallery toolbar in the GenericCollectionDetailsComponent.
    /// </remarks>
    [Parameter] public GalleryToolbarOptions ToolbarOptions { get; set; } = new GalleryToolbarOptions();

    /// <summary>
    /// Gets or sets the CSS container for the collection page.
    /// </summary>
    [Parameter]
    public string CollectionPageContainer { get; set; } = string.Empty;

    /// <summary>
    /// Represents an instance of the IStringLocalizer class used for retrieving localized strings in the application.
    /// </summary>
    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = default!;


    /// <summary>
    /// Gets or sets the title of the gallery.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = string.Empty;
    /// <summary>
    /// Gets or sets the description of the Generic Collection component.
    /// </summary>
    public string Description { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the collection item model.
    /// </summary>
    /// <value>The collection item model.</value>
    [Parameter]
    public CollectionItemModel Item { get; set; } = default!;

    /// <summary>
    /// Asynchronously initializes the component when it is first loaded.
    /// </summary>
    /// <returns>
    /// A task representing the asynchronous operation.
    /// </returns>
    protected override async Task OnInitializedAsync()
    {
        // The selected item is set before base initialization, so any loading done in the base
        // already sees it.
        ViewModel.SetSelectedItem(Item);
        await base.OnInitializedAsync();
        // Runs after loading. With no SearchResult the count is empty and the text is just the
        // localized "Items" word.
        Description = $"{ViewModel.SearchResult?.TotalAvailableCount} {Loc["Items"]}";
    }

    /// <summary>
    /// When the details panel closes while busy, the progress indicator is hidden; opening it
    /// leaves the state untouched.
    /// </summary>
    public void OnDetailsChanged(bool visible)
    {
        if (visible == false)
        {
            if (ViewModel.IsBusy)
            {
                // Only hides the indicator; whether IsBusy is cleared by this is not shown here.
                ViewModel.HideProgressIndicator();
            }
        }
    }

    /// <summary>
    /// Renders the page title and the details content inside the page error boundary.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SectionContent>(0);
        builder.AddComponentParameter(1, "SectionName", "page-title");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.AddContent(3, Loc[Title].Value);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n");
        builder.OpenComponent<Layout.PageError>(5);
        builder.AddAttribute(6, "ChildContent", new RenderFragment(BuildPageErrorContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps the details content in the page container.
    /// </summary>
    private void BuildPageErrorContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "data-testid", CollectionPageContainer);
        BuildCollectionDetailsContent(builder);
        builder.CloseElement();
    }

    /// <summary>
    /// Renders the collection header, the toolbar and either the grouped images or the empty state.
    /// </summary>
    private void BuildCollectionDetailsContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CollectionGalleryHeader.CollectionGalleryHeader>(11);
        builder.AddComponentParameter(12, "Identifier", Item.Identifier);
        // Details-specific title and thumbnail take priority, with the list values used when they
        // are null.
        builder.AddComponentParameter(13, "Title", Item.DetailsTitle ?? Item.Title);
        builder.AddComponentParameter(14, "ThumbnailUrl", Item.DetailsThumbnailUrl ?? Item.ThumbnailUrl);
        builder.AddComponentParameter(15, "Description", Description);
        builder.CloseComponent();
        builder.AddMarkupContent(16, "\r\n        ");
        builder.OpenComponent<GalleryToolbar>(17);
        builder.AddComponentParameter(18, "DisableAllButtons", ViewModel.IsBusy);
        builder.AddComponentParameter(19, "ShowSearchBox", ToolbarOptions.ShowSearchBox);
        builder.AddComponentParameter(20, "ShowSortButton", ToolbarOptions.ShowSortButton);
        builder.AddComponentParameter(21, "ShowAddButton", ToolbarOptions.ShowAddButton);
        builder.AddComponentParameter(22, "ShowFilterButton", ToolbarOptions.ShowFilterButton);
        builder.AddComponentParameter(23, "ShowGridViewButton", ToolbarOptions.ShowGridViewButton);
        builder.AddComponentParameter(24, "ShowSelectAllButton", ToolbarOptions.ShowSelectAllButton);
        builder.CloseComponent();

        // While busy, only the header and the disabled toolbar render; neither the list nor the
        // empty state appears.
        if (ViewModel.IsBusy)
        {
            return;
        }

        // A null or empty grouping both fall through to the empty state.
        if (ViewModel.GroupedImages != null && ViewModel.GroupedImages.Any())
        {
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "collection-list");
            builder.AddAttribute(27, "b-e0825hj0pz");
            builder.OpenComponent<ImageLibrary>(28);
            builder.AddComponentParameter(29, "Images", ViewModel.GroupedImages);
            builder.AddComponentParameter(30, "PendingRequestIds", ViewModel.PendingRequestIds);
            builder.CloseComponent();
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "empty-container");
            builder.AddAttribute(33, "b-e0825hj0pz");
            // No OnButtonClick is passed, so the empty state shows the placeholder and not the
            // manage button.
            builder.OpenComponent<EmptyCollectionState>(34);
            builder.AddComponentParameter(35, "Title", Loc["PicturesOrVideos"].Value);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}

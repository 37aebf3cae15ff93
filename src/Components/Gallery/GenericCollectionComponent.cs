using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.CollectionGalleryHeader;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.GalleryToolbar;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery;
using System.Linq;
namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery;

public partial class GenericCollectionComponent<TViewModel> : AuthenticatedComponent<TViewModel> where TViewModel : CollectionViewModel
{
    /// <summary>
    /// Represents the event callback for the button click event.
    /// </summary>
    [Parameter]
    public EventCallback OnButtonClick { get; set; }



    /// <summary>
    /// Represents an event callback that is triggered when a collection item is selected.
    /// </summary>
    [Parameter]
    public EventCallback<CollectionItemModel> OnItemSelected { get; set; }

    /// <summary>
    /// Gets or sets the toolbar options.
    /// </summary>
    [Parameter]
    public GalleryToolbarOptions ToolbarOptions { get; set; } = new GalleryToolbarOptions();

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
    /// Represents the service responsible for managing the state of the gallery view.
    /// </summary>
    [Inject] public IGalleryStateService GalleryStateService { get; set; }

    /// <summary>
    /// Subscribes to the shared state service; the matching unsubscribe in Dispose keeps the
    /// service from holding this component after disposal.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        GalleryStateService.OnChange += OnGalleryStateChange;
    }

    /// <summary>
    /// Gets or sets the title of the gallery.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// Unsubscribes from gallery state changes.
    /// </summary>
    public override void Dispose()
    {
        // Unsubscription happens after base disposal, so a change raised in between can still
        // reach a disposed component.
        base.Dispose();

        GalleryStateService.OnChange -= OnGalleryStateChange;
    }

    /// <summary>
    /// Subscribes to changes in the gallery state and triggers corresponding actions.
    /// </summary>
    /// <param name="key">The key representing the changed attribute.</param>
    /// <remarks>
    /// This method is called when a change occurs in the gallery state.
    /// It updates the corresponding data and triggers a UI update if necessary.
    /// </remarks>
    private void OnGalleryStateChange(string key)
    {
        // Only "CoverPhoto" keys are handled; any other key is ignored.
        if(key == "CoverPhoto")
        {
            CoverPhotoInfo cpInfo = GalleryStateService.GetData<CoverPhotoInfo>(key);

            CollectionItemModel updatedItem = cpInfo.CollectionItem;

            // Builds a new list rather than editing in place, so Items gets a fresh reference. The
            // matching item is replaced by a deep copy so later changes to the shared model do not
            // leak into this list. With no match the list is unchanged but still reassigned.
            var newItems = ViewModel.Items.Select(item =>
                item.Identifier == updatedItem.Identifier ? updatedItem.DeepCopy() : item
            ).ToList();

            ViewModel.Items = newItems;

            // The event can arrive off the render context, so the re-render is marshalled through
            // InvokeAsync. The returned task is not awaited.
            InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Renders the page title and the collection content inside the page error boundary.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SectionContent>(0);
        builder.AddComponentParameter(1, "SectionName", "page-title");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(titleBuilder =>
        {
            // Title is used as a resource key, so it must name a localized string and not display
            // text.
            titleBuilder.AddContent(3, Loc[Title].Value);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n");
        builder.OpenComponent<Layout.PageError>(5);
        builder.AddAttribute(6, "ChildContent", new RenderFragment(BuildCollectionContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the toolbar and either the collection cards or the empty state inside the page
    /// container.
    /// </summary>
    private void BuildCollectionContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "data-testid", CollectionPageContainer);
        builder.OpenComponent<GalleryToolbar>(9);
        builder.AddComponentParameter(10, "DisableAllButtons", ViewModel.IsBusy);
        builder.AddComponentParameter(11, "ShowSearchBox", ToolbarOptions.ShowSearchBox);
        builder.AddComponentParameter(12, "ShowSortButton", ToolbarOptions.ShowSortButton);
        builder.AddComponentParameter(13, "ShowAddButton", ToolbarOptions.ShowAddButton);
        builder.AddComponentParameter(14, "ShowFilterButton", ToolbarOptions.ShowFilterButton);
        builder.AddComponentParameter(15, "ShowGridViewButton", ToolbarOptions.ShowGridViewButton);
        builder.AddComponentParameter(16, "ShowSelectAllButton", ToolbarOptions.ShowSelectAllButton);
        builder.AddComponentParameter(17, "OnSearchTextChanged", EventCallback.Factory.Create<string>(this, ViewModel.HandleSearchChanged));
        builder.CloseComponent();

        if (!ViewModel.IsBusy)
        {
            if (ViewModel.Items != null && ViewModel.Items.Any())
            {
                builder.OpenComponent<CollectionListComponent.CollectionListComponent>(18);
                builder.AddComponentParameter(19, "Items", ViewModel.Items);
                builder.AddComponentParameter(20, "OnThumbnailClick", OnItemSelected);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<EmptyCollectionState>(21);
                builder.AddComponentParameter(22, "Title", Loc[Title].Value);
                builder.AddComponentParameter(23, "OnButtonClick", OnButtonClick);
                builder.CloseComponent();
            }
        }

        builder.CloseElement();
    }
}

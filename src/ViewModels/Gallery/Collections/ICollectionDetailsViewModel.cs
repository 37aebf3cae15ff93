/*
 * A view model for collection details. It holds the selected item, the search results, images
 * grouped by date and pending request ids, and it has a busy flag and a handler for scrolling to
 * the end.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery.Collections;

public interface ICollectionDetailsViewModel : IBaseViewModel
{
    CollectionItemModel SelectedItem { get; set; }
    SearchResult SearchResult { get; set; }
    IDictionary<DateOnly, GroupedImages> GroupedImages { get; set; }
    /// <summary>
    /// A HashSet holds each request id at most once.
    /// </summary>
    HashSet<string> PendingRequestIds { get; set; }

    Task OnScrollToEnd();

    bool IsBusy { get; set; }

    void SetSelectedItem(CollectionItemModel selectedItem);

    void HideProgressIndicator();
}

/*
 * Shows the deer census collection inside the gallery and switches it into a details view when an
 * item is clicked. The component sets up separate toolbar options for the list and details views.
 * It keeps the clicked item in SelectedItem and reports the selection to the parent through
 * OnCollectionItemSelected. When the parent later passes IsDetails as false, it tells the held
 * details component to leave its details state.
 */
using Microsoft.AspNetCore.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Gallery.Collections
{
	public partial class DeerCensusCollection : ComponentBase, IChipComponent
	{
		public const string DEER_CENSUS_COLLECTION_PAGE_CONTAINER = "deer-census-collection-page-container";
		public const string DEER_CENSUS_COLLECTION_DETAILS_PAGE_CONTAINER = "deer-census-details-container";
		GalleryToolbarOptions toolbarOptions;
		GalleryToolbarOptions toolbarDetailsOptions;
		GenericCollectionDetailsComponent<DeerCensusCollectionDetailsViewModel>? detailsComponentRef;

		public string Title => "DeerCensuses";
		public GalleryViewMode ViewMode => GalleryViewMode.DeerCensus;
		public CollectionItemModel? SelectedItem { get; set; }

		[Parameter]
		public EventCallback<GalleryViewMode> OnCollectionItemSelected { get; set; }

		[Parameter]
		public bool IsDetails { get; set; }

		protected override async Task OnInitializedAsync()
		{
			toolbarOptions = new()
			{
				ShowSearchBox = true,
				ShowSortButton = true
			};

			toolbarDetailsOptions = new()
			{
				ShowSortButton = true,
				ShowGridViewButton = true,
				ShowSelectAllButton = true,
			};
		}

		protected override void OnParametersSet()
		{
			if (!IsDetails)
			{
				// The call is skipped while the details component reference has not been set.
				detailsComponentRef?.OnDetailsChanged(false);
			}
		}

		async Task HandleItemClick(CollectionItemModel item)
		{
			// Items flagged IsAdding are ignored, so no selection is stored and the parent is not
			// notified.
			if (item.IsAdding)
				return;

			SelectedItem = item;

			IsDetails = true;

			if (OnCollectionItemSelected.HasDelegate)
			{
				await OnCollectionItemSelected.InvokeAsync(GalleryViewMode.DeerCensus);
			}
		}
	}
}

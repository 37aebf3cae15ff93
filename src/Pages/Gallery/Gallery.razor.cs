/*
 * Hosts the gallery page at the root and /gallery routes. The user picks one of six collections
 * with chips and moves between that collection's list and its details. CurrentView names the
 * chosen collection, SelectedCollection maps it to the component reference, and IsDetailView
 * decides whether chips or a back button appear. Collections other than the library get a callback
 * from GetParameters that turns the details view on. ShowCollectionList turns it off on both the
 * page and the collection.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery.TopAppBar;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.Gallery.Collections;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Gallery
{
	[Route("/")]
	[Route("/gallery")]
	[Layout(typeof(GalleryLayout))]
	public partial class Gallery : AuthenticatedComponent<GalleryViewModel>
	{
		[Inject] IStringLocalizer<App> Loc { get; set; }

		public const string GALLERY_PAGE_CONTAINER = "gallery-page-container";

		/// <summary>
		/// Each chip title matches the Title of its collection component, such as DeerCensuses for
		/// DeerCensusCollection and Library for LibraryCollection.
		/// </summary>
		List<ChipModel> chipComponents = new List<ChipModel>()
		{
			new ChipModel()
			{
				ViewMode = GalleryViewMode.Library,
				Title = "Library"
			},
			new ChipModel()
			{
				ViewMode = GalleryViewMode.Album,
				Title = "MyAlbums"
			},
			new ChipModel()
			{
				ViewMode = GalleryViewMode.SavedFilters,
				Title = "SavedFilters"
			},
			new ChipModel()
			{
				ViewMode = GalleryViewMode.SmartTags,
				Title = "SmartTags"
			},
			new ChipModel()
			{
				ViewMode = GalleryViewMode.SharedGalleries,
				Title = "SharedGalleries"
			},
			new ChipModel()
			{
				ViewMode = GalleryViewMode.DeerCensus,
				Title = "DeerCensuses"
			},
		};

		LibraryCollection? library;
		MyAlbumsCollection? albums;
		SavedFiltersCollection? savedFilters;
		SmartTagsCollection? smartTags;
		SharedGalleriesCollection? sharedgalleries;
		DeerCensusCollection? deerCensus;

		GalleryViewMode CurrentView;

		bool ShowChips => !IsDetailView;
		bool ShowBackButton => IsDetailView;

		public bool IsDetailView { get; set; }

		/// <summary>
		/// Any view mode not listed falls back to the library reference. Each reference is null
		/// unless it has been assigned.
		/// </summary>
		public IChipComponent? SelectedCollection => CurrentView switch
		{
			GalleryViewMode.Library => library, 
			GalleryViewMode.Album => albums, 
			GalleryViewMode.SavedFilters => savedFilters,
			GalleryViewMode.SmartTags => smartTags,
			GalleryViewMode.SharedGalleries => sharedgalleries,
			GalleryViewMode.DeerCensus => deerCensus,
			_ => library
		};

		protected override void OnInitialized()
		{
			CurrentView = GalleryViewMode.Library;
		}

		void OnCollectionItemSelected(GalleryViewMode galleryView)
		{
			IsDetailView = true;
		}

		void ShowCollectionList()
		{
			IsDetailView = false;
			// Also clears IsDetails on the current collection. For DeerCensusCollection, this is
			// the flag its OnParametersSet checks.
			SelectedCollection!.IsDetails = false;
		}

		void OnChipSelected(ChipModel selectedCollection)
		{
			CurrentView = selectedCollection.ViewMode;
			// Switching collections always starts in list view.
			IsDetailView = false;
		}

		Dictionary<string, object?> GetParameters()
		{
			// The library gets an empty dictionary because LibraryCollection declares no
			// OnCollectionItemSelected parameter. For the other collections, the key must match
			// that parameter's name.
			return CurrentView switch
			{
				GalleryViewMode.Album or GalleryViewMode.SavedFilters or GalleryViewMode.SmartTags
					or GalleryViewMode.SharedGalleries or GalleryViewMode.DeerCensus => new Dictionary<string, object?>
				{
					{ "OnCollectionItemSelected", EventCallback.Factory.Create<GalleryViewMode>(this, OnCollectionItemSelected) }
				},
				_ => new Dictionary<string, object?>()
			};
		}
	}
}

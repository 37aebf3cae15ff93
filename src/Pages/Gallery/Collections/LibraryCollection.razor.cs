/*
 * Provides the library collection for the gallery page, built on AuthenticatedComponent with a
 * LibraryCollectionViewModel. It supplies the title, view mode and IsDetails flag required by
 * IChipComponent. IsDetails is a plain property, not a parameter, so the gallery page sets it
 * directly.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Gallery.Collections
{
	public partial class LibraryCollection : AuthenticatedComponent<LibraryCollectionViewModel>, IChipComponent
	{
		public const string LIBRARY_PAGE_CONTAINER = "library-page-container";

		[Inject] public IStringLocalizer<App> Loc { get; set; }

		public string Title => "Library";
		public GalleryViewMode ViewMode => GalleryViewMode.Library;
		public bool IsDetails { get; set; }
	}
}

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery.TopAppBar
{
    public partial class TopAppBar : ComponentBase
    {
        /// <summary>
        /// Static stiring for automation ID property.
        /// </summary>
        public const string IMPORT_IMAGE_BUTTON = "import-image-button";

        /// <summary>
        ///     Resource accessor for localizing strings
        /// </summary>
        [Inject]
        private IStringLocalizer<App> Loc { get; set; } = default!;

        /// <summary>
        /// Indicates whether the component should display the import image button.
        /// </summary>
        [Parameter]
        public bool HasImportImageButton { get; set; }

        /// <summary>
        /// Indicates whether the component should display the "back to galley" button.
        /// </summary>
        [Parameter]
        public bool HasBackToGalleryButton { get; set; }

        [Parameter]
        public bool ShowBackButton { get; set; }

        /// <summary>
        /// An event callback to invoke when the "back" button is clicked.
        /// </summary>
        [Parameter]
        public EventCallback OnBackClicked { get; set; }

        /// <summary>
        /// Render mode passed on to BackNavigationButton. It defaults to InteractiveAuto unless the
        /// parent supplies its own.
        /// </summary>
        [Parameter]
        public IComponentRenderMode? ParentRenderMode { get; set; } = RenderMode.InteractiveAuto;

        /// <summary>
        /// Both the arrow and the page title call this, so the callback runs only when the
        /// back-to-gallery button is enabled. A title click does nothing otherwise, even if a
        /// callback is bound.
        /// </summary>
        public async Task HandleBackClicked()
        {
            if (OnBackClicked.HasDelegate && HasBackToGalleryButton)
            {
                await OnBackClicked.InvokeAsync();
            }
        }
    }
}

/*
 * Renders a centered logo and a localized empty-gallery message, with spacing classes that change
 * once the browser helper reports a mobile device. The first render always uses the desktop
 * classes, because IsMobile is still false at that point. After that render, OnAfterRenderAsync
 * asks the helper once, stores the answer and re-renders, and BuildRenderTree then reads IsMobile
 * to choose its classes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery;


using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System.Threading.Tasks;

/// <summary>
/// Represents a component for displaying an empty collection gallery state.
/// </summary>
public class EmptyCollectionGalleryState : ComponentBase
{
    [Inject]
    private IBrowserHelper _browserHelper { get; set; }
    public bool IsMobile { get; private set; }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The helper is asked only on the first render; every later render reuses this stored
            // value.
            IsMobile = await _browserHelper.IsMobile();
            // Without this call the stored value would stay invisible until something else
            // re-rendered the component. The render it triggers has firstRender false, so it does
            // not query again.
            StateHasChanged();
        }
        await base.OnAfterRenderAsync(firstRender);
    }
    /// <summary>
    /// Represents the localizer for the EmptyCollectionGalleryState component.
    /// </summary>
    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = default!;

    /// <summary>
    /// Renders the logo and the empty gallery message.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container d-flex flex-column justify-content-center align-items-center p-0");
        builder.AddAttribute(2, "b-2xm8gg0twb");
        builder.OpenElement(3, "img");
        builder.AddAttribute(4, "src", "images/pelsavan_logo.svg");
        builder.AddAttribute(5, "alt", "Empty");
        // On mobile the class is "empty-icon mobile m-2"; on desktop it is "empty-icon m-4".
        builder.AddAttribute(6, "class", "empty-icon " + (IsMobile ? "mobile m-2" : "m-4"));
        builder.AddAttribute(7, "b-2xm8gg0twb");
        builder.CloseElement();
        builder.AddMarkupContent(8, "\n    ");
        builder.OpenElement(9, "span");
        // On mobile the class ends in "mobile", with no margin class; on desktop it ends in "m-3".
        builder.AddAttribute(10, "class", "empty-collection-gallery-title d-block text-center " + (IsMobile ? "mobile" : "m-3"));
        builder.AddAttribute(11, "b-2xm8gg0twb");
        builder.AddContent(12, Loc["EmptyCollectionGallery"].Value);
        builder.CloseElement();
        builder.CloseElement();
    }
}

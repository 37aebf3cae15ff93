/*
 * Defines the page layout for the gallery section. It wraps each page's Body in a "page" div with
 * the navigation drawer, a main/article content area and a notification component, and places a
 * waiting indicator before the page and a confirmation modal after it. The single PageTitle string
 * feeds two places: the drawer's DefaultTitle parameter and the document title. Several children
 * get their own interactive WebAssembly render mode, while the layout itself adds no state or
 * logic beyond building this tree.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.ConfirmationModal;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;

public class GalleryLayout : LayoutComponentBase
{
    [Inject]
    private INavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = null!;

    private string PageTitle = "Gallery";

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<WaitingIndicator>(0);
        __builder.AddComponentRenderMode(RenderMode.InteractiveWebAssembly);
        __builder.CloseComponent();
        __builder.AddMarkupContent(1, "\r\n");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "page");
        __builder.AddAttribute(4, "b-8jllrmpuyf");
        __builder.OpenComponent<ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout.NavBarDrawer>(5);
        // The same PageTitle value passed here also becomes the browser tab title below, so
        // changing the field updates both the drawer header and the document title.
        __builder.AddComponentParameter(6, "DefaultTitle", (object)PageTitle);
        // Prerendering is turned off for the drawer, so it is rendered only once the WebAssembly
        // runtime is active in the browser.
        __builder.AddComponentRenderMode(new Microsoft.AspNetCore.Components.Web.InteractiveWebAssemblyRenderMode(prerender: false));
        __builder.CloseComponent();
        __builder.AddMarkupContent(7, "\r\n    ");
        __builder.OpenElement(8, "main");
        __builder.AddAttribute(9, "b-8jllrmpuyf");
        __builder.OpenElement(10, "article");
        __builder.AddAttribute(11, "class", "content");
        __builder.AddAttribute(12, "b-8jllrmpuyf");
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(13);
        // The PageTitle component takes its text as a child fragment rather than a parameter,
        // hence the delegate that writes the field into a nested builder.
        __builder.AddAttribute(14, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder2)
        {
            __builder2.AddContent(15, PageTitle);
        });
        __builder.CloseComponent();
        __builder.AddMarkupContent(16, "\r\n            ");
        // Body is the routed page's content, placed inside the article so it sits between the
        // title and the notification area.
        __builder.AddContent(17, Body);
        __builder.AddMarkupContent(18, "\r\n            ");
        __builder.OpenComponent<ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.Notification>(19);
        __builder.AddComponentRenderMode(RenderMode.InteractiveWebAssembly);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(20, "\r\n\r\n");
        // The confirmation modal sits outside the "page" div and is given no render mode of its
        // own, with its Style fixed to LayoutType.Web.
        __builder.OpenComponent<ConfirmationModal>(21);
        __builder.AddComponentParameter(22, "Style", (object)LayoutType.Web);
        __builder.CloseComponent();
    }
}

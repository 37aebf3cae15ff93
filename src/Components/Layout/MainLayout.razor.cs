/*
 * Lays out pages that use it: waiting indicators and notifications, the navigation bar, the routed
 * Body inside #bodyContent, a loading spinner and the shared dialogs. Indicators and notifications
 * are rendered twice, once with InteractiveServer and once with InteractiveWebAssembly, so each
 * runtime has its own instance. The navigation bar is rendered once, in the mode IsServerRendered
 * picks from the current URI. It is told that mode through ParentRenderMode so it can pass it on
 * to its back button.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;

public class MainLayout : LayoutComponentBase
{
    [Inject] private INavigationManager NavigationManager { get; set; }

    [Inject] private IStringLocalizer<Resources.App> Loc { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        {
            // This is the server-mode indicator; its WebAssembly twin follows, so a page in either
            // mode has one in its own runtime.
            __builder.OpenComponent<Components.Shared.WaitingIndicator>(0);
            Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_1 = RenderMode.InteractiveServer;
            __builder.AddComponentRenderMode(__component_renderMode_1);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1, "\r\n");
            __builder.OpenComponent<Components.Shared.WaitingIndicator>(2);
            Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_2 = RenderMode.InteractiveWebAssembly;
            __builder.AddComponentRenderMode(__component_renderMode_2);
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\r\n\r\n");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "page");
            __builder.AddAttribute(6, "b-1w7c7xt6rm");
            // Evaluated on every render of the layout. The two NavMenu branches carry different
            // sequence numbers, so when the chosen mode changes the framework disposes one menu
            // and creates the other rather than updating it in place.
            if (IsServerRendered())
            {
                __builder.OpenComponent<NavMenu>(7);
                // ParentRenderMode is kept equal to the render mode applied just below; NavMenu
                // uses it for its back button.
                __builder.AddComponentParameter(8, "ParentRenderMode", (object)RenderMode.InteractiveServer);
                Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_3 = RenderMode.InteractiveServer;
                __builder.AddComponentRenderMode(__component_renderMode_3);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<NavMenu>(9);
                __builder.AddComponentParameter(10, "ParentRenderMode", (object)RenderMode.InteractiveWebAssembly);
                Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_4 = RenderMode.InteractiveWebAssembly;
                __builder.AddComponentRenderMode(__component_renderMode_4);
                __builder.CloseComponent();
            }
            __builder.OpenElement(11, "main");
            __builder.AddAttribute(12, "b-1w7c7xt6rm");
            __builder.OpenElement(13, "article");
            __builder.AddAttribute(14, "class", "content px-4");
            __builder.AddAttribute(15, "b-1w7c7xt6rm");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(16);
            __builder.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(18, "Pelsavan Mobile");
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(19, "\r\n\r\n            ");
            __builder.OpenElement(20, "div");
            __builder.AddAttribute(21, "class", "body");
            __builder.AddAttribute(22, "id", "bodyContent");
            __builder.AddAttribute(23, "b-1w7c7xt6rm");
            __builder.AddContent(24, Body);
            __builder.CloseElement();
            __builder.AddMarkupContent(25, "\r\n\r\n            ");
            __builder.OpenComponent<Components.Shared.Notification>(26);
            Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_5 = RenderMode.InteractiveServer;
            __builder.AddComponentRenderMode(__component_renderMode_5);
            __builder.CloseComponent();
            __builder.AddMarkupContent(27, "\r\n            ");
            __builder.OpenComponent<Components.Shared.Notification>(28);
            Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_6 = RenderMode.InteractiveWebAssembly;
            __builder.AddComponentRenderMode(__component_renderMode_6);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(29, "\r\n        ");
            // The spinner sits inside main after the article and is static markup; nothing in this
            // component toggles it. Its caption comes from the localizer's Loading entry, so it
            // follows the current culture.
            __builder.OpenElement(30, "div");
            __builder.AddAttribute(31, "id", "spinnerContainer");
            __builder.AddAttribute(32, "class", "spinner-container align-items-center justify-content-center");
            __builder.AddAttribute(33, "b-1w7c7xt6rm");
            __builder.AddMarkupContent(34, "<div class=\"spinner-border spinner-secondary\" role=\"status\" b-1w7c7xt6rm></div>\r\n            ");
            __builder.OpenElement(35, "div");
            __builder.AddAttribute(36, "class", "text-center mt-2");
            __builder.AddAttribute(37, "b-1w7c7xt6rm");
            __builder.OpenElement(38, "span");
            __builder.AddAttribute(39, "class", "loading-text");
            __builder.AddAttribute(40, "b-1w7c7xt6rm");
            __builder.AddContent(41, Loc["Loading"]);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // The Blazor server reconnection script uses an element with this id, when present, in
            // place of its default dialog; it is left empty here.
            __builder.AddMarkupContent(42, "\r\n        <div id=\"components-reconnect-modal\" b-1w7c7xt6rm></div>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(43, "\r\n\r\n");
            // Rendered after the page div closes, as its sibling. Mobile is the LayoutType given
            // to the confirmation dialog here, where the other layouts pass Web.
            __builder.OpenComponent<Shared.ConfirmationModal.ConfirmationModal>(44);
            __builder.AddComponentParameter(45, "Style", (object)Client.Services.DialogService.LayoutType.Mobile);
            __builder.CloseComponent();
            __builder.AddMarkupContent(46, "\r\n");
            __builder.OpenComponent<Shared.ActivateDeviceModal>(47);
            __builder.CloseComponent();
            __builder.AddMarkupContent(48, "\r\n\r\n\r\n");
            // The spinner script (show/hide #spinnerContainer while #bodyContent is empty) is wwwroot/scripts/site.js.
        }
    }

    /// <summary>
    /// Depends only on the current URI, so the answer can change after navigation, and each layout
    /// render asks again.
    /// </summary>
    private bool IsServerRendered()
    {
        return Client.Shared.RouteRenderingMode.IsServerRendered(NavigationManager.Uri);
    }
}

/*
 * Lays out web pages with the same shell as MainLayout. Waiting indicators and notifications are
 * paired, one for server and one for WebAssembly. The navigation bar's render mode is picked from
 * the current URI by IsServerRendered, and the routed Body sits inside #bodyContent. It differs in
 * having no loading spinner container, in passing the Web style to ConfirmationModal, and in
 * adding a ComponentModal after the ActivateDeviceModal.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.ComponentModal;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.ConfirmationModal;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;

public class WebLayout : LayoutComponentBase
{
    [Inject] private INavigationManager NavigationManager { get; set; }

    [Inject] private IStringLocalizer<Resources.App> Loc { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        {
            // Rendered once per interactive mode so whichever runtime hosts the page has its own
            // indicator.
            __builder.OpenComponent<Components.Shared.WaitingIndicator>(0);
            Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_1 = RenderMode.InteractiveServer;
            __builder.AddComponentRenderMode(__component_renderMode_1);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1, "\n");
            __builder.OpenComponent<Components.Shared.WaitingIndicator>(2);
            Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_2 = RenderMode.InteractiveWebAssembly;
            __builder.AddComponentRenderMode(__component_renderMode_2);
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n\n");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "page");
            __builder.AddAttribute(6, "b-zytbvfvf2t");
            // Re-evaluated on each render. The two branches use different sequence numbers, so a
            // change of mode replaces the menu instead of updating it.
            if (IsServerRendered())
            {
                __builder.OpenComponent<NavMenu>(7);
                // Keeps ParentRenderMode equal to the render mode applied below, which NavMenu
                // gives to its back button.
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
            __builder.AddAttribute(12, "b-zytbvfvf2t");
            __builder.OpenElement(13, "article");
            __builder.AddAttribute(14, "class", "content px-4");
            __builder.AddAttribute(15, "b-zytbvfvf2t");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(16);
            __builder.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(18, "Pelsavan Mobile");
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(19, "\n\n            ");
            // The id bodyContent names the routed page container for code outside this component;
            // nothing in this class reads it.
            __builder.OpenElement(20, "div");
            __builder.AddAttribute(21, "class", "body");
            __builder.AddAttribute(22, "id", "bodyContent");
            __builder.AddAttribute(23, "b-zytbvfvf2t");
            __builder.AddContent(24, Body);
            __builder.CloseElement();
            __builder.AddMarkupContent(25, "\n\n            ");
            // Notifications are paired like the indicators, one per runtime.
            __builder.OpenComponent<Components.Shared.Notification>(26);
            Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_5 = RenderMode.InteractiveServer;
            __builder.AddComponentRenderMode(__component_renderMode_5);
            __builder.CloseComponent();
            __builder.AddMarkupContent(27, "\n            ");
            __builder.OpenComponent<Components.Shared.Notification>(28);
            Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_6 = RenderMode.InteractiveWebAssembly;
            __builder.AddComponentRenderMode(__component_renderMode_6);
            __builder.CloseComponent();
            __builder.CloseElement();
            // The empty components-reconnect-modal element is where the Blazor server reconnection
            // script looks for its dialog; it sits inside main, after the article.
            __builder.AddMarkupContent(29, "\n       \n        <div id=\"components-reconnect-modal\" b-zytbvfvf2t></div>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(30, "\n\n");
            // The dialogs are rendered after the page div as its siblings. Web selects the dialog
            // style, unlike the Mobile style MainLayout passes.
            __builder.OpenComponent<Shared.ConfirmationModal.ConfirmationModal>(31);
            __builder.AddComponentParameter(32, "Style", (object)Client.Services.DialogService.LayoutType.Web);
            __builder.CloseComponent();
            __builder.AddMarkupContent(33, "\n");
            __builder.OpenComponent<Shared.ActivateDeviceModal>(34);
            __builder.CloseComponent();
            __builder.AddMarkupContent(35, "\n");
            // Of the layouts in this document, only this one renders ComponentModal.
            __builder.OpenComponent<ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.ComponentModal.ComponentModal>(36);
            __builder.CloseComponent();
        }
    }

    /// <summary>
    /// The same URI-based check as MainLayout uses; the answer can change after navigation, and
    /// each layout render asks again.
    /// </summary>
    private bool IsServerRendered()
    {
        return Client.Shared.RouteRenderingMode.IsServerRendered(NavigationManager.Uri);
    }
}

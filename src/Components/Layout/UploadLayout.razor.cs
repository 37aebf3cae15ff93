/*
 * Lays out upload pages in WebAssembly mode only. One waiting indicator, the navigation bar and
 * one notification area are all set to InteractiveWebAssembly, with no server-mode branch. The
 * routed Body sits directly in the article, without the bodyContent wrapper, spinner or reconnect
 * element that the other layouts use. The page title is fixed to Image Import, and a
 * ConfirmationModal with the Web style follows the page div.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.ConfirmationModal;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;

public class UploadLayout : LayoutComponentBase
{
    [Inject] private INavigationManager NavigationManager { get; set; }

    [Inject] private IStringLocalizer<Resources.App> Loc { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        {
            __builder.OpenComponent<Components.Shared.WaitingIndicator>(0);
            Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_1 = RenderMode.InteractiveWebAssembly;
            __builder.AddComponentRenderMode(__component_renderMode_1);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1, "\n");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "page");
            __builder.AddAttribute(4, "b-jo27032u8w");
            // The menu's mode is set explicitly rather than chosen from the URI, so it and its
            // back button always run in WebAssembly here.
            __builder.OpenComponent<NavMenu>(5);
            __builder.AddComponentParameter(6, "ParentRenderMode", (object)RenderMode.InteractiveWebAssembly);
            Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_2 = RenderMode.InteractiveWebAssembly;
            __builder.AddComponentRenderMode(__component_renderMode_2);
            __builder.CloseComponent();
            __builder.AddMarkupContent(7, "\n    ");
            __builder.OpenElement(8, "main");
            __builder.AddAttribute(9, "b-jo27032u8w");
            __builder.OpenElement(10, "article");
            __builder.AddAttribute(11, "class", "content px-4");
            __builder.AddAttribute(12, "b-jo27032u8w");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(13);
            __builder.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(15, "Image Import");
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(16, "\n            ");
            // Body is written straight into the article, so the routed page's markup is a sibling
            // of the title and the notification area.
            __builder.AddContent(17, Body);
            __builder.AddMarkupContent(18, "\n            ");
            __builder.OpenComponent<Components.Shared.Notification>(19);
            Microsoft.AspNetCore.Components.IComponentRenderMode __component_renderMode_3 = RenderMode.InteractiveWebAssembly;
            __builder.AddComponentRenderMode(__component_renderMode_3);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(20, "\n\n");
            // Of the layouts in this document, only this one renders neither ActivateDeviceModal
            // nor ComponentModal.
            __builder.OpenComponent<Shared.ConfirmationModal.ConfirmationModal>(21);
            __builder.AddComponentParameter(22, "Style", (object)Client.Services.DialogService.LayoutType.Web);
            __builder.CloseComponent();
        }
    }
}

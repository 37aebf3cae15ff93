/*
 * Draws the top bar: a back-navigation button whose content is a brand link holding the page-title
 * section, so pages supply the title by filling that section. It listens to the navigation service
 * for back-button changes and re-renders so the title alignment class stays in step. It removes
 * that listener when disposed.
 */
using System;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;

public class NavMenu : ComponentBase, IDisposable
{
    [Inject] private INavigationManager Navigation { set; get; }

    /// <summary>
    /// Defaults to InteractiveAuto when nothing is set; each layout in this document sets it to the
    /// mode it renders the menu in.
    /// </summary>
    [Parameter] public IComponentRenderMode ParentRenderMode { set; get; } = RenderMode.InteractiveAuto;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "ps-2 black-navbar navbar");
        __builder.AddAttribute(2, "b-ezi4qtvkox");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "container-fluid d-flex align-items-center justify-content-start");
        __builder.AddAttribute(5, "b-ezi4qtvkox");
        __builder.OpenComponent<BackNavigationButton>(6);
        IComponentRenderMode renderMode = ParentRenderMode;
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenElement(8, "a");
            // With no back button the link gets page-title-align-left; otherwise the class is just
            // navbar-brand followed by a space.
            __builder2.AddAttribute(9, "class", "navbar-brand " + (Navigation.HasBackButton ? "" : "page-title-align-left"));
            __builder2.AddAttribute(10, "b-ezi4qtvkox");
            __builder2.OpenComponent<SectionOutlet>(11);
            __builder2.AddComponentParameter(12, "SectionName", (object)"page-title");
            __builder2.CloseComponent();
            __builder2.CloseElement();
        }
        ));
        // The back button runs in the same render mode the layout gave this menu.
        __builder.AddComponentRenderMode(renderMode);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // Without this subscription the class above would only update when the parent re-rendered.
        Navigation.OnHasBackButtonChanged += StateHasChanged;
    }

    /// <summary>
    /// Unhooks the handler added in OnInitialized. The framework calls this through IDisposable when
    /// the component is removed.
    /// </summary>
    public void Dispose()
    {
        Navigation.OnHasBackButtonChanged -= StateHasChanged;
    }
}

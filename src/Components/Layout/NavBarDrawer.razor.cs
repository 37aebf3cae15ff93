/*
 * Renders the side navigation drawer, plus a top bar with a hamburger button and an overlay when
 * the viewport counts as mobile. OnInitialized builds the fixed list of nav items and picks the
 * selected one from the current route. After the first render, the browser helper decides
 * IsMobile, a script is loaded and a .NET object reference is handed to JavaScript, which can then
 * call UpdateIsMobile and ExpandOnHover. Expansion is held in two flags: isExpanded drives the CSS
 * classes, and isHoverEnabled decides whether mouse enter and leave may change it. Clicking the
 * logo pins the drawer open, and the arrow button restores hover-driven behaviour.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;


namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;

public class NavBarDrawer : ComponentBase
{

    [Parameter]
    public required string DefaultTitle { get; set; }

    [Inject]
    protected IStringLocalizer<App> Localizer { get; set; } = null!;

    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private IBrowserHelper _browserHelper { get; set; } = null!;

    [Inject]
    public required IJSRuntime JSRuntime { get; set; }

    [Parameter]
    public bool IsMobileDrawer { get; set; } = false;

    [Parameter]
    public IComponentRenderMode ParentRenderMode { get; set; } = RenderMode.InteractiveAuto;



    /// <summary>
    /// Starts as true, so the first render always includes the mobile header and overlay; the real
    /// value arrives only after the first render completes.
    /// </summary>
    public bool IsMobile { get; private set; } = true;

    /// <summary>
    /// isExpanded controls the "expanded" classes, and isHoverEnabled gates whether mouse enter and
    /// leave may toggle it; AlwaysExpand and ExpandOnHover switch between the pinned and hover
    /// modes.
    /// </summary>
    private bool isExpanded = false;
    private bool isHoverEnabled = true;
    private string selectedNavItem = "devices";
    private List<NavItem>? navItems;

    /// <summary>
    /// Combines the mobile and expanded flags into the panel's class list, for example IsMobile
    /// true and isExpanded true gives "side-nav mobile-nav expanded".
    /// </summary>
    private string panelClass
    {
        get
        {
            if (!isExpanded)
            {
                return IsMobile ? "side-nav mobile-nav" : "side-nav";
            }
            else
            {
                return IsMobile ? "side-nav mobile-nav expanded" : "side-nav expanded";
            }
        }
    }

    /// <summary>
    /// The list order is the render order. Support has no Route, so choosing it only highlights it.
    /// Logout navigates to the logout endpoint like any other route.
    /// </summary>
    protected override void OnInitialized()
    {
        navItems = new List<NavItem>
        {
            new NavItem { Value = "devices", SvgPath = "images/device.svg", Text = Localizer["DevicesMenuItem"], Route = "dashboard" },
            new NavItem { Value = "gallery", Icon = "image", Text = Localizer["GalleryMenuItem"], Route = "gallery" },
            new NavItem { Value = "support", Icon = "headset_mic", Text = Localizer["SupportMenuItem"], Position = "bottom" },
            new NavItem { Value = "logout", Icon = "logout", Text = Localizer["LogOutMenuItem"], Route = "authentication/logout" }
        };

        // Determine the current route and set the selected nav item
        var currentUrl = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);
        // The match is exact against the base-relative path. For example "dashboard" selects
        // "devices", while "gallery?x=1" or any unknown path finds nothing and falls back to
        // "gallery".
        selectedNavItem = navItems.FirstOrDefault(i => i.Route == currentUrl)?.Value ?? "gallery";
    }

    private DotNetObjectReference<NavBarDrawer>? _dotNetHelper;

    /// <summary>
    /// Runs only on the first render, and the steps happen in order. First the device type is
    /// detected. Then the script is loaded, before the calls to navbarHelper.initialize and
    /// addResizeListener. Those calls receive the object reference so script can invoke the
    /// JSInvokable methods. StateHasChanged is needed because the IsMobile change happens after
    /// rendering and would otherwise not show.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            IsMobile = await _browserHelper.IsMobile();
            await JSRuntime.InvokeVoidAsync("loadScript", "/scripts/navBarDrawer.js");
            _dotNetHelper = DotNetObjectReference.Create(this);
            await JSRuntime.InvokeVoidAsync("navbarHelper.initialize", _dotNetHelper);
            await JSRuntime.InvokeVoidAsync("addResizeListener", _dotNetHelper);
            StateHasChanged();

        }

        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Called from JavaScript rather than from a Blazor event, so no re-render happens on its own
    /// and StateHasChanged is required.
    /// </summary>
    [JSInvokable]
    public void UpdateIsMobile(bool isMobile)
    {
        IsMobile = isMobile;
        StateHasChanged(); // Force UI refresh
    }

    /// <summary>
    /// Always records the selection, but navigates only when the item has a non-empty Route. An
    /// unknown value or the route-less "support" item just changes the highlight.
    /// </summary>
    private void SelectNavItem(string item)
    {
        selectedNavItem = item;
        var selectedItem = navItems!.FirstOrDefault(i => i.Value == item);

        if (selectedItem != null && !string.IsNullOrEmpty(selectedItem.Route))
        {
            NavigationManager.NavigateTo(selectedItem.Route, false);
        }
    }

    /// <summary>
    /// On mobile this only opens the drawer. On desktop it also turns hover off, so HandleMouseOut
    /// can no longer collapse it until ExpandOnHover runs.
    /// </summary>
    private void AlwaysExpand()
    {
        if (IsMobile)
        {
            isExpanded = true;
        }
        else
        {
            isExpanded = true;
            isHoverEnabled = false;
        }
    }

    /// <summary>
    /// Collapses the drawer and restores hover control. It is reachable both from the arrow button
    /// and from JavaScript, so it calls StateHasChanged for the script path.
    /// </summary>
    [JSInvokable]
    public void ExpandOnHover()
    {
        isExpanded = false;
        isHoverEnabled = true;
        StateHasChanged(); // Force UI refresh
    }

    /// <summary>
    /// Also used as the mobile hamburger's click handler, so a tap opens the drawer only while
    /// hover is enabled. After a pinned desktop expand, it does nothing.
    /// </summary>
    private void HandleMouseOver()
    {
        if (isHoverEnabled)
        {
            isExpanded = true;
        }
    }

    private void HandleMouseOut()
    {
        if (isHoverEnabled)
        {
            isExpanded = false;
        }
    }

    /// <summary>
    /// Sequence numbers stay fixed per source position, including inside the loop and the branches,
    /// so the renderer can diff consecutive renders. Renumbering or reusing them would break that
    /// diffing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (IsMobile)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "navbar");
            __builder.AddAttribute(2, "data-testid", AutomationExtensions.GetAutomationId(this, MOBILE_NAVBAR_HEADER_AUTOMATION_ID));
            __builder.AddAttribute(3, "b-0mmosnl5gx");

            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "container-fluid d-flex align-items-center justify-content-start p-0");
            __builder.AddAttribute(6, "b-0mmosnl5gx");

            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "navbar-btn-wrapper");
            // On mobile, the hamburger reuses the hover handler to open the drawer instead of
            // having a dedicated toggle.
            __builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleMouseOver));
            __builder.AddAttribute(10, "data-testid", AutomationExtensions.GetAutomationId(this, NAVBAR_HAMBURGER_BUTTON_AUTOMATION_ID));
            __builder.AddAttribute(11, "b-0mmosnl5gx");
            __builder.AddMarkupContent(12, "<div class=\"d-flex align-items-center text-decoration-none py-2 pe-3 ps-4\" b-0mmosnl5gx><i class=\"material-symbols-rounded me-1 btn-hamburger\" b-0mmosnl5gx>menu</i></div>");
            __builder.CloseElement();

            __builder.AddMarkupContent(13, "\n        ");

            __builder.OpenElement(14, "a");
            __builder.AddAttribute(15, "class", "navbar-brand");
            __builder.AddAttribute(16, "b-0mmosnl5gx");
            __builder.AddContent(17, DefaultTitle);
            __builder.CloseElement();

            __builder.CloseElement();
            __builder.CloseElement();

            __builder.AddMarkupContent(18, "\n  ");

            __builder.OpenElement(19, "div");
            // The overlay gets the "active" class whenever the drawer is expanded. It exists only
            // in the mobile branch.
            __builder.AddAttribute(20, "class", isExpanded ? "overlay active" : "overlay");
            __builder.AddAttribute(21, "b-0mmosnl5gx");
            __builder.CloseElement();
        }

        // Mouse enter and leave expand and collapse the panel through handlers that respect
        // isHoverEnabled. Because they are EventCallbacks, the component re-renders after each
        // one.
        __builder.OpenElement(22, "div");
        __builder.AddAttribute(23, "class", panelClass + " d-flex flex-column h-100");
        __builder.AddAttribute(24, "onmouseenter", EventCallback.Factory.Create<MouseEventArgs>(this, HandleMouseOver));
        __builder.AddAttribute(25, "onmouseleave", EventCallback.Factory.Create<MouseEventArgs>(this, HandleMouseOut));
        __builder.AddAttribute(26, "data-testid", AutomationExtensions.GetAutomationId(this, NAVBAR_CONTAINER_AUTOMATION_ID));
        __builder.AddAttribute(27, "b-0mmosnl5gx");

        __builder.OpenElement(28, "div");
        __builder.AddAttribute(29, "class", "nav-item nav-header d-flex flex-row justify-content-between");
        __builder.AddAttribute(30, "data-testid", AutomationExtensions.GetAutomationId(this, NAVBAR_HEADER_AUTOMATION_ID));
        __builder.AddAttribute(31, "b-0mmosnl5gx");

        __builder.OpenElement(32, "div");
        __builder.AddAttribute(33, "class", "btn text-white");
        // Clicking the logo pins the drawer open through AlwaysExpand.
        __builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AlwaysExpand));
        __builder.AddAttribute(35, "data-testid", AutomationExtensions.GetAutomationId(this, NAVBAR_EXPANDED_BUTTON_AUTOMATION_ID));
        __builder.AddAttribute(36, "b-0mmosnl5gx");
        __builder.AddMarkupContent(37, "<img src=\"images/pelsavan_logo.svg\" alt=\"Expand\" class=\"expand-icon\" b-0mmosnl5gx>");
        __builder.CloseElement();

        __builder.AddMarkupContent(38, "\n      ");

        __builder.OpenElement(39, "div");
        __builder.AddAttribute(40, "class", "btn expand-hover-btn ps-3 pe-1 ms-3");
        __builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ExpandOnHover));
        __builder.AddAttribute(42, "data-testid", AutomationExtensions.GetAutomationId(this, NAVBAR_COLLAPSED_BUTTON_AUTOMATION_ID));
        __builder.AddAttribute(43, "b-0mmosnl5gx");
        __builder.AddMarkupContent(44, "<i class=\"material-symbols-rounded\" b-0mmosnl5gx>arrow_back_ios</i>");
        __builder.CloseElement();

        __builder.CloseElement();

        __builder.AddMarkupContent(45, "\n\n  ");

        __builder.OpenElement(46, "div");
        __builder.AddAttribute(47, "class", "nav-group d-flex flex-column flex-grow-1");
        __builder.AddAttribute(48, "data-testid", AutomationExtensions.GetAutomationId(this, NAVITEMS_LIST_AUTOMATION_ID));
        __builder.AddAttribute(49, "b-0mmosnl5gx");

        // navItems is set in OnInitialized, which runs before the first render, so it is not null
        // here.
        foreach (var item in navItems!)
        {
            var isSelected = selectedNavItem == item.Value;

            __builder.OpenElement(50, "label");
            // Items with Position "bottom" get Bootstrap's mt-auto inside the flex column. That
            // pushes "support" and the "logout" item after it to the bottom of the list.
            __builder.AddAttribute(51, "class", "nav-item " + (isSelected ? "selected" : "") + " my-1 " + (item.Position == "bottom" ? "mt-auto" : ""));
            __builder.AddAttribute(52, "b-0mmosnl5gx");

            __builder.OpenElement(53, "input");
            __builder.AddAttribute(54, "type", "radio");
            __builder.AddAttribute(55, "name", "nav");
            __builder.AddAttribute(56, "value", item.Value);
            // Each closure captures its own loop item, so each radio button passes its own Value
            // to SelectNavItem.
            __builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectNavItem(item.Value)));
            __builder.AddAttribute(58, "checked", isSelected);
            __builder.AddAttribute(59, "b-0mmosnl5gx");
            __builder.CloseElement();

            // An item with SvgPath renders as an image. Otherwise its Icon text is rendered as a
            // Material Symbols ligature, as with "image", "headset_mic" and "logout".
            if (!string.IsNullOrEmpty(item.SvgPath))
            {
                __builder.OpenElement(60, "img");
                __builder.AddAttribute(61, "src", item.SvgPath);
                __builder.AddAttribute(62, "alt", item.Text);
                __builder.AddAttribute(63, "class", "nav-svg-icon");
                __builder.AddAttribute(64, "b-0mmosnl5gx");
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(65, "i");
                __builder.AddAttribute(66, "class", "material-symbols-rounded");
                __builder.AddAttribute(67, "b-0mmosnl5gx");
                __builder.AddContent(68, item.Icon);
                __builder.CloseElement();
            }

            __builder.OpenElement(69, "span");
            __builder.AddAttribute(70, "class", "nav-text ms-3");
            __builder.AddAttribute(71, "b-0mmosnl5gx");
            __builder.AddContent(72, item.Text);
            __builder.CloseElement();

            __builder.CloseElement();
        }

        __builder.CloseElement();

        __builder.AddMarkupContent(73, "\n\n  ");

        __builder.OpenElement(74, "a");
        // The account link to /profile also takes the "expanded" class from isExpanded, so it
        // widens together with the panel.
        __builder.AddAttribute(75, "class", "nav-item account d-flex flex-row " + (isExpanded ? "expanded" : ""));
        __builder.AddAttribute(76, "href", "/profile");
        __builder.AddAttribute(77, "data-testid", AutomationExtensions.GetAutomationId(this, NAVBAR_FOOTER_AUTOMATION_ID));
        __builder.AddAttribute(78, "b-0mmosnl5gx");
        __builder.AddMarkupContent(79, "<div class=\"btn btn-circle text-white\" b-0mmosnl5gx>\n          FL\n      </div>\n      ");
        __builder.AddMarkupContent(80, "<div class=\"btn account-content d-flex flex-row justify-content-between align-items-center w-100 pe-0\" b-0mmosnl5gx><div class=\"d-flex flex-column text-start\" b-0mmosnl5gx><span class=\"account-name-preview\" b-0mmosnl5gx>\n                  First L.\n              </span>\n              <span class=\"account-mail\" b-0mmosnl5gx>\n                  first-last@mail.example\n              </span></div>\n          <i class=\"material-symbols-rounded ms-2\" b-0mmosnl5gx>chevron_right</i></div>");
        __builder.CloseElement();

        __builder.CloseElement();
    }

    /// <summary>
    /// These constants are passed to AutomationExtensions.GetAutomationId, and the result fills the
    /// data-testid attributes above. Renaming them changes those attribute values.
    /// </summary>
    public const string NAVBAR_CONTAINER_AUTOMATION_ID = "navbar-drawer-container";
    public const string NAVBAR_HEADER_AUTOMATION_ID = "navbar-drawer-header";
    public const string NAVITEMS_LIST_AUTOMATION_ID = "navbar-navitems-list";
    public const string NAVBAR_FOOTER_AUTOMATION_ID = "navbar-drawer-footer";
    public const string NAVBAR_EXPANDED_BUTTON_AUTOMATION_ID = "navbar-expanded-button";
    public const string NAVBAR_COLLAPSED_BUTTON_AUTOMATION_ID = "navbar-collapsed-button";
    public const string MOBILE_NAVBAR_HEADER_AUTOMATION_ID = "navbar-mobile-header";
    public const string NAVBAR_HAMBURGER_BUTTON_AUTOMATION_ID = "navbar-hamburger-button";
}

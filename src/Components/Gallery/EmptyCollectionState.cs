/*
 * Renders the empty state for a named collection: the logo, the localized negation text followed
 * by Title, and either a manage button or a placeholder. The button appears only when the parent
 * binds OnButtonClick, and clicks are forwarded to that callback. Mobile detection works as in the
 * gallery variant. IsMobile is false on the first render and is set once after it, which triggers
 * a second render with the mobile classes. The same IsMobile value picks the margins of the logo,
 * the message and the button.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System.Threading.Tasks;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery;


public class EmptyCollectionState : ComponentBase
{
    /// <summary>
    /// Represents the title of the empty collection state.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = "Default Title";

    /// <summary>
    /// Represents the event callback for the button click event.
    /// </summary>
    [Parameter]
    public EventCallback OnButtonClick { get; set; }

    [Inject]
    private IBrowserHelper _browserHelper { get; set; }

    public bool IsMobile { get; private set; }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The first render always shows the desktop layout. This single query, followed by
            // StateHasChanged, switches the layout to mobile when needed.
            IsMobile = await _browserHelper.IsMobile();
            StateHasChanged();
        }
        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// This is the target of the button's onclick. It only passes the click on to the parent's
    /// callback.
    /// </summary>
    private async Task HandleButtonClick()
    {
        await OnButtonClick.InvokeAsync();
    }

    /// <summary>
    /// Represents an instance of the IStringLocalizer class used for retrieving localized strings in the application.
    /// </summary>
    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = default!;

    /// <summary>
    /// Renders the logo, the empty collection message and the optional manage button.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container d-flex flex-column justify-content-center align-items-center p-0");
        builder.AddAttribute(2, "b-i8giesd8hi");
        builder.OpenElement(3, "img");
        builder.AddAttribute(4, "src", "images/pelsavan_logo.svg");
        builder.AddAttribute(5, "alt", "Empty");
        builder.AddAttribute(6, "class", "empty-icon " + (IsMobile ? "mobile m-2" : "m-4"));
        builder.AddAttribute(7, "b-i8giesd8hi");
        builder.CloseElement();
        builder.AddMarkupContent(8, "\n    ");
        builder.OpenElement(9, "span");
        builder.AddAttribute(10, "class", "empty-collection-title d-block text-center " + (IsMobile ? "mobile" : "m-3"));
        builder.AddAttribute(11, "b-i8giesd8hi");
        // The span reads the negation text, a space and then Title. With Title "Albums", it shows
        // the localized negation followed by " Albums".
        builder.AddContent(12, Loc["EmptyCollectionNegation"].Value);
        builder.AddContent(13, " ");
        builder.AddContent(14, Title);
        builder.CloseElement();

        // HasDelegate is false when the parent binds no handler. GenericCollectionDetailsComponent
        // passes only Title, so it always gets the placeholder branch.
        if (OnButtonClick.HasDelegate)
        {
            builder.OpenElement(15, "button");
            // The button margin is "m-1" on mobile and "m-2" on desktop.
            builder.AddAttribute(16, "class", "btn btn-primary rounded-pill " + (IsMobile ? "m-1" : "m-2"));
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleButtonClick));
            builder.AddAttribute(18, "b-i8giesd8hi");
            builder.AddContent(19, Loc["ManageCollectionButton"].Value);
            builder.AddContent(20, " ");
            builder.AddContent(21, Title);
            builder.CloseElement();
        }
        else
        {
            // An empty div with "m-2" is rendered in place of the button when there is no handler.
            builder.AddMarkupContent(22, "<div class=\"button-placeholder m-2\" b-i8giesd8hi></div>");
        }

        builder.CloseElement();
    }
}

/*
 * Provides a search input that reports its text to the parent through SearchTextChanged, but only
 * when the text is empty or at least three characters long. Every keystroke passes through the
 * oninput handler into the SearchText setter. The setter stores the text and decides whether to
 * notify the parent. A clear icon is shown while any text is present, and it resets the text
 * through that same setter. A positive CharacterLimit adds a maxlength attribute; zero or a
 * negative value leaves the input unlimited.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System.Collections.Generic;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery.SearchBox;
public class SearchBoxComponent : ComponentBase
{
    /// <summary>
    /// This public constant is written to the outer div's data-testid attribute.
    /// </summary>
    public const string SEARCH_BOX_AUTOMATION_ID = "search-box";

    /// <summary>
    /// Represents an event callback that is triggered when the search text changes.
    /// </summary>
    [Parameter]
    public EventCallback<string> SearchTextChanged { get; set; }

    /// <summary>
    /// Represents whether the search box component is disabled or not.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// Represents the maximum number of characters allowed for the search box component.
    /// </summary>
    [Parameter]
    public int CharacterLimit { get; set; }

    /// <summary>
    /// Represents the search text entered in the search box.
    /// </summary>
    public string SearchText
    {
        // Reads from the backing field, which render also uses directly for the input's value and
        // the clear icon.
        get => searchText;
        set
        {
            searchText = value;
            // Typing "c", "ca" and then "cat" notifies the parent only at "cat". Deleting back to
            // "ca" sends nothing, so the parent keeps its last "cat" result until the text reaches
            // three or more characters again or becomes empty.
            if (value.Length >= 3 || string.IsNullOrEmpty(value))
            {
                // A setter cannot await, so the task is discarded. The parent's handler may still
                // be running when the setter returns.
                _ = SearchTextChanged.InvokeAsync(value);
            }
        }
    }

    /// <summary>
    /// This field always holds the latest typed text, even when the parent was not notified.
    /// </summary>
    private string searchText = string.Empty;

    /// <summary>
    /// Renders the search input with its icon and the clear button.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "search-box input-group " + (Disabled ? "disabled" : ""));
        builder.AddAttribute(2, "data-testid", SEARCH_BOX_AUTOMATION_ID);
        builder.AddAttribute(3, "b-oal41zgk06");
        builder.AddMarkupContent(4, "<span class=\"input-group-text bg-transparent\" id=\"search-icon\" b-oal41zgk06><span class=\"material-icons\" b-oal41zgk06>search</span></span>\r\n  ");
        builder.OpenElement(5, "input");
        builder.AddAttribute(6, "type", "text");
        builder.AddAttribute(7, "class", "form-control bg-transparent");
        builder.AddAttribute(8, "placeholder", "Search");
        builder.AddAttribute(9, "value", searchText);
        builder.AddAttribute(10, "disabled", Disabled);

        // With CharacterLimit 50 the input gets maxlength="50". With 0 the dictionary stays null,
        // and passing null to AddMultipleAttributes adds no attribute.
        Dictionary<string, object> limitAttributes = null;
        if (CharacterLimit > 0)
        {
            limitAttributes = new Dictionary<string, object>();
            limitAttributes.Add("maxlength", CharacterLimit);
        }
        builder.AddMultipleAttributes(11, limitAttributes);

        builder.AddAttribute(12, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
        {
            SearchText = e.Value?.ToString();
        }));
        builder.AddAttribute(13, "aria-label", "Search");
        builder.AddAttribute(14, "aria-describedby", "search-icon");
        builder.AddAttribute(15, "b-oal41zgk06");
        builder.CloseElement();

        // The icon follows the stored text rather than what the parent was sent, so it already
        // appears for a single character.
        if (!string.IsNullOrEmpty(searchText))
        {
            builder.OpenElement(16, "span");
            builder.AddAttribute(17, "class", "delete-icon input-group-text bg-transparent");
            builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                // Clearing always passes the empty-string check, so the parent is notified and the
                // next render empties the input.
                SearchText = string.Empty;
            }));
            builder.AddAttribute(19, "id", "search-icon");
            builder.AddAttribute(20, "b-oal41zgk06");
            builder.AddMarkupContent(21, "<span class=\"material-icons\" b-oal41zgk06>close</span>");
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}

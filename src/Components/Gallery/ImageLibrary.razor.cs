/*
 * Renders a gallery grouped by day: for each date key in Images it writes a localized heading and
 * a grid of ImageLibraryItem children, and every child gets the same PendingRequestIds set.
 * BuildRenderTree picks the outer shell. With HasInfiniteScroll it wraps the content in an
 * InfiniteScrollContainer, whose load-more callback goes through HandleLoadMore to the parent's
 * OnLoadMore. Otherwise it writes the content div directly. Both shells call RenderImageContent,
 * so the grid markup is built in one place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Gallery;

public class ImageLibrary : ComponentBase
{
    [Inject] protected IStringLocalizer<Resources.App> Localizer { get; set; }

    /// <summary>
    /// Keyed by day; each value's Images list becomes one grid. A parent that sets this to null
    /// gets no groups rather than an exception, because the content builder checks for null first.
    /// </summary>
    [Parameter] public IDictionary<DateOnly, GroupedImages> Images { get; set; } = new Dictionary<DateOnly, GroupedImages>();

    [Parameter] public HashSet<string> PendingRequestIds { get; set; } = new();

    [Parameter] public EventCallback OnLoadMore { get; set; }

    /// <summary>
    /// Read only in the infinite-scroll branch, where it is passed to the container unchanged; it
    /// defaults to true.
    /// </summary>
    [Parameter] public bool HasMoreItems { get; set; } = true;

    [Parameter] public bool HasInfiniteScroll { get; set; } = false;

    [Parameter] public string ScrollHeight { get; set; }

    public const string IMAGE_LIBRARY_CONTAINER_AUTOMATION_ID = "image-library-container";

    /// <summary>
    /// Forwards a load request to the parent only when a delegate is bound, so a library without
    /// OnLoadMore ignores the request. The callback built in BuildRenderTree names this component
    /// as its receiver, so the component re-renders after each call.
    /// </summary>
    public void HandleLoadMore()
    {
        if (OnLoadMore.HasDelegate)
        {
            OnLoadMore.InvokeAsync();
        }
    }

    private string GetDateLabel(DateOnly day)
    {
        return DateFormatter.ToGalleryDateLabel(Localizer, day);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The two branches use different sequence numbers, so toggling HasInfiniteScroll replaces
        // the whole subtree instead of patching it.
        if (HasInfiniteScroll)
        {
            __builder.OpenComponent<Components.Shared.InfiniteScrollContainer>(0);
            __builder.AddComponentParameter(1, "OnLoadMore", (object)EventCallback.Factory.Create(this, HandleLoadMore));
            __builder.AddComponentParameter(2, "HasMoreItems", (object)HasMoreItems);
            __builder.AddComponentParameter(3, "HeightClass", (object)"library-scrolling");
            __builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.OpenElement(5, "div");
                __builder2.AddAttribute(6, "class", "content");
                __builder2.AddAttribute(7, "data-testid", IMAGE_LIBRARY_CONTAINER_AUTOMATION_ID);
                __builder2.AddAttribute(8, "b-dul8m1z5tl");
                __builder2.AddContent(9, RenderImageContent());
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            return;
        }

        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "class", "content");
        __builder.AddAttribute(12, "data-testid", IMAGE_LIBRARY_CONTAINER_AUTOMATION_ID);
        __builder.AddAttribute(13, "b-dul8m1z5tl");
        __builder.AddContent(14, RenderImageContent());
        __builder.CloseElement();
    }

    private RenderFragment RenderImageContent()
    {
        return __builder =>
        {
            // A null or empty dictionary leaves the content div empty; no placeholder text is
            // rendered.
            if (Images != null && Images.Any())
            {
                // Groups appear in the order the supplied dictionary enumerates its keys; nothing
                // here sorts them. For example, two days holding 3 and 0 images give two headings:
                // the first is followed by three items, the second by an empty grid.
                foreach (DateOnly day in Images.Keys)
                {
                    __builder.OpenElement(15, "h5");
                    __builder.AddAttribute(16, "class", "image-date");
                    __builder.AddAttribute(17, "b-dul8m1z5tl");
                    __builder.AddContent(18, GetDateLabel(day));
                    __builder.CloseElement();
                    __builder.AddMarkupContent(19, "\n                ");
                    __builder.OpenElement(20, "div");
                    __builder.AddAttribute(21, "class", "row");
                    __builder.AddAttribute(22, "b-dul8m1z5tl");
                    __builder.OpenElement(23, "div");
                    __builder.AddAttribute(24, "class", "image-grid");
                    __builder.AddAttribute(25, "b-dul8m1z5tl");
                    // Each item gets this component's own PendingRequestIds reference, so all
                    // items read one set. No key is set on the items, so the diff matches them by
                    // position when a list changes.
                    foreach (LibraryItem image in Images[day].Images)
                    {
                        __builder.OpenComponent<ImageLibraryItem>(26);
                        __builder.AddComponentParameter(27, "Image", (object)image);
                        __builder.AddComponentParameter(28, "PendingRequestIds", (object)PendingRequestIds);
                        __builder.CloseComponent();
                    }
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
            }
        };
    }
}

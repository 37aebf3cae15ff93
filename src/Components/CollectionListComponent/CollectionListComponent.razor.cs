/*
 * Renders a vertical list in which each CollectionItemModel becomes a CollectionItemComponent
 * inside a spaced div, with the item's fields copied into the child's parameters. A click raised
 * by a child goes through OnCollectionItemClick, which passes that child's own item to the
 * parent's OnThumbnailClick callback.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.CollectionListComponent
{
    public class CollectionListComponent : ComponentBase
    {
        [Parameter]
        public IEnumerable<CollectionItemModel> Items { get; set; }

        [Parameter]
        public EventCallback<CollectionItemModel> OnThumbnailClick { get; set; }

        /// <summary>
        /// Forwards the clicked item only when a parent has bound OnThumbnailClick; with no handler
        /// bound, the click is ignored.
        /// </summary>
        private void OnCollectionItemClick(CollectionItemModel item)
        {
            if (OnThumbnailClick.HasDelegate) OnThumbnailClick.InvokeAsync(item);
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Every iteration reuses sequence numbers 0 to 10 and sets no key, so Blazor matches
            // items to the previous render by their position.
            foreach (var item in Items)
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "mb-3");

                __builder.OpenComponent<CollectionItemComponent>(2);
                __builder.AddComponentParameter(3, "Identifier", item.Identifier);
                __builder.AddComponentParameter(4, "ThumbnailUrl", item.ThumbnailUrl);
                __builder.AddComponentParameter(5, "Title", item.Title);
                __builder.AddComponentParameter(6, "IsOptionButtonVisible", item.IsOptionButtonVisible);
                // The lambda captures this iteration's item, so each child reports its own model
                // and not the last one in the list.
                __builder.AddComponentParameter(7, "OnCollectionItemClick", EventCallback.Factory.Create(this, () => OnCollectionItemClick(item)));
                __builder.AddComponentParameter(8, "IsAdding", item.IsAdding);
                __builder.AddComponentParameter(9, "Description", item.Description);
                __builder.AddComponentParameter(10, "DescriptionString", item.DescriptionString);
                __builder.CloseComponent();

                __builder.CloseElement();
            }
        }
    }
}

/*
 * Renders a two-slide swiper, with Content in the first slide and Button in the second. After the
 * first render it asks JavaScript to initialize it. Each instance tags its root div with a class
 * derived from its own Guid, so the script call can target this instance even when several are on
 * one page.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components
{
    public class SwiperComponent : ComponentBase
    {
        /// <summary>
        /// This class is built from SwiperId. The same string is both rendered into the markup and
        /// passed to initSwiper, so the two always match.
        /// </summary>
        public string SwiperClassId
        {
            get
            {
                return $"swiper-{SwiperId}";
            }
        }

        [Parameter]
        public RenderFragment Content { get; set; } = default!;

        [Parameter]
        public RenderFragment Button { get; set; } = default!;

        /// <summary>
        /// A new Guid is made for each component instance, so the class stays the same across
        /// re-renders of that instance.
        /// </summary>
        public Guid SwiperId = Guid.NewGuid();

        [Inject]
        private IJSRuntime JsRuntime { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "swiper " + SwiperClassId);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "swiper-wrapper");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "swiper-slide");
            builder.AddContent(6, Content);
            builder.CloseElement();
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "swiper-slide");
            builder.AddContent(9, Button);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // This runs only once, after the first render, because the element with this class
                // must already be in the DOM.
                await this.JsRuntime.InvokeVoidAsync("initSwiper", SwiperClassId);
            }

            await base.OnAfterRenderAsync(firstRender);
        }
    }
}

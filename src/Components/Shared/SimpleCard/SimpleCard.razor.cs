using ELLEDEX.Blazor.Consumer.Site.Client.Models;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.SimpleCard
{
    /// <summary>
    ///  Item which covers an option in <see cref="SimpleCard{TItem}"/>.
    /// </summary>
    public partial class SimpleCard<TItem>
        where TItem : IIdentifiable
    {
        /// <summary>
        /// Gets or sets the <see cref="TItem"/>.
        /// </summary>
        [Parameter]
        public required TItem Item { get; set; }

        /// <summary>
        /// Gets or sets the title of the card.
        /// </summary>
        [Parameter, EditorRequired]
        public required string Title { get; set; }

        /// <summary>
        /// Gets or sets the card content in <see cref="RenderFragment"/> format.
        /// </summary>
        [Parameter, EditorRequired]
        public required RenderFragment CardContent { get; set; }

        /// <summary>
        /// Gets or sets the selection status.
        /// </summary>
        [Parameter, EditorRequired]
        public required bool IsChecked { get; set; }

        /// <summary>
        /// Gets or sets the footer of the card.
        /// </summary>
        [Parameter]
        public RenderFragment? CardFooter { get; set; }
    }
}

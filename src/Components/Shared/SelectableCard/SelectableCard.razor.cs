using ELLEDEX.Blazor.Consumer.Site.Client.Models;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.SelectableCard
{
    /// <summary>
    ///  Item which covers an option in <see cref="SelectableCard{TItem}"/>.
    /// </summary>
    public partial class SelectableCard<TItem>
        where TItem : IIdentifiable

    {
        /// <summary>
        /// The automation id for the radio button item.
        /// </summary>
        public const string LABEL_OPTION_AUOTMATION_ID = "label-option";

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
        public required bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the footer of the card.
        /// </summary>
        [Parameter]
        public RenderFragment? CardFooter { get; set; }

        /// <summary>
        /// Get the automation id for the option.
        /// </summary>
        /// <param name="itemId"><see cref="SelectableCard{TItem}.Item"/>.</param>
        /// <returns>The unique tag for the option.</returns>
        public string GetOptionAutomationId(int itemId)
        {
            // With itemId 7 this yields "label-option-7"; the markup passes Item.Id, so ids stay
            // unique only while item ids do.
            return $"{LABEL_OPTION_AUOTMATION_ID}-{itemId}";
        }
    }
}

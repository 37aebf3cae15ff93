using ELLEDEX.Blazor.Consumer.Site.Client.Services;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared
{
    /// <summary>
    /// Represents a waiting indicator in Razor component.
    /// </summary>
    public partial class WaitingIndicator
    {
        /// <summary>
        /// Gets the instance of <see cref="IProgressService"/>.
        /// </summary>
        [Inject]
        private IProgressService ProgressService { get; set; } = null!;

        /// <summary>
        /// Gets or sets a text to show above spinner.
        /// </summary>
        private string processingMessage = string.Empty;
    }
}

#pragma warning disable S2325 // Methods and properties that don't access instance data should be static
namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.ProgressBar
{
    /// <summary>
    /// Represents a progress bar component in Blazor, which displays the progress of a task with a 
    /// percentage and style.
    /// </summary>
    public partial class ProgressBar
    {
        /// <summary>
        /// Gets or sets the id of the progress bar.
        /// </summary>
        [Parameter]
        public string ProgressBarId { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the id of the progress bar percentage.
        /// </summary>
        [Parameter]
        public string ProgressBarPercentageId { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the automation id of the progress bar.
        /// </summary>
        [Parameter]
        public string AutomationId { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the progress bar display percentage.
        /// </summary>
        [Parameter]
        public bool ShowPercentage { get; set; } = true;

        /// <summary>
        /// Gets the current progress percentage of the progress bar.
        /// </summary>
        [Parameter, EditorRequired]
        public required int Percentage { get; set; }

        /// <summary>
        /// Gets the style of the progress bar.
        /// </summary>
        [Parameter]
        public string? Style { get; set; }

        /// <summary>
        /// A function require to define the style of progress bar.
        /// </summary>
        [Parameter]
        public Func<int, string>? CustomStyle { get; set; }

        /// <summary>
        /// The value to indicate increasing before showing error style.
        /// </summary>
        [Parameter]
        public int IncreasingDanger { get; set; } = 30;

        /// <summary>
        /// The value to indicate increasing before showing warning style.
        /// </summary>
        [Parameter]
        public int IncreasingWarning { get; set; } = 50;

        /// <summary>
        /// The value to indicate decreasing before showing warning style.
        /// </summary>
        [Parameter]
        public int DecreasingWarning { get; set; } = 50;

        /// <summary>
        /// The value to indicate decreasing before showing error style.
        /// </summary>
        [Parameter]
        public int DecreasingDanger { get; set; } = 70;

        /// <summary>
        /// The method to call when component parameters are set.
        /// </summary>
        protected override void OnParametersSet()
        {
            // A CustomStyle function wins over the built-in thresholds. Otherwise the incoming
            // Style is read as a mode name and then overwritten with a colour, so a later call
            // without a fresh Style parameter sees the colour and falls to "default".
            Style = CustomStyle is not null ? CustomStyle(Percentage) : DetermineStyle(Percentage, Style);
        }

        /// <summary>
        /// Determine the style of the progress bar.
        /// </summary>
        /// <param name="currentPercentage">The current progress percentage.</param>
        /// <param name="style">The style of the progress bar.</param>
        /// <returns>The style result.</returns>
        private string DetermineStyle(int currentPercentage, string style)
        {
            // Style may be null here despite the non-nullable parameter; a null switch value
            // matches no case and returns "default".
            switch (style)
            {
                case "Increasing":
                    {
                        // Below IncreasingDanger is error, from there up to IncreasingWarning is
                        // warning, at or above it is default. With 30 and 50: 20 gives error, 40
                        // gives warning, 60 gives default. If IncreasingWarning is not above
                        // IncreasingDanger the warning band is empty.
                        return currentPercentage >= IncreasingDanger
                            ? (currentPercentage >= IncreasingWarning ? "default" : "var(--sec-40)")
                            : "var(--err-40)";
                    }
                case "Decreasing":
                    {
                        // Above DecreasingDanger is error, between the two is warning, at or below
                        // DecreasingWarning is default. With 50 and 70: 80 gives error, 60 gives
                        // warning, 40 gives default.
                        return currentPercentage <= DecreasingDanger
                            ? (currentPercentage <= DecreasingWarning ? "default" : "var(--sec-40)")
                            : "var(--err-40)";
                    }
                // Any unknown mode, including a colour left from a previous pass, gives "default",
                // which is not a valid CSS colour and leaves the bar's stylesheet colour in
                // effect.
                default:
                    {
                        return "default";
                    }
            }
        }
    }
}

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared
{
    /// <summary>
    /// Represents a tooltip component in .razor file.
    /// </summary>
    public partial class Tooltip
    {
        /// <summary>
        /// The automation id for the tooltip component.
        /// </summary>
        public const string TOOL_TIP_TEXT = "TOOL_TIP_TEXT";
    }
}

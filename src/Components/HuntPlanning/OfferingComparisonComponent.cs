/*
 * Renders a fixed comparison of two plans, with the columns labelled by the localized strings
 * "Starter" and "Advanced". It builds a header table, then three titled sections, each with its
 * own table: "Insights" (4 rows), "Maps" (5 rows) and "Sharing" (1 row). Feature names and
 * headings come from the injected localizer. The per-plan cells are literal HTML, holding either
 * text such as counts or a check or close icon.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.HuntPlanning
{
    public class OfferingComparisonComponent : ComponentBase
    {
        /// <summary>
        /// The localizer reads strings from the resources associated with the App type. Every label
        /// in the table goes through it.
        /// </summary>
        [Inject]
        IStringLocalizer<App> Loc { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // This outer wrapper stays open until the final CloseElement, so all the tables and
            // headings are its children.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "features-section");

            // The header row puts an h4 in the first cell, and then one cell per plan. The plan
            // cells must stay in the same left-to-right order as the cells in each feature row
            // below.
            builder.OpenElement(2, "table");
            builder.AddAttribute(3, "class", "features-header");
            builder.OpenElement(4, "tbody");
            builder.OpenElement(5, "tr");
            builder.OpenElement(6, "td");
            builder.OpenElement(7, "h4");
            builder.AddContent(8, Loc["Features"].Value);
            // The colon is added as a separate content frame after the localized text, so
            // translations must not include it.
            builder.AddContent(9, ":");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(10, "td");
            builder.AddContent(11, Loc["Starter"].Value);
            builder.CloseElement();
            builder.OpenElement(12, "td");
            builder.AddContent(13, Loc["Advanced"].Value);
            builder.CloseElement();
            // These three calls close, in order, the row, the tbody and the header table.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(14, "h3");
            builder.AddAttribute(15, "class", "section-title");
            builder.AddContent(16, Loc["Insights"].Value);
            builder.CloseElement();
            builder.OpenElement(17, "table");
            builder.AddAttribute(18, "class", "features-table");
            builder.OpenElement(19, "tbody");

            // Inside each table, the first, third and fifth rows get alt-row. The count restarts
            // at the start of each section.
            builder.OpenElement(20, "tr");
            builder.AddAttribute(21, "class", "alt-row");
            builder.OpenElement(22, "td");
            builder.AddContent(23, Loc["AISpeciesTagging"].Value);
            builder.CloseElement();
            // Raw markup supplies both plan cells at once: the first is the Starter value and the
            // second is the Advanced value. These strings bypass the localizer.
            builder.AddMarkupContent(24, "<td>1 Species</td><td>7 Species</td>");
            builder.CloseElement();

            builder.OpenElement(25, "tr");
            builder.OpenElement(26, "td");
            builder.AddContent(27, Loc["PeakDeerMovement"].Value);
            builder.CloseElement();
            // In these rows, close.svg in the first cell and check.svg in the second marks a
            // feature as included only in the second plan.
            builder.AddMarkupContent(28, "<td><img src=\"icons/close.svg\" class=\"img-size\"></td><td><img src=\"icons/check.svg\" class=\"img-size\"></td>");
            builder.CloseElement();

            builder.OpenElement(29, "tr");
            builder.AddAttribute(30, "class", "alt-row");
            builder.OpenElement(31, "td");
            builder.AddContent(32, Loc["BuckDoeRatio"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(33, "<td><img src=\"icons/close.svg\" class=\"img-size\"></td><td><img src=\"icons/check.svg\" class=\"img-size\"></td>");
            builder.CloseElement();

            builder.OpenElement(34, "tr");
            builder.OpenElement(35, "td");
            builder.AddContent(36, Loc["ImageImports"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(37, "<td>1,000 total</td><td>5,000/mo.</td>");
            builder.CloseElement();

            // This closes the Insights tbody and table. Each later section repeats the same
            // heading-plus-table pattern, with the next unused sequence numbers.
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(38, "h3");
            builder.AddAttribute(39, "class", "section-title");
            builder.AddContent(40, Loc["Maps"].Value);
            builder.CloseElement();
            builder.OpenElement(41, "table");
            builder.AddAttribute(42, "class", "features-table");
            builder.OpenElement(43, "tbody");

            builder.OpenElement(44, "tr");
            builder.AddAttribute(45, "class", "alt-row");
            builder.OpenElement(46, "td");
            builder.AddContent(47, Loc["TopographicAndSatelliteMap"].Value);
            builder.CloseElement();
            // Check icons in both cells mean the map feature is in both plans.
            builder.AddMarkupContent(48, "<td><img src=\"icons/check.svg\" class=\"img-size\"></td><td><img src=\"icons/check.svg\" class=\"img-size\"></td>");
            builder.CloseElement();

            builder.OpenElement(49, "tr");
            builder.OpenElement(50, "td");
            builder.AddContent(51, Loc["CustomPins"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(52, "<td>5 Pins</td><td>Unlimited</td>");
            builder.CloseElement();

            builder.OpenElement(53, "tr");
            builder.AddAttribute(54, "class", "alt-row");
            builder.OpenElement(55, "td");
            builder.AddContent(56, Loc["AreaAndMeasurementTools"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(57, "<td>1 Property</td><td>Unlimited</td>");
            builder.CloseElement();

            builder.OpenElement(58, "tr");
            builder.OpenElement(59, "td");
            builder.AddContent(60, Loc["CustomIdealWinds"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(61, "<td><img src=\"icons/close.svg\" class=\"img-size\"></td><td><img src=\"icons/check.svg\" class=\"img-size\"></td>");
            builder.CloseElement();

            builder.OpenElement(62, "tr");
            builder.AddAttribute(63, "class", "alt-row");
            builder.OpenElement(64, "td");
            builder.AddContent(65, Loc["PrivatePropertyLines"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(66, "<td><img src=\"icons/close.svg\" class=\"img-size\"></td><td><img src=\"icons/check.svg\" class=\"img-size\"></td>");
            builder.CloseElement();

            // This closes the Maps tbody and table.
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(67, "h3");
            builder.AddAttribute(68, "class", "section-title");
            builder.AddContent(69, Loc["Sharing"].Value);
            builder.CloseElement();
            builder.OpenElement(70, "table");
            builder.AddAttribute(71, "class", "features-table");
            builder.OpenElement(72, "tbody");

            builder.OpenElement(73, "tr");
            builder.AddAttribute(74, "class", "alt-row");
            builder.OpenElement(75, "td");
            builder.AddContent(76, Loc["ShareImagesWithFriends"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(77, "<td><img src=\"icons/close.svg\" class=\"img-size\"></td><td><img src=\"icons/check.svg\" class=\"img-size\"></td>");
            builder.CloseElement();

            // This closes the Sharing tbody and table, leaving only the outer wrapper open.
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}

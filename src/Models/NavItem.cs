/*
 * One navigation entry: value, icon, SVG path, text, position and route. Each defaults to an empty
 * string, so none is null unless set so.
 */
using Microsoft.AspNetCore.Components.Routing;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class NavItem
    {
        public string Value { get; set; } = string.Empty;
        public string Icon { get; set; } = string.Empty;
        public string SvgPath { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public string Position { get; set; } = string.Empty;
        public string Route { get; set; } = string.Empty;
    }
}

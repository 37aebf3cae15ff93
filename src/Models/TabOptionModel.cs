/*
 * A tab's label and integer value, both required.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class TabOptionModel
    {
        public required string Label { get; set; }
        public required int Value { get; set; }
    }
}

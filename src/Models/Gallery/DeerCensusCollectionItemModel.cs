/*
 * A collection item that also carries an optional survey id.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery
{
    public class DeerCensusCollectionItemModel: CollectionItemModel
    {
        public string? SurveyId { get; set; }
    }
}

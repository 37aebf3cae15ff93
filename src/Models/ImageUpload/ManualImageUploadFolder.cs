/*
 * One folder choice for manual upload, given only by an optional name.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload
{
    public class ManualImageUploadFolder
    {
        public string? Name { get; set; }
    }
}

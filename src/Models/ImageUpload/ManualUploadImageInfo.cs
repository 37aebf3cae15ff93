/*
 * Limits and usage for manual image upload: a maximum file size, allowed extensions and folders,
 * image quotas and display counts, a batch limit and subscription state.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload
{
    public class ManualUploadImageInfo
    {
        public long MaxFileSizeInKb { get; set; } = 15728640;
        /// <summary>
        /// Default extensions are lower case with no leading dot.
        /// </summary>
        public IEnumerable<string> AllowedFileExtensions { get; set; } = new List<string> { "jpg", "jpeg" };
        public IEnumerable<ManualImageUploadFolder> AllowedFolders { get; set; } = Enumerable.Empty<ManualImageUploadFolder>();
        public int ImagesAllowed { get; set; }
        public int ImagesUsed { get; set; }
        public int DisplayUploadImagesAvailable { get; set; }
        public int DisplayUploadImagesUsed { get; set; }
        public int BatchUploadLimit { get; set; }
        public bool HasActiveSubscription { get; set; }
    }
}

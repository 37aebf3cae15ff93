/*
 * A camera folder's name, city and coordinate. Only SelectedFolderName is optional, and the others
 * start null! and must be assigned.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload
{
    public class CameraFolderInfo
    {
        public string? SelectedFolderName { get; set; } = null;
        public string FolderName { get; set; } = null!;
        public string City { get; set; } = null!;
        public Coordinate Coordinate { get; set; } = null!;
    }
}

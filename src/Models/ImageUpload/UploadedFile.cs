/*
 * One file picked for upload: its name and size, a data URL for preview, an optional browser file
 * handle, loaded and deleted flags, a required numeric id, and string metadata that starts as an
 * empty dictionary.
 */
using Microsoft.AspNetCore.Components.Forms;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload
{
    public class UploadedFile
    {
        public required string Name { get; set; }
        public long Size { get; set; }
        public required string ImageDataUrl { get; set; }
        public IBrowserFile? BrowserFile { get; set; }
        public bool IsLoaded { get; set; } = false;
        public bool IsDeleted { get; set; } = false;
        public required long Id { get; set; }
        public Dictionary<string, string> Metadata { get; set; } = new Dictionary<string, string>();
    }
}

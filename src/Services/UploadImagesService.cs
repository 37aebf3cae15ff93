/*
 * Holds the upload flow's camera folder info and manual upload info in memory and takes calls from
 * the map script through the object reference passed to loadMaps.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload;
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services
{
    public class UploadImagesService : IUploadImagesService
    {
        private CameraFolderInfo imageUploadInfo = new();
        private ManualUploadImageInfo uploadImageInfo = new();


        public event Action OnSearch;

        public void SetImageUploadInfo(CameraFolderInfo info)
        {
            imageUploadInfo = info;
        }

        public CameraFolderInfo GetImageUploadInfo()
        {
            return imageUploadInfo;
        }

        public void SetManualUploadImageInfo(ManualUploadImageInfo info)
        {
            uploadImageInfo = info;
        }

        public ManualUploadImageInfo GetManualUploadImageInfo()
        {
            return uploadImageInfo;
        }

        /// <summary>
        /// Script calls JSInvokable methods by their method names, so renaming one breaks its
        /// callers.
        /// </summary>
        [JSInvokable]
        public void SetCoordinate(string coordinate, string place)
        {
            // This writes into whichever info object is current; an unparsable string stores a
            // null coordinate but still sets the place.
            imageUploadInfo.Coordinate = MapsToolkit.ParseCoordinate(coordinate);
            imageUploadInfo.City = place;
        }

        [JSInvokable]
        public void OnSearchCoordinate()
        {
            OnSearch?.Invoke();
            Console.WriteLine("OnSearchCoordinate");
        }
    }
}

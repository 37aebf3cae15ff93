/*
 * Stores camera folder and manual upload information through setter and getter pairs. It takes a
 * coordinate and a place as strings, and it has OnSearchCoordinate alongside an OnSearch event.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public interface IUploadImagesService
{
    event Action OnSearch;
    void SetImageUploadInfo(CameraFolderInfo info);

    CameraFolderInfo GetImageUploadInfo();

    void SetManualUploadImageInfo(ManualUploadImageInfo info);

    ManualUploadImageInfo GetManualUploadImageInfo();

    void SetCoordinate(string coordinate, string place);

    void OnSearchCoordinate();
}

/// <summary>
/// Eight upload steps numbered 1 to 8, including progress, failed progress and completion.
/// </summary>
public enum UploadImagesStep
{
    Overview = 1,
    SelectFolder = 2,
    FolderDetails = 3,
    SelectImages = 4,
    PreviewImages = 5,
    UploadProgress = 6,
    UploadProgressFailed = 7,
    Complete = 8
}

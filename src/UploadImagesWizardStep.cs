/// <summary>
/// Five wizard steps numbered 1 to 5, where Complete is 5 here but 8 in UploadImagesStep.
/// </summary>
public enum UploadImagesWizardStep
{
    Overview = 1,
    SelectFolder = 2,
    FolderDetails = 3,
    SelectImages = 4,
    Complete = 5
}

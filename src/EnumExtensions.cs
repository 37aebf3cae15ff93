/// <summary>
/// Steps through UploadImagesStep values in declaration order, as returned by Enum.GetValues. Next
/// advances skip plus one places and returns the first value when that index lands exactly one past
/// the end. Previous moves back one place, wrapping from the first value to the last. GetWizardStep
/// folds the preview, upload-progress and upload-failed steps into the SelectImages wizard step and
/// maps any unlisted value to Overview. GetTotalSteps ignores its receiver and counts every
/// declared value.
/// </summary>
public static class EnumExtensions
{
    public static UploadImagesStep Next(this UploadImagesStep src, int skip)
    {
        var arr = (UploadImagesStep[])Enum.GetValues(src.GetType());
        var j = Array.IndexOf<UploadImagesStep>(arr, src) + 1 + skip;
        return (arr.Length == j) ? arr[0] : arr[j];
    }

    public static UploadImagesStep Next(this UploadImagesStep src) => src.Next(0);
    public static UploadImagesStep Previous(this UploadImagesStep src)
    {
        var arr = (UploadImagesStep[])Enum.GetValues(src.GetType());
        var j = Array.IndexOf<UploadImagesStep>(arr, src) - 1;
        return (j >= 0) ? arr[j] : arr[arr.Length - 1];
    }

    public static UploadImagesWizardStep GetWizardStep(this UploadImagesStep src)
    {
        return src switch
        {
            UploadImagesStep.Overview => UploadImagesWizardStep.Overview,
            UploadImagesStep.SelectFolder => UploadImagesWizardStep.SelectFolder,
            UploadImagesStep.FolderDetails => UploadImagesWizardStep.FolderDetails,
            UploadImagesStep.SelectImages => UploadImagesWizardStep.SelectImages,
            UploadImagesStep.PreviewImages => UploadImagesWizardStep.SelectImages,
            UploadImagesStep.UploadProgress => UploadImagesWizardStep.SelectImages,
            UploadImagesStep.UploadProgressFailed => UploadImagesWizardStep.SelectImages,
            UploadImagesStep.Complete => UploadImagesWizardStep.Complete,
            _ => UploadImagesWizardStep.Overview
        };
    }

    public static int GetTotalSteps(this UploadImagesStep src)
    {
        return Enum.GetValues(typeof(UploadImagesStep)).Length;
    }
}

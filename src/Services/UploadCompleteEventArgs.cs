/*
 * Carries the outcome of an upload run: whether it succeeded and how many files were uploaded.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public class UploadCompleteEventArgs : EventArgs
{
    public bool Success { get; protected set; }
    public int UploadedFiles { get; protected set; }

    public UploadCompleteEventArgs(bool success, int uploadedFiles)
    {
        Success = success;
        UploadedFiles = uploadedFiles;
    }
}

// Stands for the consumer API's manual image import: each user's import quota and upload batches. A batch gets a
// container in the blob storage stand-in; the images whose blobs arrived there count against the quota.
using System.Net;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public sealed class ImportQuota
{
    public int Images { get; set; } = 50;
    public long MaxFileSizeInKb { get; set; } = 15 * 1024;
    public int BatchLimit { get; set; } = 10;
    public List<string> Extensions { get; set; } = ["jpg", "jpeg", "png", "heic"];
    /// <summary>Camera folders made by earlier imports.</summary>
    public List<string> Folders { get; set; } = ["Back Forty", "Creek Crossing"];
}

public sealed record ImportBatch(int Id, string Container, List<ManualUploadBatchImage> Images);

public sealed partial class UserStore
{
    public ImportQuota Import => field ??= new();
    public List<ImportBatch> ImportBatches => field ??= new();

    public int ImagesImported => ImportBatches.Sum(b => b.Images.Count(i => Blobs.Stored.ContainsKey((b.Container, i.UploadedFilename))));

    /// <summary>The cameras' folders, earlier imports' folders and the folders named by uploaded blobs.</summary>
    public IEnumerable<string> CameraFolders => Devices.OfType<CameraDevice>().Select(d => d.DeviceName).Concat(Import.Folders)
        .Concat(Blobs.Stored.Values.Where(b => ImportBatches.Any(i => i.Container == b.Container)).Select(b => b.Metadata.GetValueOrDefault("cameraname")))
        .Where(n => !string.IsNullOrEmpty(n)).Distinct(StringComparer.OrdinalIgnoreCase)!;
}

public static class Upload
{
    static int ids;
    /// <summary>The request's base URL for a storage URL: the storage SDK reads a URL on an IP address as path-style
    /// (account first), so a loopback address is named localhost.</summary>
    static string StorageBaseUrl()
    {
        var url = new UriBuilder(Api.BaseUrl);
        if (IPAddress.TryParse(url.Host, out var ip) && IPAddress.IsLoopback(ip)) url.Host = "localhost";
        return url.Uri.ToString();
    }

    public static void Map(WebApplication app)
    {
        app.MapApi("core/GetManualImageUploadInfo", (u, a) =>
        {
            if (a.Get<int>("userId") != u.UserId) throw new ApiError(403, "Another user's import information.");
            var used = u.ImagesImported;
            return new ManualImageUploadInfoResponse
            {
                MaxFileSizeInKb = u.Import.MaxFileSizeInKb, AllowedFileExtensions = u.Import.Extensions,
                AllowedFolders = u.CameraFolders.Select(n => new ManualUploadFolder { Name = n }).ToList(),
                ImagesAllowed = Math.Max(0, u.Import.Images - used), ImagesUsed = used,
                DisplayUploadImagesAvailable = u.Import.Images, DisplayUploadImagesUsed = used,
                BatchUploadLimit = u.Import.BatchLimit,
                HasActiveSubscription = Billing.Paid && u.Devices.Any(d => d.Subscription != null && d.Status == DeviceStatusType.Active),
            };
        });

        app.MapApi("core/CreateImageBatch", (u, a) =>
        {
            var names = a.Get<CreateImageBatchRequest>("request")?.FileNames?.ToList() ?? [];
            if (names.Count == 0 || names.Any(string.IsNullOrWhiteSpace)) throw new ApiError(400, "No file names.");
            if (u.Import.BatchLimit != -1 && names.Count > u.Import.BatchLimit) throw new ApiError(400, "The batch is over its limit.");
            if (names.Count > u.Import.Images - u.ImagesImported) throw new ApiError(400, "Not enough images left to import.");
            var url = Blobs.IssueContainerUrl(StorageBaseUrl(), u.Email);
            var batch = new ImportBatch(Interlocked.Increment(ref ids), new Uri(url).AbsolutePath.Trim('/'),
                names.Select(n => new ManualUploadBatchImage { ManualUploadBatchImageId = Interlocked.Increment(ref ids), UploadedFilename = n }).ToList());
            u.ImportBatches.Add(batch);
            return new CreateImageBatchResponse { ManualUploadBatchId = batch.Id, UserId = u.UserId, StorageUrl = url, BatchImages = batch.Images };
        });
    }
}

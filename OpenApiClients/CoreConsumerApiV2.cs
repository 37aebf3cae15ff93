// The product's Core Consumer API v2 client (image search: interface, client and DTOs), written as a plain HTTP client.
#nullable disable
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApiV2;

/// <summary>
/// Both searches return the same ImageSearchResponse envelope, so a caller can page and render
/// either one's results with the same code.
/// </summary>
public interface ICoreConsumerApiClientV2
{
    Task<ImageSearchResponse> ImageSearchAsync(ImageSearchParameters request);
    Task<ImageSearchResponse> ImageSearchGeospatialPagingAsync(ImageSearchGeospatialPagingParameters request);
}

/// <summary>
/// The injected HttpClient and the "core2" string go to ApiClientBase. Each method wraps its one
/// argument in an anonymous object whose member takes the parameter's name, request, so renaming
/// that parameter changes the member name handed to Post.
/// </summary>
public class CoreConsumerApiClientV2(HttpClient httpClient) : ApiClientBase(httpClient, "core2"), ICoreConsumerApiClientV2
{
    public Task<ImageSearchResponse> ImageSearchAsync(ImageSearchParameters request) => Post<ImageSearchResponse>(new { request });
    public Task<ImageSearchResponse> ImageSearchGeospatialPagingAsync(ImageSearchGeospatialPagingParameters request) => Post<ImageSearchResponse>(new { request });
}

/// <summary>
/// Nothing here checks that PageSize is positive, that PageIndex is in range or that DateLow
/// precedes DateHigh, so any such rule rests with the server.
/// </summary>
public class ImageSearchGeospatialPagingParameters
{
    public int PageSize { get; set; }
    public int PageIndex { get; set; }
    public ImageSortOrder Order { get; set; }
    public DateTimeOffset? DateLow { get; set; }
    public DateTimeOffset? DateHigh { get; set; }
    public ICollection<string> IrTagIds { get; set; }
    // Polygon of [longitude, latitude] points, as the animal survey API gives it.
    public ICollection<ICollection<double>> SearchAreaCoordinates { get; set; }
}

/// <summary>
/// Results is itself a wrapper, so the image list is reached as response.Results.Results, with the
/// page counts beside it.
/// </summary>
public class ImageSearchResponse { public ImageSearchResultIEnumerableSearchResults Results { get; set; } }

public class ImageSearchResultIEnumerableSearchResults
{
    public ICollection<ImageSearchResult> Results { get; set; }
    public int TotalAvailableCount { get; set; }
    public int TotalPages { get; set; }
    public int FirstPageIndex { get; set; }
    public int LastPageIndex { get; set; }
    public int CurrentPageIndex { get; set; }
    public int CurrentPageSize { get; set; }
}

/// <summary>
/// ImageSize, TakenOn, CameraId and IsTestImage are nullable, so a caller must handle a missing
/// value for each.
/// </summary>
public class ImageSearchResult
{
    public string Id { get; set; }
    public string ImageUrl { get; set; }
    public long? ImageSize { get; set; }
    public DateTimeOffset? TakenOn { get; set; }
    public string Type { get; set; }
    public bool IsVideo { get; set; }
    public bool IsFavorite { get; set; }
    public bool IsManual { get; set; }
    public int? CameraId { get; set; }
    public bool? IsTestImage { get; set; }
    public bool IsTamper { get; set; }
    public bool IsOnDemand { get; set; }
}

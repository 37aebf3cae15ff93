// Stands for the consumer API's gallery (core, core2) and the animal survey API (survey): the user's images, albums with
// Favorites, saved searches, IR tags, galleries shared with the user and deer censuses, the image search over them, cover
// photos, feature flags; and the image host (GET images/{id}.jpg?w=&h= answers a plain PNG of that size).
// Uploaded blobs become images of their owner's library.
using System.IO.Compression;
using System.Text;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.AnimalSurveyApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApiV2;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

/// <summary>One image or video of a user's gallery (SharedBy: the owner's user id when another user shares it).</summary>
public sealed class GalleryImage
{
    public required string Id { get; init; }
    public DateTimeOffset TakenOn { get; set; }
    public DateTimeOffset StoredOn { get; set; }
    public int? CameraId { get; set; }
    public int? SharedBy { get; set; }
    public string Type { get; set; } = "T";
    public bool IsVideo { get; set; }
    public bool IsManual { get; set; }
    public bool? IsTestImage { get; set; }
    public bool IsTamper { get; set; }
    public bool IsOnDemand { get; set; }
    public bool Flash { get; set; }
    public bool PendingHighRes { get; set; }
    public bool PendingVideo { get; set; }
    public int? Temperature { get; set; }
    public float? Pressure { get; set; }
    public double Lon { get; set; }
    public double Lat { get; set; }
    public HashSet<string> IrTags { get; set; } = [];
    public HashSet<int> AlbumIds { get; set; } = [];
    public Blobs.Blob? Blob { get; set; }

    public string Url(string baseUrl) => Blob is null ? $"{baseUrl}images/{Id}.jpg" : Blobs.Url(baseUrl, Blob);
}

public sealed partial class UserStore
{
    public const int FavoritesAlbumId = 1;
    public HashSet<string> FeatureFlags => field ??= ["web-imageimport"];
    public List<GalleryImage> GalleryImages => field ??= SeedGalleryImages();
    public List<Album> Albums => field ??= SeedAlbums();
    public List<SavedSearch> SavedSearches => field ??= SeedSavedSearches();
    public List<IRTagCollection> IrTags => field ??= GalleryImages.Where(i => i.SharedBy == null).SelectMany(i => i.IrTags)
        .Distinct().Order().Select(n => new IRTagCollection { Name = n }).ToList();
    public List<SharedCollection> SharedCollections => field ??=
        [new() { OwnerUserId = 424242, FirstName = "Dana", LastName = "Fields", ModifiedOn = DateTimeOffset.UtcNow.AddDays(-2), Devices = [new() { CameraId = 2001 }, new() { CameraId = 2002 }] }];
    public List<AnimalSurveyCollection> SurveyCollections => field ??=
    [
        new() { AnimalSurveyCollectionId = 1, SurveyId = $"S{UserId}", SurveyName = "Food plot census", SurveyStartDate = DateTimeOffset.UtcNow.AddDays(-4),
            SurveyEndDate = DateTimeOffset.UtcNow.AddDays(1), SurveyCreatedOnDate = DateTimeOffset.UtcNow.AddDays(-5) },
    ];
    // the food plot: cameras 1001 and 1002 stand inside it, 1003 outside
    public List<Survey> Surveys => field ??= SurveyCollections.Select(c => new Survey
    {
        SurveyId = c.SurveyId, IncludeBuck = true, IncludeFawn = false, StartDate = c.SurveyStartDate, EndDate = c.SurveyEndDate,
        AreaCoordinates = [[-93.6, 44.8], [-93.4, 44.8], [-93.4, 45.0], [-93.6, 45.0], [-93.6, 44.8]],
    }).ToList();
    internal int nextImage;

    static readonly Dictionary<int, (double Lon, double Lat)> CameraPlaces = new()
    {
        [1001] = (-93.52, 44.91), [1002] = (-93.47, 44.95), [1003] = (-92.10, 44.10), [2001] = (-90.2, 43.1), [2002] = (-90.3, 43.2),
    };

    static List<GalleryImage> SeedGalleryImages()
    {
        var now = DateTimeOffset.UtcNow;
        var own = Enumerable.Range(0, 150).Select(n =>
        {
            var taken = now.AddMinutes(-55 * n - 5);
            var camera = 1001 + n % 3;
            return new GalleryImage
            {
                Id = $"img{n}", TakenOn = taken, StoredOn = taken.AddMinutes(2), CameraId = camera,
                Type = n % 15 == 5 ? "H" : n % 10 == 3 ? "V" : "T", IsVideo = n % 10 is 3 or 7,
                IsTestImage = n % 20 == 0, IsTamper = n % 33 == 1, IsOnDemand = n % 17 == 2,
                PendingHighRes = n % 23 == 4, PendingVideo = n % 40 == 7, Flash = taken.Hour is < 6 or >= 20,
                Temperature = 30 + n % 50, Pressure = 29f + n % 20 / 10f, Lon = CameraPlaces[camera].Lon, Lat = CameraPlaces[camera].Lat,
                IrTags = [.. When((n % 4 == 0, "Buck"), (n % 4 == 1, "Doe"), (n % 8 == 2, "Fawn"), (n % 8 == 6, "Turkey"))],
                AlbumIds = [.. When((n % 7 == 0, FavoritesAlbumId), (n % 5 == 0, 2), (n % 9 == 0, 3))],
            };
        });
        var shared = Enumerable.Range(0, 24).Select(n => new GalleryImage
        {
            Id = $"shared{n}", TakenOn = now.AddHours(-3 * n - 1), StoredOn = now.AddHours(-3 * n), CameraId = 2001 + n % 2, SharedBy = 424242,
            Temperature = 45, Pressure = 30f, IrTags = n % 3 == 0 ? ["Doe"] : [],
        });
        return [.. own, .. shared];
    }

    static IEnumerable<T> When<T>(params (bool, T)[] items) => items.Where(i => i.Item1).Select(i => i.Item2);

    static List<Album> SeedAlbums()
    {
        var now = DateTimeOffset.UtcNow;
        return
        [
            new() { AlbumId = FavoritesAlbumId, Name = "Favorites", IsFavorite = true },
            new() { AlbumId = 2, Name = "Food plot", ModifiedOn = now.AddDays(-3) },
            new() { AlbumId = 3, Name = "Big bucks", ModifiedOn = now.AddDays(-1) },
            new() { AlbumId = 4, Name = "Winter" },
        ];
    }

    static List<SavedSearch> SeedSavedSearches() =>
    [
        new() { Id = 1, Name = "Bucks by day", IrTagIds = ["Buck"], TimeLow = "06:00", TimeHigh = "18:00", ModifiedOn = DateTimeOffset.UtcNow.AddDays(-2) },
        new() { Id = 2, Name = "Feeder camera, last 3 days", CameraIds = [1002], DateLow = DateTimeOffset.UtcNow.AddDays(-3) },
    ];

}

public static class Gallery
{
    public static void Map(WebApplication app)
    {
        app.MapApi("core/Feature2", (u, a) => u.FeatureFlags.Contains(a.Get<string>("featureName") ?? ""));
        app.MapApi("core/GetPendingVideoAndHighResIds", (u, a) => new GetPendingVideoAndHighResIdsResponse
        {
            PendingHighResIds = u.GalleryImages.Where(i => i.PendingHighRes).Select(i => i.Id).ToList(),
            PendingVideoIds = u.GalleryImages.Where(i => i.PendingVideo).Select(i => i.Id).ToList(),
        });
        app.MapApi("core/GetAlbums", (u, a) =>
        {
            var term = a.Get<string>("searchTerm") ?? "";
            return new GetAlbumsResponse { Albums = u.Albums.Where(al => al.Name.Contains(term, StringComparison.OrdinalIgnoreCase)).Take(a.Get<int?>("count") ?? int.MaxValue).ToList() };
        });
        app.MapApi("core/EditAlbum", (u, a) =>
        {
            var r = a.Get<EditAlbumRequest>("request")!;
            return Cover(u.Albums.FirstOrDefault(al => al.AlbumId == a.Get<int>("albumId")) ?? throw new ApiError(404, "No such album."), al =>
            {
                al.Name = r.AlbumName ?? al.Name;
                al.CoverPhoto = r.CoverPhoto;
                al.ModifiedOn = DateTimeOffset.UtcNow;
            });
        });
        app.MapApi("core/EditFavoritesAlbum", (u, a) =>
            Cover(u.Albums.First(al => al.IsFavorite), al => (al.CoverPhoto, al.ModifiedOn) = (a.Get<EditFavoritesAlbumRequest>("request")!.CoverPhoto, DateTimeOffset.UtcNow)));
        app.MapApi("core/ListSavedSearches", (u, a) => new ListSavedSearchesResponse { SavedSearches = u.SavedSearches });
        app.MapApi("core/EditSavedSearch", (u, a) =>
        {
            var r = a.Get<EditSavedSearchParameters>("request")!;
            var s = u.SavedSearches.FirstOrDefault(s => s.Id == r.Id);
            if (s != null) (s.Name, s.CoverPhoto, s.ModifiedOn) = (r.Name ?? s.Name, r.CoverPhoto, DateTimeOffset.UtcNow);
            return new SuccessResponse { Success = s != null };
        });
        app.MapApi("core/GetIRTags", (u, a) => new GetIRTagsResponse { IRTags = u.IrTags });
        app.MapApi("core/UpdateIrTagCoverPhoto", (u, a) =>
        {
            var r = a.Get<IRTagCollectionRequest>("request")!;
            return Cover(u.IrTags.FirstOrDefault(t => t.Name == r.Name) ?? throw new ApiError(404, "No such tag."), t => (t.CoverPhoto, t.ModifiedOn) = (r.CoverPhoto, DateTimeOffset.UtcNow));
        });
        app.MapApi("core/GetSharedCollections", (u, a) => new GetSharedCollectionsResponse { SharedCollections = u.SharedCollections });
        app.MapApi("core/UpdateCoverPhoto", (u, a) =>
        {
            var r = a.Get<UpdateCoverPhotoRequest>("request")!;
            var s = u.SharedCollections.FirstOrDefault(s => s.OwnerUserId == r.OwnerUserId && s.Devices.Any(d => d.CameraId == r.CameraId));
            if (s != null) s.CoverPhoto = r.CoverPhoto;
            return new SuccessResponse { Success = s != null };
        });
        app.MapApi("core2/ImageSearch", (u, a) =>
        {
            var p = a.Get<ImageSearchParameters>("request")!;
            var hits = u.GalleryImages.Where(i => (i.SharedBy != null) == p.IsSharedGallery
                && (p.HighRes is not { } hd || (i.Type == "H") == hd) && (p.Flash is not { } f || i.Flash == f)
                && (p.CameraIds is not { Count: > 0 } || i.CameraId is { } c && p.CameraIds.Contains(c))
                && (p.TagIds is not { Count: > 0 } || i.AlbumIds.Overlaps(p.TagIds))
                && HasTag(i, p.IrTagIds)
                && In(i.Temperature, p.TemperatureLow, p.TemperatureHigh) && In(i.Pressure, p.PressureLow, p.PressureHigh)
                && In(i.TakenOn, p.DateLow, p.DateHigh)
                && In(TimeOnly.FromTimeSpan(i.TakenOn.UtcDateTime.TimeOfDay), Time(p.TimeLow), Time(p.TimeHigh)));
            return Page(u, hits, p.Order, p.PageIndex, p.PageSize);
        });
        app.MapApi("core2/ImageSearchGeospatialPaging", (u, a) =>
        {
            var p = a.Get<ImageSearchGeospatialPagingParameters>("request")!;
            var area = p.SearchAreaCoordinates?.Select(pt => pt.ToArray()).ToArray() ?? [];
            var hits = u.GalleryImages.Where(i => i.SharedBy == null && In(i.TakenOn, p.DateLow, p.DateHigh) && HasTag(i, p.IrTagIds) && Inside(i.Lon, i.Lat, area));
            return Page(u, hits, p.Order, p.PageIndex, p.PageSize);
        });

        app.MapApi("survey/GetAnimalSurveyCollections", (u, a) => new GetAnimalSurveyCollectionsResponse { AnimalSurveyCollections = u.SurveyCollections });
        app.MapApi("survey/GetUserSurveys", (u, a) => new GetUserSurveysResponse { Surveys = u.Surveys });
        app.MapApi("survey/UpdateAnimalSurveyCoverPhoto", (u, a) =>
        {
            var r = a.Get<UpdateAnimalSurveyCoverPhotoRequest>("request")!;
            return Cover(u.SurveyCollections.FirstOrDefault(s => s.SurveyId == r.SurveyId) ?? throw new ApiError(404, "No such survey."),
                s => (s.CoverPhoto, s.ModifiedOn) = (r.CoverPhoto, DateTimeOffset.UtcNow));
        });

        app.MapGet("/images/{id}.jpg", (string id, int? w, int? h) =>
            Results.File(Png(Math.Clamp(w ?? 64, 1, 800), Math.Clamp(h ?? 36, 1, 600), (uint)id.GetHashCode()), "image/png"));

        // an uploaded blob joins its owner's library
        var users = app.Services.GetRequiredService<Users>();
        Action<string, Blobs.Blob> uploaded = (owner, blob) =>
        {
            var store = users.Get(owner);
            lock (store)
            {
                var taken = DateTimeOffset.TryParseExact(blob.Metadata.GetValueOrDefault("takenonutc"), "MM/dd/yyyy hh:mm tt",
                    System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out var t) ? t : blob.LastModified;
                store.GalleryImages.Add(new GalleryImage
                {
                    Id = $"upload{++store.nextImage}", TakenOn = taken, StoredOn = blob.LastModified, Blob = blob,
                    IsManual = blob.Metadata.GetValueOrDefault("man") == "T", IsTestImage = false,
                });
            }
        };
        Blobs.Uploaded += uploaded;
        app.Lifetime.ApplicationStopped.Register(() => Blobs.Uploaded -= uploaded);
    }

    static T Cover<T>(T item, Action<T> set) { set(item); return item; }

    static bool HasTag(GalleryImage i, ICollection<string>? names) =>
        names is not { Count: > 0 } || names.Any(n => i.IrTags.Contains(n, StringComparer.OrdinalIgnoreCase));

    /// <summary>Inside the range (an open end or an unknown value passes).</summary>
    static bool In<T>(T? value, T? low, T? high) where T : struct, IComparable<T> =>
        value is not { } v || (low is not { } l || v.CompareTo(l) >= 0) && (high is not { } h || v.CompareTo(h) <= 0);

    static TimeOnly? Time(string? s) => TimeOnly.TryParse(s, out var t) ? t : null;

    /// <summary>Ray casting over a polygon of [longitude, latitude] points.</summary>
    static bool Inside(double x, double y, double[][] poly)
    {
        var inside = false;
        for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            if ((poly[i][1] > y) != (poly[j][1] > y) && x < (poly[j][0] - poly[i][0]) * (y - poly[i][1]) / (poly[j][1] - poly[i][1]) + poly[i][0])
                inside = !inside;
        return inside;
    }

    /// <summary>One page: asked by its 0-based index; the answer numbers pages from 1, so CurrentPageIndex (the page's
    /// number) is the index of the page after it and LastPageIndex is the number of pages.</summary>
    static ImageSearchResponse Page(UserStore u, IEnumerable<GalleryImage> hits, ImageSortOrder order, int index, int size)
    {
        size = Math.Max(size, 1);
        var sorted = (order == ImageSortOrder.SetDescending ? hits.OrderByDescending(i => i.StoredOn) : hits.OrderByDescending(i => i.TakenOn)).ToList();
        var pages = (sorted.Count + size - 1) / size;
        var favorites = u.Albums.FirstOrDefault(al => al.IsFavorite)?.AlbumId;
        var results = sorted.Skip(index * size).Take(size).Select(i => new ImageSearchResult
        {
            Id = i.Id, ImageUrl = i.Url(Api.BaseUrl), ImageSize = i.Blob?.Content.LongLength ?? 180_000 + i.Id.Length, TakenOn = i.TakenOn, Type = i.Type,
            IsVideo = i.IsVideo, IsFavorite = favorites is { } fav && i.AlbumIds.Contains(fav), IsManual = i.IsManual, CameraId = i.CameraId,
            IsTestImage = i.IsTestImage, IsTamper = i.IsTamper, IsOnDemand = i.IsOnDemand,
        }).ToList();
        return new ImageSearchResponse
        {
            Results = new()
            {
                Results = results, TotalAvailableCount = sorted.Count, TotalPages = pages, FirstPageIndex = 1, LastPageIndex = pages,
                CurrentPageIndex = index + 1, CurrentPageSize = results.Count,
            },
        };
    }

    /// <summary>A w×h PNG of one colour.</summary>
    static byte[] Png(int w, int h, uint rgb)
    {
        var raw = new byte[(w * 3 + 1) * h];
        for (var y = 0; y < h; y++)
            for (var x = 0; x < w; x++)
                (raw[y * (w * 3 + 1) + 1 + x * 3], raw[y * (w * 3 + 1) + 2 + x * 3], raw[y * (w * 3 + 1) + 3 + x * 3]) = ((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
        var zipped = new MemoryStream();
        using (var z = new ZLibStream(zipped, CompressionLevel.Fastest)) z.Write(raw);
        var png = new MemoryStream();
        png.Write([0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10]);
        Chunk(png, "IHDR", [.. Be(w), .. Be(h), 8, 2, 0, 0, 0]);
        Chunk(png, "IDAT", zipped.ToArray());
        Chunk(png, "IEND", []);
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        byte[] body = [.. Encoding.ASCII.GetBytes(type), .. data];
        var crc = 0xFFFFFFFFu;
        foreach (var b in body)
        {
            crc ^= b;
            for (var k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
        }
        s.Write(Be(data.Length));
        s.Write(body);
        s.Write(Be((int)~crc));
    }

    static byte[] Be(int v) => [(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v];
}

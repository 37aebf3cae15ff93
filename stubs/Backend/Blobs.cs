// Stands for Azure Blob Storage: container SAS URLs this app issues (one container per user's upload batch), and the
// REST calls the Azure.Storage.Blobs upload makes on them (Put Blob, Put Block, Put Block List), plus Get Blob (open
// to all, so an <img> can show an uploaded image).
// The container is the URL's first path segment (https://localhost/{container}/{blob}), as the SDK parses it.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Xml.Linq;
using Microsoft.AspNetCore.StaticFiles;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public static class Blobs
{
    public sealed record Blob(string Owner, string Container, string Name, string ContentType, byte[] Content,
        IReadOnlyDictionary<string, string> Metadata, string ETag, DateTimeOffset LastModified);

    /// <summary>Every stored blob by (container, name).</summary>
    public static readonly ConcurrentDictionary<(string Container, string Name), Blob> Stored = new();

    /// <summary>Raised after a blob is written (Put Blob or Put Block List), with the lower-cased e-mail of the
    /// container's owner.</summary>
    public static event Action<string, Blob>? Uploaded;

    /// <summary>Response headers a browser client may read (for the CORS policy).</summary>
    public static readonly string[] ExposedHeaders = ["ETag", "Last-Modified", "Date", "Content-MD5", "x-ms-request-id",
        "x-ms-client-request-id", "x-ms-version", "x-ms-request-server-encrypted", "x-ms-error-code", "x-ms-content-crc64", "x-ms-blob-type"];

    const string Version = "2025-11-05", Permissions = "cw";
    sealed record Grant(string Container, string Owner, string Expiry, DateTime Expires);
    static readonly ConcurrentDictionary<string, Grant> Sigs = new();
    static readonly ConcurrentDictionary<(string Container, string Name, string Id), byte[]> Blocks = new();
    static int containers;

    /// <summary>A new container for <paramref name="userEmail"/>'s next batch, as a SAS URL
    /// <c>{baseUrl}{container}?sv=..&amp;sr=c&amp;sp=cw&amp;se=..&amp;sig=..</c> valid for two hours.</summary>
    public static string IssueContainerUrl(string baseUrl, string userEmail)
    {
        var container = $"blob-{Interlocked.Increment(ref containers)}-{Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(3))}";
        var expires = DateTime.UtcNow.AddHours(2);
        var expiry = expires.ToString("yyyy-MM-ddTHH:mm:ssZ");
        var sig = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
        Sigs[sig] = new Grant(container, userEmail.ToLowerInvariant(), expiry, expires);
        return $"{baseUrl}{container}?sv={Version}&sr=c&sp={Permissions}&se={Uri.EscapeDataString(expiry)}&sig={Uri.EscapeDataString(sig)}";
    }

    /// <summary>Where a stored blob is read from, for an app at <paramref name="baseUrl"/> (ending in '/').</summary>
    public static string Url(string baseUrl, Blob b) =>
        $"{baseUrl}{b.Container}/{string.Join('/', b.Name.Split('/').Select(Uri.EscapeDataString))}";

    public static void Map(WebApplication app)
    {
        const string Route = "/{container:regex(^blob-[a-z0-9-]+$)}/{*name}";

        app.MapPut(Route, async (HttpRequest r, HttpResponse w, string container, string? name) =>
        {
            Common(r, w);
            if (Owner(r, container) is not { } owner)
                return Error(w, 403, "AuthenticationFailed", "Server failed to authenticate the request. Make sure the SAS is valid for this container.");
            if (string.IsNullOrEmpty(name)) return Error(w, 400, "InvalidUri", "The blob name is missing.");

            var body = new MemoryStream();
            await r.Body.CopyToAsync(body);
            var bytes = body.ToArray();
            var md5 = Convert.ToBase64String(MD5.HashData(bytes));
            var sentMd5 = r.Headers["Content-MD5"].ToString();
            if (sentMd5.Length > 0 && sentMd5 != md5) return Error(w, 400, "Md5Mismatch", "The MD5 value specified in the request did not match the MD5 value calculated by the server.");
            if (r.Headers["x-ms-content-crc64"].ToString() is { Length: > 0 } crc) w.Headers["x-ms-content-crc64"] = crc;

            switch (r.Query["comp"].ToString())
            {
                case "block":
                    var id = r.Query["blockid"].ToString();
                    if (id.Length == 0) return Error(w, 400, "InvalidQueryParameterValue", "blockid is missing.");
                    Blocks[(container, name, id)] = bytes;
                    if (sentMd5.Length > 0) w.Headers["Content-MD5"] = md5;
                    w.Headers["x-ms-request-server-encrypted"] = "true";
                    return Results.StatusCode(201);

                case "blocklist":
                    var parts = new List<byte[]>();
                    try
                    {
                        foreach (var e in XDocument.Load(new MemoryStream(bytes)).Root!.Elements())
                        {
                            // Azure's Put Block List also accepts Committed entries and blocks
                            // already committed to the blob. Here only Latest or Uncommitted
                            // entries naming a block still held from Put Block are accepted.
                            if (e.Name.LocalName is not ("Latest" or "Uncommitted") || !Blocks.TryGetValue((container, name, e.Value), out var part))
                                return Error(w, 400, "InvalidBlockList", $"The block list names a block that was not uploaded: {e.Value}");
                            parts.Add(part);
                        }
                    }
                    catch (System.Xml.XmlException) { return Error(w, 400, "InvalidXmlDocument", "The block list is not valid XML."); }
                    foreach (var k in Blocks.Keys.Where(k => k.Container == container && k.Name == name)) Blocks.TryRemove(k, out _);
                    Store(r, w, owner, container, name, parts.SelectMany(p => p).ToArray(), null);
                    return Results.StatusCode(201);

                case "":
                    if (!string.Equals(r.Headers["x-ms-blob-type"], "BlockBlob", StringComparison.OrdinalIgnoreCase))
                        return Error(w, 400, "InvalidHeaderValue", "x-ms-blob-type must be BlockBlob.");
                    // Azure also honours If-None-Match and the other conditional headers on Put
                    // Block List. This stub checks only If-None-Match: * and only on a one-shot
                    // Put Blob.
                    if (r.Headers.IfNoneMatch == "*" && Stored.ContainsKey((container, name)))
                        return Error(w, 409, "BlobAlreadyExists", "The specified blob already exists.");
                    Store(r, w, owner, container, name, bytes, r.ContentType);
                    w.Headers["Content-MD5"] = md5;
                    return Results.StatusCode(201);

                default:
                    return Error(w, 400, "UnsupportedQueryParameter", $"comp={r.Query["comp"]} is not supported.");
            }
        });

        var types = new FileExtensionContentTypeProvider();
        app.MapGet(Route, (HttpRequest r, HttpResponse w, string container, string? name) =>
        {
            Common(r, w);
            if (name is null || !Stored.TryGetValue((container, name), out var b))
                return Error(w, 404, "BlobNotFound", "The specified blob does not exist.");
            foreach (var (k, v) in b.Metadata) w.Headers[$"x-ms-meta-{k}"] = v;
            w.Headers["x-ms-blob-type"] = "BlockBlob";
            // Azure returns the stored content type unchanged, but this stub swaps
            // application/octet-stream for a type guessed from the blob name's extension.
            var type = b.ContentType == "application/octet-stream" && types.TryGetContentType(b.Name, out var t) ? t : b.ContentType;
            return Results.Bytes(b.Content, type, lastModified: b.LastModified, entityTag: new(b.ETag));
        });
    }

    static void Store(HttpRequest r, HttpResponse w, string owner, string container, string name, byte[] content, string? contentType)
    {
        var metadata = r.Headers.Where(h => h.Key.StartsWith("x-ms-meta-", StringComparison.OrdinalIgnoreCase))
            .ToDictionary(h => h.Key[10..], h => h.Value.ToString(), StringComparer.OrdinalIgnoreCase);
        var type = r.Headers["x-ms-blob-content-type"].ToString() is { Length: > 0 } bt ? bt
            : string.IsNullOrEmpty(contentType) ? "application/octet-stream" : contentType;
        var now = DateTimeOffset.UtcNow;
        var blob = new Blob(owner, container, name, type, content, metadata, $"\"0x{now.UtcTicks:X}{Random.Shared.Next(0x1000):X3}\"",
            new DateTimeOffset(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, TimeSpan.Zero));
        Stored[(container, name)] = blob;
        w.Headers.ETag = blob.ETag;
        w.Headers.LastModified = blob.LastModified.ToString("R");
        w.Headers["x-ms-request-server-encrypted"] = "true";
        Uploaded?.Invoke(owner, blob);
    }

    /// <summary>The owner of the container when the request's SAS is one this app issued for it, unexpired and unaltered.</summary>
    static string? Owner(HttpRequest r, string container)
    {
        var q = r.Query;
        // Azure checks a SAS by recomputing its HMAC signature from the account key. This stub
        // instead looks the sig up among those IssueContainerUrl stored, so only URLs issued by
        // this process pass.
        return Sigs.TryGetValue(q["sig"].ToString(), out var g) && g.Container == container && q["sp"] == Permissions
            && q["se"] == g.Expiry && g.Expires > DateTime.UtcNow ? g.Owner : null;
    }

    static void Common(HttpRequest r, HttpResponse w)
    {
        w.Headers["x-ms-request-id"] = Guid.NewGuid().ToString();
        w.Headers["x-ms-version"] = r.Headers["x-ms-version"].ToString() is { Length: > 0 } v ? v : Version;
        if (r.Headers["x-ms-client-request-id"].ToString() is { Length: > 0 } id) w.Headers["x-ms-client-request-id"] = id;
    }

    static IResult Error(HttpResponse w, int status, string code, string message)
    {
        w.Headers["x-ms-error-code"] = code;
        var xml = new XElement("Error", new XElement("Code", code), new XElement("Message", message));
        return Results.Text($"<?xml version=\"1.0\" encoding=\"utf-8\"?>{xml}", "application/xml", statusCode: status);
    }
}

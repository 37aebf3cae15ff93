/*
 * A map contract over JavaScript interop. It sets an access token and loads a map bound to a .NET
 * object reference that script can call back. It also moves and reads the center and zoom, reads
 * search text and reverse-geocodes a coordinate.
 */
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public interface IMapsToolkit
{
    ValueTask SetToken(string token);

    /// <summary>
    /// Style URI, coordinate and zoom are all optional and default to null.
    /// </summary>
    ValueTask LoadMaps(DotNetObjectReference<IUploadImagesService> dotNetObject, string? styleUri = null,
        Coordinate coordinate = null, int? zoom = null);

    ValueTask SetCenter(Coordinate coordinate);

    ValueTask SetCenterUS();

    ValueTask<Coordinate> GetCenter();

    ValueTask SetZoom(int zoom);

    ValueTask<string> GetSearchResult();

    Task<string> GetReverseGeo(Coordinate coordinate);
}

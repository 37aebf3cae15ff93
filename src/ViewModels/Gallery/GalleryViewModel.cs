/*
 * GalleryHelper adds fixed size query strings to image URLs for list and details thumbnails.
 * GalleryViewModel reads the image-import feature flag from the consumer API while it initializes.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;


public static class GalleryHelper
{
    /// <summary>
    /// Appends the string as it is, so "a.jpg" becomes "a.jpg?w=216&amp;h=120".
    /// </summary>
    public static string BuildThumbnailUrl(string url)
    {
        return url + "?w=216&h=120";
    }
    
    public static string BuildDetailsThumbnailUrl(string url)
    {
        return url + "?w=330&h=212";
    }
}

public class GalleryViewModel: WebViewModel
{
    private readonly ICoreConsumerApiClient _consumerClient;
    public bool HasImageFeatureFlag {get; private set;}
    
    public GalleryViewModel(IProgressService progressService, INavigationManager navigationManager, IBrowserHelper browserHelper, ICoreConsumerApiClient consumerCLient) : base(progressService, navigationManager, browserHelper)
    {
        _consumerClient = consumerCLient;
    }

    public override async Task OnInitializedAsync()
    {
        // The flag is awaited before base initialization, so it has its value by the time that
        // initialization finishes.
        HasImageFeatureFlag = await _consumerClient.Feature2Async("web-imageimport");
        await base.OnInitializedAsync();
    }
}

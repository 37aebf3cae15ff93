/*
 * Pages images from a search into a queue, then moves them into GroupedImages, keyed by date, for
 * display. Derived classes build the search parameters for a page index and run the search.
 * Initialization loads the first page, collects pending high-res and video ids, shows the buffered
 * images, and starts loading again in the background. Scrolling to the end shows what is buffered
 * and requests more when the buffer runs low. One semaphore plus the _isLoading and _pendingLoad
 * flags keep page loads to one at a time.
 */
using System.Collections.Concurrent;
using System.Threading;
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApiV2;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;

public abstract class ImageCollectionBaseViewModel<TParameters> : WebViewModel
{
    protected readonly ICoreConsumerApiClient _consumerClient;
    protected readonly ICoreConsumerApiClientV2 _consumerClientV2;
    
    public IDictionary<DateOnly, GroupedImages> GroupedImages { get; set; } = 
        new Dictionary<DateOnly, GroupedImages>();
    
    public SearchResult SearchResult { get; set; }
    
    public HashSet<string> PendingRequestIds { get; set; }
    
    /// <summary>
    /// Also used by derived classes as the page size, so each request fills the buffer with at most
    /// 48 images.
    /// </summary>
    protected const int BufferSize = 48;
    /// <summary>
    /// A new load starts once 20 or fewer images are left in the buffer.
    /// </summary>
    private const int PreloadThreshold = 20;
    private ConcurrentQueue<LibraryItem> _imageBuffer = new ConcurrentQueue<LibraryItem>();
    private bool _isLoading;
    /// <summary>
    /// Lets only one LoadImagesToBuffer call run at a time, even when calls are started without
    /// being awaited.
    /// </summary>
    private readonly SemaphoreSlim _loadingSemaphore = new SemaphoreSlim(1, 1);
    private bool _initialLoadCompleted;
    /// <summary>
    /// Set when a scroll asks for more while a load is running, so the running load shows its
    /// results and starts another when it ends.
    /// </summary>
    private bool _pendingLoad;
    
    protected abstract Task<ImageSearchResponse> LoadDataAsync(TParameters parameters);
    
    protected abstract Task<TParameters> SetParametersAsync(int pageIndex);
    
    public ImageCollectionBaseViewModel(ICoreConsumerApiClient consumerClient, ICoreConsumerApiClientV2 consumerClientV2, IProgressService progressService, INavigationManager navigationManager, IBrowserHelper browserHelper) 
        : base(progressService, navigationManager, browserHelper)
    {
        _consumerClient = consumerClient;
        _consumerClientV2 = consumerClientV2;
    }
    
    public override async Task OnInitializedAsync()
    {
        try
        {
            await LoadImagesToBuffer(0);
            await SetPendingIdsAsync();
            DisplayBufferedImages();
            _initialLoadCompleted = true;
        }
        finally
        {
            // The next load is not awaited, so initialization finishes without waiting for it. It
            // is skipped if the first load left SearchResult null.
            HideProgressIndicator();
            // fire and forget
            if (SearchResult != null) LoadImagesToBuffer(SearchResult.CurrentPageIndex);
        }
    }
    
    /// <summary>
    /// Builds the union of pending high-res and video ids. When the response or both lists are null
    /// or empty, the result is an empty set.
    /// </summary>
    private async Task SetPendingIdsAsync()
    {
        var pendingIds = new HashSet<string>();
        var response = await _consumerClient.GetPendingVideoAndHighResIdsAsync();
        
        if (response?.PendingHighResIds?.Any() == true)
        {
            var set = new HashSet<string>();
            foreach (var id in response.PendingHighResIds)
            {
                set.Add(id);
            }

            pendingIds = set;
        }

        if (response?.PendingVideoIds?.Any() == true)
        {
            // This is the same set as pendingIds, not a copy, so UnionWith adds the video ids
            // straight into the result.
            var set = pendingIds;
            set.UnionWith([.. response.PendingVideoIds]);
        }

        PendingRequestIds = pendingIds;
    }
    
    /// <summary>
    /// Does nothing until initialization is complete. After flushing the buffer it is normally
    /// empty, so the threshold check usually starts a load, or flags one if a load is already
    /// running.
    /// </summary>
    public async Task OnScrollToEnd()
    {
        if (!_initialLoadCompleted)
        {
            return;
        }

        DisplayBufferedImages();

        if (_imageBuffer.Count <= PreloadThreshold)
        {
            if (_isLoading)
            {
                _pendingLoad = true;
            }
            else
            {
                // fire and forget
                LoadImagesToBuffer(SearchResult.CurrentPageIndex);
            }
        }
    }
    
    private async Task LoadImagesToBuffer(int pageIndex)
    {
        await _loadingSemaphore.WaitAsync();
        try
        {
            // Returns early when the page is out of range. For example, with LastPageIndex 3, a
            // request for page 3 returns at once.
            if (_isLoading || (SearchResult != null && pageIndex >= SearchResult.LastPageIndex)) 
            {
                return;
            }
            
            _isLoading = true;
            var parameters = 
                await SetParametersAsync(pageIndex);
            var response = await LoadDataAsync(parameters);

            // Each page replaces SearchResult, so CurrentPageIndex and LastPageIndex always
            // describe the most recent response.
            SearchResult = response.Results.Adapt<SearchResult>();

            foreach (var item in SearchResult.Images)
            {
                _imageBuffer.Enqueue(item);
            }

            if (_pendingLoad)
            {
                _pendingLoad = false;
                // The nested call below waits on the semaphore until this call's finally block
                // releases it and clears _isLoading.
                DisplayBufferedImages();
                // fire and forget
                LoadImagesToBuffer(SearchResult.CurrentPageIndex);
            }
        }
        finally
        {
            _isLoading = false;
            _loadingSemaphore.Release();
        }
    }

    /// <summary>
    /// Moves every queued image into the group for its date, creating the group the first time that
    /// date appears. It raises one change notification per call, and only if something moved.
    /// </summary>
    private void DisplayBufferedImages()
    {
        var hasNewImages = false;
        while (_imageBuffer.TryDequeue(out var image))
        {
            hasNewImages = true;
            if (!GroupedImages.ContainsKey(image.GroupDate))
            {
                var gi = new GroupedImages()
                {
                    Date = image.GroupDate
                };
                GroupedImages.Add(image.GroupDate, gi);
            }

            GroupedImages[image.GroupDate].Images.Add(image);
        }

        if (hasNewImages)
        {
            OnPropertyChanged(nameof(GroupedImages)); // Notify UI only once
        }
    }
    
    /// <summary>
    /// Picks the newest date group, then the image in it with the latest TakenOn. Throws if
    /// GroupedImages is empty.
    /// </summary>
    protected LibraryItem GetLatestImage()
    {
        return GroupedImages[GroupedImages.Keys.OrderByDescending(x => x).FirstOrDefault()]
            .Images
            .OrderByDescending(d => d.TakenOn)
            .First();
    }
}

/*
 * Runs bUnit tests of the gallery page and its library view model against the shared Backend stub.
 * Each test takes a fresh user from a counter, so no test sees another's store changes. Tests
 * compute the expected images from the store (own images with no SharedBy, newest first) and
 * compare them with the rendered tile ids. OpenGallery waits for the first 48 tiles. The
 * Collections data pairs a chip and a card with a test of which images belong to that card and
 * with where the store keeps its cover.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;
using Microsoft.Extensions.DependencyInjection;
using GalleryPage = ELLEDEX.Blazor.Consumer.Site.Client.Pages.Gallery.Gallery;

namespace ELLEDEX.Blazor.Consumer.Site.Tests;

public class GalleryTests(Backend backend) : IClassFixture<Backend>
{
    /// <summary>
    /// A longer timeout than the device tests use, shared by all waits here.
    /// </summary>
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);
    static int users;

    (string Email, UserStore Store) NewUser()
    {
        // Interlocked keeps each generated email unique even if two tests create users at once.
        var email = $"gallery{Interlocked.Increment(ref users)}@example.com";
        return (email, backend.Store(email));
    }

    static IRenderedComponent<GalleryPage> OpenGallery(BunitContext ctx)
    {
        var cut = ctx.Render<GalleryPage>();
        // 48 tiles is the first page; one scroll brings the count to 96.
        cut.WaitForAssertion(() => Assert.Equal(48, cut.FindAll(".image-item").Count), Wait);
        return cut;
    }

    static List<string> TileIds(IRenderedComponent<GalleryPage> cut) => cut.FindAll(".image-item img.main-image").Select(i => i.Id!).ToList();

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GalleryHomeShowsTheLibraryAndSwitchesCollectionsInPlaceWithImportWhenFlagged(bool importFlag)
    {
        var (email, store) = NewUser();
        // Removing the flag before the context is built means the page never sees the import
        // link's flag.
        if (!importFlag) store.FeatureFlags.Remove("web-imageimport");
        using var ctx = Client.Context(backend, email);
        var cut = OpenGallery(ctx);

        Assert.Equal(["Library", "My Albums"], cut.FindAll(".chip-navigation-wrapper label").Take(2).Select(l => l.TextContent));
        Assert.Equal(6, cut.FindAll(".chip-navigation-wrapper input").Count);
        Assert.Equal(importFlag, cut.FindAll("a[href='/upload']").Count == 1);

        // Switching chips replaces the library tiles with album cards on the same page.
        cut.Find("#MyAlbumsId").Change("MyAlbums");
        cut.WaitForAssertion(() => Assert.Equal(["New Album", "Favorites", "Winter", "Big bucks", "Food plot"],
            cut.FindAll(".list-container .title").Select(t => t.TextContent)), Wait);
        Assert.Empty(cut.FindAll(".image-item"));
        Assert.Contains("/", cut.FindAll(".list-container .description").Last().TextContent);
        // The rendered markup must not contain the brand name string.
        Assert.DoesNotContain("ELLEDEX", cut.Markup);
    }

    [Fact]
    public async Task LibraryShowsDaysNewestFirstWithBadgesAndLoadsTheNextPageOnScroll()
    {
        var (email, store) = NewUser();
        using var ctx = Client.Context(backend, email);
        var cut = OpenGallery(ctx);

        // The library holds only the user's own images, newest first.
        var newest = store.GalleryImages.Where(i => i.SharedBy == null).OrderByDescending(i => i.TakenOn).ToList();
        Assert.Equal(newest.Take(48).Select(i => i.Id), TileIds(cut));
        // Expects one date heading per distinct day among the first 48 images.
        Assert.Equal(newest.Take(48).Select(i => i.TakenOn.Date).Distinct().Count(), cut.FindAll("h5.image-date").Count);
        string Tile(string id) => cut.FindAll(".image-item").Single(t => t.QuerySelector("img.main-image")!.Id == id).InnerHtml;
        Assert.Contains("favorite.svg", Tile("img0"));
        Assert.Contains("Test", Tile("img0"));
        Assert.Contains("play.svg", Tile("img3"));
        Assert.Contains("clock.svg", Tile("img4"));
        Assert.Contains("highRes.svg", Tile("img5"));
        Assert.Contains("play-circle.svg", Tile("img17"));
        Assert.DoesNotContain("media-tag-svg", Tile("img9"));
        Assert.DoesNotContain("rounded-container", Tile("img9"));

        var scroll = cut.FindComponent<InfiniteScrollContainer>();
        // Triggers the scroll container's load the way reaching the bottom would.
        await cut.InvokeAsync(() => scroll.Instance.TriggerLoadMore());
        cut.WaitForAssertion(() => Assert.Equal(newest.Take(96).Select(i => i.Id), TileIds(cut)), Wait);
    }

    /// <summary>
    /// Each row gives a chip id, the card's text, a test of whether an image belongs to that card,
    /// and a reader for the card's cover in the store.
    /// </summary>
    public static TheoryData<string, string, Func<UserStore, GalleryImage, bool>, Func<UserStore, string?>> Collections => new()
    {
        { "MyAlbumsId", "Favorites", (s, i) => i.AlbumIds.Contains(UserStore.FavoritesAlbumId), s => s.Albums.Single(a => a.IsFavorite).CoverPhoto },
        { "MyAlbumsId", "Food plot", (s, i) => i.AlbumIds.Contains(2), s => s.Albums.Single(a => a.AlbumId == 2).CoverPhoto },
        { "SavedFiltersId", "Feeder camera", (s, i) => i.SharedBy == null && i.CameraId == 1002 && i.TakenOn >= s.SavedSearches[1].DateLow, s => s.SavedSearches[1].CoverPhoto },
        { "SmartTagsId", "Buck", (s, i) => i.SharedBy == null && i.IrTags.Contains("Buck"), s => s.IrTags.Single(t => t.Name == "Buck").CoverPhoto },
        { "SharedGalleriesId", "Dana", (s, i) => i.SharedBy == 424242, s => s.SharedCollections[0].CoverPhoto },
        { "DeerCensusesId", "Food plot census", (s, i) => i.SharedBy == null && (i.IrTags.Contains("Buck") || i.IrTags.Contains("Doe"))
            && i.CameraId != 1003 && i.TakenOn >= s.Surveys[0].StartDate, s => s.SurveyCollections[0].CoverPhoto },
    };

    [Theory]
    [MemberData(nameof(Collections))]
    public void ACollectionOpensOnItsOwnImagesSetsTheNewestAsCoverAndGoesBackToTheList(string chip, string card,
        Func<UserStore, GalleryImage, bool> belongs, Func<UserStore, string?> cover)
    {
        var (email, store) = NewUser();
        using var ctx = Client.Context(backend, email);
        var cut = OpenGallery(ctx);
        var expected = store.GalleryImages.Where(i => belongs(store, i)).OrderByDescending(i => i.TakenOn).ToList();
        Assert.NotEmpty(expected);

        cut.Find($"#{chip}").Change(chip);
        // The click sits inside WaitForAssertion so it retries until the card list has loaded.
        cut.WaitForAssertion(() => cut.FindAll(".list-container .thumbnail-card").First(c => c.TextContent.Contains(card)).Click(), Wait);
        cut.WaitForAssertion(() => Assert.Equal($"{expected.Count} items", cut.Find(".thumbnail-title .description").TextContent.Trim()), Wait);
        cut.WaitForAssertion(() => Assert.NotEmpty(TileIds(cut)), Wait);
        // Subset, because only the first page of a large collection may be shown.
        Assert.Subset(expected.Select(i => i.Id).ToHashSet(), TileIds(cut).ToHashSet());
        Assert.Empty(cut.FindAll(".chip-navigation-wrapper"));

        // Opening the collection stores its newest image as the cover.
        cut.WaitForAssertion(() => Assert.EndsWith($"/images/{expected[0].Id}.jpg", cover(store)), Wait);
        // The cover is requested through the loadImage JS call with a 216×120 size query.
        cut.WaitForAssertion(() => Assert.Contains(ctx.JSInterop.Invocations, i => i.Identifier == "loadImage" && (string?)i.Arguments[1] == cover(store) + "?w=216&h=120"), Wait);

        cut.Find("a.back-button").Click();
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".thumbnail-title")), Wait);
        Assert.NotEmpty(cut.FindAll(".chip-navigation-wrapper"));
        Assert.Contains(cut.FindAll(".list-container .thumbnail-card"), t => t.TextContent.Contains(card));
    }

    [Fact]
    public async Task PagesFollowEachOtherWithoutSkipWhenAScrollComesDuringALoad()
    {
        var (email, store) = NewUser();
        using var ctx = Client.Context(backend, email);
        // The view model is resolved straight from DI and driven without rendering the page.
        var vm = ctx.Services.GetRequiredService<LibraryCollectionViewModel>();
        var all = store.GalleryImages.Where(i => i.SharedBy == null).OrderByDescending(i => i.TakenOn).Select(i => i.Id).ToList();
        List<string?> Shown() => vm.GroupedImages.Values.SelectMany(g => g.Images).Select(i => i.Id).ToList();

        // the first page is shown and the second is loading when the scroll comes
        await ctx.Renderer.Dispatcher.InvokeAsync(async () => { await vm.OnInitializedAsync(); await vm.OnScrollToEnd(); });
        var shown = new List<string?>();
        // Up to 100 scrolls spaced 50 ms apart, stopping once every image is shown.
        for (var n = 0; n < 100 && shown.Count < all.Count; n++)
        {
            await Task.Delay(50);
            shown = await ctx.Renderer.Dispatcher.InvokeAsync(async () => { await vm.OnScrollToEnd(); return Shown(); });
        }
        // Exact equality proves that no page was skipped or repeated and that the order held.
        Assert.Equal(all, shown);
    }

    [Fact]
    public void ReopeningACollectionAfterItsCoverWasSetShowsTheSameImagesAndKeepsTheCover()
    {
        var (email, store) = NewUser();
        using var ctx = Client.Context(backend, email);
        var cut = OpenGallery(ctx);
        var shared = store.GalleryImages.Count(i => i.SharedBy == 424242);

        cut.Find("#SharedGalleriesId").Change("SharedGalleries");
        for (var visit = 0; visit < 2; visit++)
        {
            cut.WaitForAssertion(() => cut.FindAll(".list-container .thumbnail-card").First(c => c.TextContent.Contains("Dana")).Click(), Wait);
            cut.WaitForAssertion(() => Assert.Equal($"{shared} items", cut.Find(".thumbnail-title .description").TextContent.Trim()), Wait);
            cut.WaitForAssertion(() => Assert.NotNull(store.SharedCollections[0].CoverPhoto), Wait);
            // On the first visit the test waits for the state service to hold the cover, then
            // overwrites the store's cover. The second visit must leave that value alone.
            if (visit == 0)
            {
                var state = ctx.Services.GetRequiredService<IGalleryStateService>();
                cut.WaitForAssertion(() => Assert.NotNull(state.GetData<CoverPhotoInfo>("CoverPhoto")), Wait);
                store.SharedCollections[0].CoverPhoto = "kept";
            }
            cut.Find("a.back-button").Click();
        }
        Assert.Equal("kept", store.SharedCollections[0].CoverPhoto);
    }
}

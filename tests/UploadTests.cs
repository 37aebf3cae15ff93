using System.Globalization;
using Azure.Core;
using Azure.Core.Pipeline;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages.Steps;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApiV2;
using ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Tests;

public class UploadTests(Backend backend) : IClassFixture<Backend>
{
    // The blob client builds its own pipeline; its default transport accepts the stand-in's self-signed certificate.
    static HttpClientHandler Accepting() => new() { ServerCertificateCustomValidationCallback = (_, _, _, _) => true };
    static UploadTests() => ClientOptions.Default.Transport = new HttpClientTransport(Accepting());

    [Fact]
    public async Task ImportsImagesIntoANewCameraFolder()
    {
        var culture = CultureInfo.CurrentCulture;
        // fr-CA writes decimals with a comma, so the dotted "21.12" and "25.08" expected in the
        // GPS metadata below show that coordinates are read and written without the current
        // culture; the finally block restores the culture for other tests.
        CultureInfo.CurrentCulture = new CultureInfo("fr-CA");
        try
        {
            // Blobs.Stored is static and shared by every test, so a unique e-mail is what singles
            // out this test's blob below.
            const string email = "importer@example.com";
            using var ctx = Client.Context(backend, email);
            ctx.Services.AddTransient(_ => new HttpClient(Accepting())); // Program.cs: the plain client the map toolkit geocodes with
            T Get<T>() where T : notnull => ctx.Services.GetRequiredService<T>();
            var (page, wizard, upload) = (Get<UploadImagesViewModel>(), Get<IWizardService>(), Get<IUploadImagesService>());
            await page.OnInitializedAsync();
            await Get<OverviewStepViewModel>().OnInitializedAsync();
            await page.NextStep();
            var select = Get<FolderSelectStepViewModel>();
            await select.OnInitializedAsync();
            // An empty value picks no existing folder, so the next step asks for a new folder's
            // name.
            select.OnRadioButtonChanged("");
            await page.NextStep();
            var details = Get<FolderDetailsStepViewModel>();
            await details.OnInitializedAsync();
            var errors = new List<NotificationMessage>();
            // Every notification is collected, so any error raised while the map loads fails the
            // Assert.Empty below.
            Get<INotificationService>().MessageReceived += errors.Add;
            await details.OnAfterRenderAsync(true);
            Assert.Empty(errors); // the map loads, with the host of MapboxApiUrl for its style and place search
            // Arguments[1] is the second argument passed to mmMaps.setToken.
            Assert.Equal(backend.Url + "geocoding/v5/mapbox.places/", ctx.JSInterop.VerifyInvoke("mmMaps.setToken").Arguments[1]);
            ctx.JSInterop.VerifyInvoke("mmMaps.loadMaps");
            details.OnInputChanged("South Field");
            upload.OnSearchCoordinate(); // the place search's result, "Denver, Colorado, United States"
            upload.SetCoordinate("-104.9903,39.7392", "Denver, Colorado, United States"); // the map's move to it
            Assert.True(details.ShowMap);
            await page.NextStep();
            // The expected city is the first two parts of the place name given to SetCoordinate.
            Assert.Equal((UploadImagesStep.SelectImages, "Denver, Colorado"), (wizard.CurrentStep, upload.GetImageUploadInfo().City));

            var images = Get<ImageUploadStepViewModel>();
            await images.OnInitializedAsync();
            await images.OnParametersSetAsync();
            await images.HandleSelectedFiles(new InputFileChangeEventArgs([new BrowserFile("deer.jpg", 3, "image/jpeg")]));
            await page.NextStep();
            var progress = Get<UploadProgressViewModel>();
            // The progress step is handed the selected files by hand here.
            progress.FilesToUpload = images.SelectedFiles;
            await progress.UploadFiles();

            // A progress of 1 means every chosen file was uploaded, after which the wizard moves
            // on to Complete.
            Assert.Equal((UploadImagesStep.Complete, 1d), (wizard.CurrentStep, progress.Progress));
            var blob = Assert.Single(Blobs.Stored.Values, b => b.Owner == email);
            Assert.Equal(("deer.jpg", "South Field"), (blob.Name, blob.Metadata["cameraname"]));
            // Denver's 39.7392 is 39 degrees, 0.7392 × 60 = 44.352 minutes, and 0.352 × 60 = 21.12
            // seconds; its -104.9903 is west, with 0.9903 × 60 = 59.418 minutes and 0.418 × 60 =
            // 25.08 seconds.
            Assert.Equal(("N", "39/1, 44/1, 21.12/1", "W", "104/1, 59/1, 25.08/1"),
                (blob.Metadata["GPSLatitudeRef"], blob.Metadata["GPSLatitude"], blob.Metadata["GPSLongitudeRef"], blob.Metadata["GPSLongitude"]));
            await page.NextStep(); // Import more
            // ImagesUsed is 1 because UserStore.ImagesImported counts only batch images whose
            // blobs arrived in Blobs.Stored.
            Assert.Equal((UploadImagesStep.Overview, 1), (wizard.CurrentStep, page.ManualUploadImageInfo.ImagesUsed));
            // The new folder is listed because CameraFolders adds the cameraname metadata of blobs
            // in this user's batch containers.
            Assert.Contains(page.ManualUploadImageInfo.AllowedFolders, f => f.Name == "South Field");
            var library = await Get<ICoreConsumerApiClientV2>().ImageSearchAsync(new ImageSearchParameters { PageSize = 48 });
            Assert.Contains(library.Results.Results, i => i.IsManual && i.ImageUrl.EndsWith("/deer.jpg"));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public async Task CancelAsksBeforeLeavingForTheGallery()
    {
        using var ctx = Client.Context(backend);
        Func<ButtonType, Task>? answer = null;
        // The handler keeps the dialog's callback instead of answering it, so the test can check
        // that nothing navigates before the answer.
        ctx.Services.GetRequiredService<IDialogService>().Show += (_, callback) => answer = callback;
        var navigation = ctx.Services.GetRequiredService<NavigationManager>();
        ctx.Services.GetRequiredService<UploadImagesViewModel>().CancelStep();
        Assert.DoesNotContain("gallery", navigation.Uri);
        await answer!(ButtonType.Yes);
        Assert.EndsWith("/gallery", navigation.Uri);
    }

    [Theory]
    [InlineData("type", 0, "a.gif", "b.bmp")]
    [InlineData("size", 0, "a.jpg", "big.jpg")]
    [InlineData("quota", 0, "a.jpg", "b.jpg", "c.jpg")]
    [InlineData("batch", 0, "a.jpg", "b.jpg", "c.jpg")]
    [InlineData("ok", 2, "a.jpg", "b.png")]
    [InlineData("upper-case", 2, "a.jpg", "b.png")]
    public async Task ChecksTheSelectedFiles(string check, int selected, params string[] names)
    {
        var email = $"files-{check}@example.com";
        var quota = backend.Store(email).Import;
        (quota.MaxFileSizeInKb, quota.Images, quota.BatchLimit) = (1024, check == "quota" ? 2 : 50, check == "batch" ? 2 : 10);
        // Upper-case extensions with lower-case file names expect both files accepted, so
        // extension matching must ignore case.
        if (check == "upper-case") quota.Extensions = ["JPG", "PNG"];
        using var ctx = Client.Context(backend, email);
        await ctx.Services.GetRequiredService<UploadImagesViewModel>().GetManualImageUploadInfo();
        var vm = ctx.Services.GetRequiredService<ImageUploadStepViewModel>();
        await vm.OnParametersSetAsync();
        // The expected text is built from BatchLimit, which is 10 here except in the "batch" case,
        // where it is 2.
        Assert.Equal($"Max batch size: {quota.BatchLimit} MB", vm.MaxBatchSizeText);

        // "big.jpg" is 2 << 20 = 2,097,152 bytes, over the 1 MB limit, while every other file is
        // 512 bytes; the content type comes from the extension, so "a.gif" gives "image/gif".
        var files = names.Select(n => new BrowserFile(n, n.StartsWith("big") ? 2 << 20 : 512, "image/" + Path.GetExtension(n)[1..])).ToList<IBrowserFile>();
        await vm.HandleSelectedFiles(new InputFileChangeEventArgs(files));

        Assert.Equal(selected, vm.SelectedFiles.Count);
        // The "type" case expects nothing selected and no error message, since gif and bmp are
        // simply not among the allowed extensions.
        var error = check switch { "size" => "exceed the maximum file size", "quota" => "image limit", "batch" => "up to 2 images", _ => null };
        if (error == null) Assert.Empty(vm.UploadError);
        else Assert.Contains(error, vm.UploadError);
    }

    [Theory]
    [InlineData("quota", "image limit")]
    [InlineData("batch", "up to 2 images")]
    public async Task AnotherSelectionCountsTheFilesAlreadyChosen(string check, string error)
    {
        var email = $"files-again-{check}@example.com";
        var quota = backend.Store(email).Import;
        (quota.Images, quota.BatchLimit) = (check == "quota" ? 2 : 50, check == "batch" ? 2 : 10);
        using var ctx = Client.Context(backend, email);
        await ctx.Services.GetRequiredService<UploadImagesViewModel>().GetManualImageUploadInfo();
        var vm = ctx.Services.GetRequiredService<ImageUploadStepViewModel>();
        await vm.OnParametersSetAsync();
        await vm.HandleSelectedFiles(new InputFileChangeEventArgs([new BrowserFile("a.jpg", 512, "image/jpeg")]));

        await vm.HandleSelectedFiles(new InputFileChangeEventArgs([new BrowserFile("b.jpg", 512, "image/jpeg"), new BrowserFile("c.jpg", 512, "image/jpeg")]));

        // The second selection is refused as a whole, and the first file stays selected.
        Assert.Single(vm.SelectedFiles);
        Assert.Contains(error, vm.UploadError);
    }

    [Fact]
    public async Task AFailingScriptLeavesTheImageStepNotBusy()
    {
        using var ctx = Client.Context(backend, "files-script@example.com");
        ctx.JSInterop.Setup<bool>("isMobile").SetException(new JSException("isMobile is not defined"));
        ctx.JSInterop.SetupVoid("previewImage.showRemoveButton", _ => true).SetException(new JSException("previewImage is not defined"));
        var shown = false;
        var progress = ctx.Services.GetRequiredService<IProgressService>();
        progress.Show += _ => shown = true;
        progress.Hide += () => shown = false;
        await ctx.Services.GetRequiredService<UploadImagesViewModel>().GetManualImageUploadInfo();
        var vm = ctx.Services.GetRequiredService<ImageUploadStepViewModel>();

        // isMobile is set up to throw, so initialization fails, yet afterwards neither the busy
        // flag nor the progress overlay may stay on.
        await Assert.ThrowsAsync<JSException>(vm.OnInitializedAsync);
        Assert.Equal((false, false), (vm.IsBusy, shown));

        await vm.OnParametersSetAsync();
        // 64 << 20 bytes (64 MB) exceeds the default 15 × 1024 KB limit, so the file is rejected
        // while the preview script also fails.
        await vm.HandleSelectedFiles(new InputFileChangeEventArgs([new BrowserFile("big.jpg", 64 << 20, "image/jpeg")]));
        Assert.Equal((false, false), (vm.IsLoading, shown));
    }

    [Theory]
    [InlineData("South Field", true)]
    [InlineData("A name over twenty chars", false)]
    [InlineData("Ridge/North", false)]
    [InlineData("back FORTY", false)]
    [InlineData(" ", false)]
    public async Task ChecksTheNewFolderName(string name, bool canContinue)
    {
        using var ctx = Client.Context(backend, "folders@example.com");
        await ctx.Services.GetRequiredService<UploadImagesViewModel>().GetManualImageUploadInfo();
        var vm = ctx.Services.GetRequiredService<FolderDetailsStepViewModel>();
        vm.OnInputChanged(name);
        Assert.Equal(canContinue, ctx.Services.GetRequiredService<IWizardService>().CanContinue);
    }

    [Fact]
    public void ADisposedImageStepNoLongerActsOnTheWizard()
    {
        using var ctx = Client.Context(backend);
        IDisposable vm = ctx.Services.GetRequiredService<ImageUploadStepViewModel>();
        vm.Dispose();
        // After Dispose, changing the wizard's step must no longer make the step view model call
        // previewImage.hideUploadArea.
        ctx.Services.GetRequiredService<IWizardService>().SetCurrentStep(UploadImagesStep.UploadProgress);
        Assert.DoesNotContain(ctx.JSInterop.Invocations, i => i.Identifier == "previewImage.hideUploadArea");
    }

    sealed record BrowserFile(string Name, long Size, string ContentType) : IBrowserFile
    {
        public DateTimeOffset LastModified => DateTimeOffset.Now;
        /// <summary>
        /// The stream holds Size zero bytes and ignores maxAllowedSize, so the view model's own
        /// checks decide which sizes are accepted.
        /// </summary>
        public Stream OpenReadStream(long maxAllowedSize = 512000, CancellationToken cancellationToken = default) => new MemoryStream(new byte[Size]);
    }
}

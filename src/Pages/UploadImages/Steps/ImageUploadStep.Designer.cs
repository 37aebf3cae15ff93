#pragma warning disable 1591

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.UploadImages.Steps {
    using System;
    using System.Linq;
    using Azure;
    using Blazored.LocalStorage;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Web.Virtualization;
    using Microsoft.AspNetCore.Components.WebAssembly.Http;
    using Microsoft.Extensions.Localization;
    using Microsoft.JSInterop;
    using ELLEDEX.Blazor.Consumer.Site.Client;
    using ELLEDEX.Blazor.Consumer.Site.Client.Models.ImageUpload;
    using ELLEDEX.Blazor.Consumer.Site.Client.Services;
    using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
    using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages;
    using ELLEDEX.Blazor.Consumer.Site.OpenApiClients;

    public class ImageUploadStep : ELLEDEX.Blazor.Consumer.Site.Client.Shared.BaseComponent<ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages.ImageUploadStepViewModel>
    {
        public const string IMAGE_UPLOAD_STEP_CONTAINER = "image-upload-step-container";
        public const string IMAGE_UPLOAD_INPUT = "image-upload-input";
        public const string IMAGE_PREVIEW_CONTAINER = "image-preview-container";
        public const string IMAGE_UPLOAD_PROGRESS_PANEL = "image-upload-progress-panel";
        public const string IMAGE_UPLOAD_FAILED_CONTAINER = "image-upload-failed-container";

        [Inject] private INotificationService NotificationService { get; set; } = null!;
        [Inject] private IStringLocalizer<Resources.ImageUpload> Loc { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // previewImage is in wwwroot/scripts/site.js.

            if (ViewModel.IsLoading)
            {
                __builder.AddMarkupContent(2, "<div class=\"loading-mask\"></div>");
            }

            if (ViewModel.CanUpload)
            {
                __builder.OpenElement(3, "div");
                __builder.AddAttribute(4, "class", "col-md-9 flex-grow-1");
                __builder.AddAttribute(5, "data-testid", AutomationExtensions.GetAutomationId(this, IMAGE_UPLOAD_PROGRESS_PANEL));
                __builder.OpenComponent<UploadProgress>(6);
                __builder.AddComponentParameter(7, "Files", ViewModel.SelectedFiles
                    .Where(x => !x.IsDeleted)
                    .ToList());
                __builder.CloseComponent();
                __builder.CloseElement();
            }

            if (ViewModel.UploadFailed)
            {
                __builder.OpenElement(8, "div");
                __builder.AddAttribute(9, "class", "col-md-9 flex-grow-1");
                __builder.AddAttribute(10, "data-testid", AutomationExtensions.GetAutomationId(this, IMAGE_UPLOAD_FAILED_CONTAINER));
                __builder.OpenComponent<FailedStep>(11);
                __builder.CloseComponent();
                __builder.CloseElement();
                return;
            }

            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "col-md-9 flex-grow-1");
            __builder.AddAttribute(14, "id", IMAGE_UPLOAD_STEP_CONTAINER);
            __builder.AddAttribute(15, "data-testid", AutomationExtensions.GetAutomationId(this, IMAGE_UPLOAD_STEP_CONTAINER));

            __builder.OpenElement(16, "div");
            __builder.AddAttribute(17, "class", "row title " + (ViewModel.IsInReviewMode ? "hidden-file-input" : ""));
            __builder.AddContent(18, Loc["ImageImport"].Value);
            __builder.CloseElement();
            __builder.AddMarkupContent(19, "\n");

            __builder.OpenElement(20, "div");
            __builder.AddAttribute(21, "class", "row bodyy scrollable-content " + (ViewModel.IsInReviewMode ? "hidden-file-input" : ""));
            __builder.OpenElement(22, "div");
            __builder.AddAttribute(23, "class", "col mt-3");
            __builder.AddAttribute(24, "style", "margin-right:10%;");

            __builder.OpenElement(25, "div");
            __builder.AddAttribute(26, "class", "row content");
            __builder.OpenElement(27, "div");
            __builder.AddAttribute(28, "class", "col ps-0");
            __builder.OpenElement(29, "h2");
            __builder.AddAttribute(30, "class", "inline-header");
            __builder.AddContent(31, Loc["CameraFolder"].Value);
            __builder.AddContent(32, ":");
            __builder.CloseElement();
            __builder.AddMarkupContent(33, "\n");
            __builder.OpenElement(34, "p");
            __builder.AddAttribute(35, "class", "inline-content");
            __builder.AddContent(36, ViewModel.CameraFolderInfo?.FolderName);
            __builder.AddContent(37, " ");
            __builder.AddContent(38, ViewModel.CameraFolderInfo?.City == null ? "" : $"{Loc["CommonIn"]} {ViewModel.CameraFolderInfo?.City}");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(39, "\n");

            __builder.OpenElement(40, "div");
            __builder.AddAttribute(41, "class", "row content");
            __builder.OpenElement(42, "div");
            __builder.AddAttribute(43, "class", "col ps-0 pb-4");
            __builder.OpenElement(44, "h2");
            __builder.AddAttribute(45, "class", "inline-header");
            __builder.AddContent(46, Loc["RemainingImageToImport"].Value);
            __builder.AddContent(47, ":");
            __builder.CloseElement();
            __builder.AddMarkupContent(48, "\n");
            __builder.OpenElement(49, "p");
            __builder.AddAttribute(50, "class", "inline-content");
            __builder.AddContent(51, ViewModel.UploadImageInfo?.DisplayUploadImagesAvailable - ViewModel.UploadImageInfo?.DisplayUploadImagesUsed);
            __builder.AddContent(52, "  ");
            __builder.AddContent(53, Loc["CommonOutOf"].Value);
            __builder.AddContent(54, " ");
            __builder.AddContent(55, ViewModel.UploadImageInfo?.DisplayUploadImagesAvailable);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(56, "\n");

            __builder.OpenElement(57, "div");
            __builder.AddAttribute(58, "class", "row upload-area w-100 dropArea " + ViewModel.DropClass + " mt-2");
            __builder.OpenElement(59, "div");
            __builder.AddAttribute(60, "class", "row upload-area-content");
            __builder.OpenComponent<InputFile>(61);
            __builder.AddComponentParameter(62, "accept", ViewModel.AllowedExtensionsString);
            __builder.AddComponentParameter(63, "multiple", true);
            __builder.AddComponentParameter(64, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, ViewModel.HandleSelectedFiles));
            __builder.AddComponentParameter(65, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, ViewModel.HandleDragEnter));
            __builder.AddComponentParameter(66, "ondragleave", EventCallback.Factory.Create<DragEventArgs>(this, ViewModel.HandleDragLeave));
            __builder.AddComponentParameter(67, "title", " ");
            __builder.AddComponentParameter(68, "data-testid", AutomationExtensions.GetAutomationId(this, IMAGE_UPLOAD_INPUT));
            __builder.AddComponentReferenceCapture(69, value => ViewModel.InputFile = (InputFile)value);
            __builder.CloseComponent();
            __builder.AddMarkupContent(70, "\n<i class=\"material-icons-round upload-icon pb-5\">file_upload</i>\n");
            __builder.OpenElement(71, "p");
            __builder.AddAttribute(72, "class", "upload-title mb-2");
            __builder.AddContent(73, Loc["DragAndDropText"].Value);
            __builder.CloseElement();
            __builder.AddMarkupContent(74, "\n");
            __builder.OpenElement(75, "p");
            __builder.AddAttribute(76, "class", "upload-description mb-0");
            __builder.AddContent(77, ViewModel.ImagesInfoText);
            __builder.CloseElement();
            __builder.AddMarkupContent(78, "\n");
            __builder.OpenElement(79, "p");
            __builder.AddAttribute(80, "class", "upload-description mb-0");
            __builder.AddContent(81, ViewModel.MaxBatchSizeText);
            __builder.CloseElement();
            __builder.AddMarkupContent(82, "\n");
            __builder.OpenElement(83, "p");
            __builder.AddAttribute(84, "class", "upload-description mb-0");
            __builder.AddContent(85, ViewModel.DateTakenRequiredText);
            __builder.CloseElement();
            __builder.AddMarkupContent(86, "\n");
            __builder.OpenElement(87, "button");
            __builder.AddAttribute(88, "class", "btn btn-primary rounded-pill mt-3");
            __builder.AddContent(89, Loc["BrowseFiles"].Value);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();

            if (!string.IsNullOrEmpty(ViewModel.UploadError))
            {
                __builder.OpenElement(90, "div");
                __builder.AddAttribute(91, "class", "row content upload-error-container");
                __builder.OpenElement(92, "div");
                __builder.AddAttribute(93, "class", "col ps-0 pb-3 pt-2 upload-error-content");
                __builder.AddMarkupContent(94, "<i class=\"material-icons upload-error-icon\">error</i>\n");
                __builder.OpenElement(95, "p");
                __builder.AddAttribute(96, "class", "upload-error-text");
                if (ViewModel.HasActiveSubscription)
                {
                    __builder.AddContent(97, (MarkupString)ViewModel.UploadError);
                }
                else
                {
                    __builder.AddContent(98, ViewModel.UploadError);
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.CloseElement();

            if (ViewModel.IsInReviewMode)
            {
                __builder.OpenElement(99, "div");
                __builder.AddAttribute(100, "class", "row bodyy scrollable-content-preview");

                __builder.OpenElement(101, "div");
                __builder.AddAttribute(102, "class", "row title justify-content-between");
                __builder.OpenElement(103, "div");
                __builder.AddAttribute(104, "class", "col");
                __builder.AddAttribute(105, "style", "margin-left:-1%;");
                __builder.AddContent(106, Loc["ReviewTitle"].Value);
                __builder.CloseElement();
                __builder.AddMarkupContent(107, "\n");
                __builder.OpenElement(108, "div");
                __builder.AddAttribute(109, "class", "col text-end");
                __builder.AddAttribute(110, "style", "margin-right:6%;");
                __builder.OpenElement(111, "h2");
                __builder.AddAttribute(112, "class", "inline-header");
                __builder.AddContent(113, Loc["TotalImages"].Value);
                __builder.AddContent(114, ": ");
                __builder.AddContent(115, ViewModel.ImagesText);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(116, "\n");

                __builder.OpenElement(117, "div");
                __builder.AddAttribute(118, "class", "row upload-area dropArea  " + ViewModel.DropClass + " mt-2");
                __builder.AddAttribute(119, "style", "margin-right:10%;");
                __builder.AddAttribute(120, "data-review-area", "true");
                __builder.OpenElement(121, "div");
                __builder.AddAttribute(122, "class", "row upload-area-content");
                for (int i = 0; i <= ViewModel.CurrentFileSelection; i++)
                {
                    __builder.OpenComponent<InputFile>(123);
                    __builder.AddComponentParameter(124, "accept", ViewModel.AllowedExtensionsString);
                    __builder.AddComponentParameter(125, "multiple", true);
                    __builder.AddComponentParameter(126, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, ViewModel.HandleSelectedFiles));
                    __builder.AddComponentParameter(127, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, ViewModel.HandleDragEnter));
                    __builder.AddComponentParameter(128, "ondragleave", EventCallback.Factory.Create<DragEventArgs>(this, ViewModel.HandleDragLeave));
                    __builder.AddComponentParameter(129, "title", " ");
                    __builder.AddComponentParameter(130, "data-testid", AutomationExtensions.GetAutomationId(this, IMAGE_UPLOAD_INPUT));
                    __builder.AddComponentParameter(131, "Hidden", i != ViewModel.CurrentFileSelection);
                    __builder.AddComponentReferenceCapture(132, value => ViewModel.InputFile = (InputFile)value);
                    __builder.CloseComponent();
                }
                __builder.OpenElement(133, "div");
                __builder.AddAttribute(134, "class", "upload-text-container");
                __builder.OpenElement(135, "div");
                __builder.AddAttribute(136, "class", "upload-text-row");
                __builder.OpenElement(137, "p");
                __builder.AddAttribute(138, "class", "upload-description mb-2");
                __builder.AddContent(139, Loc["DragAndDropTextReview"].Value);
                __builder.AddContent(140, "\u00A0");
                __builder.CloseElement();
                __builder.AddMarkupContent(141, "\n");
                __builder.OpenElement(142, "p");
                __builder.AddAttribute(143, "class", "browse-link mb-2");
                __builder.AddContent(144, Loc["Browse"].Value);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(145, "\n");

                __builder.OpenElement(146, "div");
                __builder.AddAttribute(147, "class", "col mt-3");
                __builder.AddAttribute(148, "style", "margin-right:10%;");
                __builder.OpenElement(149, "div");
                __builder.AddAttribute(150, "class", "row content");
                __builder.OpenElement(151, "div");
                __builder.AddAttribute(152, "class", "file-list p-0");
                __builder.OpenElement(153, "ul");
                __builder.AddAttribute(154, "class", "file-grid p-0");
                __builder.AddAttribute(155, "data-testid", AutomationExtensions.GetAutomationId(this, IMAGE_PREVIEW_CONTAINER));
                foreach (var file in ViewModel.SelectedFiles)
                {
                    __builder.OpenElement(156, "li");
                    __builder.AddAttribute(157, "class", "file-item");
                    __builder.OpenElement(158, "div");
                    __builder.AddAttribute(159, "class", "file-image-container");
                    __builder.OpenElement(160, "img");
                    __builder.AddAttribute(161, "class", "upload-image");
                    __builder.AddAttribute(162, "alt", file.Name);
                    __builder.AddAttribute(163, "id", file.Id);
                    __builder.AddAttribute(164, "src", file.ImageDataUrl);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(165, "\n");
                    __builder.OpenElement(166, "button");
                    __builder.AddAttribute(167, "id", "remove-button-" + file.Id.ToString());
                    __builder.AddAttribute(168, "class", "remove-button rounded-pill hidden-remove-icon");
                    __builder.AddAttribute(169, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await ViewModel.RemoveFile(file)));
                    __builder.AddMarkupContent(170, "<span class=\" remove-icon material-icons-round\">close</span>");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(171, "\n");
                    __builder.OpenElement(172, "div");
                    __builder.AddAttribute(173, "class", "file-details text-start mt-2 pt-1");
                    __builder.OpenElement(174, "span");
                    __builder.AddAttribute(175, "class", "file-name");
                    __builder.AddContent(176, file.Name);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(177, "\n");
                    __builder.OpenElement(178, "p");
                    __builder.AddAttribute(179, "class", "file-size");
                    __builder.AddContent(180, Math.Round((decimal)file.Size / 1024 / 1024, 2));
                    __builder.AddContent(181, " MB");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }
    }
}
#pragma warning restore 1591

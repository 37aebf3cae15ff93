// Global helpers the .NET code calls through IJSRuntime. Load before _framework/blazor.web.js.

window.isMobile = function () {
    return window.matchMedia('(max-width: 767.98px)').matches;
};

// Moved from QrCodeScanner.razor.
window.loadQrCodeScript = function (src) {
    return new Promise((resolve, reject) => {
        const script = document.createElement("script");
        script.src = src;
        script.onload = resolve;
        script.onerror = (error) => {
            console.error('Error loading script:', error);
            reject(error);
        };
        document.head.appendChild(script);
    });
};
// Like loadQrCodeScript, but adds each script only once.
const loadedScripts = {};
window.loadScript = function (src) {
    return loadedScripts[src] = loadedScripts[src] || window.loadQrCodeScript(src);
};

// Moved from DeviceActivationManualEntry.razor.
window.closeKeyboardOnEnter = function () {
    document.addEventListener('keydown', function (event) {
        if (event.key === 'Enter') {
            if (document.activeElement && document.activeElement.tagName === 'INPUT') {
                document.activeElement.blur();
            }
        }
    });
};

// Same as the inline script of DeviceSubscriptions.razor and CanceledDeviceSubscriptions.razor.
window.changeStyle = (function() {
    function setEmpytStateStyle() {
        const articleElement = document.querySelector('article');
        if (articleElement) {
            articleElement.style.display = "flex";
            articleElement.style.flexDirection = "column";
            articleElement.style.height = "100%";
        }
        const bodyElement = document.querySelector('.body');
        if (bodyElement) {
            bodyElement.style.display = "flex";
            bodyElement.style.flexDirection = "column";
            bodyElement.style.height = "100%";
        }
    }

    function setPageStyle() {
        const articleElement = document.querySelector('article');
        if (articleElement) {
            articleElement.style.paddingTop = "8px";
        }
    } 

    return {
        setEmpytStateStyle,
        setPageStyle
    };
})();

// Bootstrap tooltip on TooltipComponentJs's help icon; its markup says trigger "manual" and no
// caller shows it, so a click toggles it.
window.bootstrapTooltipInit = function (element) {
    bootstrap.Tooltip.getOrCreateInstance(element, { trigger: 'click' });
};

// Calls loadMore() when the element (scrollable itself or inside the scrolling page) is scrolled
// to within 200px of its end; one call at a time, then a 500ms pause (the .NET side does not
// always wait for its load); stops once the element has left the page.
function onScrollNearEnd(element, loadMore) {
    let busy = false;
    const handler = function () {
        if (!element.isConnected) {
            document.removeEventListener('scroll', handler, true);
            return;
        }
        const nearEnd = element.scrollHeight > element.clientHeight
            ? element.scrollTop + element.clientHeight >= element.scrollHeight - 200
            : element.getBoundingClientRect().bottom <= window.innerHeight + 200;
        if (nearEnd && !busy) {
            busy = true;
            Promise.resolve(loadMore()).finally(function () {
                setTimeout(function () { busy = false; }, 500);
            });
        }
    };
    document.addEventListener('scroll', handler, true);
    return handler;
}

// InfiniteScrollContainer: calls back TriggerLoadMore.
window.addInfiniteScrollHandler = function (element, dotNetRef) {
    element._infiniteScroll = onScrollNearEnd(element, function () {
        return dotNetRef.invokeMethodAsync('TriggerLoadMore');
    });
};

window.removeInfiniteScrollHandler = function (element) {
    if (element && element._infiniteScroll) {
        document.removeEventListener('scroll', element._infiniteScroll, true);
        element._infiniteScroll = null;
    }
};

// MessageList: calls back LoadMessageBatch.
window.initializeScroll = function (element, dotNetRef) {
    onScrollNearEnd(element, function () {
        return dotNetRef.invokeMethodAsync('LoadMessageBatch');
    });
};

// Moved from ImageUploadStep.Designer.cs; heic2any is loaded on first use.
window.previewImage = (function () {
    let controllers = {};
    const noPreviewImageUrl = "images/NoPreview.png";
    const loadingImageUrl = "images/Loading.png";

    function createThumbnail(fileDataUrl, filename, imageContainerId, allowedExtensions, dotnetHelper) {
        const allowedExts = allowedExtensions.map(ext => ext.toLowerCase());

        // Extract file extension from the file name
        const fileExt = filename.split('.').pop().toLowerCase();
        if (!allowedExts.includes(fileExt)) {
            console.error("File extension not allowed:", fileExt);
            return;
        }

        const fileIndex = parseInt(imageContainerId, 10); // Ensure imageContainerId is treated as a number
        if (isNaN(fileIndex) || fileIndex < 0) {
            console.error("Invalid file index:", fileIndex);
            return;
        }

        if (fileExt === 'heic') {
            loadScript('lib/heic2any/heic2any.min.js')
                .then(() => heic2any({ blob: dataURLtoBlob(fileDataUrl), toType: 'image/jpeg' }))
                .then(convertedBlob => {
                    const reader = new FileReader();
                    reader.onloadend = function () {
                        const convertedDataUrl = reader.result;
                        // Recursively call createThumbnail with the converted .jpg fileDataUrl
                        createThumbnail(convertedDataUrl, filename.replace(/\.heic$/i, '.jpg'), imageContainerId, allowedExtensions, dotnetHelper);
                    };
                    reader.readAsDataURL(convertedBlob);
                })
                .catch(error => {
                    console.error("Error converting HEIC to JPG:", error);
                    const container = document.getElementById(imageContainerId);
                    if (container) {
                        container.src = noPreviewImageUrl; // Set the 'no preview' image
                    }
                    // Show the remove button
                    const removeButton = document.querySelector(`#remove-button-${imageContainerId}`);
                    if (removeButton) {
                        removeButton.style.display = 'flex';
                    }
                });
            const removeButton = document.querySelector(`#remove-button-${imageContainerId}`);
            if (removeButton) {
                removeButton.style.display = 'flex';
            }
            return;
        }

        // Create a new AbortController for this task
        const controller = new AbortController();
        const signal = controller.signal;
        controllers[imageContainerId] = controller;

        const container = document.getElementById(imageContainerId);
        if (container) {
            container.src = loadingImageUrl; // Set the 'loading' image
        }

        let imageElement = null; // Store the image element for cleanup

        imageElement = new Image();
        imageElement.src = fileDataUrl;

        imageElement.onload = () => {
            if (signal.aborted) {
                cleanup(); // Clean up if aborted
                console.log("imageElement.onload - Image processing aborted for:", imageContainerId);
                return;
            }


            const maxThumbnailWidth = 256; // Desired maximum width
            const maxThumbnailHeight = 256; // Desired maximum height

            // Calculate the aspect ratio
            const aspectRatio = imageElement.width / imageElement.height;

            let thumbnailWidth, thumbnailHeight;
            if (imageElement.width > imageElement.height) {
                // Landscape orientation
                thumbnailWidth = maxThumbnailWidth;
                thumbnailHeight = maxThumbnailWidth / aspectRatio;
            } else {
                // Portrait orientation or square
                thumbnailHeight = maxThumbnailHeight;
                thumbnailWidth = maxThumbnailHeight * aspectRatio;
            }

            const canvas = document.createElement('canvas');
            const context = canvas.getContext('2d');
            canvas.width = thumbnailWidth;
            canvas.height = thumbnailHeight;

            context.drawImage(imageElement, 0, 0, thumbnailWidth, thumbnailHeight);

            const thumbnailDataUrl = canvas.toDataURL('image/jpg');
            const container = document.getElementById(imageContainerId);
            if (container) {
                container.src = thumbnailDataUrl;

                // Show the remove button
                const removeButton = document.querySelector(`#remove-button-${imageContainerId}`);
                if (removeButton) {
                    removeButton.style.display = 'flex';
                }
            }

            cleanup(); // Clean up after image processing
        };

        imageElement.onerror = () => {
            console.error("Error loading image");
            const container = document.getElementById(imageContainerId);
            if (container) {
                container.src = noPreviewImageUrl; // Set the 'no preview' image
            }
            // Show the remove button
            const removeButton = document.querySelector(`#remove-button-${imageContainerId}`);
            if (removeButton) {
                removeButton.style.display = 'flex';
            }
            cleanup(); // Clean up on error
        };

        // Cleanup function to release memory
        const cleanup = () => {
            if (imageElement) {
                imageElement.onload = null;
                imageElement.onerror = null;
                imageElement.src = ''; // Clear the src to release memory
                imageElement = null;
            }
            delete controllers[imageContainerId]; // Remove controller from the list
        };

        // Attach the abort event listener to cleanup
        signal.addEventListener('abort', cleanup);

        // Return the controller to allow cancellation
        return controller;
    }

    function showRemoveButton(imageContainerId) {
        const removeButton = document.querySelector(`#remove-button-${imageContainerId}`);
        if (removeButton) {
            removeButton.style.display = 'flex';
        }
    }

    function cancelProcessing(imageContainerId) {
        if (controllers[imageContainerId]) {
            controllers[imageContainerId].abort();
        }
    }

    function cancelAllProcessing() {
        for (let id in controllers) {
            controllers[id].abort();
        }
        controllers = {}; // Clear the controllers object
    }

    function hideUploadArea() {
        document.getElementById('image-upload-step-container').hidden = true;
    }

    function dataURLtoBlob(dataUrl) {
        const byteString = atob(dataUrl.split(',')[1]);
        const mimeString = dataUrl.split(',')[0].split(':')[1].split(';')[0];
        const ab = new ArrayBuffer(byteString.length);
        const ia = new Uint8Array(ab);
        for (let i = 0; i < byteString.length; i++) {
            ia[i] = byteString.charCodeAt(i);
        }
        return new Blob([ab], { type: mimeString });
    }

    function setupGlobalDragHandlers() {
        document.addEventListener('dragover', function (event) {
            if (event.target.closest('.dropArea') || event.target.closest('[data-review-area="true"]')) {
                event.preventDefault();
                event.dataTransfer.dropEffect = 'copy';
            } else {
                event.preventDefault();
                event.dataTransfer.dropEffect = 'none';
            }
        });
    }

    return {
        createThumbnail,
        cancelProcessing,
        cancelAllProcessing,
        hideUploadArea,
        showRemoveButton,
        dataURLtoBlob,
        setupGlobalDragHandlers
    };
})();

// Moved from ZuoraiFrameComponent.razor.cs. Needs Zuora's hosted page library (global Z).
window.ZuoraJs = {
    CachedObjectReference: function (componentReference) {
        ZuoraJs.ComponentReference = componentReference;
    }
}

function callback(response) {
    if (response.success) {
        var paymentMethodId = response.refId;
        try {
            ZuoraJs.ComponentReference.invokeMethodAsync('CreateOrUpdateCreditCard', paymentMethodId);
        } catch (error) {
            ZuoraJs.ComponentReference.invokeMethodAsync('ShowNotificationError');
        }
    } else {
        ZuoraJs.ComponentReference.invokeMethodAsync('ShowNotificationError');
    }
}

function loadHostedPage(hpmpParams, userAddress) {
    var params = {
        id: hpmpParams.pageId ?? "",
        key: hpmpParams.key ?? "",
        locale: hpmpParams.locale,
        paymentGateway: hpmpParams.paymentGateway ?? "",
        signature: hpmpParams.signature ?? "",
        style: hpmpParams.style ?? "",
        submitEnabled: hpmpParams.submitEnabled ?? "",
        tenantId: hpmpParams.tenantId ?? "",
        token: hpmpParams.token ?? "",
        url: hpmpParams.url ?? ""
        };
    var countryIso3;
    if (userAddress.country === "CA") {
        countryIso3 = "CAN";
    } else if (userAddress.country === "US") {
        countryIso3 = "USA";
    }
    var prepopulateFields = {
        creditCardAddress1: userAddress.address1 ?? "",
        creditCardAddress2: userAddress.address2 ?? "",
        creditCardCity: userAddress.city ?? "",
        creditCardCountry: countryIso3,
        creditCardState: userAddress.state ?? "",
        creditCardPostalCode: userAddress.zip ?? ""
    };
    console.log("loadHostedPage");
    Z.setEventHandler("onloadCallback", function () {
        console.log("HPM page is loaded.");
        var div = document.getElementById('zuora_container');
        div.style.display = 'block';
    });
    Z.render(params,prepopulateFields,callback);
}

// Moved from MainLayout.razor.cs: the loading spinner over an empty #bodyContent.
let spinnerTimer;
let minSpinnerTime = 400;
let spinnerStartTime;

function showSpinner() {
  var spinnerContainer = document.getElementById('spinnerContainer');
  if (spinnerContainer) {
    spinnerContainer.style.display = 'flex';
    spinnerStartTime = Date.now();
  }
}

function hideSpinner() {
  var spinnerContainer = document.getElementById('spinnerContainer');
  if (spinnerContainer) {
    let currentTime = Date.now();
    let elapsedTime = currentTime - spinnerStartTime;
    if (elapsedTime < minSpinnerTime) {
      clearTimeout(spinnerTimer);
      spinnerTimer = setTimeout(() => {
        spinnerContainer.style.display = 'none';
      }, minSpinnerTime - elapsedTime);
    } else {
      spinnerContainer.style.display = 'none';
    }
  }
}

function checkSpinnerVisibility() {
  var bodyContent = document.getElementById('bodyContent');
  if (bodyContent) {
    if (bodyContent.children.length > 0) {
      hideSpinner();
    } else {
      showSpinner();
    }
  }
}

showSpinner();

setTimeout(() => {
  checkSpinnerVisibility();
  setInterval(checkSpinnerVisibility, 250);
}, 100);

window.addEventListener('DOMContentLoaded', checkSpinnerVisibility);

// Opens the mobile app by its deep link; if the page is still showing two seconds later (no app),
// goes to the store redirect page.
window.openDeepLinkWithFallback = function (url) {
    const fallback = setTimeout(function () {
        if (!document.hidden) {
            window.location.href = 'redirectStore';
        }
    }, 2000);
    document.addEventListener('visibilitychange', function () {
        if (document.hidden) {
            clearTimeout(fallback);
        }
    }, { once: true });
    if (url) {
        window.location.href = url;
    }
};

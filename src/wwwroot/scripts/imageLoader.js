// Shows url in the <img id="elementId"> once it has loaded; until then, or if it fails, the
// element keeps its placeholder.
window.loadImage = function (elementId, url) {
    const probe = new Image();
    probe.onload = function () {
        const img = document.getElementById(elementId);
        if (img) {
            img.src = url;
        }
    };
    probe.src = url;
};

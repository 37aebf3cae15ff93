// Map (#map) and place search (#geocoder) of the upload wizard, used by Services/MapsToolkit.cs.
// Mapbox GL and its geocoder (lib/) are loaded on first use.
window.mmMaps = (function () {
    const centerUS = [-98.5795, 39.8283];
    let token = null;
    let origin = undefined;
    let map = null;
    let searchResult = '';

    function addStyleSheet(href) {
        if (!document.querySelector('link[href="' + href + '"]')) {
            const link = document.createElement('link');
            link.rel = 'stylesheet';
            link.href = href;
            document.head.appendChild(link);
        }
    }

    function getCenter() {
        const center = map.getCenter();
        return center.lng + ',' + center.lat;
    }

    // Calls back SetCoordinate("lon,lat", place) after each move and OnSearchCoordinate() after
    // each search result.
    async function loadMaps(dotNetRef, styleUri, longitude, latitude, zoom) {
        addStyleSheet('lib/mapbox-gl/mapbox-gl.css');
        addStyleSheet('lib/mapbox-gl-geocoder/mapbox-gl-geocoder.css');
        await loadScript('lib/mapbox-gl/mapbox-gl.js');
        await loadScript('lib/mapbox-gl-geocoder/mapbox-gl-geocoder.min.js');
        mapboxgl.accessToken = token;
        if (origin) mapboxgl.baseApiUrl = origin;
        map = new mapboxgl.Map({
            container: 'map',
            style: styleUri,
            center: longitude != null && latitude != null ? [longitude, latitude] : centerUS,
            zoom: zoom ?? 3
        });
        // The result moves the map at once: the zoom that follows a search (SetZoom) would stop a flight at its start.
        const geocoder = new MapboxGeocoder({ accessToken: token, mapboxgl: mapboxgl, marker: false, origin: origin, flyTo: { animate: false } });
        document.getElementById('geocoder').replaceChildren(geocoder.onAdd(map));
        geocoder.on('result', function (event) {
            searchResult = event.result.place_name;
            dotNetRef.invokeMethodAsync('OnSearchCoordinate');
        });
        map.on('moveend', function () {
            dotNetRef.invokeMethodAsync('SetCoordinate', getCenter(), searchResult);
        });
    }

    return {
        // apiUrl: the Mapbox host's geocoding address (MapboxApiUrl); its origin serves the map and the search.
        setToken: function (value, apiUrl) { token = value; origin = apiUrl ? new URL(apiUrl).origin : undefined; },
        loadMaps: loadMaps,
        setCenter: function (longitude, latitude) { map.setCenter([longitude, latitude]); },
        setCenterUS: function () { map.setCenter(centerUS); },
        getCenter: getCenter,
        getSearchResult: function () { return searchResult; },
        setZoom: function (zoom) { map.setZoom(zoom); }
    };
})();

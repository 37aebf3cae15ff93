// Loaded by NavBarDrawer through loadScript.
window.navbarHelper = {
    // On mobile, a tap while the drawer is open closes it, unless it is on the hamburger button
    // or the drawer's header.
    initialize: function (dotNetRef) {
        document.addEventListener('click', function (event) {
            if (document.querySelector('.side-nav.mobile-nav.expanded')
                && !event.target.closest('.navbar-btn-wrapper, .nav-header')) {
                dotNetRef.invokeMethodAsync('ExpandOnHover');
            }
        });
    }
};

// Tells NavBarDrawer when the window crosses the mobile width (isMobile in site.js).
window.addResizeListener = function (dotNetRef) {
    let mobile = isMobile();
    window.addEventListener('resize', function () {
        if (isMobile() !== mobile) {
            mobile = isMobile();
            dotNetRef.invokeMethodAsync('UpdateIsMobile', mobile);
        }
    });
};

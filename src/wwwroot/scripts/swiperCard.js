// SwiperComponent: a card that swipes aside to reveal its button (lib/swiper).
window.initSwiper = function (className) {
    const element = document.querySelector('.' + className);
    if (element && !element.swiper) {
        new Swiper(element);
    }
};

// After a message is deleted the remaining cards reuse the elements; show each card's content
// again instead of a revealed button.
window.triggerSwiperInit = function () {
    document.querySelectorAll('.swiper').forEach(function (element) {
        if (element.swiper) {
            element.swiper.slideTo(0, 0);
        } else {
            new Swiper(element);
        }
    });
};

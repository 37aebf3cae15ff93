// ExpandableCard: shows or collapses the card body.
window.expandableCard = {
    setHeight: function (element, show) {
        element.style.overflow = 'hidden';
        element.style.height = show ? 'auto' : '0';
    }
};

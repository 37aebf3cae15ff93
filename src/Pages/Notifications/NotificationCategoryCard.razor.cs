/*
 * Renders one notification category as a card laid out as a grid. The card has a header row with
 * the category name and one column per notification type that any notification allows. An optional
 * information row follows, then one striped row per notification with a checkbox in each allowed
 * cell. Header and body iterate the same AvailableNotifications list, which keeps the columns
 * aligned. A checkbox toggle writes Enabled straight into the caller's Notification object and
 * then raises IsCheckedChanged.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings;
using Notification = ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings.Notification;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Notifications;

public class NotificationCategoryCard : ComponentBase
{
    public const string CATEGORY_CARD_CONTAINER = "category-card-container";

    /// <summary>
    /// Added as a valueless attribute on every element this component builds, so style rules scoped
    /// to this attribute also match the hand-built markup.
    /// </summary>
    private const string CssScope = "b-s8qk41avzw";

    [Inject]
    private IBrowserHelper _browserHelper { get; set; }
    [Inject]
    private IStringLocalizer<App> Loc { get; set; }

    [Parameter, EditorRequired]
    public required bool IsMobile { get; set; }

    [Parameter, EditorRequired]
    public required bool ShowCategoryName { get; set; } = true;

    [Parameter]
    public string CustomCategoryName { get; set; } = string.Empty;

    [Parameter, EditorRequired]
    public required NotificationCategory Category { get; set; }

    [Parameter]
    public string CategoryInformation { get; set; } = string.Empty;

    [Parameter]
    public int? ModemId { get; set; }

    [Parameter, EditorRequired]
    public required List<Notification> Notifications { get; set; }

    [Parameter]
    public EventCallback<bool> IsCheckedChanged { get; set; }

    /// <summary>
    /// Collects the types marked Allowed on any notification, without duplicates and in first-seen
    /// order. For example, notifications allowing A and B, and B and C, yield A, B, C. Because of
    /// the null-conditional, a null Notifications gives null rather than an empty list.
    /// </summary>
    public List<NotificationType> AvailableNotifications =>
        Notifications
            ?.SelectMany(c => c.Configuration)
            .Where(x => x.Value.Allowed)
            .Select(t => t.Value.Type)
            .Distinct()
            .ToList();

    /// <summary>
    /// For a type T, combines the localized "T_Notification" and "Notification" strings, separated
    /// by a space.
    /// </summary>
    public string GetTooltipTitle(NotificationType notificationType) =>
        $"{Loc[notificationType + "_Notification"]} {Loc["Notification"]}";

    /// <summary>
    /// For example, category 5 gives "category-card-container-5", and category 5 with modem 7 gives
    /// "category-card-container-5-7".
    /// </summary>
    public static string GetCardAutomationId(int categoryId, int? modemId = null) => $"{CATEGORY_CARD_CONTAINER}-{categoryId}{(modemId != null ? $"-{modemId}" : "")}";

    private void HandleCheckboxChange(bool value, Notification notification, NotificationType notificationType)
    {
        // Mutates the Notification instance the parent passed in, so the parent's list reflects
        // the change without anything being returned.
        notification.Configuration[notificationType].Enabled = value;
        // Only the new value is reported, so listeners cannot tell which notification or type
        // changed.
        IsCheckedChanged.InvokeAsync(value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Drives the alternating stripes: rows 0 and 2 get row-light, and row 1 gets row-dark.
        var rowIndex = 0;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card-body p-0 mx-3");
        builder.AddAttribute(2, "data-testid", GetCardAutomationId(Category.CategoryId, ModemId));
        builder.AddAttribute(3, CssScope);

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", $"row {(ShowCategoryName ? "table-header" : "")} font-weight-bold p-2");
        builder.AddAttribute(6, CssScope);

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-6 category-name");
        builder.AddAttribute(9, CssScope);
        // A non-empty CustomCategoryName overrides Category.DisplayName. When ShowCategoryName is
        // false, the cell is still rendered but left empty, which keeps the column layout.
        var categoryName = ShowCategoryName
            ? (!string.IsNullOrEmpty(CustomCategoryName) ? CustomCategoryName : Category.DisplayName)
            : "";
        builder.AddContent(10, categoryName);
        builder.CloseElement();

        foreach (var headerType in AvailableNotifications)
        {
            // Sequence numbers are fixed per source position, even inside loops, because the
            // Blazor diffing algorithm matches render frames by these numbers.
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "col-2 material-checkbox-container justify-content-center pe-2 notification-header");
            builder.AddAttribute(13, CssScope);
            builder.AddContent(14, (string)Loc[headerType + "_Notification"]);
            // Hint tooltips are only added on non-mobile layouts.
            if (!IsMobile)
            {
                builder.OpenComponent<TooltipComponentJs>(15);
                builder.AddComponentParameter(16, "ToolTipTitle", GetTooltipTitle(headerType));
                builder.AddComponentParameter(17, "ToolTipText", (string)Loc[$"{headerType}_Hint"]);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        builder.CloseElement();

        // The information row appears only when CategoryInformation is non-empty.
        if (!string.IsNullOrEmpty(CategoryInformation))
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "row py-2");
            builder.AddAttribute(20, CssScope);
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "col-12 d-flex align-items-center p-0");
            builder.AddAttribute(23, CssScope);
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "smart-tag-info p-2 text-center");
            builder.AddAttribute(26, CssScope);
            builder.AddContent(27, CategoryInformation);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        foreach (var notification in Notifications)
        {
            builder.OpenElement(28, "div");
            // Striping comes from rowIndex parity, so it follows list order, not notification
            // identity.
            builder.AddAttribute(29, "class", $"row {(rowIndex % 2 == 0 ? "row-light" : "row-dark")} px-2 notification-element");
            builder.AddAttribute(30, CssScope);

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "col-6 d-flex align-items-center");
            builder.AddAttribute(33, CssScope);
            builder.AddContent(34, notification.DisplayName);
            builder.CloseElement();

            // Iterates the same type list as the header, so every row has one cell per header
            // column. A cell stays empty when this notification does not allow that type.
            foreach (var notificationType in AvailableNotifications)
            {
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "class", "col-2 px-0 d-flex align-items-center justify-content-center");
                builder.AddAttribute(37, CssScope);
                var configuration = notification.Configuration[notificationType];
                if (configuration.Allowed)
                {
                    // Captured by the callback lambda, so each checkbox updates its own
                    // notification and type.
                    var currentNotification = notification;
                    var currentType = notificationType;
                    builder.OpenComponent<MaterialCheckbox>(38);
                    // The test id is built as "{notification.Id}-{type}", which identifies each
                    // checkbox within the card.
                    builder.AddComponentParameter(39, "DataTestId", $"{notification.Id}-{notificationType}");
                    builder.AddComponentParameter(40, "IsChecked", configuration.Enabled);
                    builder.AddComponentParameter(41, "IsCheckedChanged",
                        EventCallback.Factory.Create<bool>(this, value => HandleCheckboxChange(value, currentNotification, currentType)));
                    builder.AddComponentParameter(42, "Type", notificationType);
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }

            builder.CloseElement();
            rowIndex++;
        }

        builder.CloseElement();
    }
}

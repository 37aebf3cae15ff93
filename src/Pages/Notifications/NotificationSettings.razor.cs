/*
 * Renders the notification settings page as a hand-written render tree over a view model that
 * holds all of the page's state and actions. BuildRenderTree emits the page title and, once the
 * view model is no longer busy, hands the rest to BuildPageContent inside a PageError wrapper.
 * BuildPageContent draws one card for each generic category. It then draws a device section whose
 * layout depends on whether per-device notifications are on and whether the view is mobile, and
 * ends with a fixed Save bar. Small helpers emit headers, category cards and the device picker
 * inside their own regions, so their sequence numbers can restart at zero. User actions go
 * straight to view model methods through event callbacks created with this component as receiver.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings;
using Notification = ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings.Notification;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Notifications
{
    /// <summary>
    /// The page is served at /notificationsettings and rendered interactively in WebAssembly
    /// through the nested attribute at the bottom of the class, with prerendering turned off, so it
    /// has no server-side first pass.
    /// </summary>
    [Route("/notificationsettings")]
    [NotificationSettings.WebAssemblyWithoutPrerenderAttribute]
    public class NotificationSettings : AuthenticatedComponent<NotificationSettingsViewModel>
    {
        /// <summary>
        /// These automation ids become data-testid values, but each one is passed through
        /// GetAutomationId before it is written, so the attribute holds that method's result rather
        /// than the raw string.
        /// </summary>
        public const string CATEGORY_NOTIFICATION_SETTINGS_CONTAINER = "category-notification-settings-container";
        public const string PER_DEVICE_TOGGLE_AUTOMATION_ID = "per-device-toggle-button";
        public const string GLOBAL_NOTIFICATIONS_AUTOMATION_ID = "global-notifications-container";
        public const string PER_DEVICE_NOTIFICATIONS_AUTOMATION_ID = "per-device-notifications-container";
        public const string DEVICES_DROPDOWN_AUTOMATION_ID = "devices-dropdown-control";
        public const string SAVE_NOTIFICATION_SETTINGS_BUTTON = "save-notification-settings-button";
        /// <summary>
        /// Supplies every visible caption. The null! initializer only silences nullable analysis,
        /// because injection assigns the property before the component first renders.
        /// </summary>
        [Inject] IStringLocalizer<App> Loc { get; set; } = null!;

        /// <summary>
        /// Called from the mobile dropdown after it has written the new SelectedDeviceId, so the
        /// page re-renders and the per-device cards switch to that device's lists.
        /// </summary>
        public void HandleDeviceSelected()
        {
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are literals fixed per call site, which lets the renderer match
            // frames between renders. They must not be computed or reordered.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, Loc["NotificationSettings"].Value)));
            builder.CloseComponent();

            // Opens content for the "page-title" section but supplies no child content for it.
            builder.OpenComponent<SectionContent>(2);
            builder.AddComponentParameter(3, "SectionName", "page-title");
            builder.CloseComponent();

            // While busy, only the title frames above are emitted. PageError and everything inside
            // it stay out until IsBusy clears and the component renders again.
            if (ViewModel.IsBusy)
            {
                return;
            }

            builder.OpenComponent<PageError>(4);
            // Passing the content as a RenderFragment gives it its own sequence-number space, so
            // its numbers do not clash with the 0 to 5 used here.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildPageContent);
            builder.CloseComponent();
        }

        private void BuildPageContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container p-0 m-0 mx-auto");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row justify-content-center notifications-container");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-md-8 p-0 m-0");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col mb-3 px-1");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "page-title");
            builder.AddContent(10, Loc["NotificationSettings"].Value);
            builder.CloseElement();
            builder.CloseElement();

            // Each generic category gets its own card. The header already shows the display name,
            // so the inner card is given showCategoryName false.
            foreach (var categoryId in ViewModel.GenericCategories.Keys)
            {
                // Every loop iteration reuses the same sequence numbers, which the diff accepts
                // for repeated content.
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "card w-100 my-2 pb-4");
                builder.AddAttribute(13, "style", "width: 18rem;");
                AddCategoryHeader(builder, 14, ViewModel?.GetCategory(categoryId)?.DisplayName);
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "p-0 mx-3");
                AddNotificationCategoryCard(builder, 17,
                    ViewModel?.GetCategory(categoryId),
                    ViewModel?.GenericCategories[categoryId],
                    showCategoryName: false);
                builder.CloseElement();
                builder.CloseElement();
            }

            // A single card wraps all device categories. It stays open through the loop and is
            // closed just after it.
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "card w-100 mt-2");
            builder.AddAttribute(20, "style", "width: 18rem;");
            foreach (var categoryId in ViewModel?.DeviceCategories.Keys)
            {
                AddCategoryHeader(builder, 21, ViewModel?.GetCategory(categoryId).DisplayName);

                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "mx-3");
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "d-flex align-items-center");
                builder.OpenElement(26, "span");
                builder.AddContent(27, Loc["ToggleNotificationPerDevice"].Value);
                builder.CloseElement();
                if (!ViewModel.IsMobile)
                {
                    builder.OpenComponent<TooltipComponentJs>(28);
                    builder.AddComponentParameter(29, "ToolTipTitle", Loc["PerDeviceNotification"].Value);
                    builder.AddComponentParameter(30, "ToolTipText", Loc["TogglePerDevice_Hint"].Value);
                    builder.CloseComponent();
                }
                builder.OpenElement(31, "button");
                // The toggle calls ToggleNotificationPreference. Its class gains "active" only
                // when PerDeviceNotificationEnabled is true, giving for example "btn btn-toggle
                // active mx-2".
                builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ToggleNotificationPreference));
                builder.AddAttribute(33, "class", "btn btn-toggle " + (ViewModel.PerDeviceNotificationEnabled ? "active" : "") + " mx-2");
                builder.AddAttribute(34, "data-testid", this.GetAutomationId(PER_DEVICE_TOGGLE_AUTOMATION_ID));
                builder.AddMarkupContent(35, "<span class=\"toggle-switch\"></span>");
                builder.CloseElement();
                builder.CloseElement();

                // There are three layouts. With per-device off, the page shows the global device
                // card and a smart-tag card built from ODNotifications. With per-device on and a
                // mobile view, it shows a dropdown plus the selected device's cards. With
                // per-device on and a desktop view, it shows a DeviceList sidebar plus the same
                // cards.
                if (!ViewModel.PerDeviceNotificationEnabled)
                {
                    builder.OpenElement(36, "div");
                    builder.AddAttribute(37, "class", "card-device-notification my-2 py-2");
                    builder.AddAttribute(38, "data-testid", this.GetAutomationId(GLOBAL_NOTIFICATIONS_AUTOMATION_ID));
                    AddNotificationCategoryCard(builder, 39,
                        ViewModel?.GetCategory(categoryId),
                        ViewModel?.DeviceCategories[categoryId],
                        customCategoryName: Loc["DeviceNotification"].Value);
                    builder.CloseElement();

                    builder.OpenElement(40, "div");
                    builder.AddAttribute(41, "class", "card-device-notification my-2 py-2");
                    AddNotificationCategoryCard(builder, 42,
                        ViewModel?.CategorySmartTag,
                        ViewModel?.ODNotifications,
                        categoryInformation: Loc["SmartTagNotificationsInfo"].Value);
                    builder.CloseElement();
                }
                else if (ViewModel.IsMobile)
                {
                    builder.OpenElement(43, "div");
                    builder.AddAttribute(44, "class", "w-100 mt-2");
                    builder.AddAttribute(45, "style", "width: 18rem;");
                    builder.OpenElement(46, "div");
                    builder.AddAttribute(47, "class", "row position-relative");
                    builder.OpenElement(48, "div");
                    builder.AddAttribute(49, "class", "col-md12");
                    builder.OpenElement(50, "div");
                    builder.AddAttribute(51, "class", "form-floating mb-3");
                    AddDeviceSelect(builder, 52);
                    // This first label only positions the expand_more icon over the right edge of
                    // the select. The next label carries the localized caption and points at the
                    // select through the id floatingInputDevices.
                    builder.AddMarkupContent(53, "<label for=\"floatingDate\" style=\"top: 50%; transform: translateY(-50%); position: absolute; right: 0;\"><i class=\"material-icons\" style=\"position: absolute; right: 10px;\">expand_more</i></label>");
                    builder.OpenElement(54, "label");
                    builder.AddAttribute(55, "for", "floatingInputDevices");
                    builder.AddContent(56, Loc["Device"].Value);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(57, "div");
                    builder.AddAttribute(58, "class", "row position-relative");
                    builder.AddAttribute(59, "data-testid", this.GetAutomationId(PER_DEVICE_NOTIFICATIONS_AUTOMATION_ID));
                    builder.OpenElement(60, "div");
                    builder.AddAttribute(61, "class", "col-md-12");
                    // The mobile and desktop branches both call AddPerDeviceCards with different
                    // outer sequence numbers. The region inside the helper keeps its inner
                    // numbering identical in both places.
                    AddPerDeviceCards(builder, 62, categoryId);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(63, "div");
                    builder.AddAttribute(64, "class", "row position-relative");
                    builder.AddAttribute(65, "data-testid", this.GetAutomationId(PER_DEVICE_NOTIFICATIONS_AUTOMATION_ID));
                    builder.OpenElement(66, "div");
                    builder.AddAttribute(67, "class", "col-md-4 device-list-container");
                    builder.OpenComponent<DeviceList>(68);
                    builder.AddComponentParameter(69, "Devices", ViewModel.Devices);
                    builder.AddComponentParameter(70, "SelectedDeviceId", ViewModel.SelectedDeviceId);
                    // The desktop list reports a pick through the view model's
                    // HandleDeviceSelected, not through this class's method of the same name.
                    builder.AddComponentParameter(71, "OnDeviceSelected", EventCallback.Factory.Create<int>(this, ViewModel.HandleDeviceSelected));
                    builder.CloseComponent();
                    builder.CloseElement();

                    builder.OpenElement(72, "div");
                    builder.AddAttribute(73, "class", "col-md-8 per-device-categories-container");
                    AddPerDeviceCards(builder, 74, categoryId);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                // Closes the mx-3 wrapper opened at the top of this iteration.
                builder.CloseElement();
            }
            // These three closes end the device card, the col-md-8 column and the row. The
            // outermost container stays open, so the Save bar below is emitted inside it, and the
            // method's final CloseElement closes it.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", "container-fluid m-0 p-0 pe-2 me-2 fixed-bottom buttons-container");
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "container");
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "row justify-content-center");
            builder.OpenElement(81, "div");
            builder.AddAttribute(82, "class", "col-md-8 p-0 m-0 flex-row-reverse justify-content-end");
            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "d-flex flex-row-reverse");
            builder.OpenElement(85, "div");
            builder.AddAttribute(86, "class", "px-2");
            builder.OpenElement(87, "button");
            builder.AddAttribute(88, "data-testid", this.GetAutomationId(SAVE_NOTIFICATION_SETTINGS_BUTTON));
            // Save is wired directly to the view model. The disabled attribute takes a bool, and
            // Blazor omits it from the markup when DisableSaveButton is false.
            builder.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Save));
            builder.AddAttribute(90, "disabled", ViewModel.DisableSaveButton);
            builder.AddAttribute(91, "class", "btn btn-primary rounded-pill mt-3 mb-3");
            builder.AddContent(92, Loc["SaveSettings"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps the header in a region so its inner sequence numbers start at zero, whatever
        /// number the caller passes. A null displayName simply renders an empty title cell.
        /// </summary>
        private void AddCategoryHeader(RenderTreeBuilder builder, int sequence, string? displayName)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card-header border-0 mx-3");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row ms-1");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col title d-flex align-items-center justify-content-between py-2");
            builder.AddContent(6, displayName);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Emits the two cards for the currently selected device, both looked up by
        /// ViewModel.SelectedDeviceId. The first card holds that device's lists for the given
        /// category, and the second holds its smart-tag lists. modemId is passed to both so each
        /// card knows which device its changes belong to.
        /// </summary>
        private void AddPerDeviceCards(RenderTreeBuilder builder, int sequence, int categoryId)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card-device-notification my-2 py-2 mx-0");
            AddNotificationCategoryCard(builder, 2,
                ViewModel?.GetCategory(categoryId),
                ViewModel?.PerDeviceCategories[ViewModel.SelectedDeviceId][categoryId],
                customCategoryName: Loc["DeviceNotification"].Value,
                modemId: ViewModel.SelectedDeviceId);
            builder.CloseElement();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "card-device-notification my-2 py-2 mx-0");
            AddNotificationCategoryCard(builder, 5,
                ViewModel?.CategorySmartTag,
                ViewModel?.PerDeviceOdNotifications[ViewModel.SelectedDeviceId],
                categoryInformation: Loc["SmartTagNotificationsInfo"].Value,
                modemId: ViewModel.SelectedDeviceId);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds one NotificationCategoryCard. Every checkbox change goes to
        /// ViewModel.OnIsCheckedChanged. Each optional parameter is added only when a value is
        /// given, so omitted ones fall back to the card's own defaults. Their sequence numbers 5 to
        /// 8 stay fixed even when earlier ones are skipped, which the diff needs.
        /// </summary>
        private void AddNotificationCategoryCard(RenderTreeBuilder builder, int sequence,
            NotificationCategory? category,
            List<Notification>? notifications,
            string? customCategoryName = null,
            string? categoryInformation = null,
            int? modemId = null,
            bool? showCategoryName = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<NotificationCategoryCard>(0);
            builder.AddComponentParameter(1, "Category", category);
            builder.AddComponentParameter(2, "Notifications", notifications);
            // IsMobile is always forwarded, so every card gets the same layout flag as the page.
            builder.AddComponentParameter(3, "IsMobile", ViewModel.IsMobile);
            builder.AddComponentParameter(4, "IsCheckedChanged", EventCallback.Factory.Create<bool>(this, ViewModel.OnIsCheckedChanged));
            if (customCategoryName != null)
            {
                builder.AddComponentParameter(5, "CustomCategoryName", customCategoryName);
            }
            if (categoryInformation != null)
            {
                builder.AddComponentParameter(6, "CategoryInformation", categoryInformation);
            }
            if (modemId.HasValue)
            {
                builder.AddComponentParameter(7, "ModemId", modemId);
            }
            if (showCategoryName.HasValue)
            {
                builder.AddComponentParameter(8, "ShowCategoryName", showCategoryName.Value);
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void AddDeviceSelect(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<InputSelect<int>>(0);
            builder.AddAttribute(1, "class", "form-control");
            builder.AddAttribute(2, "id", "floatingInputDevices");
            builder.AddAttribute(3, "data-testid", this.GetAutomationId(DEVICES_DROPDOWN_AUTOMATION_ID));
            builder.AddAttribute(4, "placeholder", "");
            builder.AddComponentParameter(5, "Value", ViewModel.SelectedDeviceId);
            // Writes the chosen id back to the view model before asking for a re-render, so the
            // next render indexes the per-device dictionaries with the new device.
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<int>(this, value =>
            {
                ViewModel.SelectedDeviceId = value;
                HandleDeviceSelected();
            }));
            // ValueExpression tells InputSelect which field it edits, as the built-in input
            // components expect alongside Value and ValueChanged.
            builder.AddComponentParameter(7, "ValueExpression", (Expression<Func<int>>)(() => ViewModel.SelectedDeviceId));
            builder.AddComponentParameter(8, "ChildContent", (RenderFragment)BuildDeviceOptions);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The first option is a disabled, preselected prompt with the literal value "null". Real
        /// choices follow, one per entry in ViewModel.Devices, in that order.
        /// </summary>
        private void BuildDeviceOptions(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "option");
            builder.AddAttribute(1, "class", "adress-dropdown");
            builder.AddAttribute(2, "value", "null");
            builder.AddAttribute(3, "disabled");
            builder.AddAttribute(4, "selected");
            builder.AddContent(5, Loc["SelectYourDevice"].Value);
            builder.CloseElement();
            foreach (var item in ViewModel.Devices)
            {
                builder.OpenElement(6, "option");
                builder.AddAttribute(7, "class", "adress-dropdown");
                // The option value is the device's ModemId, which InputSelect parses back to an
                // int when the user picks it.
                builder.AddAttribute(8, "value", item.ModemId);
                // The visible text joins name and type with a space. For example, DeviceName
                // "Living room" and DeviceType "Hub" show as "Living room Hub".
                builder.AddContent(9, item.DeviceName + " " + item.DeviceType);
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Supplies the render mode used on the page: interactive WebAssembly with prerendering
        /// disabled. A new mode instance is returned on each read.
        /// </summary>
        private sealed class WebAssemblyWithoutPrerenderAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
        }
    }
}

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.MessageCenter
{
    using Mapster;

    using Microsoft.JSInterop;

    using ELLEDEX.Blazor.Consumer.Site.Client.Models.MessageCenter;
    using ELLEDEX.Blazor.Consumer.Site.Client.Services;
    using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
    using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
    using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

    /// <summary>
    /// Provides data and operations for managing the message center view, including handling message selection,
    /// deletion, and state changes.
    /// </summary>
    /// <remarks>This view model is intended for use with message center user interfaces and encapsulates
    /// business logic related to message retrieval, selection, and deletion. It interacts with API clients and exposes
    /// properties and methods suitable for data binding and command execution in MVVM-based frameworks such as Blazor or
    /// WPF. All operations that modify the message list or selection state will notify property changes, supporting
    /// responsive UI updates.</remarks>
    public class MessageListViewModel : WebViewModel
    {
        protected readonly ICoreConsumerApiClient _consumerClient;
        private readonly IDialogService _dialogService;
        private readonly IJSRuntime _jsRuntime;

        /// <summary>
        /// Messages are revealed in batches of this many; AllMessages holds everything fetched and
        /// MessageList grows by one batch per LoadMessageBatch call.
        /// </summary>
        private const int PageSize = 100;
        /// <summary>
        /// Zero-based index of the next batch to take; it only grows, so each batch is appended
        /// once and never re-read.
        /// </summary>
        private int _currentPage = 0;
        private int _selectedMessageId = 0;

        public List<CenterMessage> MessageList { get; private set; } = [];
        public List<CenterMessage> AllMessages { get; private set; } = [];

        /// <summary>
        /// Initializes a new instance of the MessageListViewModel class, which manages the state and operations for a
        /// list of system messages in the user interface.
        /// </summary>
        /// <param name="consumerClient">The client used to retrieve system messages from the consumer API. Cannot be null.</param>
        /// <param name="progressService">The service used to track and report progress during long-running operations. Cannot be null.</param>
        /// <param name="navigationManager">The service used to manage navigation within the application. Cannot be null.</param>
        /// <param name="browserHelper">The helper used to back button and lifecycle events. Cannot be null.</param>
        public MessageListViewModel(
            ICoreConsumerApiClient consumerClient,
            IProgressService progressService,
            INavigationManager navigationManager,
            IDialogService dialogService,
            IBrowserHelper browserHelper,
            IJSRuntime jsRuntime)
            : base(progressService, navigationManager, browserHelper)
        {
            _consumerClient = consumerClient;
            _dialogService = dialogService;
            _jsRuntime = jsRuntime;
        }

        /// <summary>
        /// Gets or sets the identifier of the currently selected notification message.
        /// </summary>
        public int SelectedMessageId
        {
            get => _selectedMessageId;
            set
            {
                // First validate the value is actually in your message list
                if (_selectedMessageId != value && MessageList.Any(m => m.Id == value))
                {
                    SetValue(ref _selectedMessageId, value, nameof(SelectedMessageId));
                    // Assigned after SetValue, so whatever handles the id change may still see the
                    // previous SelectedMessage.
                    SelectedMessage = MessageList.First(c => c.Id == _selectedMessageId);
                }
            }
        }

        public CenterMessage SelectedMessage { get; set; }

        public int MessageIdToBeDeleted { get; private set; }

        /// <summary>
        /// Handles the selection of a message, updating its read status and the current selection.
        /// </summary>
        /// <remarks>If the message is already read, no action is taken. This method marks the message as
        /// read and selects it. The selection state is updated accordingly. This method is typically called in response
        /// to user actions such as clicking or tapping a message in a collection.</remarks>
        /// <param name="message">The message to be selected. Must not be null.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public async Task HandleMessageSelectedAsync(CenterMessage message)
        {
            // An already-read message is not selected here at all, and a failed mark-as-read
            // leaves the selection unchanged.
            if (!message.IsRead)
            {
                var success = await MarkMessageAsReadAsync(message.Id);
                if (success)
                {
                    var item = MessageList?.FirstOrDefault(m => m.Id == message.Id);
                    if (item != null)
                    {
                        // Updated locally, with the device clock, instead of reloading, so the
                        // list shows the message as read right away.
                        item.ReadOn = DateTimeOffset.Now;
                    }

                    SelectedMessageId = message.Id;
                }
            }
        }

        /// <summary>
        /// Initiates the process to delete the specified message and marks it for removal.
        /// </summary>
        /// <remarks>This method updates the view model to indicate that the specified message has been
        /// selected for deletion. Additional logic to confirm or complete the deletion may be required depending on
        /// application behavior.</remarks>
        /// <param name="message">The message to be deleted. If the message exists in the collection, it will be marked for deletion; otherwise,
        /// no action is taken.</param>
        /// <returns>A task that represents the asynchronous operation. The task completes when the delete action has been
        /// initiated.</returns>
        public async Task HandleDeleteSelectedMessageAsync(CenterMessage message)
        {
            // Stored before the dialog opens because the confirmation callback reads this field
            // rather than the message passed in.
            MessageIdToBeDeleted = message.Id;
            // ShowDialog returns at once, so this method returns before the user answers;
            // deletion happens only in the callback.
            _dialogService.ShowDialog("Are you sure you want to delete this message permanently?", "Delete Message Confirmation",
                DialogService.MessageButton.YesNo, new DialogService.DialogOptions(["Delete", "Cancel"], false),
                async (type) =>
                {
                    await ConfirmMessageDeleteCallback(type);
                },
                DialogService.LayoutType.Web);
        }

        private async Task ConfirmMessageDeleteCallback(DialogService.ButtonType type)
        {
            // Any answer other than Yes leaves the list and MessageIdToBeDeleted unchanged.
            if (type == DialogService.ButtonType.Yes)
            {
                try
                {
                    ShowProgressIndicator("");
                    var request = new DeleteMessageParametersRequest
                    {
                        NotificationId = MessageIdToBeDeleted
                    };
                    var response = await _consumerClient.DeleteNotificationCenterMessageAsync(request);
                    // A false result leaves the list unchanged but still re-runs the Swiper
                    // initialization below.
                    var success = response.Result;
                    if (success)
                    {
                        var item = MessageList?.FirstOrDefault(m => m.Id == MessageIdToBeDeleted);
                        if (item != null)
                        {
                            MessageList.Remove(item);
                            if (MessageList.Any())
                            {
                                // After a removal the selection moves to the first remaining
                                // message; if the list is now empty SelectedMessageId keeps the
                                // deleted id.
                                SelectedMessageId = MessageList.First().Id;
                            }
                            OnPropertyChanged(nameof(MessageList));
                        }
                    }
                    // Trigger Swiper initialization
                    await _jsRuntime.InvokeVoidAsync("triggerSwiperInit");
                }
                finally
                {
                    //Hide the progress indicator after all UI elements are rendered
                    HideProgressIndicator();
                }
            }
        }

        public override async Task OnInitializedWithLoadingAsync()
        {
            await LoadInitialMessagesAsync();
        }

        /// <summary>
        /// Marks the specified notification center message as read for the current user.
        /// </summary>
        /// <param name="messageId">The unique identifier of the notification center message to mark as read. Must be a valid, non-negative
        /// message ID.</param>
        /// <returns>A task that represents the asynchronous operation. The task result is <see langword="true"/> if the message
        /// was successfully marked as read; otherwise, <see langword="false"/>.</returns>
        private async Task<bool> MarkMessageAsReadAsync(int messageId)
        {
            var request = new MarkNotificationCenterMessageAsReadParameters
            {
                NotificationId = messageId
            };
            var response = await _consumerClient.MarkNotificationCenterMessageAsReadAsync(request);

            return response.Success;
        }

        /// <summary>
        /// Asynchronously loads the initial set of messages for the user and applies the configured page size.
        /// </summary>
        /// <remarks>Call this method to populate the initial message list view. Subsequent messages can
        /// be loaded by invoking appropriate pagination or scroll handlers.</remarks>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public async Task LoadInitialMessagesAsync()
        {
            // Fetch all messages
            var listUserNotificationCenterMessagesResponse = await _consumerClient.ListUserNotificationCenterMessagesAsync(false);
            AllMessages = listUserNotificationCenterMessagesResponse.Result.Adapt<List<CenterMessage>>();

            LoadMessageBatch();
        }
        public void LoadMessageBatch()
        {
            // Example: on the second call _currentPage is 1, so this takes items 100 to 199; past
            // the end it takes nothing and the list stays as it is.
            var next = AllMessages.Skip(_currentPage * PageSize).Take(PageSize).ToList();
            MessageList.AddRange(next);
            _currentPage++;
            if (_currentPage == 1 && MessageList.Any())
            {
                // Only the first batch selects the first message; later batches keep the selection.
                SelectedMessageId = MessageList.First().Id;
            }
            OnPropertyChanged(nameof(MessageList));
        }
    }
}

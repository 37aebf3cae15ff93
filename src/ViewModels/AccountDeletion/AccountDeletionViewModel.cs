/*
 * Runs the account deletion page. It asks for confirmation in a dialog that shows localized
 * confirm and cancel labels. On yes it asks the consumer API to mark the account for deletion and
 * returns the user to the profile page, which is also where its back action leads.
 */
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.AccountDeletion
{
    public class AccountDeletionViewModel : AuthenticatedBaseViewModel
    {
        private readonly IDialogService _dialogService;
        private readonly ICoreConsumerApiClient _consumerApi;
        private readonly IStringLocalizer<App> _localizer;

        public AccountDeletionViewModel(IProgressService progressService,
            INavigationManager navigationManager,
            IDialogService dialogService,
            ICoreConsumerApiClient consumerApi,
            IStringLocalizer<App> localizer, IBrowserHelper browserHelper)
            : base(progressService, navigationManager, browserHelper)
        {
            _dialogService = dialogService;
            _consumerApi = consumerApi;
            _localizer = localizer;
        }

        public override bool HandleCustomBack()
        {
            _navigationManager.NavigateTo("/profile");
            return true;
        }

        public async Task HandleAccountDeletion()
        {
            var title = _localizer["AccountDeletionModalTitle"];
            var message = _localizer["AccountDeletionModalBody"];
            var result = await _dialogService.
            ShowDialogNeedPressedAsync(message,title, DialogService.MessageButton.YesNo,
                new DialogService.DialogOptions(new string[] { _localizer["AccountDeletionModalYesText"], _localizer["Cancel"] }, true));

            // Only a Yes result continues, and any other button leaves the account untouched and
            // keeps the user on this page.
            if (result == DialogService.ButtonType.Yes)
            {
                // If this call throws, the exception propagates and the navigation below does not
                // happen.
                await _consumerApi.MarkForDeletionAsync();
                
                _navigationManager.NavigateTo("/profile");
            }
        }
    }
}

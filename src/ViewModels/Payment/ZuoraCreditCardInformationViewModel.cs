/*
 * Loads the account address for its page: it fetches the account details, maps them to an address,
 * and turns the state code into a display name using the state or province list. The back button
 * is shown and enabled on load, and Back navigates to BackUrl, which the caller sets.
 */
using Mapster;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.ServerServices;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Payment;

public class ZuoraCreditCardInformationViewModel : AuthenticatedBaseViewModel
{
    private readonly IUserService _userService;
    private AddressProfileModel _address { get; set; } = AddressProfileModel.Empty();
    private readonly INotificationService _notificationService;
    private readonly IStringLocalizer<App> _localizer;
    public IEnumerable<IStateOrProvinceModel> States { get; set; } = new List<IStateOrProvinceModel>();
    /// <summary>
    /// There is no default, so this must be set before HandleCustomBack runs, because that method
    /// navigates to it as it stands.
    /// </summary>
    public string BackUrl { get; set; }

    public AddressProfileModel Address
    {
        get => _address;
        set
        {
            _address = value;
            OnPropertyChanged(nameof(Address));
        }
    }

    public ZuoraCreditCardInformationViewModel(
        IProgressService progressService, 
        IUserService userService, 
        INotificationService notificationService, 
        IStringLocalizer<App> localizer, 
        INavigationManager navigationManager, 
        IBrowserHelper browserHelper)
        : base(progressService, navigationManager, browserHelper)
    {
        IsBusy = true;
        _userService = userService;
        _notificationService = notificationService;
        _localizer = localizer;
    }

    public override async Task OnInitializedWithLoadingAsync()
    {
        States = ReferenceData.States;
        // Back is both enabled and visible on this page; both flags belong to the base class.
        isBackButtonDisabled = false;
        isBackButtonHidden = false;
        await RetrieveDataAsync();
    }

    public override bool HandleCustomBack()
    {
        _navigationManager.NavigateTo(BackUrl, false, true);
        return true;
    }

    private async Task RetrieveDataAsync()
    {
        try
        {
            var accountResponse = await _userService.GetAccountDetailsAsync();
            if (accountResponse != null)
            {
                Address = accountResponse.Adapt<AddressProfileModel>();
                // Canadian accounts switch to the province list before the code lookup, and an
                // unmatched state is left unchanged.
                if (Address.Country == "CA")
                {
                    States = ReferenceData.Provinces;
                }
                var stateOrProvinceModel = States.FirstOrDefault(s => s.Code == Address.State);
                if (stateOrProvinceModel != null)
                {
                    Address.State = stateOrProvinceModel.Name;
                }
            }
        }
        catch (Exception)
        {
            // Unlike the two payment view models, this one treats every failure, a 404 included,
            // the same way: it shows the generic localized error and leaves Address as it was.
            _notificationService.ShowError(_localizer["GenericErrorMessage"]);
        }
    }
}

/*
 * Backs the card-on-file settings screen. On load it fills the country and state lists, fetches
 * the saved card and the account address, and after the first render restores the user's choice
 * between the saved card and a new one from local storage under "USE_CARD_ON_FILE".
 * CardOnFileChanged and OpenNewCardZuora flip that choice, and only the switch to a new card is
 * written back to storage. Property setters call OnPropertyChanged so bound UI can pick up
 * changes.
 */
using Blazored.LocalStorage;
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

public class CreditCardInformationViewModel : AuthenticatedBaseViewModel
{
    private readonly IUserService _userService;
    private readonly ICardService _cardService;
    private readonly INotificationService _notificationService;
    private readonly IStringLocalizer<App> _localizer;
    private readonly ILocalStorageService _localStorageService;
    public EditForm CreditCardForm;
    private bool _useCreditCardOnFile { get; set; } = false;

    /// <summary>
    /// A card counts as unusable when none was loaded, when it compares equal to
    /// CreditCardModel.Empty() (the value the 404 path assigns), or when it has no card number.
    /// </summary>
    private bool IsCreditCardInvalid()
    {
        return CreditCard == null || CreditCard == CreditCardModel.Empty() || string.IsNullOrEmpty(CreditCard.CardNumber);
    }

    public bool UseCreditCardOnFile
    {
        get => _useCreditCardOnFile;
        set
        {
            _useCreditCardOnFile = value;
            OnPropertyChanged(nameof(UseCreditCardOnFile));
        }
    }
    /// <summary>
    /// These start as empty models, so the page has non-null values to bind to before
    /// RetrieveDataAsync completes.
    /// </summary>
    private CreditCardModel _creditCard { get; set; } = CreditCardModel.Empty();
    private CreditCardModel _creditCardOnFile { get; set; } = CreditCardModel.Empty();
    private AddressProfileModel _address { get; set; } = AddressProfileModel.Empty();
    public CreditCardModel CreditCard
    {
        get => _creditCard;
        set
        {
            _creditCard = value;
            OnPropertyChanged(nameof(CreditCard));
        }
    }
    
    public AddressProfileModel Address
    {
        get => _address;
        set
        {
            _address = value;
            OnPropertyChanged(nameof(Address));
        }
    }
    public IEnumerable<CountryModel> Countries { get; set; } = new List<CountryModel>();
    public IEnumerable<IStateOrProvinceModel> States { get; set; } = new List<IStateOrProvinceModel>();

    public CreditCardInformationViewModel(
        IProgressService progressService,
        ICardService cardService,
        INavigationManager navigationManager,
        INotificationService notificationService,
        ILocalStorageService localStorageService,
        IUserService userService,
        IStringLocalizer<App> localizer,
        IBrowserHelper browserHelper)
        : base(progressService,navigationManager, browserHelper)
    {
        _localStorageService = localStorageService;
        _cardService = cardService;
        _userService = userService;
        _notificationService = notificationService;
        _localizer = localizer;
    }
    
    public override async Task OnInitializedWithLoadingAsync()
    {
        // The reference lists are set before the fetch because RetrieveDataAsync may replace
        // States with provinces and then looks up the address state in it.
        Countries = ReferenceData.Countries;
        States = ReferenceData.States;
        await RetrieveDataAsync();
    }
    
    public override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The stored choice is restored only on the first render, so later renders don't overwrite
        // a toggle the user has made since then.
        if (firstRender)
        {
            var item = await _localStorageService.GetItemAsync<bool>("USE_CARD_ON_FILE");
            UseCreditCardOnFile = item;
        }
    }
    
    public async Task CardOnFileChanged()
    {
        // With no usable saved card, the page is forced into new-card mode whatever the flag is.
        // Otherwise the call toggles: false becomes true, and true goes to new-card mode.
        if (IsCreditCardInvalid())
        {
            await OpenNewCardZuora();
            return;
        }
        if (!UseCreditCardOnFile)
        {        
            UseCreditCardOnFile = true;
        }
        else
        {
            await OpenNewCardZuora();
        }
    }

    public async Task OpenNewCardZuora()
    {
        // This is the only place in the class that writes the flag to storage, so only a switch to
        // false is persisted; setting it true elsewhere is not stored.
        UseCreditCardOnFile = false;
        await _localStorageService.SetItemAsync("USE_CARD_ON_FILE", UseCreditCardOnFile);
        await Task.CompletedTask;
    }

    public async Task ReplaceCardOnFile()
    {
        // Moves to the new-card route without changing any state held here.
        _navigationManager.NavigateTo("/credit-card-information/new-card", false, true);
        await Task.CompletedTask;
    }
    
    public async Task ReloadInformationAfterSavedCard()
    {
        // Called after a card is saved: it switches to the saved card first, then refetches so
        // that CreditCard and Address hold the server's current values.
        UseCreditCardOnFile = true;
        await RetrieveDataAsync();
    }
    
    private async Task RetrieveDataAsync()
    {
        try
        {
            // Both lookups share one try block, so an exception from the card call skips the
            // address call. A response without Success true leaves the current card untouched.
            var response = await _cardService.GetCreditCardOnFileAsync();
            if (response is { Success: true })
            {
                _creditCardOnFile = response.Adapt<CreditCardModel>();
                CreditCard = _creditCardOnFile;
            }
            var accountResponse = await _userService.GetAccountDetailsAsync();
            if (accountResponse != null)
            {
                Address = accountResponse.Adapt<AddressProfileModel>();
                // Canadian addresses swap the state list for provinces. The stored code is then
                // replaced with the Name of the entry whose Code matches it, and an unmatched
                // value is left as it is.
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
        catch (Exception e)
        {
            // && binds tighter than ||, so either a ProblemDetails API exception with status 404
            // or an HttpRequestException with NotFound means there is no card on file and resets
            // CreditCard to the empty model. Any other failure shows the localized generic error
            // and leaves the data as it was.
            if (e is OpenApiClients.ApiException<OpenApiClients.CoreSubscriptionApi.ProblemDetails> exception 
                && exception is { Result.Status: 404 } || e is HttpRequestException { StatusCode: System.Net.HttpStatusCode.NotFound })
            {
                CreditCard = CreditCardModel.Empty();
            }
            else
            {
                _notificationService.ShowError(_localizer["GenericErrorMessage"]);
            }

        }
    }
}

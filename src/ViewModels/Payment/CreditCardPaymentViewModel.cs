/*
 * Drives the payment step of plan checkout. It loads the saved card and the account address,
 * validates the saved card's fields into a message store tied to CreditCardEditContext, and gates
 * the Next button on the result. The choice between saved and new card is read from local storage
 * during initialization and written back only when switching to a new card. PlanId and the stored
 * "DeviceType" decide where Back and Next navigate. New-card mode, a missing card and failed
 * validation disable Next, while OpenBillingAddress and ReloadInformationAfterSavedCard enable it
 * again.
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

public class CreditCardPaymentViewModel : AuthenticatedBaseViewModel
{
    private readonly ICardService _cardService;
    private readonly INotificationService _notificationService;
    private readonly IStringLocalizer<App> _localizer;
    private readonly ILocalStorageService _localStorageService;
    private readonly IUserService _userService;
    private int _planId;

    public EditForm CreditCardForm;
    public EditContext CreditCardEditContext;
    /// <summary>
    /// Holds the per-field errors that ValidateCreditCardInformation writes. It is created in
    /// OnInitializedWithLoadingAsync and must exist before validation runs, because validation
    /// clears it first.
    /// </summary>
    private ValidationMessageStore _creditCardValidationMessages;

    private bool _useCreditCardOnFile { get; set; } = false;
    private bool _disableNextButton = false;
    private bool IsCreditCardInvalid()
    {
        return CreditCard == null || CreditCard == CreditCardModel.Empty() || string.IsNullOrEmpty(CreditCard.CardNumber);
    }

    private CreditCardModel _creditCard { get; set; } = CreditCardModel.Empty();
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

    public bool UseCreditCardOnFile
    {
        get => _useCreditCardOnFile;
        set
        {
            _useCreditCardOnFile = value;
            OnPropertyChanged(nameof(UseCreditCardOnFile));
        }
    }

    public int PlanId
    {
        get => _planId;
        set
        {
            // Notifies only when the id actually changes, so assigning the same plan id again
            // raises nothing.
            if (_planId != value)
            {
                _planId = value;
                OnPropertyChanged(nameof(PlanId));
            }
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
    private string _deviceType = string.Empty;
    public IEnumerable<CountryModel> Countries { get; set; } = new List<CountryModel>();
    public IEnumerable<IStateOrProvinceModel> States { get; set; } = new List<IStateOrProvinceModel>();

    public CreditCardPaymentViewModel(IProgressService progressService, ICardService cardService, INavigationManager navigationManager,
        INotificationService notificationService, IStringLocalizer<App> localizer, IUserService userService,
        ILocalStorageService localStorageService, IBrowserHelper browserHelper)
        : base(progressService, navigationManager, browserHelper)
    {
        // IsBusy stays true from construction until OnInitializedWithLoadingAsync sets it false at
        // its end.
        IsBusy = true;
        _cardService = cardService;
        _notificationService = notificationService;
        _localizer = localizer;
        _userService = userService;
        _localStorageService = localStorageService;
    }

    public override async Task OnInitializedWithLoadingAsync()
    {
        // The edit context and message store are built before RetrieveDataAsync, because a
        // successful card fetch calls ValidateCreditCardInformation, which uses the store.
        CreditCardEditContext = new EditContext(CreditCard);
        _creditCardValidationMessages = new ValidationMessageStore(CreditCardEditContext);
        IsBusy = true;

        // Unlike the card information view model, this one reads the flag during initialization,
        // before the card is fetched.
        var item = await _localStorageService.GetItemAsync<bool>("USE_CARD_ON_FILE");
        UseCreditCardOnFile = item;
        
        Countries = ReferenceData.Countries;
        States = ReferenceData.States;
        await RetrieveDataAsync();
        // The device type is read after the data load; HandleCustomBack uses it to pick the back
        // route.
        var deviceType = await _localStorageService.GetItemAsync<string>("DeviceType");
        _deviceType = deviceType;

        IsBusy = false;
    }

    public override bool HandleCustomBack()
    {
        // An empty device type goes to the hp plan summary, "F" goes to the feeder summary, and
        // any other value goes to the camera summary, each with PlanId; for example, PlanId 7 with
        // "F" gives /feeder-plan-summary/7. Every path returns true.
        if (string.IsNullOrEmpty(_deviceType))
        {
            _navigationManager.NavigateTo($"hp-plan-summary/{PlanId}", false, true);

        }
        else
        {
            var currentUrl = _deviceType == "F" ? $"/feeder-plan-summary/{PlanId}" : $"/camera-plan-summary/{PlanId}";
            _navigationManager.NavigateTo(currentUrl, false, true);
        }
        return true;
    }

    public void NextStep()
    {
        // Next always targets the final summary for the current PlanId; whether the button can be
        // pressed is governed by DisableNextButton.
        _navigationManager.NavigateTo($"/final-summary/{PlanId}", false, true);
    }

    public async Task OpenBillingAddress()
    {
        // This is the same toggle as on the card information page: with no usable card it forces
        // new-card mode, otherwise false switches to the saved card and true switches to new-card
        // mode.
        if (IsCreditCardInvalid())
        {
            await OpenNewCardZuora();
            return;
        }

        if (!UseCreditCardOnFile)
        {
            // Switching back to a saved card re-enables Next, then re-runs validation on it.
            DisableNextButton = false;
            UseCreditCardOnFile = true;
            ValidateCreditCardInformation();
        }
        else
        {
            await OpenNewCardZuora();
        }
    }

    public async Task OpenNewCardZuora()
    {
        // Next stays disabled while a new card is being entered, and only this false value of the
        // flag is persisted to storage.
        DisableNextButton = true;
        UseCreditCardOnFile = false;
        await _localStorageService.SetItemAsync("USE_CARD_ON_FILE", UseCreditCardOnFile);
        await Task.CompletedTask;
    }

    public async Task ReloadInformationAfterSavedCard()
    {
        // Next is re-enabled after the refetch, so it ends up enabled even if validation or the
        // 404 handling inside RetrieveDataAsync disabled it during the reload.
        UseCreditCardOnFile = true;
        await RetrieveDataAsync();
        DisableNextButton = false;
    }

    private async Task RetrieveDataAsync()
    {
        try
        {
            // The indicator is hidden in finally, so it is cleared on success, on a 404 and on
            // other errors alike.
            ShowProgressIndicator("Loading...");
            var response = await _cardService.GetCreditCardOnFileAsync();
            // A fetched card is validated at once, which can disable Next. A response without
            // Success true keeps the current card and skips validation.
            if (response is { Success: true })
            {
                CreditCard = response.Adapt<CreditCardModel>();
                ValidateCreditCardInformation();
            }
            var accountResponse = await _userService.GetAccountDetailsAsync();
            if (accountResponse != null)
            {
                Address = accountResponse.Adapt<AddressProfileModel>();
                // Canadian addresses use the province list. The address state code is then
                // replaced with the matching entry's Name, and left as it is when nothing matches.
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
            // && binds before ||, so a ProblemDetails API exception with status 404 or an
            // HttpRequestException with NotFound takes the no-card branch. Anything else shows the
            // generic localized error and does not change the Next button.
            if (e is OpenApiClients.ApiException<OpenApiClients.CoreSubscriptionApi.ProblemDetails> exception 
                && exception is { Result.Status: 404 } || e is HttpRequestException { StatusCode: System.Net.HttpStatusCode.NotFound })
            {
                // A 404 means no saved card on the account, which is expected during sign-up; with
                // no card there is nothing to continue with.
                CreditCard = CreditCardModel.Empty();
                DisableNextButton = true;
            }
            else
            {
                _notificationService.ShowError(_localizer["GenericErrorMessage"]);
            }
        }
        finally
        {
            HideProgressIndicator();
        }
    }

    private void ValidateCreditCardInformation()
    {
        // Only these fields count. CVC is checked only when a value is present, so a card with no
        // CVC is not blocked by a CVC rule.
        var fieldNames = new List<string> { nameof(CreditCard.CardholderName), nameof(CreditCard.CardNumber), nameof(CreditCard.ExpirationDate) };
        if (CreditCard.CardCvc != null)
            fieldNames.Add(nameof(CreditCard.CardCvc));

        // Old messages are cleared first so each run reflects only the current card.
        // TryValidateObject with true checks every annotated property, and a result whose first
        // member name is in the list disables Next and is recorded against that field. Results
        // that name no member or another member are ignored, and nothing here enables Next;
        // callers do that.
        _creditCardValidationMessages.Clear();
        var validationContext = new ValidationContext(CreditCard, null, null);
        var results = new List<ValidationResult>();
        Validator.TryValidateObject(CreditCard, validationContext, results, true);
        foreach (var validationResult in results)
        {
            if (fieldNames.Contains(validationResult.MemberNames.FirstOrDefault()))
            {
                DisableNextButton = true;
                _creditCardValidationMessages.Add(new FieldIdentifier(CreditCard, validationResult.MemberNames.FirstOrDefault()), validationResult.ErrorMessage);
            }
        }
    }
    
    /// <summary>
    /// True blocks progress. It is set true by new-card mode, a missing card or a failed field, and
    /// false by OpenBillingAddress and ReloadInformationAfterSavedCard.
    /// </summary>
    public bool DisableNextButton
    {
        get => _disableNextButton;
        set => SetValue(ref _disableNextButton, value);
    }
}

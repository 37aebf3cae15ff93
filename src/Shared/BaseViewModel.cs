/*
 * Base view model that raises PropertyChanged when a property changes, which BaseComponent turns
 * into re-renders. Its initialization shows the progress indicator and pushes back-button settings
 * to the navigation manager. It then detects a mobile browser and runs the subclass's
 * OnInitializedWithLoadingAsync. Afterwards it registers HandleCustomBack and hides the indicator.
 * Dispose removes that back action again. Subclasses must set the back-button fields before
 * OnInitializedAsync runs, because that is when they are read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using Microsoft.AspNetCore.Components;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public abstract class BaseViewModel : IBaseViewModel
{
    private readonly IProgressService _progressService;
    protected readonly INavigationManager _navigationManager;
    protected readonly IBrowserHelper _browserHelper;
    /// <summary>
    /// These are read only during OnInitializedAsync, so later changes are not sent to the
    /// navigation manager.
    /// </summary>
    protected bool isBackButtonHidden = false;
    protected bool isBackButtonDisabled = false;
    private bool isBusy;

    public bool IsMobile { get; protected set; }
    
    public bool IsBusy
    {
        get => isBusy;
        // Setting the same value again raises no event; a real change notifies listeners, and
        // through BaseComponent causes a render.
        set => SetValue(ref isBusy, value);
    }

    protected bool hasBackButton = true;

    public BaseViewModel ( IProgressService progressService , INavigationManager navigationManager ,
                           IBrowserHelper browserHelper )
    {
        _progressService = progressService;
        _navigationManager = navigationManager;
        _browserHelper = browserHelper;
    }

    // Events
    public event PropertyChangedEventHandler? PropertyChanged;

    // Core lifecycle methods with default implementations
    public virtual void BuildRenderTree ( Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder ) { }

    public virtual void OnAfterRender ( bool firstRender ) { }

    public virtual Task OnAfterRenderAsync ( bool firstRender ) => Task.CompletedTask;

    public virtual Task OnPreInitializedAsync () => Task.CompletedTask;
    
    public virtual void OnInitialized ()
    {
    }

    public virtual async Task OnInitializedAsync ()
    {
        ShowProgressIndicator();
        // These two flags go out before any await, so the back button reflects them while loading
        // is in progress.
        _navigationManager.BackHidden = isBackButtonHidden;
        _navigationManager.HasBackButton = hasBackButton;

        try
        {
            IsMobile = await _browserHelper.IsMobile();
            // Subclasses override this hook rather than OnInitializedAsync to get the progress
            // indicator and back-button handling around their load.
            await OnInitializedWithLoadingAsync();
        }
        finally
        {
            // Because this runs in finally, the disabled state and back handler are applied and
            // the indicator hidden even if the browser check or the load throws.
            _navigationManager.BackDisabled = isBackButtonDisabled;
            _navigationManager.SetCustomBackAction(HandleCustomBack);
            HideProgressIndicator();
        }
    }
    
    public virtual async Task OnInitializedWithLoadingAsync ()
    {
        await Task.CompletedTask;
    }

    /// <summary>
    /// Registered with the navigation manager at the end of OnInitializedAsync; the base version
    /// returns false.
    /// </summary>
    public virtual bool HandleCustomBack () => false;

    public virtual void OnParametersSet () { }

    public virtual Task OnParametersSetAsync () => Task.CompletedTask;

    public virtual Task SetParametersAsync ( ParameterView parameters ) => Task.CompletedTask;

    public virtual bool ShouldRender () => true;


    // Helpers: property change notification
    protected virtual void OnPropertyChanged ( [CallerMemberName] string? propertyName = null )
    {
        PropertyChanged?.Invoke(this , new PropertyChangedEventArgs(propertyName));
    }

    protected void SetValue<T> ( ref T backingField , T value ,
                                 [CallerMemberName] string? propertyName = null )
    {
        // The default comparer decides equality, so for example setting IsBusy from true to true
        // changes nothing and notifies no one.
        if ( EqualityComparer<T>.Default.Equals(backingField , value) )
            return;
        backingField = value;
        OnPropertyChanged(propertyName);
    }

    protected void ShowProgressIndicator ( string message = "Loading..." )
    {
        IsBusy = true;
        _progressService.ShowProgressIndicator(message);
    }

    /// <summary>
    /// With hideContent false, the indicator is shown but IsBusy is left as it is. Calls with one
    /// argument bind to the other overload, since it needs no default filled in.
    /// </summary>
    protected void ShowProgressIndicator ( string message , bool hideContent = true )
    {
        if ( hideContent )
        {
            IsBusy = true;
        }

        _progressService.ShowProgressIndicator(message);
    }
    
    /// <summary>
    /// Clears IsBusy, which raises PropertyChanged only if it was set.
    /// </summary>
    public void HideProgressIndicator ()
    {
        IsBusy = false;
        _progressService.HideProgressIndicator();
    }

    // Cleanup
    public virtual void Dispose ()
    {
        // Removes the back action registered in OnInitializedAsync.
        _navigationManager.ClearCustomBackAction();
    }

    public virtual void OnAuthenticationFailed ()
    {
    }
}

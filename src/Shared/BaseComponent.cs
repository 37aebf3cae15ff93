/*
 * Connects a Blazor component to an injected view model by forwarding the component's lifecycle
 * overrides to it. It re-renders whenever the view model raises PropertyChanged. Parameters,
 * render decisions and drawing all go to the view model first, and then to ComponentBase where the
 * base is called.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public abstract class BaseComponent<TViewModel> : 
    ComponentBase, IDisposable where TViewModel : IBaseViewModel
{
    /// <summary>
    /// Set by the renderer from the service container, so the view model type must be registered
    /// there.
    /// </summary>
    [Inject]
    protected TViewModel ViewModel {
        [return: NotNull]
        get;
        set;
    }
    
    protected override void OnInitialized ()
    {
        // Subscribing before the view model's OnInitialized runs means property changes raised
        // during initialization already trigger a re-render.
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;

        ViewModel.OnInitialized();
        base.OnInitialized();
    }

    protected async Task OnPreInitializedAsync()
    {
        await ViewModel.OnPreInitializedAsync();
    }

    protected override async Task OnInitializedAsync()
    {
        await ViewModel.OnInitializedAsync();
        await base.OnInitializedAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        ViewModel.BuildRenderTree(builder);
        base.BuildRenderTree(builder);
    }

    protected override void OnAfterRender (bool firstRender)
    {
        ViewModel.OnAfterRender(firstRender);
        base.OnAfterRender(firstRender);
    }

    protected override void OnParametersSet()
    {
        ViewModel.OnParametersSet();
        base.OnParametersSet();
    }

    protected override async Task OnParametersSetAsync()
    {
        await ViewModel.OnParametersSetAsync();
        await base.OnParametersSetAsync();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await ViewModel.OnAfterRenderAsync(firstRender);
        await base.OnAfterRenderAsync(firstRender);
    }
    
    public override async Task SetParametersAsync ( ParameterView parameters )
    {
        // The view model sees the raw parameters before the base call assigns them and starts the
        // first-render lifecycle.
        await ViewModel.SetParametersAsync(parameters);
        await base.SetParametersAsync(parameters);
    }

    protected override bool ShouldRender ()
    {
        // The render decision rests wholly on the view model; ComponentBase's own ShouldRender is
        // not consulted.
        return ViewModel.ShouldRender();
    }
    
    public virtual void Dispose()
    {
        // Unsubscribing before disposing the view model keeps a late PropertyChanged from calling
        // StateHasChanged on a disposed component.
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        ViewModel.Dispose();
    }

    /// <summary>
    /// Any property name, including null, causes a re-render.
    /// </summary>
    private void OnViewModelPropertyChanged ( object? sender , PropertyChangedEventArgs e )
    {
        StateHasChanged();
    }
}

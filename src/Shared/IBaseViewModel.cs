/*
 * Mirrors the Blazor component lifecycle and rendering methods, so a view model can take part in
 * each stage. It adds OnAuthenticationFailed and OnPreInitializedAsync, and it supports property
 * change notification and disposal.
 */
using System.ComponentModel;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public interface IBaseViewModel : INotifyPropertyChanged, IDisposable
{
    void OnInitialized();
    void OnParametersSet();
    void OnAuthenticationFailed();
    Task OnInitializedAsync();
    Task SetParametersAsync(ParameterView parameters);
    Task OnParametersSetAsync();
    void OnAfterRender(bool firstRender);
    Task OnAfterRenderAsync(bool firstRender);
    Task OnPreInitializedAsync();
    bool ShouldRender();
    void BuildRenderTree(RenderTreeBuilder builder);
}

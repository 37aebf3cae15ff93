/*
 * A generic key-value store with an OnChange event that carries a string.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery;

public interface IGalleryStateService
{
    event Action<string> OnChange;
    void SetData<T>(string key, T value);
    T GetData<T>(string key);
}

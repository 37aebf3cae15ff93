/*
 * Reads a public property by name through reflection, returning null when the type has no such
 * property.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public static class ObjectHelper
{
    public static object? GetPropertyValue(object obj, string propertyName)
    {
        var propInfo = obj.GetType().GetProperty(propertyName);
        return propInfo?.GetValue(obj, null);
    }
}

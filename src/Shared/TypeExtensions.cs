/*
 * Returns a type's name without the generic arity suffix, e.g. List<int> gives List instead of
 * List`1. Non-generic types return their plain Name.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public static class TypeExtensions
{
    public static string ToGenericTypeString(this Type type)
    {
        if (!type.IsGenericType)
            return type.Name;

        string typeName = type.GetGenericTypeDefinition().Name;
        if (!typeName.Contains("`"))
            return typeName;

        return typeName.Substring(0, typeName.IndexOf('`'));
    }
}

/*
 * A read-only code and name pair for a state or province.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

public interface IStateOrProvinceModel
{
    string Code { get; }
    string Name { get; }
}

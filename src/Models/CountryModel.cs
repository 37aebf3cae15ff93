/*
 * Country code and name pair; both stay null with the parameterless constructor.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

public class CountryModel
{
	public CountryModel() {}
	public CountryModel(string code, string name)
	{
		CountryCode = code;
		CountryName = name;
	}
	public string? CountryCode { get; set; }
	public string? CountryName { get; set; }
}

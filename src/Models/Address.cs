/*
 * Describes a postal address through IUserAddress and implements it for profile editing. Every
 * field except Address2 is required, and Zip is also checked by ZipCodeValidation, which is given
 * the name of the Country property.
 */
using System.ComponentModel.DataAnnotations;
using ELLEDEX.Blazor.Consumer.Site.Client.Common;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

/// <summary>
/// Defines an interface to hold an address information.
/// </summary>
public interface IUserAddress
{
	string Address1 { get; set; }
	string Address2 { get; set; }
	string City { get; set; }
	string Country { get; set; }
	string State { get; set; }
	string Zip { get; set; }
}

/// <summary>
/// User profile address information.
/// </summary>
public class AddressProfileModel : IUserAddress
{
	[Required(ErrorMessage = "Required")]
	public required string Address1 { get; set; }

	/// <summary>
	/// Optional second line; it defaults to an empty string so it is never null.
	/// </summary>
	public string Address2 { get; set; } = string.Empty;

	[Required(ErrorMessage = "Required")]
	public required string City { get; set; }

	[Required(ErrorMessage = "Required")]
	public required string Country { get; set; }

	[Required(ErrorMessage = "Required")]
	public required string State { get; set; }

	/// <summary>
	/// Zip is not a required member, but Empty() still sets it. The attribute receives
	/// nameof(Country), so renaming Country keeps that link intact.
	/// </summary>
	[Required(ErrorMessage = "Required")]
	[ZipCodeValidation(nameof(Country))]
	public string Zip { get; set; }

	public static AddressProfileModel Empty() => new()
	{
		Address1 = string.Empty,
		Address2 = string.Empty,
		City = string.Empty,
		Country = string.Empty,
		State = string.Empty,
		Zip = string.Empty
	};
}

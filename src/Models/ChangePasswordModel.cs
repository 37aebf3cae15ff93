/*
 * Holds the current, new and confirmation passwords for a password change. All three are required,
 * and the last two also run the custom NewPasswordValidation and ConfirmPasswordValidation
 * attributes.
 */
using System.ComponentModel.DataAnnotations;

using ELLEDEX.Blazor.Consumer.Site.Client.Common;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

/// <summary>
/// Change user password model
/// </summary>
public class ChangePasswordModel
{
	[Required(ErrorMessage = "Required")]
	public required string CurrentPassword { get; set; }

	[Required(ErrorMessage = "Required")]
	[NewPasswordValidation]
	public required string NewPassword { get; set; }

	[Required(ErrorMessage = "Required")]
	[ConfirmPasswordValidation]
	public required string ConfirmNewPassword { get; set; }
	
	/// <summary>
	/// Sets every required member to an empty string, and Required rejects empty strings by
	/// default. A fresh form therefore starts invalid.
	/// </summary>
	public static ChangePasswordModel Empty() => new()
	{
		CurrentPassword = string.Empty,
		NewPassword = string.Empty,
		ConfirmNewPassword = string.Empty
	};
}

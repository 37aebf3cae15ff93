/*
 * Holds the serial number and modem ID entered to activate a device. Each must be exactly 15
 * characters long, and Empty() gives a blank instance to bind a form to.
 */
using System.ComponentModel.DataAnnotations;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

/// <summary>
/// Device information used for activation.
/// </summary>
public class ActivateDeviceModel
{
	[Required(ErrorMessage = "Required")]
	[Length(15, 15, ErrorMessage = "Must contain 15 digits.")]
	public required string SerialNumber { get; set; }

	[Required(ErrorMessage = "Required")]
	[Length(15, 15, ErrorMessage = "Must contain 15 digits.")]
	public required string ModemID { get; set; }

	public static ActivateDeviceModel Empty() => new()
	{
		SerialNumber = string.Empty,
		ModemID = string.Empty
	};
}

/*
 * Checks asynchronously a device serial number together with its MEID, and whether the current
 * user is valid.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public interface IValidationHelper
{
    Task<bool> ValidateDevice(string deviceSN, string meid);
    Task<bool> IsUserValid();
}

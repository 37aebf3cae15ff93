/*
 * Fetches the HpmpParams model asynchronously through one call that takes no arguments.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.Zuora;

public interface IZuoraService
{
    Task<HpmpParams> GetHpmpParams();
}

/*
 * The state counterpart of ProvinceModel, with the same shape under IStateOrProvinceModel. Code
 * and Name fall back to empty strings when unset.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class StateModel : IStateOrProvinceModel
    {
        public StateModel() { }
        public StateModel(string code, string name)
        {
            StateCode = code;
            StateName = name;
        }

        public string? StateCode { get; set; }
        public string? StateName { get; set; }
        public string Code => StateCode ?? string.Empty;
        public string Name => StateName ?? string.Empty;
    }
}

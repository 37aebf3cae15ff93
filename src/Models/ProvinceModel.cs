/*
 * A province code and name behind IStateOrProvinceModel. Code and Name return empty strings
 * instead of null, so shared callers need no null checks.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class ProvinceModel : IStateOrProvinceModel
    {
        public ProvinceModel() { }
        public ProvinceModel(string code, string name)
        {
            ProvinceCode = code;
            ProvinceName = name;
        }

        public string? ProvinceCode { get; set; }
        public string? ProvinceName { get; set; }
        public string Code => ProvinceCode ?? string.Empty;
        public string Name => ProvinceName ?? string.Empty;
    }
}

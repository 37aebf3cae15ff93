// Stands for the consumer API's account operations (profile, state/zip check, password, deletion) and the server
// services' account details: the signed-in user's profile, seeded from the e-mail with a sample US address.
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public sealed partial class UserStore
{
    public UserDetailsResponse Profile => field ??= SeedProfile(Email);
    public string Password { get; set; } = Account.SeedPassword;
    public bool MarkedForDeletion { get; set; }

    static UserDetailsResponse SeedProfile(string email)
    {
        var name = email.Split('@')[0].Split('.', '_', '-');
        return new()
        {
            Username = email, FirstName = Title(name[0]), LastName = name.Length > 1 ? Title(name[^1]) : "Sample",
            Address1 = "1200 Congress Avenue", Address2 = "", City = "Austin", State = "TX", Country = "US", Zip = "78701",
            PrimaryPhone = "5125550100", SecondaryPhone = "",
        };
    }

    static string Title(string s) => s.Length == 0 ? s : char.ToUpperInvariant(s[0]) + s[1..];
}

public static class Account
{
    public const string SeedPassword = "Trail#Cam2024";

    /// <summary>The first characters of the zip or postal codes of some states and provinces.</summary>
    static readonly Dictionary<string, string[]> Prefixes = new()
    {
        ["US:TX"] = ["75", "76", "77", "78", "79", "885"], ["US:NY"] = ["10", "11", "12", "13", "14"],
        ["US:CA"] = ["90", "91", "92", "93", "94", "95", "96"], ["US:FL"] = ["32", "33", "34"], ["US:MN"] = ["55", "56"],
        ["US:MI"] = ["48", "49"], ["US:PA"] = ["15", "16", "17", "18", "19"], ["US:WI"] = ["53", "54"], ["US:GA"] = ["30", "31", "398"],
        ["CA:ON"] = ["K", "L", "M", "N", "P"], ["CA:QC"] = ["G", "H", "J"], ["CA:BC"] = ["V"], ["CA:AB"] = ["T"],
        ["CA:MB"] = ["R"], ["CA:SK"] = ["S"], ["CA:NS"] = ["B"], ["CA:NB"] = ["E"],
    };

    public static void Map(WebApplication app)
    {
        app.MapApi("core/AccountDetails", (u, a) =>
            a.Get<string>("userId") == u.UserId.ToString() ? u.Profile : throw new ApiError(403, "Not the signed-in user."));
        app.MapApi("server/GetAccountDetails", (u, a) => u.Profile);
        app.MapApi("core/AccountUpdate", (u, a) =>
        {
            var p = a.Get<UpdateAccountParameters>("request") ?? throw new ApiError(400, "No profile.");
            if (string.IsNullOrEmpty(p.Email) || !string.Equals(p.Email, p.ConfirmEmail, StringComparison.OrdinalIgnoreCase)) throw new ApiError(400, "The e-mails differ.");
            var d = u.Profile;
            (d.FirstName, d.LastName, d.Address1, d.Address2, d.City, d.Country, d.State, d.Zip, d.PrimaryPhone, d.SecondaryPhone, d.Username) =
                (p.FirstName, p.LastName, p.Address1, p.Address2, p.City, p.Country, p.State, p.PostalCode, p.PrimaryPhone, p.SecondaryPhone, p.Email.ToLowerInvariant());
            return new UpdateAccountResponse { Result = true };
        });
        app.MapApi("core/IsValidStateZipCombo", (u, a) => new BoolValueResponse
        {
            Response = Prefixes.TryGetValue($"{a.Get<string>("country")}:{a.Get<string>("state")}".ToUpperInvariant(), out var prefixes)
                && prefixes.Any(p => a.Get<string>("zip")?.Trim().StartsWith(p, StringComparison.OrdinalIgnoreCase) == true),
        });
        app.MapApi("core/UpdatePassword", (u, a) =>
        {
            var p = a.Get<UpdatePasswordParameters>("request") ?? throw new ApiError(400, "No password.");
            if (p.OldPassword != u.Password) throw new ApiError(400, "The current password is incorrect.");
            if (string.IsNullOrEmpty(p.NewPassword) || p.NewPassword != p.NewPasswordConfirmation) throw new ApiError(400, "The new passwords differ.");
            u.Password = p.NewPassword;
            return new UpdatePasswordResponse();
        });
        app.MapApi("core/MarkForDeletion", (u, a) => { u.MarkedForDeletion = true; });
    }
}

/*
 * Tests of the account pages, run with bUnit against the shared Backend fixture. Msal stands in
 * for the MSAL token provider and sign-out service. Msal.Context builds a client context,
 * registers a provider holding a backend-issued token for the given e-mail (or none), renders the
 * dialog host and navigates to the start path. SignInTests share one non-parallel collection and
 * log out first, because the sign-in gate keeps static state. Most AccountTests sign in under
 * their own e-mail, so each works on a separate backend store.
 */
using System.ComponentModel.DataAnnotations;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.ConfirmationModal;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.AccountDeletion;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.Auth;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManageAccount;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.Profile;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Authentication;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Profile;
using ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Tests;

/// <summary>MSAL here (answering later, as its script does): a silent token once <see cref="Token"/> is set, else the
/// sign-in redirect; sign-out keeps its return URL.</summary>
public sealed class Msal : IAccessTokenProvider, IRemoteAuthenticationService<RemoteAuthenticationState>
{
    /// <summary>
    /// Null means not signed in; a test can set it midway to act as if MSAL now holds a session.
    /// </summary>
    public string? Token { get; set; }
    /// <summary>
    /// Only SignOutAsync sets this, from the context's state; it stays null when no state was
    /// passed.
    /// </summary>
    public string? SignedOutTo { get; private set; }

    /// <summary>
    /// Delegates with default options, so both overloads answer from Token alone; the options, such
    /// as scopes, are never read.
    /// </summary>
    public ValueTask<AccessTokenResult> RequestAccessToken() => RequestAccessToken(new AccessTokenRequestOptions());

    public async ValueTask<AccessTokenResult> RequestAccessToken(AccessTokenRequestOptions options)
    {
        // The result always arrives after an await, so callers cannot rely on getting it
        // synchronously.
        await Task.Yield();
        // Without a token the result asks for a redirect to authentication/login; with one it
        // succeeds, and the token expires an hour from now.
        return Token is null
            ? new AccessTokenResult(AccessTokenResultStatus.RequiresRedirect, null, "authentication/login", null)
            : new AccessTokenResult(AccessTokenResultStatus.Success, new AccessToken { Value = Token, Expires = DateTimeOffset.Now.AddHours(1) }, null, null);
    }

    public Task<RemoteAuthenticationResult<RemoteAuthenticationState>> SignOutAsync(RemoteAuthenticationContext<RemoteAuthenticationState> context)
    {
        SignedOutTo = context.State?.ReturnUrl;
        // Reports a redirect but navigates nowhere, so tests check SignedOutTo and local storage
        // instead.
        return Task.FromResult(new RemoteAuthenticationResult<RemoteAuthenticationState> { Status = RemoteAuthenticationStatus.Redirect });
    }

    /// <summary>
    /// A call to any of these three throws NotSupportedException, so a test that reached them would
    /// fail.
    /// </summary>
    public Task<RemoteAuthenticationResult<RemoteAuthenticationState>> SignInAsync(RemoteAuthenticationContext<RemoteAuthenticationState> context) => throw new NotSupportedException();
    public Task<RemoteAuthenticationResult<RemoteAuthenticationState>> CompleteSignInAsync(RemoteAuthenticationContext<RemoteAuthenticationState> context) => throw new NotSupportedException();
    public Task<RemoteAuthenticationResult<RemoteAuthenticationState>> CompleteSignOutAsync(RemoteAuthenticationContext<RemoteAuthenticationState> context) => throw new NotSupportedException();

    /// <summary>A context as <see cref="Client.Context"/> makes it, with this MSAL signed in as <paramref name="email"/>,
    /// the dialog host and the browser at <paramref name="path"/>.</summary>
    public static BunitContext Context(Backend backend, string? email, string path) => Context(backend, email, path, out _);

    public static BunitContext Context(Backend backend, string? email, string path, out IRenderedComponent<ConfirmationModal> modal)
    {
        var ctx = Client.Context(backend, email);
        // Registered before the first render, because bUnit accepts no new services once its
        // provider is built; a null e-mail gives a null token, so the user starts signed out.
        ctx.Services.AddSingleton<IAccessTokenProvider>(new Msal { Token = email is null ? null : backend.Token(email) });
        // The dialog host is rendered first, so dialogs opened by pages show in it, and the caller
        // gets it back to assert on.
        modal = ctx.Render<ConfirmationModal>();
        // Navigating before the page renders lets the page read the start path and its query, such
        // as ?token=.
        ctx.Services.GetRequiredService<NavigationManager>().NavigateTo(path);
        return ctx;
    }

    /// <summary>
    /// Casts back the provider Context registered; it would throw InvalidCastException if another
    /// IAccessTokenProvider were resolved.
    /// </summary>
    public static Msal Of(BunitContext ctx) => (Msal)ctx.Services.GetRequiredService<IAccessTokenProvider>();
}

/// <summary>The sign-in gate keeps its last sign-in time in a static five-minute window: these tests run alone,
/// each starting signed out (Logout resets the window).</summary>
[CollectionDefinition("SignIn", DisableParallelization = true)]
public class SignInCollection;

[Collection("SignIn")]
public class SignInTests(Backend backend) : IClassFixture<Backend>
{
    static async Task SignedOut(BunitContext ctx) => await ctx.Services.GetRequiredService<IMMAuthenticationService>().Logout();

    [Fact]
    public async Task ATokenOnThePageSignsInAndABadOneGoesToLogin()
    {
        // A token that does not parse must neither sign in nor be stored, and the page must send
        // the browser to login.
        using (var ctx = Msal.Context(backend, null, "/manage-account?token=not-a-token"))
        {
            await SignedOut(ctx);
            var page = ctx.Render<ManageAccount>();
            // Sign-in runs asynchronously, so the redirect is awaited rather than checked right
            // after rendering.
            page.WaitForAssertion(() => Assert.EndsWith("/authentication/login", ctx.Services.GetRequiredService<NavigationManager>().Uri));
            Assert.False(page.Instance.IsAuthenticated);
            Assert.False(ctx.Services.GetRequiredService<MemoryLocalStorage>().Items.ContainsKey("MMBlazorBearerToken"));
        }

        // No Logout here: the first block already cleared the gate, and its bad token did not sign
        // in.
        using (var ctx = Msal.Context(backend, null, "/manage-account?token=" + backend.Token("mobile.user@example.com")))
        {
            var page = ctx.Render<ManageAccount>();
            page.WaitForAssertion(() => Assert.True(page.Instance.IsAuthenticated));
            // After a valid token, the page stays at the URL that carried it instead of
            // redirecting.
            Assert.Contains("/manage-account?token=", ctx.Services.GetRequiredService<NavigationManager>().Uri);
        }
    }

    [Fact]
    public async Task SignInReturnsToThePageAskedForAndTheRootGoesToTheGallery()
    {
        using var ctx = Msal.Context(backend, null, "/manage-account");
        var msal = Msal.Of(ctx);
        var nav = ctx.Services.GetRequiredService<NavigationManager>();
        await SignedOut(ctx);
        ctx.Render<ManageAccount>().WaitForAssertion(() => Assert.EndsWith("/authentication/login", nav.Uri));
        // The redirect to login first saves the requested page in local storage under MMAuthState.
        Assert.Contains("manage-account", ctx.Services.GetRequiredService<MemoryLocalStorage>().Items["MMAuthState"]);

        // Giving MSAL a token now acts as a return from login; a fresh render runs the sign-in
        // check again at the root.
        msal.Token = backend.Token("returning.user@example.com");
        nav.NavigateTo("/");
        ctx.Render<ManageAccount>().WaitForAssertion(() => Assert.EndsWith("/manage-account", nav.Uri));
        // The saved page is used once and then removed from storage.
        Assert.False(ctx.Services.GetRequiredService<MemoryLocalStorage>().Items.ContainsKey("MMAuthState"));

        // With no saved page left, the root goes to the gallery.
        nav.NavigateTo("/");
        ctx.Render<ManageAccount>().WaitForAssertion(() => Assert.EndsWith("/gallery", nav.Uri));
    }

    [Fact]
    public async Task TheDemoAccountGetsTheBlockingDialogAndNoPage()
    {
        using var ctx = Msal.Context(backend, null, "/manage-account?token=" + backend.Token("demo@demo-account.example"), out var modal);
        await SignedOut(ctx);
        var loc = ctx.Services.GetRequiredService<IStringLocalizer<App>>();
        var page = ctx.Render<ManageAccount>();
        // The dialog text is compared through the localizer, so the test follows the resource
        // rather than a fixed string.
        modal.WaitForAssertion(() => Assert.Contains(loc["Alert_DemoAccountNoAccess"].Value, modal.Markup));
        Assert.False(page.Instance.IsAuthenticated);
        // The ^= selector matches any element whose data-testid starts with the constant.
        modal.Find($"[data-testid^='{ConfirmationModal.BUTTON_OK_AUTOMATION_ID}']").Click();
        modal.WaitForAssertion(() => Assert.DoesNotContain("modal-background", modal.Markup));
        // Dismissing the dialog does not sign the demo account in.
        page.WaitForAssertion(() => Assert.False(page.Instance.IsAuthenticated));
    }
}

public class AccountTests(Backend backend) : IClassFixture<Backend>
{
    [Fact]
    public void TheAccountMenuLinksSignsOutAndOpensTheApp()
    {
        using var ctx = Msal.Context(backend, "menu.user@example.com", "/manage-account");
        var msal = Msal.Of(ctx);
        var nav = ctx.Services.GetRequiredService<NavigationManager>();
        var page = ctx.Render<ManageAccount>();
        // a link's click is tried again until the page has loaded and rendered its handlers
        void Click(string testId, Func<bool> done) =>
            page.WaitForAssertion(() => { page.Find($"[data-testid^='{testId}']").Click(); Assert.True(done()); }, TimeSpan.FromSeconds(10));
        // bUnit renders no router, so ManageAccount stays rendered after each navigation and the
        // next link is clicked on the same markup.
        Click(ManageAccount.MANAGE_ACCOUNT_NAVIGATE_TO_PROFILE_PAGE_AUTOMATION_ID, () => page.Instance.IsAuthenticated && nav.Uri.EndsWith("/profile"));
        Click(ManageAccount.MANAGE_ACCOUNT_NAVIGATE_TO_MANAGE_SUBSCRIPTIONS_PAGE_AUTOMATION_ID, () => nav.Uri.EndsWith("/manage-subscriptions"));
        // The app button only calls JavaScript, which bUnit records, so the check is that the call
        // was made.
        Click(ManageAccount.MANAGE_ACCOUNT_NAVIGATE_TO_APP_BUTTON_AUTOMATION_ID, () => ctx.JSInterop.Invocations["openDeepLinkWithFallback"].Count > 0);
        Assert.StartsWith("https://localhost/app/?", ctx.JSInterop.Invocations["openDeepLinkWithFallback"][0].Arguments.Single() as string);
        // Sign-out only navigates to /authentication/logout; rendering Authentication with the
        // logout action then runs the step that clears storage and calls SignOutAsync.
        Click(ManageAccount.MANAGE_ACCOUNT_SIGN_OUT_BUTTON_AUTOMATION_ID, () => nav.Uri.EndsWith("/authentication/logout"));
        ctx.Render<Authentication>(p => p.Add(a => a.Action, "logout"));
        Assert.False(ctx.Services.GetRequiredService<MemoryLocalStorage>().Items.ContainsKey("MMBlazorBearerToken"));
        // The logout step passes /authentication/login as its return URL, which Msal records.
        Assert.Equal("/authentication/login", msal.SignedOutTo);
    }

    [Fact]
    public void TheProfileLoadsAndSavesWithAToast()
    {
        const string email = "jane.doe@example.com";
        using var ctx = Msal.Context(backend, email, "/profile");
        var toasts = new List<NotificationMessage>();
        // Toasts go through the notification service, so its events are collected to check for the
        // success message.
        ctx.Services.GetRequiredService<INotificationService>().MessageReceived += toasts.Add;
        var page = ctx.Render<Profile>();
        page.WaitForElement("#floatingInputFirstName", TimeSpan.FromSeconds(10));
        // These expected values are the backend's profile for this e-mail, read back into the
        // form.
        Assert.Equal("Jane", page.Find("#floatingInputFirstName").GetAttribute("value"));
        Assert.Equal("78701", page.Find("#floatingInputZip").GetAttribute("value"));
        Assert.Equal(email, page.Find("#floatingInputConfirmEmail").GetAttribute("value"));
        // Save stays disabled until a field differs from what was loaded.
        Assert.True(Save(page).HasAttribute("disabled"));

        page.Find("#floatingInputFirstName").Input("Janet");
        page.Find("#floatingInputZip").Input("78702");
        page.WaitForAssertion(() => Assert.False(Save(page).HasAttribute("disabled")));
        Save(page).Click();
        page.WaitForAssertion(() => Assert.Contains(toasts, t => t.MessageType == MessageType.Success));
        // The saved values reach the backend store, and the username stays the e-mail.
        Assert.Equal(("Janet", "78702", email), (backend.Store(email).Profile.FirstName, backend.Store(email).Profile.Zip, backend.Store(email).Profile.Username));
    }

    /// <summary>
    /// Found anew on each call, since an element found before a re-render does not show the new
    /// markup.
    /// </summary>
    static AngleSharp.Dom.IElement Save(IRenderedComponent<Profile> page) =>
        page.Find($"[data-testid^='{Profile.BUTTON_PROFILE_SAVE_SETTINGS_AUTOMATION_ID}']");

    [Theory]
    [InlineData("US", "TX", "78746", null)]
    [InlineData("US", "TX", "10001", "InvalidZipStateCountryCombo")]
    [InlineData("CA", "ON", "K1A 0B1", null)]
    [InlineData("CA", "QC", "K1A 0B1", "InvalidPostalCodeProvinceCombo")]
    [InlineData("US", "TX", "787", "ZipCodeLength")]
    public void TheProfileChecksTheZipAgainstTheState(string country, string state, string zip, string? error)
    {
        using var ctx = Msal.Context(backend, "zip.user@example.com", "/profile");
        var loc = ctx.Services.GetRequiredService<IStringLocalizer<App>>();
        var page = ctx.Render<Profile>();
        // The same city is entered in every case, so only country, state and zip vary between
        // cases.
        page.WaitForElement("#floatingInputCountry", TimeSpan.FromSeconds(10)).Change(country);
        page.Find("#floatingInputCity").Input("Ottawa");
        page.Find("#floatingInputState").Change(state);
        page.Find("#floatingInputZip").Input(zip);
        // Save is disabled exactly when a message is expected.
        page.WaitForAssertion(() => Assert.Equal(error is not null, Save(page).HasAttribute("disabled")));
        // The 5 fills the message's placeholder, so the expected text is the resource formatted
        // with 5.
        if (error is not null) Assert.Contains(loc[error, 5].Value, page.Markup);
    }

    [Fact]
    public void LeavingTheProfileWithUnsavedChangesAsksFirst()
    {
        using var ctx = Msal.Context(backend, "unsaved.user@example.com", "/profile", out var modal);
        var nav = ctx.Services.GetRequiredService<NavigationManager>();
        // The app's back navigation is used, since it is what asks about unsaved changes.
        var back = ctx.Services.GetRequiredService<INavigationManager>();
        var page = ctx.Render<Profile>();
        page.WaitForElement("#floatingInputLastName", TimeSpan.FromSeconds(10)).Input("Changed");

        // Runs on the renderer's dispatcher, as the dialog it opens must render there; No keeps
        // the page.
        page.InvokeAsync(back.NavigateBack);
        modal.WaitForElement($"[data-testid^='{ConfirmationModal.BUTTON_NO_AUTOMATION_ID}']").Click();
        Assert.EndsWith("/profile", nav.Uri);
        page.InvokeAsync(back.NavigateBack);
        // Yes discards the changes and lets the back navigation go ahead.
        modal.WaitForElement($"[data-testid^='{ConfirmationModal.BUTTON_YES_AUTOMATION_ID}']").Click();
        Assert.True(SpinWait.SpinUntil(() => nav.Uri.EndsWith("/manage-account"), TimeSpan.FromSeconds(5))); // the dialog runs off the page's flow
    }

    [Fact]
    public async Task ChangingThePasswordShowsAWrongCurrentOneAndSavesARightOne()
    {
        const string email = "password.user@example.com";
        using var ctx = Msal.Context(backend, email, "/change-password", out var modal);
        var loc = ctx.Services.GetRequiredService<IStringLocalizer<App>>();
        // The view model is driven directly, without rendering the page, while the dialog host
        // shows its success message.
        var page = ctx.Services.GetRequiredService<ChangePasswordViewModel>();
        // Kept to check that a successful change replaces the form key, which resets the form.
        var key = page.FormKey;
        page.ChangePasswordModel = new ChangePasswordModel { CurrentPassword = "Wrong#Pass1", NewPassword = "New#Password1", ConfirmNewPassword = "New#Password1" };
        // A wrong current password makes the handler return false and set PasswordNotCorrect.
        Assert.False(await modal.InvokeAsync(page.HandleChangePassword));
        Assert.True(page.PasswordNotCorrect);

        // The flag is cleared first, so the next assertion shows the second call leaves it false.
        page.HandleClearPasswordIncorrect();
        page.ChangePasswordModel.CurrentPassword = Account.SeedPassword;
        Assert.True(await modal.InvokeAsync(page.HandleChangePassword));
        Assert.False(page.PasswordNotCorrect);
        Assert.NotEqual(key, page.FormKey);
        modal.WaitForAssertion(() => Assert.Contains(loc["PasswordSuccessfullyChanged"].Value, modal.Markup));
        // The backend now holds the new password for this user.
        Assert.Equal("New#Password1", backend.Store(email).Password);
    }

    [Theory]
    [InlineData("Short#1", "Short#1", "InvalidPasswordError", 60)]
    [InlineData("NoSpecials12", "NoSpecials12", "InvalidPasswordError", 60)]
    [InlineData("Has space#1", "Has space#1", "NoSpacesError", 80)]
    [InlineData(Account.SeedPassword, Account.SeedPassword, "NewPasswordMatchCurrentPasswordError", 80)]
    [InlineData("Good#Pass1", "Good#Pass2", "ConfirmPasswordError", 80)]
    [InlineData("Good#Pass1!", "Good#Pass1!", null, 100)]
    public void ThePasswordRulesAndStrength(string password, string confirm, string? error, int strength)
    {
        // No e-mail is needed, because only validation and the strength meter run; nothing is sent
        // to the backend.
        using var ctx = Client.Context(backend);
        var loc = ctx.Services.GetRequiredService<IStringLocalizer<App>>();
        var form = ctx.Services.GetRequiredService<ChangePasswordFormViewModel>();
        form.ChangePasswordModel = new ChangePasswordModel { CurrentPassword = Account.SeedPassword, NewPassword = password, ConfirmNewPassword = confirm };
        var results = new List<ValidationResult>();
        // Every property is validated, and the provider is passed so validation can get services
        // through the context.
        Validator.TryValidateObject(form.ChangePasswordModel, new ValidationContext(form.ChangePasswordModel, ctx.Services, null), results, true);
        // Each case expects exactly one localized message, or none.
        Assert.Equal(error is null ? [] : [loc[error].Value], results.Select(r => r.ErrorMessage));
        // Strength depends only on the new password, so the mismatched confirm case still scores
        // 80.
        form.CheckPasswordStrength(password);
        Assert.Equal(strength, form.PasswordStrength);
    }

    [Fact]
    public void DeletingTheAccountAsksThenMarksIt()
    {
        const string email = "leaving.user@example.com";
        using var ctx = Msal.Context(backend, email, "/account-delete", out var modal);
        var page = ctx.Render<AccountDeletion>();
        page.WaitForElement($"[data-testid^='{AccountDeletion.ACCOUNT_DELETION_DELETE_BUTTON}']", TimeSpan.FromSeconds(10)).Click();
        // Choosing No leaves the account unmarked.
        modal.WaitForElement($"[data-testid^='{ConfirmationModal.BUTTON_NO_AUTOMATION_ID}']").Click();
        Assert.False(backend.Store(email).MarkedForDeletion);

        page.Find($"[data-testid^='{AccountDeletion.ACCOUNT_DELETION_DELETE_BUTTON}']").Click();
        modal.WaitForElement($"[data-testid^='{ConfirmationModal.BUTTON_YES_AUTOMATION_ID}']").Click();
        // After Yes the page goes to the profile and the backend marks the account for deletion.
        page.WaitForAssertion(() => Assert.EndsWith("/profile", ctx.Services.GetRequiredService<NavigationManager>().Uri));
        Assert.True(backend.Store(email).MarkedForDeletion);
    }
}

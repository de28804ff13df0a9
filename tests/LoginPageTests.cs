/*
 * Tests the login page Default.aspx on the shared started site. SignIn loads the page, optionally
 * with a query, and posts a name and password; the password defaults to TestRepository.Password.
 * Each named account is expected to give one outcome: a welcome, a failure message, a lock, a
 * forced password change or a redirect for an application. Results are checked through the page
 * text, resource strings from Browser.Resource, cookies and the final URL.
 */
using System;
using System.Text;
using Talmerex.VisualGuard.Security;
using VGLibrary;
using Xunit;

namespace Security.Tests
{
    /// <summary>The login page on the started site.</summary>
    [Collection("Site")]
    public class LoginPageTests
    {
        /// <summary>
        /// Sent Base64-encoded as appId and expected back, encoded the same way, in the
        /// VGWebPortalAppId cookie.
        /// </summary>
        private const string ApplicationId = "8b3e4d20-4f6b-4c79-9c20-3d4e5f607182";
        private readonly SiteFixture mSite;

        public LoginPageTests(SiteFixture site)
        {
            mSite = site;
        }

        /// <summary>
        /// The page is fetched before the post, so the sign-in posts back to the form the site
        /// rendered. query is appended to Default.aspx as is and must start with "?".
        /// </summary>
        private Browser SignIn(string userName, string password = TestRepository.Password, string query = "")
        {
            Browser browser = mSite.NewBrowser();
            browser.Get("Default.aspx" + query);
            browser.Post("txtUserName", userName, "txtPassword", password, "btnSignIn", "Sign in");
            return browser;
        }

        [Fact]
        public void SignIn_ShowsTheWelcomeTextAndTheAdministrationAndLogOutLinks()
        {
            Browser browser = SignIn("admin");

            Assert.Contains("admin", browser.Text("lblUserMessage"));
            browser.Name("lnkAdministration");
            browser.Name("lnkLogOut");
        }

        [Fact]
        public void SignIn_ShowsTheMessageOfEachFailure()
        {
            // Each account gives its own message: a wrong password, then accounts that are locked,
            // not approved, expired, or not yet valid.
            Assert.Contains(Browser.Resource("InvalidUser"), SignIn("jdoe", "wrong").Html);
            Assert.Contains(Browser.Resource("LockedAccount"), SignIn("locked").Html);
            Assert.Contains(Browser.Resource("UnApprovedAccount"), SignIn("pending").Html);
            Assert.Contains(Browser.Resource("InValidAccount"), SignIn("expired").Html);
            Assert.Contains(Browser.Resource("UnAvailableAccount"), SignIn("future").Html);
        }

        [Fact]
        public void SignIn_LocksTheAccountAtTheBadLoginLimit()
        {
            // After two wrong passwords, the third wrong one must report both the invalid login
            // and the lock. Then even the right password meets the lock.
            SignIn("guarded", "wrong");
            SignIn("guarded", "wrong");

            Assert.Contains(Browser.Resource("InvalidUser") + " " + Browser.Resource("LockedAccount"), SignIn("guarded", "wrong").Html);
            Assert.Contains(Browser.Resource("LockedAccount"), SignIn("guarded").Html);
        }

        [Fact]
        public void SignInForAnApplication_SendsTheBrowserToTheReplyUrlWithANewToken()
        {
            // Base64 can contain +, / and =, so the encoded id is also URL-escaped before it goes
            // in the query.
            string appId = Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(ApplicationId)));
            string reply = Uri.EscapeDataString(mSite.BaseUrl + "NoAccess.aspx?x=1&VGToken=old");

            Browser browser = SignIn("jdoe", query: "?appId=" + appId + "&WReply=" + reply);

            Assert.Equal("/NoAccess.aspx", browser.Url.AbsolutePath);
            // The old VGToken in the reply URL is dropped and a new 32-hex token is put first,
            // while x=1 is kept.
            Assert.Matches("^\\?VGToken=[0-9a-f]{32}&x=1$", browser.Url.Query);
            Assert.Equal(ApplicationId, Encoding.UTF8.GetString(Convert.FromBase64String(browser.Cookie("VGWebPortalAppId"))));
            // mary signs in to the same application and gets the unauthorized message instead of a
            // redirect.
            Assert.Contains(Browser.Resource("UnAuthorizedUser"), SignIn("mary", query: "?appId=" + appId + "&WReply=" + reply).Html);
        }

        [Fact]
        public void FirstLogon_ChangesThePasswordOnceTheOldOneAndThePolicyAreMet()
        {
            Browser browser = SignIn("newbie");
            browser.Name("txtOldPassword");

            // A wrong old password, then a new one that fails the policy, each keep the change
            // form with their message. Only the third post changes the password.
            browser.Post("txtOldPassword", "wrong", "txtNewPassword", "N3wPassword", "txtConfirmation", "N3wPassword", "btnOK", "OK");
            Assert.Contains(Browser.Resource("VerifyOldPassword"), browser.Text("lblMessage"));
            browser.Post("txtOldPassword", TestRepository.Password, "txtNewPassword", "short", "txtConfirmation", "short", "btnOK", "OK");
            Assert.Contains(Browser.Resource("ChangePasswordPolicyValidation"), browser.Text("lblMessage"));
            browser.Post("txtOldPassword", TestRepository.Password, "txtNewPassword", "N3wPassword", "txtConfirmation", "N3wPassword", "btnOK", "OK");
            // Only the resource text before its first "<" is matched, so any markup the page adds
            // to the message does not matter.
            Assert.Contains(Browser.Resource("PasswordChangedSuccessfullyMessage").Split('<')[0], browser.Html);

            Assert.Contains("newbie", SignIn("newbie", "N3wPassword").Text("lblUserMessage"));
        }

        private Browser ChooseFrench(string path)
        {
            Browser browser = mSite.NewBrowser();
            browser.Get(path);
            // Finds the postback target of the French link inside its HTML-encoded quotes and
            // posts it as __EVENTTARGET, as a click on that link would. [$] matches the literal $
            // that joins the control ids.
            browser.Post("__EVENTTARGET", System.Text.RegularExpressions.Regex.Match(browser.Html, "(?:&#39;|&quot;)([^&]*[$]lnkfran[^&]*)(?:&#39;|&quot;)").Groups[1].Value);
            return browser;
        }

        [Fact]
        public void Language_ComesFromTheLinksTheQueryAndTheBrowser()
        {
            Browser browser = ChooseFrench("Default.aspx");

            Assert.Equal("fr-FR", browser.Cookie("UserLanguage"));
            Assert.Contains("français", browser.Text("lnkLanguage"));
            Assert.Contains("español", mSite.NewBrowser().Get("Default.aspx?hl=es-ES"));
            // The second Get argument gives the browser's language list, here Japanese first.
            Assert.Contains("日本語", mSite.NewBrowser().Get("Default.aspx", "ja,en;q=0.5"));

            // A language link replaces the hl parameter, first or not, and keeps the others.
            Assert.Equal("?hl=fr-FR&x=1", ChooseFrench("Default.aspx?hl=es-ES&x=1").Url.Query);
            Assert.Equal("?x=1&hl=fr-FR&y=2", ChooseFrench("AccessDenied.aspx?x=1&hl=es-ES&y=2").Url.Query);
        }

        [Fact]
        public void LogonText_ShowsTheStoredTextOrTheDefaultText()
        {
            Guid webPortalId = new Guid("6f1c2b0e-2d4f-4a57-9a0e-1b2c3d4e5f60");
            // Points VG_REPOSITORY at the site's repository so the direct reads and writes below
            // change what the page shows.
            Environment.SetEnvironmentVariable("VG_REPOSITORY", mSite.Repository);
            string stored = WebPortalAdmin.GetLogonText(webPortalId);

            Assert.Contains(Browser.Resource("WelcomeTitle"), mSite.NewBrowser().Get("Default.aspx"));
            WebPortalAdmin.InsertLogonText(webPortalId, "<p>Stored logon text</p>");
            Assert.Contains("<p>Stored logon text</p>", mSite.NewBrowser().Get("Default.aspx"));
            // Puts back the text read at the start.
            WebPortalAdmin.InsertLogonText(webPortalId, stored);
        }

        [Fact]
        public void SignOut_EndsTheSessionAndTheAdminPagesSendBackToTheLoginPage()
        {
            Browser browser = SignIn("admin");

            browser.Post("@lnkLogOut");
            Assert.Equal("/Default.aspx", browser.Url.AbsolutePath);
            browser.Name("txtUserName");
            browser.Get("Admin/Default.aspx");
            // After sign-out an admin page sends the browser to the login page, not to
            // NoAccess.aspx.
            Assert.Equal("/Default.aspx", browser.Url.AbsolutePath);
        }
    }
}

/*
 * Drives the sign-in control on AccessDenied.aspx of the running site: plain sign-in, the
 * saved-logon tiles kept in the userlogons cookie, authentication modes, the first-logon password
 * change and failure messages. Some tests point VG_REPOSITORY in the test process at the site's
 * own repository file, so library calls here change what the site reads. The settings test
 * restores what it changed, since the site and its repository are shared by every class in the
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VGLibrary;
using Xunit;

namespace Security.Tests
{
    /// <summary>Signing in with VGLogin on AccessDenied.aspx, its saved logons and its cookie rules.</summary>
    [Collection("Site")]
    public class VGLoginTests
    {
        private readonly SiteFixture mSite;

        public VGLoginTests(SiteFixture site)
        {
            mSite = site;
        }

        /// <summary>
        /// When saved logons are shown instead of the form, the lnkDifferentUserLogon postback
        /// brings the form up first. Mode "1" is the first entry of the authentication list;
        /// remember ticks chkRememberMe.
        /// </summary>
        private static Browser SignIn(Browser browser, string userName, string mode = "1", bool remember = false, string password = TestRepository.Password)
        {
            browser.Get("AccessDenied.aspx");
            if (!browser.Html.Contains("txtUsername"))
            {
                browser.Post("@lnkDifferentUserLogon");
            }
            List<string> fields = new List<string> { "ddlAuthentication", mode, "txtUsername", userName, "txtPassword", password, "btnLogin", "Login" };
            if (remember)
            {
                fields.AddRange(new[] { "chkRememberMe", "on" });
            }
            browser.Post(fields.ToArray());
            return browser;
        }

        [Fact]
        public void SavedLogon_SignsInThroughItsTile()
        {
            Browser browser = SignIn(mSite.NewBrowser(), "jdoe", remember: true);
            Assert.Contains("jdoe", browser.Text("lblUserMessage"));
            browser.Post("@lnkLogOut");

            browser.Get("AccessDenied.aspx");
            Assert.Equal("jdoe", browser.Text("lblUserLogon0"));
            // The hidden field carries user name, password and saved-logon key joined by commas,
            // posted with the tiles' login button.
            browser.Post("hdnCredentials", "jdoe," + TestRepository.Password + ",vg#jdoe", "btnLoginUserLogons", "Login");

            Assert.Contains("jdoe", browser.Text("lblUserMessage"));
        }

        [Fact]
        public void SavedLogon_SignsInWithItsOwnModeAndAPasswordWithCommas()
        {
            Environment.SetEnvironmentVariable("VG_REPOSITORY", mSite.Repository);
            // Runs against the site's repository, so the site sees the new password, which holds
            // two commas.
            MembershipManagement.ChangePassword("vg_smith", TestRepository.Password, "Pass,w0rd,", "Pass,w0rd,");
            Browser browser = mSite.NewBrowser();
            // The last saved logon is an NTLM one; the first is signed in with its own mode.
            browser.SetCookie("userlogons", "vg#smith|smith|1|,vg#nt|nt|4|");

            browser.Get("AccessDenied.aspx");
            // The password's commas sit between the user name and the key, so the value has four
            // commas in all.
            browser.Post("hdnCredentials", "smith,Pass,w0rd,,vg#smith", "btnLoginUserLogons", "Login");

            Assert.Contains("smith", browser.Text("lblUserMessage"));
        }

        [Fact]
        public void FirstLogon_ChangesThePasswordOfTheAccountThatSignedIn()
        {
            // The first sign-in as rookie leads to the change-password form instead of the portal.
            Browser browser = SignIn(mSite.NewBrowser(), "rookie");

            browser.Post("txtOldPassword", "wrong", "txtNewPassword", "N3wPassword", "txtConfirmation", "N3wPassword", "btnOK", "OK");
            Assert.Contains(Browser.Resource("VerifyOldPassword"), browser.Text("lblMessage"));
            browser.Post("txtOldPassword", TestRepository.Password, "txtNewPassword", "N3wPassword", "txtConfirmation", "N3wPassword", "btnOK", "OK");
            // Only the part of the resource text before its first tag is sought.
            Assert.Contains(Browser.Resource("PasswordChangedSuccessfullyMessage").Split('<')[0], browser.Html);

            // A fresh browser signs in with the new password to prove it was stored.
            Assert.Contains("rookie", SignIn(mSite.NewBrowser(), "rookie", password: "N3wPassword").Text("lblUserMessage"));
        }

        [Fact]
        public void AuthenticationTypes_OfferedByTheRuntimeEachSignIn()
        {
            Browser browser = mSite.NewBrowser();
            browser.Get("AccessDenied.aspx");
            // The authentication list must offer values 1, 2 and 8 in that order.
            Assert.Matches("value=\"1\"[^<]*</option>[^<]*<option value=\"2\"[^<]*</option>[^<]*<option value=\"8\"", browser.Html);

            Assert.Contains("wuser", SignIn(mSite.NewBrowser(), "wuser", "2").Text("lblUserMessage"));
            // Mode 2 signs in wuser but refuses jdoe with the invalid-user message.
            Assert.Contains(Browser.Resource("InvalidUser"), SignIn(mSite.NewBrowser(), "jdoe", "2").Text("lblMessage"));

            // Setting __EVENTTARGET to the list's full name makes this a postback of the list
            // itself, which renders the server list for mode 8.
            browser.Post("ddlAuthentication", "8", "__EVENTTARGET", browser.Name("ddlAuthentication"));
            Assert.Contains("9c4f5e31-5a7c-4d8a-8d31-4e5f60718293", browser.Html);
            browser.Post("ddlAuthentication", "8", "ddlServer", "9c4f5e31-5a7c-4d8a-8d31-4e5f60718293", "txtUsername", "feduser", "txtPassword", TestRepository.Password, "btnLogin", "Login");
            Assert.Contains("feduser", browser.Text("lblUserMessage"));
        }

        [Fact]
        public void SavedLogons_AddEachNewLogonOnceAndSwitchWithTheLinks()
        {
            Browser browser = SignIn(mSite.NewBrowser(), "jdoe", remember: true);
            browser.Post("@lnkLogOut");
            SignIn(browser, "mary", remember: true).Post("@lnkLogOut");
            SignIn(browser, "jdoe", remember: true).Post("@lnkLogOut");

            // Signing in as jdoe twice adds no second entry; each entry is key|user|mode| and
            // entries keep the order of first sign-in.
            Assert.Equal("vg#jdoe|jdoe|1|,vg#mary|mary|1|", browser.Cookie("userlogons"));
            browser.Get("AccessDenied.aspx");
            // One tile is shown per saved logon.
            Assert.Equal(2, Regex.Matches(browser.Html, "visualguarduser login-hover-icon").Count);
            browser.Post("@lnkDifferentUserLogon");
            browser.Name("txtUsername");
            // The links switch between the form and the tiles; the second tile is mary.
            browser.Post("@lnkSavedUserLogons");
            Assert.Equal("mary", browser.Text("lblUserLogon1"));
        }

        [Fact]
        public void SavedLogons_WithoutMultipleIdentityKeepTheLastOnly()
        {
            Guid webPortalId = new Guid("6f1c2b0e-2d4f-4a57-9a0e-1b2c3d4e5f60");
            Environment.SetEnvironmentVariable("VG_REPOSITORY", mSite.Repository);
            // Kept so the finally block can restore the shared repository's settings for the other
            // tests.
            Tuple<bool, bool, bool, int, string, string> stored = WebPortalAdmin.GetUserLogonSettings(webPortalId);
            WebPortalAdmin.UpdateUserLogonSettings(Tuple.Create(webPortalId, true, false, false, 30, stored.Item5, stored.Item6));
            try
            {
                Browser browser = SignIn(mSite.NewBrowser(), "jdoe", remember: true);
                browser.Post("@lnkLogOut");
                SignIn(browser, "mary", remember: true);

                // Only the latest logon is kept after mary replaces jdoe.
                Assert.Equal("vg#mary|mary|1|", browser.Cookie("userlogons"));
            }
            finally
            {
                WebPortalAdmin.UpdateUserLogonSettings(Tuple.Create(webPortalId, stored.Item1, stored.Item2, stored.Item3, stored.Item4, stored.Item5, stored.Item6));
            }
        }

        [Fact]
        public void Failures_ShowTheirMessages()
        {
            // Each refusal shows its own resource text in lblMessage: a wrong password, a locked
            // account and an expired one.
            Assert.Contains(Browser.Resource("InvalidUser"), SignIn(mSite.NewBrowser(), "jdoe", password: "wrong").Text("lblMessage"));
            Assert.Contains(Browser.Resource("LockedAccount"), SignIn(mSite.NewBrowser(), "locked").Text("lblMessage"));
            Assert.Contains(Browser.Resource("InValidAccount"), SignIn(mSite.NewBrowser(), "expired").Text("lblMessage"));
            // Identity Federation with no server chosen checks no credentials.
            Assert.Contains(Browser.Resource("InvalidUser"), SignIn(mSite.NewBrowser(), "feduser", "8").Text("lblMessage"));
        }
    }
}

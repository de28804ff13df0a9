/*
 * Checks the admin area's frame, the error page and the not-found page of the running site through
 * Browser. The SiteFixture is the one shared by the "Site" collection, so every test uses the same
 * site and repository.
 */
using Xunit;

namespace Security.Tests
{
    /// <summary>The admin area's frame, the error page and the page-not-found page.</summary>
    [Collection("Site")]
    public class SiteTests
    {
        private readonly SiteFixture mSite;

        public SiteTests(SiteFixture site)
        {
            mSite = site;
        }

        /// <summary>
        /// Signs in through the form on Default.aspx; the returned browser carries the session
        /// cookies for later pages.
        /// </summary>
        public static Browser SignIn(SiteFixture site, string userName)
        {
            Browser browser = site.NewBrowser();
            browser.Get("Default.aspx");
            browser.Post("txtUserName", userName, "txtPassword", TestRepository.Password, "btnSignIn", "Sign in");
            return browser;
        }

        [Fact]
        public void AdminArea_ShowsTheWelcomeNameTheHighlightedMenuAndTheHelpLinks()
        {
            Browser browser = SignIn(mSite, "admin");

            browser.Get("Admin/Default.aspx");

            // The welcome label shows the user name followed by the full name in parentheses.
            Assert.Equal("admin(Admin Ada)", browser.Text("lblUserMessage"));
            Assert.Matches("id=\"[^\"]*liManageUserLogons\"[^>]*background-color: #EFFAFE", browser.Html);
            // Name asserts that each link button is rendered.
            browser.Name("lnkManageUserInterface");
            browser.Name("lnkManageLogonText");
            // Strips relative prefixes and turns plain quotes into &#39; so the help link matches
            // however its path and quoting are rendered.
            Assert.Contains("OpenHelpFile(&#39;HelpManual/index.htm#page=", browser.Html.Replace("../", string.Empty).Replace("'", "&#39;"));
            browser.Post("@lnkManageLogonText");
            Assert.Equal("/Admin/ManageLogonPage.aspx", browser.Url.AbsolutePath);
            // A new browser has no session, so the help manual must load without signing in.
            Assert.Contains("<html", mSite.NewBrowser().Get("HelpManual/index.htm"));
        }

        [Fact]
        public void UnhandledError_IsShownOnTheErrorPageWithItsDetails()
        {
            Browser browser = mSite.NewBrowser();
            // A culture name holding markup; the request must end on the error page, which has to
            // show it HTML-encoded.
            browser.SetCookie("UserLanguage", "xx-<i>nowhere</i>");

            browser.Get("Default.aspx");

            Assert.Equal("/Error.aspx", browser.Url.AbsolutePath);
            Assert.Contains("xx-&lt;i&gt;nowhere&lt;/i&gt;", browser.Html);
            // The details link posts back, and the detail label must then mention
            // InitializeCulture.
            browser.Post("@lnkClickForDetails");
            Assert.Contains("InitializeCulture", browser.Text("lblMoreDetails"));

            // Another user's error page shows nothing of it.
            Browser other = mSite.NewBrowser();
            // Opened directly by a browser with no error of its own.
            other.Get("Error.aspx");
            Assert.Equal(string.Empty, other.Text("lblError"));
            other.Post("@lnkClickForDetails");
            Assert.Equal(string.Empty, other.Text("lblMoreDetails"));
        }

        [Fact]
        public void UnknownPage_ShowsThePageNotFoundPage()
        {
            Browser browser = mSite.NewBrowser();

            browser.Get("Nowhere.aspx");

            Assert.Equal("/NotFound.aspx", browser.Url.AbsolutePath);
            // The label must show the PageNotFound text from the resource file.
            Assert.Equal(Browser.Resource("PageNotFound"), browser.Text("lblError"));
        }
    }
}

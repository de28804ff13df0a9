/*
 * Tests the admin pages against the shared started site. Each test signs in as admin, opens a page
 * under Admin/, posts form fields through Browser, and then checks both the returned page and the
 * values read straight from the repository through WebPortalAdmin. Tests that change stored
 * settings read them first and write them back at the end, so other tests in the "Site" collection
 * start from the same data. Logo builds the PNG uploads. Radio reads the generated group name of a
 * radio button, which the page must receive for the choice to count.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using VGLibrary;
using Xunit;

namespace Security.Tests
{
    /// <summary>The admin pages and the redirect of a user without the right.</summary>
    [Collection("Site")]
    public class AdminTests
    {
        private static readonly Guid WebPortalId = new Guid("6f1c2b0e-2d4f-4a57-9a0e-1b2c3d4e5f60");
        private readonly SiteFixture mSite;

        /// <summary>
        /// Points VG_REPOSITORY at the fixture's repository before any WebPortalAdmin call, so the
        /// direct reads and writes in these tests go to the store the site's pages change.
        /// </summary>
        public AdminTests(SiteFixture site)
        {
            mSite = site;
            Environment.SetEnvironmentVariable("VG_REPOSITORY", site.Repository);
        }

        /// <summary>
        /// Each call signs in anew with a fresh admin browser, so the posts of one test do not
        /// share a session with another test.
        /// </summary>
        private Browser Open(string page)
        {
            Browser browser = SiteTests.SignIn(mSite, "admin");
            browser.Get("Admin/" + page);
            return browser;
        }

        /// <summary>
        /// Fills width by height pixels and returns the field name fupCompanyLogo, the file name
        /// and the PNG bytes, which Post takes as its first argument. A plain SteelBlue fill
        /// compresses to a small file. With noisy set, every pixel gets random colours from seed 1,
        /// so each run gives the same bytes. For 600 by 45 that is 27,000 pixels, about 81,000
        /// bytes of raw colour that PNG can hardly shrink.
        /// </summary>
        private static Tuple<string, string, byte[]> Logo(string fileName, int width, int height, bool noisy = false)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                Random random = new Random(1);
                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        bitmap.SetPixel(x, y, noisy ? Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)) : Color.SteelBlue);
                    }
                }
                bitmap.Save(stream, ImageFormat.Png);
                return Tuple.Create("fupCompanyLogo", fileName, stream.ToArray());
            }
        }

        /// <summary>
        /// Finds the first input tag whose value attribute equals value and returns its name
        /// attribute, or an empty string if there is none. The value is inserted into the pattern
        /// unescaped, so it must hold no regex metacharacters.
        /// </summary>
        private static string Radio(Browser browser, string value)
        {
            return Regex.Match(Regex.Match(browser.Html, "<input[^>]*value=\"" + value + "\"[^>]*>").Value, "name=\"([^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void UserLogonSettings_AreStoredByApplyAndReloadedByReset()
        {
            Tuple<bool, bool, bool, int, string, string> stored = WebPortalAdmin.GetUserLogonSettings(WebPortalId);
            Browser browser = Open("Default.aspx");
            // The pattern has two branches because id may come before or after value in the input
            // tag. Result("$1$2") joins both groups, and the branch that did not match adds
            // nothing.
            Assert.Equal(stored.Item6, Regex.Match(browser.Html, "id=\"[^\"]*txtName\"[^>]*value=\"([^\"]*)\"|value=\"([^\"]*)\"[^>]*id=\"[^\"]*txtName\"").Result("$1$2"));

            // Only two checkboxes are posted, so the third stored flag is expected to be false.
            // The day count 12 becomes Item4, the URL Item5 and the name Item6.
            browser.Post("chkLoginInformation", "on", "chkMultipleIdentity", "on", "ddlNumberOfDays", "12", "txtName", "Portal X", "txtURL", "http://x.test/", "btnApply", "Apply");
            Assert.Equal(Browser.Resource("ManageUserLogonSuccess"), browser.Text("lblMessage"));
            Assert.Equal(Tuple.Create(true, true, false, 12, "http://x.test/", "Portal X"), WebPortalAdmin.GetUserLogonSettings(WebPortalId));

            // Reset is posted with txtName changed to "Changed". The page must show the stored
            // "Portal X" and day 12 again, and its validators must still point at the name and URL
            // boxes.
            browser.Post("chkLoginInformation", "on", "chkMultipleIdentity", "on", "ddlNumberOfDays", "12", "txtName", "Changed", "txtURL", "http://x.test/", "btnReset", "Reset");
            Assert.Contains("value=\"Portal X\"", browser.Html);
            Assert.Matches("<option selected=\"selected\" value=\"12\"", browser.Html);
            Assert.Matches("rfvName.controltovalidate = \"[^\"]*txtName\"", browser.Html);
            Assert.Matches("rfvURL.controltovalidate = \"[^\"]*txtURL\"", browser.Html);
            Assert.Matches("revURL.controltovalidate = \"[^\"]*txtURL\"", browser.Html);
            // Writes back the values read at the start, with the portal id put first in the tuple.
            WebPortalAdmin.UpdateUserLogonSettings(Tuple.Create(WebPortalId, stored.Item1, stored.Item2, stored.Item3, stored.Item4, stored.Item5, stored.Item6));
        }

        [Fact]
        public void LogonText_IsStoredFromTheEditorAndKeptWhenTheEditorIsEmpty()
        {
            string stored = WebPortalAdmin.GetLogonText(WebPortalId);
            Browser browser = Open("ManageLogonPage.aspx");

            // hdnValue carries the editor's HTML. A browser that is not signed in then sees it on
            // the login page.
            browser.Post("hdnValue", "<p>Admin logon text</p>", "btnApply", "Apply");
            Assert.Contains("<p>Admin logon text</p>", mSite.NewBrowser().Get("Default.aspx"));
            // A paragraph holding only a non-breaking space counts as an empty editor, so the
            // earlier text must stay stored.
            browser.Post("hdnValue", "<P>&nbsp;</P>", "btnApply", "Apply");
            Assert.Equal("<p>Admin logon text</p>", WebPortalAdmin.GetLogonText(WebPortalId));
            WebPortalAdmin.InsertLogonText(WebPortalId, stored);
        }

        [Fact]
        public void UserInterface_CustomIsStoredAndShownThenDefaultRestoresIt()
        {
            string clientCss = Path.Combine(SiteFixture.Root, "WebPortal/src/Styles/ClientCSS.css");
            Browser browser = Open("ManageUserInterface.aspx");

            // The radio group name comes from the page just opened, and the posted value rdbCustom
            // selects the custom look. The six hidden fields give five colours and a font.
            browser.Post(Logo("logo.png", 120, 40), Radio(browser, "rdbCustom"), "rdbCustom", "txtCompanyName", "Company X", "txtCompanyURL", "http://company.test/",
                "hdndiv1stylecolor", "#112233", "hdndiv2stylecolor", "#445566", "hdndiv3stylecolor", "#778899", "hdndiv4stylecolor", "#AABBCC", "hdndiv5stylecolor", "#DDEEFF", "hdndiv6selectedfont", "Verdana", "btnApply", "Apply");

            // The first two colours become the background and text colour in the CSS file written
            // under the site root.
            Assert.Contains("background-color:#112233; color:#445566;", File.ReadAllText(clientCss));
            Assert.Contains("ClientCSS.css", browser.Html);
            Assert.Contains("#DDEEFF", browser.Text("div5stylecolor"));
            string login = mSite.NewBrowser().Get("Default.aspx");
            Assert.Contains("ClientCSS.css", login);
            Assert.Contains("ClientLogo.", login);
            Assert.Contains("http://company.test/", login);
            // The custom interface record under this fixed id must be active after Custom is
            // applied and inactive after Default.
            Assert.True(WebPortalAdmin.GetCustomUserInterface(new Guid("7a2d3c1f-3e5a-4b68-8b1f-2c3d4e5f6071")).IsActive);

            // Radio reads the page returned by the apply above.
            browser.Post(Radio(browser, "rdbDefault"), "rdbDefault", "btnApply", "Apply");
            Assert.False(File.Exists(clientCss));
            Assert.False(WebPortalAdmin.GetCustomUserInterface(new Guid("7a2d3c1f-3e5a-4b68-8b1f-2c3d4e5f6071")).IsActive);
        }

        [Fact]
        public void UserInterface_RefusesATooLargeALongOrAnOtherLogo()
        {
            Browser browser = Open("ManageUserInterface.aspx");
            string group = Radio(browser, "rdbCustom");

            // Each post changes one thing: a large noisy file, a .txt name on real PNG bytes, and
            // a width of 701. Each must give its own error message, so the extension is judged by
            // the file name and not by the content.
            browser.Post(Logo("big.png", 600, 45, true), group, "rdbCustom", "txtCompanyName", "X", "btnApply", "Apply");
            Assert.Equal(Browser.Resource("LogoSizeException"), browser.Text("lblErrorMessage"));
            browser.Post(Logo("logo.txt", 10, 10), group, "rdbCustom", "txtCompanyName", "X", "btnApply", "Apply");
            Assert.Equal(Browser.Resource("LogoExtensionException"), browser.Text("lblErrorMessage"));
            browser.Post(Logo("wide.png", 701, 10), group, "rdbCustom", "txtCompanyName", "X", "btnApply", "Apply");
            Assert.Equal(Browser.Resource("LogoHeightWidthException"), browser.Text("lblErrorMessage"));
        }

        [Fact]
        public void AdminPages_SendAUserWithoutTheRightToNoAccess()
        {
            // jdoe is signed in but lacks the admin right.
            Browser browser = SiteTests.SignIn(mSite, "jdoe");

            browser.Get("Admin/Default.aspx");

            Assert.Equal("/NoAccess.aspx", browser.Url.AbsolutePath);
            // The NoAccess page offers a link back to Default.aspx and a history.back script.
            Assert.Contains("href='Default.aspx'", browser.Html);
            Assert.Contains("history.back", browser.Html);

            // An admin page's form posted back by that user stores nothing.
            Tuple<bool, bool, bool, int, string, string> settings = WebPortalAdmin.GetUserLogonSettings(WebPortalId);
            string logonText = WebPortalAdmin.GetLogonText(WebPortalId);
            // Each entry holds an admin page, the field it stores and a value that must not reach
            // the repository.
            foreach (string[] page in new[] { new[] { "Default.aspx", "txtName", "Not stored" }, new[] { "ManageLogonPage.aspx", "hdnValue", "<p>Not stored</p>" } })
            {
                // The page is opened as admin so the post goes back to a real admin form.
                Browser adminPage = Open(page[0]);
                // Copying jdoe's auth and session cookies over the admin's makes the postback come
                // from jdoe.
                foreach (string cookie in new[] { ".MONOAUTH", "ASP.NET_SessionId" })
                {
                    adminPage.SetCookie(cookie, browser.Cookie(cookie));
                }
                adminPage.Post(page[1], page[2], "btnApply", "Apply");
                Assert.Equal("/NoAccess.aspx", adminPage.Url.AbsolutePath);
            }
            Assert.Equal(settings, WebPortalAdmin.GetUserLogonSettings(WebPortalId));
            Assert.Equal(logonText, WebPortalAdmin.GetLogonText(WebPortalId));
        }
    }
}

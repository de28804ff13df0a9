/*
 * Provides the shared admin layout. On each request OnInit checks the session first. On the first
 * load the page fills the welcome label, highlights the left-menu item for the current page, and
 * applies the stored custom logo, company link and style sheet; the two script tags are added on
 * every request. The menu link buttons and the log-out button leave the page through
 * Response.Redirect with the response ended, so nothing after them runs. The branding steps write
 * an image file under LOGOPATH with the CLIENTLOGO name, and imgLogo is then pointed at that same
 * file.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Talmerex.VisualGuard.Security.Membership;
using VGLibrary;
using System.IO;
using System.Drawing;
using Talmerex.VisualGuard.Security;

public class AdminMasterPage : System.Web.UI.MasterPage
{
    #region "CONTROL(S)"

    protected HtmlLink style;
    protected HtmlForm form1;
    protected ScriptManager MainMasterScriptManager;
    protected UpdateProgress uplProgressBar;
    protected Panel pnlHeaderPanel;
    protected ImageButton imgLogo;
    protected ImageButton imgHelp;
    protected LinkButton lnkHelp;
    protected Panel pnlLeftPanel;
    protected Label lblUserMessage;
    protected LinkButton lnkLogOut;
    protected Label lblMainMenu;
    protected HtmlGenericControl liManageUserLogons;
    protected LinkButton lnkManageUserLogons;
    protected HtmlGenericControl liManageUserInterface;
    protected LinkButton lnkManageUserInterface;
    protected HtmlGenericControl liManageLogonText;
    protected LinkButton lnkManageLogonText;
    protected Panel pnlBanner;
    protected Label lblRightPanelTitle;
    protected UpdatePanel uplNavigation;
    protected Panel pnlNavigation;
    protected ContentPlaceHolder ContentPlaceHolder1;
    protected Label lblVersionInfo;
    protected Label lblSupport;
    protected HiddenField hdnEventAlert;

    #endregion

    #region "STANDARD EVENT(S)"

    /// <summary>
    /// Runs before the Load stage, so no Load handler of this master runs until
    /// CommonShared.CheckSession has returned.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        CommonShared.CheckSession();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Menu styling, welcome text and branding are set only on the first request, so postbacks
        // skip these lookups and the logo file write. The script tags stay outside this check
        // because header controls added in code are not kept between requests and must be added
        // again each time.
        if (!Page.IsPostBack)
        {
            SetWelcomeUser();
            SetCommonMasterItems();
            SetCustomUserInteface();
        }

        // Always add JQUERY script reference to the main master page
        AddScript(Page.ResolveUrl("~/Scripts/jquery-1.6.2.min.js"));

        // Always add TEXTBOX JScript reference to the main master page
        AddScript(Page.ResolveUrl("~/Scripts/JScript.js"));
    }

    #endregion

    #region "METHODS"

    /// <summary>
    /// Looks up the signed-in user's name by the id held in SessionManagement. The tooltip keeps
    /// the full name, while the label shows what GetAdjustedValue returns for that name and 18, so
    /// hovering always reveals the whole value.
    /// </summary>
    private void SetWelcomeUser()
    {
        string userName = MembershipManagement.GetLoggedInUserName(SessionManagement.LoggedInUserId);
        lblUserMessage.ToolTip = userName;

        lblUserMessage.Text = CommonShared.GetAdjustedValue(userName, 18);
    }

    /// <summary>
    /// Builds one script element pointing at src and appends it to the page header. This needs a
    /// server-side head element, since Page.Header is null without one. Each call adds a new tag,
    /// so calling it twice with the same src adds a duplicate.
    /// </summary>
    private void AddScript(string src)
    {
        HtmlGenericControl genericControl = new HtmlGenericControl();
        genericControl.TagName = "script";
        genericControl.Attributes.Add("type", "text/javascript");
        genericControl.Attributes.Add("language", "javascript");
        genericControl.Attributes.Add("src", src);

        this.Page.Header.Controls.Add(genericControl);
    }

    /// <summary>
    /// Sets the Background color for the Menu items in the Main Master Page - Left Panel.
    /// </summary>
    private void SetCommonMasterItems()
    {
        // The page name picks one of three menu items. That item gets a fixed background in the
        // same color the others use on hover, and the other two get mouseover and mouseout
        // handlers that switch between that color and the base color through the client function
        // bgr_color. For example, on manageuserinterface.aspx the Manage User Interface item stays
        // highlighted, and only Manage User Logons and Manage Logon Text react to the pointer. A
        // page name that matches no case gets no styling at all.
        switch (CommonShared.GetCurrentPage())
        {
            case "default.aspx":
                liManageUserLogons.Attributes.Add("style", "background-color: #EFFAFE;");
                liManageUserInterface.Attributes.Add("onmouseover", "bgr_color(this,'#EFFAFE');");
                liManageUserInterface.Attributes.Add("onmouseout", "bgr_color(this,'#FFFFFF');");

                liManageLogonText.Attributes.Add("onmouseover", "bgr_color(this,'#EFFAFE');");
                liManageLogonText.Attributes.Add("onmouseout", "bgr_color(this,'#FFFFFF');");
                break;
            case "manageuserinterface.aspx":
                liManageUserInterface.Attributes.Add("style", "background-color: #EFFAFE;");
                liManageUserLogons.Attributes.Add("onmouseover", "bgr_color(this,'#EFFAFE');");
                liManageUserLogons.Attributes.Add("onmouseout", "bgr_color(this,'#FFFFFF');");

                liManageLogonText.Attributes.Add("onmouseover", "bgr_color(this,'#EFFAFE');");
                liManageLogonText.Attributes.Add("onmouseout", "bgr_color(this,'#FFFFFF');");
                break;
            case "managelogonpage.aspx":
                liManageLogonText.Attributes.Add("style", "background-color: #EFFAFE;");
                liManageUserInterface.Attributes.Add("onmouseover", "bgr_color(this,'#EFFAFE');");
                liManageUserInterface.Attributes.Add("onmouseout", "bgr_color(this,'#FFFFFF');");

                liManageUserLogons.Attributes.Add("onmouseover", "bgr_color(this,'#EFFAFE');");
                liManageUserLogons.Attributes.Add("onmouseout", "bgr_color(this,'#FFFFFF');");
                break;
        }
    }

    #endregion

    #region "LINK BUTTON EVENT(S)"

    protected void lnkManageUserInterface_Click(object sender, EventArgs e)
    {
        // Passing true ends the response right after the redirect, so no later handlers or
        // rendering run for this request; the other link handlers below work the same way.
        Response.Redirect(@"~/Admin/ManageUserInterface.aspx", true);
    }

    protected void lnkManageLogonText_Click(object sender, EventArgs e)
    {
        Response.Redirect(@"~/Admin/ManageLogonPage.aspx", true);
    }

    protected void lnkManageUserLogons_Click(object sender, EventArgs e)
    {
        Response.Redirect(@"~/Admin/Default.aspx", true);
    }

    /// <summary>
    /// Logs out from the web portal and navigates to Login(Default.aspx) page.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void lnkLogOut_Click(object sender, System.EventArgs e)
    {
        // Clear all the session
        CommonShared.SignOut();

        // Navigate to Login(Default.aspx) page
        Response.Redirect(@"~/Default.aspx", true);
    }

    #endregion

    #region "CUSTOM USER INTERFACE"

    /// <summary>
    /// Applies the stored branding for the portal's user interface id. When no record comes back,
    /// the method does nothing and the logo and style sheet from the markup stay in place.
    /// </summary>
    private void SetCustomUserInteface()
    {
        VGWebUserInterface objUserInterface = WebPortalAdmin.GetCustomUserInterface(CommonShared.GetWebPortalUserInterfaceId());

        if (objUserInterface != null)
        {
            // Active branding writes the logo file, links it, sets the company name as tooltip,
            // makes the logo open the company site, and switches to the client style sheet when
            // that file exists.
            if (objUserInterface.IsActive)
            {
                // The stored image equals the default logo, so the default image is written
                // instead; both branches write the same file name. The images made for the
                // comparison are disposed after it.
                using (System.Drawing.Image defaultLogo = WebPortalAdmin.GetDefaultLogoImage())
                using (Bitmap defaultLogoBitmap = new Bitmap(defaultLogo))
                using (Bitmap customLogoBitmap = new Bitmap(objUserInterface.Image))
                {
                    if (CommonShared.CompareImage(defaultLogoBitmap, customLogoBitmap))
                    {
                        CommonShared.SaveCustomLogo(defaultLogo,
                                                    Server.MapPath(ConstantContainer.LOGOPATH),
                                                    ConstantContainer.CLIENTLOGO,
                                                    objUserInterface.ImageExt);
                    }
                    else
                    {
                        CommonShared.SaveCustomLogo(objUserInterface.Image,
                                                    Server.MapPath(ConstantContainer.LOGOPATH),
                                                    ConstantContainer.CLIENTLOGO,
                                                    objUserInterface.ImageExt);
                    }
                }

                // The URL is the logo folder plus CLIENTLOGO and the stored extension. For
                // example, extension png gives CLIENTLOGO + ".png", which matches the file name
                // SaveCustomLogo was given just above.
                imgLogo.ImageUrl = Path.Combine(ConstantContainer.LOGOPATH, ConstantContainer.CLIENTLOGO + "." + objUserInterface.ImageExt);
                imgLogo.ToolTip = objUserInterface.CompanyName;

                // JavaScriptStringEncode escapes quotes and backslashes so the URL cannot end the
                // single-quoted string early. The trailing return false stops the ImageButton from
                // posting back after the window opens.
                imgLogo.Attributes.Add("onclick", "javascript:window.open('" + HttpUtility.JavaScriptStringEncode(objUserInterface.CompanyUrl) + "', 'newwindow'); return false;");

                // The style sheet link is switched only if the client CSS file is present on disk,
                // so a missing file leaves the href from the markup in use.
                if (File.Exists(Server.MapPath(ConstantContainer.CSSPATH + ConstantContainer.CLIENTCSS)))
                {
                    style.Href = ConstantContainer.CSSPATH + ConstantContainer.CLIENTCSS;
                }
            }
            else
            {
                // Inactive branding still writes the default logo under the client logo name with
                // the stored extension, so the image URL below resolves. No tooltip, click handler
                // or custom style sheet is set in this case.
                CommonShared.SaveCustomLogo(WebPortalAdmin.GetDefaultLogoImage(),
                                            Server.MapPath(ConstantContainer.LOGOPATH),
                                            ConstantContainer.CLIENTLOGO,
                                            objUserInterface.ImageExt);

                imgLogo.ImageUrl = Path.Combine(ConstantContainer.LOGOPATH, ConstantContainer.CLIENTLOGO + "." + objUserInterface.ImageExt);
            }
        }
    }

    #endregion
}

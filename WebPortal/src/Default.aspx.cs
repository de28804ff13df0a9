/*
 * Serves the login page. It sets the page title, shows the portal's logon text inside a styled
 * box, and on the first request points the master page's help icon and link at the login help
 * topic. The public properties give the page markup resource strings already escaped for use
 * inside JavaScript string literals.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using VGEntity;
using System.Security.Principal;
using VGLibrary;


public partial class _Default : BasePage, iPage
{
  
    public string DoNotRememberTitle
    {
        get
        {
            // The question mark is appended after encoding, so it ends up as the last character
            // whatever the translated text holds.
            return HttpUtility.JavaScriptStringEncode(Resources.ControlResource.DoNotRememberMe) + "?" ;
        }
    }

    public string DoNotRememberMeConfirm
    {
        get
        {
            return HttpUtility.JavaScriptStringEncode(Resources.ControlResource.DoNotRememberMeConfirm);
        }
    }
    public string Yes
    {
        get
        {
            return HttpUtility.JavaScriptStringEncode(Resources.ControlResource.Yes);
        }
    }
    public string Cancel
    {
        get
        {
            return HttpUtility.JavaScriptStringEncode(Resources.ControlResource.Cancel);
        }
    }
   
    /// <summary>
    /// Handles the Init event of the Page control.
    /// </summary>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);        
    }

    /// <summary>
    /// Handles the Load event of the Page control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Help handlers are attached once. The title and logon text are set on every request
        // because the Literal added by SetLogonText is created in code and would be missing after
        // a postback otherwise.
        if (!this.Page.IsPostBack)
        {           
            SetHelpURL();
        }

        this.Page.Title = Resources.ControlResource.WelcomeToWebPortal;
        SetLogonText();
    }

    private void SetLogonText()
    {
        string strLogonText= WebPortalAdmin.GetLogonText(CommonShared.GetWebPortalId());
        // A stored text equal to DEFAULTMAINPAGETEXT, ignoring case, is swapped for the default
        // logon text from CommonShared.
        if (strLogonText.ToLower() == ConstantContainer.DEFAULTMAINPAGETEXT.ToLower())
        {
            strLogonText = CommonShared.GetDefaultLogonText();
        }
        // The text is placed as-is inside a LoginBoxSettings div; a Literal writes its Text
        // without encoding, so the stored HTML formatting renders.
        StringBuilder sbLogonText = new StringBuilder("<div class=\"LoginBoxSettings\">");
       sbLogonText.Append(strLogonText);
       sbLogonText.Append("</div>");
        Literal LogonText = new Literal();
        LogonText.Text = sbLogonText.ToString();
        pnlLogonText.Controls.Add(LogonText);
    }
 
    /// <summary>
    /// Sets the user access.
    /// </summary>
    public void SetUserAccess()
    {
    }

    /// <summary>
    /// Sets the help URL.
    /// </summary>
    public void SetHelpURL()
    {
        // Both controls must exist on the master page; if either is missing, neither gets a
        // handler. Each onclick returns the result of OpenHelpFile, so the button's postback is
        // cancelled when that function returns false.
        ImageButton imgHelp = (ImageButton)Master.FindControl("imgHelp");
        LinkButton lnkHelp = (LinkButton)Master.FindControl("lnkHelp");

        if (imgHelp != null && lnkHelp != null)
        {
            imgHelp.Attributes.Add("onclick", "return OpenHelpFile('" + this.Page.ResolveClientUrl("~/HelpManual/index.htm#page=VG-Web-Portal/Login.html") + "', 'OpenHelp');");
            lnkHelp.Attributes.Add("onclick", "return OpenHelpFile('" + this.Page.ResolveClientUrl("~/HelpManual/index.htm#page=VG-Web-Portal/Login.html") + "', 'OpenHelp');");
        }
    }
}

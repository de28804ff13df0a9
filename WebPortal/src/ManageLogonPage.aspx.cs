/*
 * Lets a user with update permission edit and save the portal's logon text. Init disables every
 * control on the page. After the Load event, SetUserAccess re-enables the master's default
 * controls and the logon panel's controls, or redirects to the no-access page. The hidden field
 * hdnValue carries the text between client and server: GetLogonText fills it from storage on the
 * first load and after each save, and btnApply_Click reads it back. When the submitted value is
 * blank, btnApply_Click falls back to the stored or default text.
 */
#region NameSpace(s)

using System;
using Resources;
using VGLibrary;
using System.Web.UI;
using System.Web.UI.WebControls;

#endregion

public class Admin_ManageLogonPage : BasePage, iPage
{
    #region "CONTROL(S)"

    protected Panel pnlMessage;
    protected Label lblMessage;
    protected Panel pnlLogonPage;
    protected Label lblMainTitle;
    protected Label lblSubTitle;
    protected HiddenField hdnValue;
    protected Button btnReset;
    protected Button btnApply;

    #endregion

    #region "FIELD(S)"

    /// <summary>
    /// Holds the most recently loaded logon text; it starts empty on each request because a new
    /// page instance serves every request.
    /// </summary>
    private string mstrLogonText = string.Empty;
    #endregion

    #region "PROPERTY(S)"

    public string LogonText
    {
        get { return mstrLogonText; }
        set { mstrLogonText = value; }
    }

    #endregion

    #region "STANDARD EVENT(S)"

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Because everything is disabled here, any control that SetUserAccess does not re-enable
        // stays disabled.
        DisablePageControls(this.Controls);
    }

    protected override void OnLoad(EventArgs e)
    {
        // base.OnLoad raises the Load event, so its handlers run before the permission check in
        // SetUserAccess.
        base.OnLoad(e);
        SetUserAccess();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            SetHelpURL();
            GetLogonText();

            // These are registered only on the first request. The endRequest handler stays
            // attached in the browser across partial postbacks, and after each one it calls
            // RegisterjQuery.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "ajaxTrigger", "Sys.WebForms.PageRequestManager.getInstance().add_endRequest(EndRequestHandler);", true);
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "triggerFunction", " function EndRequestHandler(sender, args) { RegisterjQuery(); }", true);
        }

        this.Page.Title = Resources.ControlResource.ManageLogonText;
    }

    #endregion

    #region "BUTTON EVENT(S)"

    protected void btnApply_Click(object sender, EventArgs e)
    {
        try
        {
            string currentLogonText = hdnValue.Value.Trim();

            // After trimming, blank input or either of the two empty-paragraph strings counts as
            // no text. In that case the existing stored text is saved back instead, or the default
            // text when nothing is stored.
            if (string.IsNullOrEmpty(currentLogonText) || currentLogonText == "<P><SPAN class=formText></SPAN>&nbsp;</P>" || currentLogonText == "<P>&nbsp;</P>")
            {
                // Get Existing Logon Text
                currentLogonText = WebPortalAdmin.GetLogonText(CommonShared.GetWebPortalId());

                // If Logon Text is Null - than fetch default Logon Text
                if (string.IsNullOrEmpty(currentLogonText))
                {
                    // Get Default Logon Text
                    currentLogonText = CommonShared.GetDefaultLogonText();
                }
            }

            WebPortalAdmin.InsertLogonText(CommonShared.GetWebPortalId(), currentLogonText);

            // Fetch current logon text
            GetLogonText();

            // On success the message panel is shown with the success style. Any exception from
            // reading or saving shows its message with the error style instead, and the page stays
            // where it is.
            lblMessage.Text = Resources.ControlResource.ManageUserLogonSuccess;
            lblMessage.Visible = true;
            pnlMessage.Visible = true;
            pnlMessage.CssClass = ConstantContainer.SUCCESS_CSS;
        }
        catch (Exception ex)
        {
            lblMessage.Text = ex.Message;
            lblMessage.Visible = true;
            pnlMessage.Visible = true;
            pnlMessage.CssClass = ConstantContainer.ERROR_CSS;
        }
    }
    #endregion

    #region "METHOD(S)"

    private void ClearMessage()
    {
        lblMessage.Text = string.Empty;
        lblMessage.Visible = false;
        pnlMessage.Visible = false;
    }

    private void GetLogonText()
    {
        // Loads the stored text into both the LogonText property and the hidden field, so the
        // client editor starts from the saved value.
        LogonText = WebPortalAdmin.GetLogonText(CommonShared.GetWebPortalId());
        hdnValue.Value = LogonText;
    }

    #endregion

    #region "IPAGE METHOD(S)"

    /// <summary>
    /// Sets the access role for the user. [ACCESS CONTROL]
    /// </summary>
    public void SetUserAccess()
    {
        // Called before the permission check, so it runs even for users who are then redirected.
        EnableDefaultControlsOfMainMasterPage();

        // Execute the code only if the CURRENT USER CAN UPDATE THE WEB PORTAL
        if (PermissionManagement.CanUpdateWebPortal())
        {
            // Only controls inside pnlLogonPage are re-enabled here; other page controls keep the
            // disabled state set in OnInit unless they are enabled elsewhere.
            EnablePageControls(this.pnlLogonPage.Controls);
        }
        else
        {
            // Redirect to the NO ACCESS page.
            Response.Redirect("~/NoAccess.aspx", true);
        }
    }

    /// <summary>
    /// Sets the Help URL.
    /// </summary>
    public void SetHelpURL()
    {
        ImageButton imgHelp = (ImageButton)(Master.FindControl("imgHelp"));
        LinkButton lnkHelp = (LinkButton)(Master.FindControl("lnkHelp"));

        if ((imgHelp != null) && (lnkHelp != null))
        {
            // Same pattern as on the login page, pointing at the Manage Logon Text help topic;
            // both controls must be found, or neither gets a handler.
            imgHelp.Attributes.Add("onclick", "return OpenHelpFile('" + Page.ResolveClientUrl(@"~/HelpManual/index.htm#page=VG-Web-Portal/Web-Portal-Admin-Console/Manage-Logon-Text.html") + "', 'OpenHelp');");
            lnkHelp.Attributes.Add("onclick", "return OpenHelpFile('" + Page.ResolveClientUrl(@"~/HelpManual/index.htm#page=VG-Web-Portal/Web-Portal-Admin-Console/Manage-Logon-Text.html") + "', 'OpenHelp');");
        }
    }

    #endregion
}

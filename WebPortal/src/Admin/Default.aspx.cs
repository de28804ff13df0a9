/*
 * Lets a user with web-portal update rights view and change the portal's logon settings: saving
 * login information, multiple identity, remembering the password, the number of days to keep, and
 * the portal's name and URL. OnInit disables the page's controls. SetUserAccess, called from
 * OnLoad on every request, enables them again or redirects to NoAccess.aspx. On the first request
 * Page_Load fills the days list before GetUserLogonSettings selects the stored value in it. Apply
 * saves through WebPortalAdmin.UpdateUserLogonSettings and rewrites the UserLogons cookie, and
 * Reset reloads the stored values.
 */
#region NameSpace(s)

using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using VGLibrary;

#endregion

public class Admin_Default : BasePage, iPage
{
    #region "CONTROL(S)"

    protected UpdatePanel uplWebPortal;
    protected ValidationSummary vsmSummary;
    /// <summary>
    /// Holds lblMessage; Apply sets its CssClass to the success or the error style each time it
    /// shows a message.
    /// </summary>
    protected Panel pnlMessage;
    protected Label lblMessage;
    protected Label lblMainTitle;
    protected Label lblSubTitle;
    protected Label lblSettings;
    protected Label lblSelect;
    protected Label lblLoginInformation;
    protected CheckBox chkLoginInformation;
    protected Label lblMultipleIdentity;
    protected CheckBox chkMultipleIdentity;
    protected Label lblRememberPassword;
    protected CheckBox chkRememberPassword;
    protected Label lblNumberOfDays;
    /// <summary>
    /// Holds "Always" (value 0) followed by 1 to 50, for 51 items in all.
    /// </summary>
    protected DropDownList ddlNumberOfDays;
    protected Label lblName;
    protected TextBox txtName;
    protected RequiredFieldValidator rfvName;
    protected Label lblURL;
    protected TextBox txtURL;
    protected RequiredFieldValidator rfvURL;
    protected RegularExpressionValidator revURL;
    protected Button btnReset;
    protected Button btnApply;

    #endregion

    #region "EVENT(S)"

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Every control starts disabled; SetUserAccess in Load enables them only for users
        // allowed to update the portal.
        DisablePageControls(this.Controls);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Access is checked in Load on every request, postbacks included, so a user without rights
        // is redirected before any click handler runs.
        SetUserAccess();
    }

    #endregion

    #region "STANDARD EVENT(S)"

    protected void Page_Load(object sender, EventArgs e)
    {
        // The help links and the days list are set up only on the first request, so the days items
        // must still be present on postback for Reset to select a value in them.
        if (!Page.IsPostBack)
        {
            SetHelpURL();

            BindNumberOfDays();
            GetUserLogonSettings();
        }

        // The title is set on every request, postbacks included.
        this.Page.Title = Resources.ControlResource.ManageUserLogons;
    }

    #endregion

    #region "BUTTON EVENT(S)"

    protected void btnApply_Click(object sender, EventArgs e)
    {
        try
        {
            // The tuple order is portal id, the three check boxes, days, URL and then name, with
            // URL ahead of name as in the tuple that GetUserLogonSettings reads; "Always" is sent
            // as day count 0.
            WebPortalAdmin.UpdateUserLogonSettings(Tuple.Create<Guid, bool, bool, bool, int, string, string>(CommonShared.GetWebPortalId(), chkLoginInformation.Checked, chkMultipleIdentity.Checked, chkRememberPassword.Checked, Convert.ToInt16(ddlNumberOfDays.SelectedValue), txtURL.Text.Trim(), txtName.Text.Trim()));

            // uId stays null when the browser sent no UserLogons cookie, and that null is passed
            // on to WriteCookie.
            string uId = null;

            // The existing cookie value is read and written back with the chosen lifetime, so a
            // change to the days applies to this browser at once.
            if (Request.Cookies[ConstantContainer.UserLogons] != null)
            {
                uId = Request.Cookies[ConstantContainer.UserLogons].Value;
            }
            // The same day count goes to the settings and to the cookie's lifetime, so choosing 7
            // stores 7 and writes the cookie with 7.
            CommonShared.WriteCookie(ConstantContainer.UserLogons, uId, Convert.ToInt16(ddlNumberOfDays.SelectedValue));

            lblMessage.Text = Resources.ControlResource.ManageUserLogonSuccess;
            lblMessage.Visible = true;
            pnlMessage.Visible = true;
            pnlMessage.CssClass = ConstantContainer.SUCCESS_CSS;
        }
        catch (Exception ex)
        {
            // A failure in the update or in writing the cookie lands here, and its message is
            // shown with the error style instead of the success message.
            lblMessage.Text = ex.Message;
            lblMessage.Visible = true;
            pnlMessage.Visible = true;
            pnlMessage.CssClass = ConstantContainer.ERROR_CSS;
        }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // This discards unsaved edits by reading the stored settings again.
        GetUserLogonSettings();
        ClearMessage();
    }

    #endregion

    #region "METHOD(S)"

    /// <summary>
    /// The stored day count becomes the selected value as text, so 0 selects "Always" and 7 selects
    /// "7". A stored value outside 0 to 50 matches no item, and the DropDownList then throws when
    /// SelectedValue is set.
    /// </summary>
    private void GetUserLogonSettings()
    {
        #region "FETCH USER LOGON SETTINGS"
        Tuple<bool, bool, bool, int, string, string> objWebPortal = WebPortalAdmin.GetUserLogonSettings(CommonShared.GetWebPortalId());
        #endregion

        #region "FILL ZONE - USER LOGON SETTING"
        chkLoginInformation.Checked = objWebPortal.Item1;
        chkMultipleIdentity.Checked = objWebPortal.Item2;
        chkRememberPassword.Checked = objWebPortal.Item3;

        ddlNumberOfDays.SelectedValue = objWebPortal.Item4.ToString();

        txtName.Text = objWebPortal.Item6;
        txtURL.Text = objWebPortal.Item5;
        #endregion
    }

    /// <summary>
    /// Items are appended, not replaced, so running this a second time would list every day twice.
    /// </summary>
    private void BindNumberOfDays()
    {
        for (int i = 1; i <= 50; i++)
        {
            ddlNumberOfDays.Items.Add(new ListItem(i.ToString(), i.ToString()));
        }

        // "Always" is inserted at index 0 after the numbers are added, so the list reads Always,
        // 1, 2 … 50, and index 0 is selected until stored settings replace it.
        ddlNumberOfDays.Items.Insert(0, new ListItem(Resources.ControlResource.Always, "0"));
        ddlNumberOfDays.SelectedIndex = 0;
    }

    /// <summary>
    /// The panel's CssClass is left as it is, because the next Apply sets it again.
    /// </summary>
    private void ClearMessage()
    {
        lblMessage.Text = string.Empty;
        lblMessage.Visible = false;
        pnlMessage.Visible = false;
    }

    #endregion

    #region "IPAGE METHOD(S)"

    /// <summary>
    /// Sets the access role for the user. [ACCESS CONTROL]
    /// </summary>
    public void SetUserAccess()
    {
        EnableDefaultControlsOfMainMasterPage();

        // Execute the code only if the CURRENT USER CAN UPDATE THE WEB PORTAL
        if (PermissionManagement.CanUpdateWebPortal())
        {
            // Enable controls of the section - USER LOGON SETTINGS
            chkLoginInformation.Enabled = chkMultipleIdentity.Enabled = chkRememberPassword.Enabled = true;
            // Each control that is enabled also gets its ordinary style class.
            chkLoginInformation.CssClass = chkMultipleIdentity.CssClass = chkRememberPassword.CssClass = ConstantContainer.CSS_Text;

            ddlNumberOfDays.Enabled = true;
            ddlNumberOfDays.CssClass = ConstantContainer.CSS_SelectBox;

            txtName.Enabled = txtURL.Enabled = true;
            txtName.CssClass = txtURL.CssClass = ConstantContainer.CSS_TextBox;

            btnReset.Enabled = btnApply.Enabled = true;
            btnReset.CssClass = btnApply.CssClass = ConstantContainer.CSS_Button;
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
        // FindControl gives null when the master page has no control with that id, and the check
        // below then skips the help wiring.
        ImageButton imgHelp = (ImageButton)(Master.FindControl("imgHelp"));
        LinkButton lnkHelp = (LinkButton)(Master.FindControl("lnkHelp"));

        if ((imgHelp != null) && (lnkHelp != null))
        {
            // ResolveClientUrl turns the "~/" path into a URL the browser can use. The onclick
            // handler returns what the client-side OpenHelpFile returns, and a false return stops
            // the button's own postback. Both controls open the same page in the window named
            // OpenHelp.
            imgHelp.Attributes.Add("onclick", "return OpenHelpFile('" + Page.ResolveClientUrl(@"~/HelpManual/index.htm#page=VG-Web-Portal/Web-Portal-Admin-Console/Manage-Web-Portal.html") + "', 'OpenHelp');");
            lnkHelp.Attributes.Add("onclick", "return OpenHelpFile('" + Page.ResolveClientUrl(@"~/HelpManual/index.htm#page=VG-Web-Portal/Web-Portal-Admin-Console/Manage-Web-Portal.html") + "', 'OpenHelp');");
        }
    }

    #endregion
}

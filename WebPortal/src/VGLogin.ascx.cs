using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Talmerex.VisualGuard.Security;
using Talmerex.VisualGuard.Security.WebForm;
using System.Web.UI.WebControls;
using VGLibrary;
using System.Threading;
using VGEntity;
using Talmerex.VisualGuard.Security.Membership;
using Talmerex.VisualGuard.Security.AuthenticationModule;
using System.Linq;
using System.Web.UI;
using System.Web;
using System.Web.UI.HtmlControls;
/// <summary>
/// VGLogin is a user control that provide common logon screen for Visual Guard application.
/// </summary>
public partial class UserControls_VGLogin : System.Web.UI.UserControl
{
    #region Private Variables

    /// <summary>
    /// mode is to hold the authentication mode selected from the dropdownlist.
    /// </summary>
    private VGAuthenticationMode mode;
    /// <summary>
    /// earg is to query for any extra arguments if any.
    /// </summary>
    private string earg;
    /// <summary>
    /// strPassword is to hold the password entered by the user.
    /// </summary>
    private string strPassword = string.Empty;
    /// <summary>
    /// userDictionary is to hold the saved user logons.
    /// </summary>
    private Dictionary<string, SavedUserValues> userDictionary = new Dictionary<string, SavedUserValues>();
    #endregion Private Variables

    #region Public Properties
    /// <summary>
    /// Property to hold number of users.
    /// </summary>
    public int CountUsers
    {
        // The value is narrowed through Int16, so a stored count above 32767 throws
        // OverflowException when read.
        get{return Convert.ToInt16(ViewState["CountUsers"]);}
        set{ViewState["CountUsers"] = value;}
    }
    /// <summary >
    /// Property to hold whether the visualguard login panel should creare hyperlink for Admin.
    /// </summary>
    public bool IsAdminLink
    {
        get { return Convert.ToBoolean(ViewState["IsAdminLink"]); }
        set { ViewState["IsAdminLink"] = value; }
    }
    /// <summary >
    /// Property to hold whether the visualguard login panel should show RememberMe checkbox.
    /// </summary>
    public bool CanRememberMe
    {
        get { return Convert.ToBoolean(ViewState["CanRememberMe"]); }
        set { ViewState["CanRememberMe"] = value; }
    }
    /// <summary >
    /// Property to hold whether the visualguard login panel should show UserLogon dropdown with last user logon.
    /// </summary>
    public bool AllowMultipleIdentity
    {
        get { return Convert.ToBoolean(ViewState["AllowMultipleIdentity"]); }
        set { ViewState["AllowMultipleIdentity"] = value; }
    }
    /// <summary>
    /// Property to hold whether the visualguard login panel should save Password in the encrypted form.
    /// </summary>
    public bool CanRememberPassword
    {
        get { return Convert.ToBoolean(ViewState["CanRememberPassword"]); }
        set { ViewState["CanRememberPassword"] = value; }
    }
    /// <summary>
    /// Property to hold the number of days the UserLogon and Password will be remembered for UserLogons.
    /// </summary>
    public int NumberOfDays
    {
        // Same Int16 conversion as CountUsers. A missing entry reads as 0.
        get { return Convert.ToInt16(ViewState["NumberOfDays"]); }
        set { ViewState["NumberOfDays"] = value; }
    }
    /// <summary>
    /// Property to Manage UserLogons from last user logons.
    /// </summary>
    public Dictionary<String, SavedUserValues> UserDictionary
    {
        // Reads fall back to the private field while ViewState holds nothing under this key, and
        // Clear and Add in SetUserDictionary act on whichever instance is returned.
        get { return (ViewState["UserDictionary"] == null) ? userDictionary : (Dictionary<string, SavedUserValues>)ViewState["UserDictionary"]; }
        set { ViewState["UserDictionary"] = value; }
    }
    /// <summary>
    /// Property to store the secondary servers list.
    /// </summary>
    public List<VGAdfsServer> AdfsServers { get; set; }
    /// <summary>
    /// Property to store the user name.
    /// </summary>
    private string UserName
    {
        get { return ViewState["UserName"] as string; }
        set { ViewState["UserName"] = value; }
    }
    /// <summary>
    /// Property to store the Authentication mode.
    /// </summary>
    private string AuthenticationMode
    {
        get { return ViewState["AuthenticationMode"] as string; }
        set { ViewState["AuthenticationMode"] = value; }
    }
    /// <summary>
    /// Property to store the AdfsServer id.
    /// </summary>
    private string AdfsServer
    {
        get { return ViewState["AdfsServer"] as string; }
        set { ViewState["AdfsServer"] = value; }
    }
    #endregion Public Properties
    /// <summary>
    /// OnPreRender override method.
    /// </summary>
    /// <param name="e">event argument</param>
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
    }
    /// <summary>
    /// Event fires when page is loaded the first time.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Callbacks skip all work, including building the language menu.
        if (Page.IsCallback)
            return;
        // The language links are rebuilt on every request, including postbacks, because
        // dynamically created controls must exist again for their Click events to fire.
        SetLanguageMenu();

        if (!Page.IsPostBack)
        {
            // AdfsServers is not kept in ViewState, so it is filled only on the first load.
            // BindAuthenticationTypes reads it and needs it to be set.
            AdfsServers = VGSecurityManager.Runtime.AdfsServers.GetAllAdfsServer();
            BindAuthenticationTypes();
            // The settings must be loaded before SetLoginScreen, which reads CanRememberMe and
            // CanRememberPassword.
            GetUserLogonsSettings();
            SetLanguage();
            SetLoginScreen(false, false);
            SetUserDictionary();
            SetUserLogons();
        }
        else
        {
            // The hidden field carries a comma-separated triple: user name, password, then the
            // saved-logon key read from the last place, which is also the key of UserDictionary.
            // The password may hold commas itself.
            string[] userCredentials = hdnCredentials.Value.Split(',');
            if (userCredentials.Length > 1)
            {
                string userLogon = userCredentials[userCredentials.Length - 1];
                // Saved-logon tiles are recreated on postback when the posted key matches, so
                // their button handlers can be wired before the click event is raised.
                SetUserDictionary();
                if (UserDictionary.ContainsKey(userLogon))
                    SetUserLogons();
            }
        }
    }
    /// <summary>
    /// Event to involke initializing language.
    /// </summary>
    /// <param name="sender">Sender Contains the reference control</param>
    /// <param name="e">EventArgs Contains the event data.</param>
    private void lnkLanguage_Click(object sender, EventArgs e)
    {
        LinkButton lnkLanguage = (LinkButton)sender;
        if (lnkLanguage != null)
        {
            string commandArgument = lnkLanguage.CommandArgument;

            if (!string.IsNullOrEmpty(commandArgument))
            {
                // The cookie carries the choice, and the redirect below makes the next request
                // apply it.
                SetLanguage();
                CommonShared.WriteCookie(ConstantContainer.UserLanguageCookie, commandArgument, NumberOfDays);

                string newUrl = Request.Url.AbsolutePath;
                if (!string.IsNullOrEmpty(Request.Url.Query))
                {
                    // The "hl" parameter, first or introduced as "&hl", gets the language and the
                    // parameters after it are kept. Example: "?a=1&hl=fr&b=2" becomes
                    // "?a=1&hl=de&b=2". With no "hl", "&hl=de" is appended.
                    int hlIndex = Request.Url.Query.StartsWith("?hl") ? 0 : Request.Url.Query.IndexOf("&hl");
                    string oldParam = hlIndex >= 0 ? Request.Url.Query.Substring(0, hlIndex) : Request.Url.Query;
                    string newParam = hlIndex >= 0 ? Request.Url.Query.Substring(hlIndex) : "&hl";
                    int nextIndex = newParam.IndexOf('&', 1);

                    if (newParam.Length > 0)
                        newParam = newParam.Substring(0, 1) + "hl=" + commandArgument + (nextIndex > 0 ? newParam.Substring(nextIndex) : string.Empty);

                    newUrl = newUrl + oldParam + newParam;
                }
                Response.Redirect(newUrl);
            }
        }
    }
    /// <summary>
    /// Event fires when the LogIn button is clicked.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        try
        {
            UserName = txtUsername.Text.Trim();
            strPassword = txtPassword.Text.Trim();
            AuthenticationMode = ddlAuthentication.SelectedValue;
            // The federation server is read from the raw form post, because ddlServer is bound
            // only in handlers and may not be restored by the time this runs.
            if (AuthenticationMode == ((int)VGAuthenticationMode.IdentityFederation).ToString())
                AdfsServer = Request.Form[ddlServer.UniqueID];

            ValidateNEnterConsole();
            lnkDifferentUserLogon.Visible = false;
            lnkSavedUserLogons.Visible = false;
        }
        catch (Exception ex)
        {
            txtUsername.Text = string.Empty;
            txtPassword.Text = string.Empty;
            lblMessage.Text = ex.Message;
            lblMessage.Visible = true;
            pnlMessage.Visible = true;
            pnlMessage.CssClass = ConstantContainer.ERROR_CSS;
            // ShowUserLogon reloads the dictionary from the cookie before the panels are switched.
            ShowUserLogon(true);
            // On failure the server list is rebound for federation, so the drop-down is not empty
            // after the error round trip.
            if ((VGAuthenticationMode)Enum.Parse(typeof(VGAuthenticationMode), ddlAuthentication.SelectedValue) == 
                VGAuthenticationMode.IdentityFederation)
                BindServers();
        }
    }
    /// <summary>
    /// Event fires when the Cancel button is clicked.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            Response.Redirect("~/Default.aspx", true);
        }
        catch (Exception)
        {

        }
    }
    /// <summary>
    /// Event fires when the OK button is clicked.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected void btnOK_Click(object sender, EventArgs e)
    {
        string message = null;
        string cssClass = ConstantContainer.ERROR_CSS;
        try
        {
            // The account is the one whose sign-in asked for the change: its name and mode are
            // kept in view state by btnLogin_Click or btnUserLogons_Click.
            VGICredential credential = new VGUserNameCredential(UserName, (VGAuthenticationMode)Enum.Parse(typeof(VGAuthenticationMode), AuthenticationMode));
            VGPasswordModificationState passwordModificationStatus = MembershipManagement.ChangePassword(credential, txtOldPassword.Text.Trim(), txtNewPassword.Text.Trim(), txtConfirmation.Text.Trim());

            if (CommonShared.GetPasswordModificationMessage(passwordModificationStatus, out message) == MessageStatus.Success)
            {
                cssClass = ConstantContainer.SUCCESS_CSS;
            }
        }
        catch (Exception ex)
        {
            message = ex.Message;
        }
        lblMessage.Text = message;
        lblMessage.Visible = true;
        pnlMessage.Visible = true;
        pnlMessage.CssClass = cssClass;
    }
    /// <summary>
    /// Event fires when the selected Item is changed.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected void ddlAuthentication_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if ((VGAuthenticationMode)Enum.Parse(typeof(VGAuthenticationMode), ddlAuthentication.SelectedValue) ==
                VGAuthenticationMode.IdentityFederation)
                BindServers();
        }
        catch (Exception ex)
        {
            lblMessage.Text = ex.Message;
            lblMessage.Visible = true;
            pnlMessage.Visible = true;
            pnlMessage.CssClass = ConstantContainer.ERROR_CSS;
        }
    }
    /// <summary>
    /// Event fires when the lnkDifferentUserLogon is clicked.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected void lnkDifferentUserLogon_Click(object sender, EventArgs e)
    {
        ShowUserLogon(true);
        lblMessage.Text = String.Empty;
        lblMessage.Visible = false;
        pnlMessage.Visible = false;
    }
    /// <summary>
    /// Event fires when the DifentUserLogon button is clicked.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected void lnkSavedUserLogons_Click(object sender, EventArgs e)
    {
        ShowUserLogon(false);
        lblMessage.Text = String.Empty;
        lblMessage.Visible = false;
        pnlMessage.Visible = false;
    }
    /// <summary>
    /// Event fires when the Logout button is clicked.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected void lnkLogOut_Click(object sender, EventArgs e)
    {
        CommonShared.SignOut();
    }
    /// <summary>
    /// Event fires when the Administration link is clicked.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected void lnkAdministration_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/Admin/Default.aspx", true);
    }
    /// <summary>
    /// Button event click for UserLogons.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An EventArgs that contains the event data.</param>
    void btnUserLogons_Click(object sender, EventArgs e)
    {
        try
        {
            // The hidden field and the dictionary must both be non-empty. The value is split into
            // name, password and key in that order; the commas of the password join it again.
            if (hdnCredentials.Value.Length > 0 && UserDictionary.Count > 0)
            {
                string[] userCredentials = hdnCredentials.Value.Split(',');

                if (userCredentials.Length > 0)
                {
                    string userLogon = userCredentials[userCredentials.Length - 1];
                    UserName = userCredentials[0];
                    strPassword = string.Join(",", userCredentials, 1, userCredentials.Length - 2);

                    if (UserDictionary.ContainsKey(userLogon))
                    {
                        AuthenticationMode = UserDictionary[userLogon].AuthenticationMode;
                        AdfsServer = UserDictionary[userLogon].ServerId;
                    }

                    ValidateNEnterConsole();
                    if (chkRememberMe.Checked)
                    {
                        SetUserDictionary();
                        SetCookies();
                    }

                    lnkDifferentUserLogon.Visible = false;
                    lnkSavedUserLogons.Visible = false;
                }
            }
        }
        catch (Exception ex)
        {
            lblMessage.Focus();
            lblMessage.Text = ex.Message;
            lblMessage.Visible = true;
            pnlMessage.Visible = true;
            pnlMessage.CssClass = ConstantContainer.ERROR_CSS;
            ShowUserLogon(false);
        }
        finally
        {
            // The hidden field is always cleared, so the posted credentials are not sent back to
            // the browser.
            hdnCredentials.Value = string.Empty;
        }
    }
    /// <summary>
    /// Bind Servers
    /// </summary>
    void BindServers()
    {
        ddlServer.DataTextField = "Name";
        ddlServer.DataValueField = "Id";
        // The server list is fetched again instead of reusing AdfsServers, which is null on
        // postbacks.
        ddlServer.DataSource = VGSecurityManager.Runtime.AdfsServers.GetAllAdfsServer();
        ddlServer.DataBind();
    }
    /// <summary>
    /// Method to Read UserLogons settings from VisualGuardAdmin database.
    /// </summary>
    void GetUserLogonsSettings()
    {
        // Only the first four tuple items are used: Remember Me, multiple identities, remember
        // password, and cookie lifetime in days.
        Tuple<bool, bool, bool, int, string, string> logonsParams = WebPortalAdmin.GetUserLogonSettings(CommonShared.GetWebPortalId());

        CanRememberMe = logonsParams.Item1;
        AllowMultipleIdentity = logonsParams.Item2;
        CanRememberPassword = logonsParams.Item3;
        NumberOfDays = logonsParams.Item4;
    }
    /// <summary>
    /// Method to set the Language menu from the supported languages.
    /// </summary>
    void SetLanguageMenu()
    {
        HtmlGenericControl listItem = null;
        LinkButton linkLanguage = null;

        foreach (Language language in CommonShared.GetSupportedLanguages())
        {
            if (ulLanguages != null)
            {
                listItem = new HtmlGenericControl("li");
                linkLanguage = new LinkButton();
                // The IDs come from the language name. They must stay the same on every request so
                // the postback finds the same link.
                linkLanguage.ID = "lnk" + language.Name;
                linkLanguage.Text = language.Name;
                linkLanguage.CommandArgument = language.Abbreviation;
                linkLanguage.Click += new EventHandler(this.lnkLanguage_Click);
                listItem.Controls.Add(linkLanguage);
                ulLanguages.Controls.Add(listItem);
            }
        }
    }

    /// <summary>
    /// This method is to bind all the autentication types.
    /// </summary>
    void BindAuthenticationTypes()
    {
        // The placeholder item has value "0". rfvAuthentication presumably treats it as no
        // selection.
        ddlAuthentication.Items.Add(new ListItem(Resources.ControlResource.SelectType, "0", true));

        VGAuthenticationMode authenticationModes = VGSecurityManager.Runtime.SupportedAuthenticationModes;
        if ((authenticationModes & VGAuthenticationMode.VisualGuard) == VGAuthenticationMode.VisualGuard)
        {
            ddlAuthentication.Items.Add(new
                ListItem(Resources.ControlResource.VisualGuard,
                Convert.ToString(Convert.ToInt16(VGAuthenticationMode.VisualGuard)), true));
        }
        if ((authenticationModes & VGAuthenticationMode.Windows) == VGAuthenticationMode.Windows)
        {
            ddlAuthentication.Items.Add(new ListItem(Resources.ControlResource.Windows,
                Convert.ToString(Convert.ToInt16(VGAuthenticationMode.Windows))));
        }
        // Federation is offered only when the runtime supports it and at least one server exists.
        // AutoPostBack lets the server list be bound once it is chosen.
        if ((authenticationModes & VGAuthenticationMode.IdentityFederation) == VGAuthenticationMode.IdentityFederation && AdfsServers.Count > 0)
        {
            ddlAuthentication.Items.Add(new
                ListItem("Identity Federation",
                Convert.ToString(Convert.ToInt16(VGAuthenticationMode.IdentityFederation))));
            ddlAuthentication.AutoPostBack = true;
        }
    }
    /// <summary>
    /// Method to hide and show WebPortal to Manage UserLogons.
    /// </summary>
    void SetUserLogons()
    {
        //User was a Last time logged in
        if (UserDictionary.Count > 0)
        {
            pnlAdminSection.Visible = false;
            pnlUserLogon.Visible = false;
            pnlUserLogons.Visible = true;
            LoadUserLogons();
        }
    }
    /// <summary>
    /// Set AdminLink.
    /// </summary>
    void SetAdminLink()
    {
        // The logon is shortened to 20 characters and HTML-encoded before it is put into the
        // label's format string.
        string text = CommonShared.GetAdjustedValue(MembershipManagement.GetLoggedInUserLogon(), 20);
        lblUserMessage.Text = string.Format(lblUserMessage.Text, HttpUtility.HtmlEncode(text));
        pnlAdminSection.Visible = true;
        pnlUserLogon.Visible = false;
        pnlUserLogons.Visible = false;
        SetLoginScreen(true, false);
    }
    /// <summary>
    /// Load UserLogons usercontrol.
    /// </summary>
    void LoadUserLogons()
    {
        if (UserDictionary.Count > 0)
        {
            CountUsers = UserDictionary.Count;
            lnkDifferentUserLogon.Visible = true;
            lnkSavedUserLogons.Visible = false;
            int count = 0;

            // The panel is cleared first, so repeated calls during one request do not add
            // duplicate tiles.
            pnlUserLogons.Controls.Clear();

            foreach (KeyValuePair<string, SavedUserValues> entry in UserDictionary)
            {
                // Each tile gets the position as a suffix on its inner control IDs, and the entry
                // key as its own ID, so instances of the same template do not clash.
                string strCount = count.ToString();
                Control ucControl = Page.LoadControl("~/UserControls/wucUserLogons.ascx");

                Label lblUser = (Label)ucControl.FindControl("lblUserLogon");
                if (lblUser != null)
                {
                    // The displayed text is HTML-encoded. The tooltip keeps the full logon.
                    lblUser.Text = HttpUtility.HtmlEncode(entry.Value.UserLogon.Length > 20 ?
                        CommonShared.GetAdjustedValue(entry.Value.UserLogon, 20) : entry.Value.UserLogon);
                    lblUser.ToolTip = entry.Value.UserLogon;
                    lblUser.EnableTheming = false;
                    lblUser.CssClass = "username";
                }

                Panel panel = (Panel)ucControl.FindControl("pnlMain");
                if (panel != null)
                    panel.ID = panel.ID + strCount;
                panel = (Panel)ucControl.FindControl("pnlTop");
                if (panel != null)
                    panel.ID = panel.ID + strCount;
                panel = (Panel)ucControl.FindControl("pnlClose");
                if (panel != null)
                    panel.ID = panel.ID + strCount;
                panel = (Panel)ucControl.FindControl("pnlCloseImage");
                if (panel != null)
                    panel.ID = panel.ID + strCount;
                ImageButton lnkClose = (ImageButton)ucControl.FindControl("lnkClose");
                if (lnkClose != null)
                    lnkClose.ID = lnkClose.ID + strCount;
                TextBox txtUserPassword = ((TextBox)ucControl.FindControl("txtPassword"));
                if (txtUserPassword != null)
                    txtUserPassword.ID = txtUserPassword.ID + strCount;
                Label lblUserLogon = (Label)ucControl.FindControl("lblUserLogon");
                if (lblUserLogon != null)
                    lblUserLogon.ID = lblUser.ID + strCount;

                panel = (Panel)ucControl.FindControl("pnlLogin");
                if (panel != null)
                    panel.ID = panel.ID + strCount;

                panel = (Panel)ucControl.FindControl("pnlBottom");
                if (panel != null)
                    panel.ID = panel.ID + strCount;

                Button btnUserLogons = (Button)ucControl.FindControl("btnLoginUserLogons");
                if (btnUserLogons != null)
                {
                    btnUserLogons.Click += new EventHandler(btnUserLogons_Click);
                    //Register this button as the post back control to update page.
                    ScriptManager.GetCurrent(Page).RegisterPostBackControl(btnUserLogons);
                }

                HtmlGenericControl ddRememberPassword = (HtmlGenericControl)ucControl.FindControl("ddRememberPassword");
                if (ddRememberPassword != null && !CanRememberPassword)
                    ddRememberPassword.Visible = false;

                panel = (Panel)ucControl.FindControl("pnlUserTypeIcon");
                // Parse throws if a stored mode is null or not a member, which aborts the whole
                // list.
                mode = (VGAuthenticationMode)Enum.Parse(typeof(VGAuthenticationMode), entry.Value.AuthenticationMode);
                string appendCss = " login-hover-icon";
                ucControl.ID = entry.Key;
                switch (mode)
                {
                    case VGAuthenticationMode.AzureAD:
                        panel.CssClass = appendCss;
                        break;
                    case VGAuthenticationMode.IdentityFederation:
                        panel.CssClass = "federateduser" + appendCss;
                        break;
                    case VGAuthenticationMode.VisualGuard:
                        panel.CssClass = "visualguarduser" + appendCss;
                        break;
                    case VGAuthenticationMode.NTLM:
                        panel.CssClass = "windowsuser" + appendCss;
                        break;
                    case VGAuthenticationMode.Windows:
                        panel.CssClass = "windowsuser" + appendCss;
                        break;
                    // None and All leave the icon with its template CSS class.
                    case VGAuthenticationMode.None:
                    case VGAuthenticationMode.All:
                        break;
                    default:
                        panel.CssClass = "defaultuser" + appendCss;
                        break;
                }

                pnlUserLogons.Controls.Add(ucControl);
                count++;
            }
        }
    }
    /// <summary>
    /// Method to initializes the culture information for the thread to support localization.
    /// </summary>
    public void SetLanguage()
    {
        lnkLanguage.Text = Thread.CurrentThread.CurrentUICulture.NativeName;
        lnkLanguage.CommandArgument = Thread.CurrentThread.CurrentUICulture.Name;
    }
    /// <summary>
    /// Method to Decypt the string.
    /// </summary>
    /// <param name="toDecrypt">The string to decrypt.</param>
    /// <returns>Returns the decrypted string.</returns>
    private string DecryptString(string toDecrypt)
    {
        // Spaces are turned back into '+' before decoding, because a '+' in Base64 text passed
        // through a query string arrives as a space. The input must be valid Base64 or
        // FormatException is thrown.
        byte[] data = Convert.FromBase64String(toDecrypt.Replace(" ", "+"));
        return Encoding.UTF8.GetString(data);
    }
    /// <summary>
    /// This method will validate console.
    /// </summary>
    void ValidateNEnterConsole()
    {
        VGAuthenticationState result = null;
        VGSecurityRuntime rt = null;
        bool hasParam = false;

        // The page must derive from BasePage, or this cast throws InvalidCastException.
        string strAppId = ((BasePage)Page).AppId;
        string reply = ((BasePage)Page).Reply;

        // A scoped runtime is built only when both AppId and Reply are present. Otherwise the
        // global runtime is used.
        if (strAppId != null && reply != null)
            hasParam = true;

        if (hasParam)
        {
            strAppId = DecryptString(strAppId);
            Guid appId = Guid.Empty;
            // An app id that does not parse as a Guid leaves rt null, and the exception below is
            // thrown.
            if (Guid.TryParse(strAppId, out appId))
            {
                rt = new VGSecurityRuntime(VGSecurityManager.Runtime, appId);
            }
        }
        else
        {
            rt = VGSecurityManager.Runtime;
        }

        if (rt == null)
            throw new Exception("VGRuntime can't be null.");

        // AuthenticationMode holds the numeric enum value taken from the drop-down or from a
        // saved logon. Enum.Parse throws on null or on text that is not a member name or number.
        // mode is set from it here, not left from the saved-logons list build.
        mode = (VGAuthenticationMode)Enum.Parse(typeof(VGAuthenticationMode), AuthenticationMode);
        if (mode == VGAuthenticationMode.NTLM)
        {
            try
            {
                // The NTLM call goes through VGSecurityManager, not rt, and any exception is
                // swallowed, so result may stay null.
                result = VGSecurityManager.Authenticate("", "", VGAuthenticationMode.NTLM);
            }
            catch (Exception)
            {

            }
        }
        else
        {
            // Page validation runs only on the non-NTLM path. An invalid page returns quietly, and
            // the validators show their own messages.
            Page.Validate();

            if (!Page.IsValid)
                return;
            string userName = UserName;

            switch (mode)
            {
                case VGAuthenticationMode.AzureAD:
                    result = rt.Authenticate(userName, strPassword, VGAuthenticationMode.AzureAD);
                    break;
                case VGAuthenticationMode.VisualGuard:
                    result = rt.Authenticate(userName, strPassword, VGAuthenticationMode.VisualGuard);
                    break;
                case VGAuthenticationMode.Windows:
                    result = rt.Authenticate(userName, strPassword, VGAuthenticationMode.Windows);
                    break;
                case VGAuthenticationMode.NTLM:
                    result = rt.Authenticate(userName, strPassword, VGAuthenticationMode.NTLM);
                    break;
                case VGAuthenticationMode.IdentityFederation:
                    // Without a server id, result stays null for federation.
                    if (!string.IsNullOrEmpty(AdfsServer))
                    {
                        // new Guid throws FormatException if the stored server id is not a valid
                        // Guid.
                        Guid serverId = new Guid(AdfsServer);
                        VGAdfsServer server = VGSecurityManager.Runtime.AdfsServers.GetAdfsServer(serverId);
                        result = rt.Authenticate(server, userName, strPassword);
                    }
                    break;
                default:
                    break;
            }
        }

        // result is null whenever no branch above assigned it: no credentials were checked.
        if (result == null)
            throw new Exception(Resources.ControlResource.InvalidUser);

        if (result.IsFailed)
        {
            // The forms ticket is cleared on every failure before the error is raised, so a
            // partial sign-in never outlives a failed check.
            VGFormsAuthentication.SignOut();

            // The failure flags are tested in this order, and only the first match sets the
            // message. Keep credential errors first, so a bad password is never reported as a
            // lockout.
            if (result.IsCredentialInvalid)
            {
                if (result.IsLastBadLogin)
                {
                    throw new Exception(Resources.ControlResource.InvalidUserBadLogin);
                }
                else
                {
                    throw new Exception(Resources.ControlResource.InvalidUser);
                }
            }
            else if (result.IsUserNotAuthorized)
            {
                throw new Exception(Resources.ControlResource.UnAuthorizedUser);
            }
            else if (result.IsUserAccountExpired)
            {
                throw new Exception(Resources.ControlResource.InValidAccount);
            }
            else if (result.IsUserAccountNotYetAvailable)
            {
                throw new Exception(Resources.ControlResource.UnAvailableAccount);
            }
            else if (result.IsUserAccountLockedOut)
            {
                throw new Exception(Resources.ControlResource.LockedAccount);
            }
            else if (result.IsNotApproved)
            {
                throw new Exception(Resources.ControlResource.UnApprovedAccount);
            }
            else if (result.MustChangePasswordAtNextLogon)
            {
                SetLoginScreen(true, true);
                return;
            }
            else
            {
                throw new Exception(Resources.ControlResource.InvalidUser);
            }
        }
        else
        {
            lblMessage.Text = string.Empty;
            lblMessage.Visible = false;
            pnlMessage.Visible = false;

            // The ticket is persistent (second argument true) regardless of the Remember Me box.
            VGFormsAuthentication.SignIn(rt.Principal, true);
            //for user principal

            SessionManagement.LoggedInUserId = rt.Principal.RepositoryId;

            // Saved logons are written only when the portal setting allows Remember Me and the
            // user ticked the box.
            if (CanRememberMe && chkRememberMe.Checked)
            {
                SetUserDictionary();
                SetCookies();
            }

            RedirectFromLoginPage(rt, hasParam);
        }
    }
    /// <summary>
    /// Set LoginScreen.
    /// </summary>
    void SetLoginScreen(bool IsUserLoggedIn, bool IsChangePassword)
    {
        // With saved logons, the tile list is toggled. Otherwise the plain username and password
        // form is toggled.
        if (UserDictionary.Count > 0)
            pnlUserLogons.Visible = !IsUserLoggedIn;
        else
            pnlUserLogon.Visible = !IsUserLoggedIn;

        pnlFirstLogon.Visible = IsChangePassword;
        pnlMessage.Visible = false;

        if (IsUserLoggedIn)
        {
            // Once signed in, the language switcher is removed.
            pnlLanguageContainer.Controls.Clear();
            if (IsChangePassword)
            {
                lblLogin.Text = Resources.ControlResource.ChangePassword;
                txtOldPassword.Focus();
            }
        }
        else
        {
            lblLogin.Text = Resources.ControlResource.Login;
            SetLanguage();
            pnlLanguageContainer.CssClass = "languageContainer";
        }
        ddRememberMe.Visible = CanRememberMe;
        ddRememberPassword.Visible = CanRememberPassword;
    }
    /// <summary>
    /// Sets the multiple logons issues with remember me functionality.
    /// </summary>
    void SetCookies()
    {
        string savedLogons = CommonShared.ReadCookie(ConstantContainer.UserLogons);
        // Underscores in the repository id are turned into '#' before the id is used as the entry
        // key in the saved-logons cookie.
        string userId = (SessionManagement.LoggedInUserId).Replace("_", "#");

        if (!string.IsNullOrEmpty(savedLogons) && AllowMultipleIdentity)
        {
            // The early return checks the saved list against the bare user name, but saved entries
            // are stored as "key|logon|mode|server", so this check matches only an entry that
            // consists of the name alone.
            ArrayList savedLogonList = new ArrayList(savedLogons.Split(','));

            if (savedLogonList.IndexOf(UserName) > -1)
                return;

            SavedUserValues savedUserValues = new SavedUserValues();
            // This lookup reads the private field, not the UserDictionary property backed by
            // ViewState, so it sees only what that field holds in this request.
            if (!userDictionary.TryGetValue(userId, out savedUserValues))
                savedLogons = savedLogons + "," + userId + "|" + UserName + "|" + AuthenticationMode + "|" + AdfsServer;
        }
        else
        {
            // Without AllowMultipleIdentity, or with no existing cookie, the cookie is overwritten
            // with the current logon only, so earlier saved logons are discarded.
            savedLogons = userId + "|" + UserName + "|" + AuthenticationMode + "|" + AdfsServer;
        }

        // The cookie lives NumberOfDays days; the same lifetime is used for the language cookie.
        CommonShared.WriteCookie(ConstantContainer.UserLogons, savedLogons, NumberOfDays);
    }

    /// <summary>
    /// set dictionary from cookies;
    /// </summary>
    void SetUserDictionary()
    {
        string savedLogons = CommonShared.ReadCookie(ConstantContainer.UserLogons);
        // The cookie value is URL-decoded before splitting, so encoded commas or pipes inside a
        // stored value become separators.
        savedLogons = Server.UrlDecode(savedLogons);
        if (!string.IsNullOrEmpty(savedLogons))
        {
            // Each comma-separated entry is "key|logon|mode|serverId". Empty entries from doubled
            // or trailing commas are dropped. Example: "abc#1|jdoe|2|" yields key "abc#1", logon
            // "jdoe", mode "2" and an empty server id.
            string[] savedUserLogons = savedLogons.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            if (savedUserLogons.Length > 0)
            {
                // The dictionary is rebuilt from the cookie on every call, so after this step it
                // reflects only what the cookie holds.
                UserDictionary.Clear();
                for (int i = 0; i < savedUserLogons.Length; i++)
                {
                    string[] userValues = savedUserLogons[i].Split("|".ToCharArray(), StringSplitOptions.None);
                    SavedUserValues userValue = null;
                    // An entry with any count of fields other than four leaves userValue null, and
                    // it is still added under its first field.
                    if (userValues.Length == 4)
                    {
                        userValue = new SavedUserValues();
                        userValue.UserLogon = userValues[1];
                        userValue.AuthenticationMode = userValues[2];
                        userValue.ServerId = userValues[3];
                    }

                    // ContainsValue compares SavedUserValues instances, so two entries with the
                    // same logon text are both kept unless that type defines its own equality. Add
                    // still throws if the same key appears twice in the cookie.
                    if (!UserDictionary.ContainsValue(userValue))
                        UserDictionary.Add(userValues[0], userValue);
                }
            }
        }
    }
    /// <summary>
    /// Method to redirect after logon if called from login page.
    /// </summary>
    /// <param name="runtime">Visual Guard runtime object</param>
    /// <param name="hasParam">Is parameters exists in url.</param>
    void RedirectFromLoginPage(VGSecurityRuntime runtime, bool hasParam)
    {
        // On the access-denied page the signed-out flag is cleared, so the new login is kept.
        if (Request.Url.AbsoluteUri.ToLower().Contains("accessdenied.aspx"))
        {
            CommonShared.IsSignOutNeeded = false;
        }

        // The admin section is shown only for non-Windows site authentication and when no app or
        // reply parameters were passed.
        if (!CommonShared.IsWindowsAuthentication() && !hasParam)
        {
            SetAdminLink();
        }
    }

    /// <summary>
    /// Method to clear controls.
    /// </summary>
    void ClearControls()
    {
        txtUsername.Text = string.Empty;
        txtPassword.Text = string.Empty;
        lblMessage.Text = string.Empty;
        lblMessage.Visible = false;
    }
    /// <summary>
    /// Method to show or hide the UserLogon
    /// </summary>
    /// <param name="isDifferent">Switch based on DifferentUserLogon or Saved User Logons</param>
    void ShowUserLogon(bool isDifferent)
    {
        SetUserDictionary();
        pnlUserLogon.Visible = isDifferent;
        pnlUserLogons.Visible = !isDifferent;
        lnkDifferentUserLogon.Visible = !isDifferent;
        // The link back to saved logons appears only if any exist.
        lnkSavedUserLogons.Visible = isDifferent && UserDictionary.Count > 0;
        if (UserDictionary.Count > 0 && !isDifferent)
            SetUserLogons();
    }

    protected void btnWebPortalLogin_Click(object sender, EventArgs e)
    {
    }
}

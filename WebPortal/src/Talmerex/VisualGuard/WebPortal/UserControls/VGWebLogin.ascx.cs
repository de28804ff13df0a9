/*
 * Implements the portal's login user control, which hosts a login form, reacts to its success and
 * failure events, and switches between the sign-in view, a forced change-password view and a
 * signed-in admin-link view. Logon settings are read from the portal once per first request and
 * kept in ViewState through the properties. A successful sign-in records the user id, then either
 * redirects to the reply URL with a fresh VGToken parameter or shows the admin panel. Language
 * buttons are rebuilt on every load, and a click writes a language cookie and redirects with the
 * chosen "hl" query value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Talmerex.VisualGuard.Security;
using Talmerex.VisualGuard.Security.Common;
using System.Web.Security;
using VGLibrary;
using VGEntity;
using AjaxControlToolkit;
using System.Globalization;
using System.Threading;
using Talmerex.VisualGuard.Security.WebForm;
using Resources;

namespace Talmerex.VisualGuard.WebPortal.UserControls
{
    /// <summary>
    /// Web portal user control login
    /// </summary>
    public partial class VGWebLogin : UserControl
    {
        /// <summary>
        /// Gets or sets whether user information can be remembered
        /// </summary>
        public bool CanRememberMe
        {
            // Convert.ToBoolean returns false for a missing ViewState entry, so the flag reads
            // false until GetUserLogonsSettings or a caller sets it.
            get { return Convert.ToBoolean(ViewState["CanRememberMe"]); }
            set { ViewState["CanRememberMe"] = value; }
        }

        /// <summary>
        /// Gets or sets whether multiple identity is allowed
        /// </summary>
        public bool AllowMultipleIdentity
        {
            get { return Convert.ToBoolean(ViewState["AllowMultipleIdentity"]); }
            set { ViewState["AllowMultipleIdentity"] = value; }
        }

        /// <summary>
        /// Gets or sets whether user login credentials can be remembered
        /// </summary>
        public bool CanRememberPassword
        {
            get { return Convert.ToBoolean(ViewState["CanRememberPassword"]); }
            set { ViewState["CanRememberPassword"] = value; }
        }

        /// <summary>
        /// Gets or sets the number of allowed days for login.
        /// </summary>
        public int NumberOfDays
        {
            // The value is stored as an int but read back through Convert.ToInt16, so it is 0
            // before any set and only values in the Int16 range read back. lnkLanguage_Click
            // passes it as the cookie lifetime.
            get { return Convert.ToInt16(ViewState["NumberOfDays"]); }
            set { ViewState["NumberOfDays"] = value; }
        }


        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Callbacks return before any control setup.
            if (Page.IsCallback) return;

            // Settings are fetched only on the first request because they persist in ViewState
            // across postbacks.
            if (!Page.IsPostBack)
            {
                GetUserLogonsSettings();
            }

            // Event handlers are not kept between requests, so they are attached on every load,
            // postbacks included, before the form raises its events.
            vgWebLoginForm.OnAuthenticateSucceded += vgWebLoginForm_OnAuthenticateSucceded;
            vgWebLoginForm.OnAuthenticateFailure += vgWebLoginForm_OnAuthenticateFailure;

            // The language buttons are added dynamically and must be rebuilt on each postback with
            // the same IDs, or their Click events would not fire.
            SetLanguageMenu();
            SetLanguage();
        }

        /// <summary>
        /// Gets the failure message.
        /// </summary>
        /// <param name="state">VGAuthenticationState</param>
        /// <returns>Failure message corresponding to authentication state</returns>
        private string GetFailureMessage(VGAuthenticationState state)
        {
            // Flags are tested in a fixed priority order and the first one set decides the
            // message. For example, a status holding both InValid and LockedOut yields
            // InValidAccount.
            VGAuthenticationStatus status = state.Status;

            if ((status & VGAuthenticationStatus.ProcessCancelled) == VGAuthenticationStatus.ProcessCancelled)
            {
                return "Process Cancelled";
            }
            else if ((status & VGAuthenticationStatus.UnAuthorized) == VGAuthenticationStatus.UnAuthorized)
            {
                return ControlResource.UnAuthorizedUser;
            }
            else if ((status & VGAuthenticationStatus.InValid) == VGAuthenticationStatus.InValid)
            {
                return ControlResource.InValidAccount;
            }
            else if ((status & VGAuthenticationStatus.UnAvailable) == VGAuthenticationStatus.UnAvailable)
            {
                return ControlResource.UnAvailableAccount;
            }
            else if ((status & VGAuthenticationStatus.LockedOut) == VGAuthenticationStatus.LockedOut)
            {
                return ControlResource.LockedAccount;
            }
            else if ((status & VGAuthenticationStatus.UnApproved) == VGAuthenticationStatus.UnApproved)
            {
                return ControlResource.UnApprovedAccount;
            }
            else if ((status & VGAuthenticationStatus.MustChangePassword) == VGAuthenticationStatus.MustChangePassword)
            {
                return ControlResource.MustChangePassword;
            }
            else
            {
                // Reached when none of the earlier flags are set. RetryLimitExceed adds the
                // locked-account text only if PasswordIncorrect is not also set, so InvalidUser
                // plus RetryLimitExceed gives "InvalidUser LockedAccount", while adding
                // PasswordIncorrect gives just InvalidUser.
                string message = ControlResource.InvalidUser; // default message

                if ((status & VGAuthenticationStatus.PasswordIncorrect) != VGAuthenticationStatus.PasswordIncorrect)
                {
                    if ((status & VGAuthenticationStatus.RetryLimitExceed) == VGAuthenticationStatus.RetryLimitExceed)
                    {
                        message += " " + ControlResource.LockedAccount;
                    }
                }

                return message;
            }
        }

        /// <summary>
        /// OnAuthenticateFailure Handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">VGAuthenticationState containing the description of the procedure which have been called before</param>
        private void vgWebLoginForm_OnAuthenticateFailure(object sender, FailureEventArgs args)
        {
            VGAuthenticationState state = args.authenticationState;
            String message = string.Empty;

            // A user who must change the password gets the change-password panel and an empty
            // message instead of a failure text.
            if (state.MustChangePasswordAtNextLogon)
            {
                SetLoginScreen(true, true);
            }
            else
            {
                message = GetFailureMessage(state);
            }
            
            vgWebLoginForm.ShowErrorMessage(message);
        }

        /// <summary>
        /// OnAuthenticateSucceded Handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">VGAuthenticationState containing the description of the procedure which have been called before</param>
        private void vgWebLoginForm_OnAuthenticateSucceded(object sender, SuccessEventArgs args)
        {
            // RedirectProcess may end the request with a redirect, so clearing the error message
            // only takes effect on the path that shows the admin link.
            RedirectProcess(args.Principal);
            vgWebLoginForm.ClearErrorMessage();
        }

        /// <summary>
        /// Redirects to defined page on successful login.
        /// </summary>
        /// <param name="principal">VGIPrincipal</param>
        private void RedirectProcess(VGIPrincipal principal)
        {
            // On the access-denied page a successful login clears the sign-out flag.
            if (Request.Url.AbsoluteUri.ToLower().Contains("accessdenied.aspx"))
            {
                CommonShared.IsSignOutNeeded = false;
            }

            bool replyUrlExist = false;
            
            // A non-null Reply from the hosting BasePage means the user came from another URL and
            // is sent back there. The cast requires the control to sit on a BasePage.
            string replyUrl = ((BasePage)this.Page).Reply;
            
            if (replyUrl != null)
            {
                replyUrlExist = true;
            }

            // The user id is stored before branching, so both the admin-link view and the redirect
            // run with it already set.
            SessionManagement.LoggedInUserId = principal.RepositoryId;

            if (!replyUrlExist)
            {
                SetAdminLink();
            }
            else
            {
                RedirectToReplyUrl(principal);
            }
        }

        /// <summary>
        /// Finds and Replaces Token value with new one if exist otherwise add it
        /// </summary>
        /// <param name="url">Reply Url</param>
        /// <param name="token">New Token</param>
        /// <returns>Url</returns>
        private string GetReplyUrl(string url, string token)
        {
            try
            {
                // Splitting on both "?" and "&" gives the base URL in part 0 and one "name=value"
                // pair in each later part.
                string[] queryStringUrlParts = url.Split(new string[] { "?", "&" }, StringSplitOptions.None);

                string updatedUrl = queryStringUrlParts[0];

                string tokenParameter = "VGToken";

                // The new token is always placed first. For example, "p.aspx?a=1&VGToken=old&b=2"
                // with token "T" becomes "p.aspx?VGToken=T&a=1&b=2".
                updatedUrl = string.Format("{0}?{1}={2}", updatedUrl, tokenParameter, token);

                if (queryStringUrlParts.Length > 1)
                {
                    for (int i = 1; i < queryStringUrlParts.Length; i++)
                    {
                        // Any pair whose text starts with "vgtoken", ignoring case, is dropped so
                        // the URL carries only the new token.
                        if (!queryStringUrlParts[i].ToLower().StartsWith(tokenParameter.ToLower()))
                        {
                            updatedUrl += "&" + queryStringUrlParts[i];
                        }
                    }
                }

                return updatedUrl;
            }
            catch (Exception ex)
            {
                // On an exception the trace gets the error and the URL is returned unchanged.
                VGTrace.TraceException(ex);
            }
            return url;
        }

        /// <summary>
        /// Redirects to the originally requested url.
        /// </summary>
        /// <param name="principal">VGIPrincipal</param>
        private void RedirectToReplyUrl(VGIPrincipal principal)
        {
            try
            {
                // redirect back to the originally requested url
                string replyUrl = ((BasePage)this.Page).Reply;
                // The token data of the authenticated principal travels in the reply URL as
                // VGToken.
                string token = principal.Token.Data;
                replyUrl = GetReplyUrl(replyUrl, token);
                // The authorization cache is cleaned before the redirect ends the response.
                VGRuntimeExtension.CleanUpAuthorizationCache(VGSecurityManager.Runtime);

                // Passing true ends the current response after the redirect.
                HttpContext.Current.Response.Redirect(replyUrl, true);
            }
            catch (Exception ex)
            {
                VGTrace.TraceException(ex);
            }
        }

        /// <summary>
        /// Redirects to the Administration Panel.
        /// </summary>
        private void RedirectToAdminPanel()
        {
        }

        /// <summary>
        /// Sets the Administration link
        /// </summary>
        private void SetAdminLink()
        {
            // The logon name goes through GetAdjustedValue with 20 before display.
            String logonName = CommonShared.GetAdjustedValue(MembershipManagement.GetLoggedInUserLogon(), 
                                                             20);

            // The label's existing text serves as a format template, and the logon name fills its
            // {0} slot.
            lblUserMessage.Text = string.Format(lblUserMessage.Text, logonName);

            pnlAdminSection.Visible = true;
            pnlUserLogon.Visible = false;

            // Hides the first-logon and message panels and clears the language container for the
            // signed-in view.
            SetLoginScreen(true, false);
        }

        /// <summary>
        /// Gets the User Logs Settings.
        /// </summary>
        private void GetUserLogonsSettings()
        {
            // The tuple items map in order to remember-me, multiple identity, remember-password
            // and number of days.
            var userLogonsSettings = WebPortalAdmin.GetUserLogonSettings(CommonShared.GetWebPortalId());

            CanRememberMe = userLogonsSettings.Item1;
            AllowMultipleIdentity = userLogonsSettings.Item2;
            CanRememberPassword = userLogonsSettings.Item3;
            NumberOfDays = userLogonsSettings.Item4;
        }

        private string strPassword = string.Empty;

        /// <summary>
        /// Event handler for the languages/encoding selection link button.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void lnkLanguage_Click(object sender, EventArgs e)
        {
            // Each button built in SetLanguageMenu carries a language abbreviation in
            // CommandArgument. An empty argument does nothing.
            LinkButton lnk = (LinkButton)sender;
            if (lnk != null)
            {
                string hl = lnk.CommandArgument;
                if (!string.IsNullOrEmpty(hl))
                {
                    SetLanguage();
                    // The chosen language is written to a cookie that lives NumberOfDays.
                    CommonShared.WriteCookie(ConstantContainer.UserLanguageCookie, hl, NumberOfDays);
                    string redirectUrl = Request.Url.AbsolutePath;
                    if (!String.IsNullOrEmpty(Request.Url.Query))
                    {
                        // The "hl" parameter, first or introduced as "&hl", gets the language and
                        // the parameters after it are kept.
                        int hlIndex = Request.Url.Query.StartsWith("?hl") ? 0 : Request.Url.Query.IndexOf("&hl");
                        if (hlIndex >= 0)
                        {
                            // Example: query "?a=1&hl=en&b=2" with hl "fr" gives hlIndex 4,
                            // oldParam "?a=1", newParam "&hl=en&b=2", nextIndex 6, and the result
                            // is "?a=1&hl=fr&b=2". The query "?hl=en" becomes "?hl=fr".
                            string oldParam = Request.Url.Query.Substring(0, hlIndex);
                            string newParam = Request.Url.Query.Substring(hlIndex);
                            if (newParam.Length > 0)
                            {
                                int nextIndex = newParam.IndexOf('&', 1);
                                // The first character, "?" or "&", is kept, the old hl value is
                                // replaced, and everything from the next "&" on is appended.
                                newParam = newParam.Substring(0, 1) + "hl=" + hl + (nextIndex > 0 ? newParam.Substring(nextIndex) : string.Empty);
                            }
                            redirectUrl += oldParam + newParam;
                        }
                        else
                        {
                            redirectUrl += Request.Url.Query;
                        }
                    }
                    Response.Redirect(redirectUrl);

                }
            }
        }

        /// <summary>
        /// Event handler for Ok button Click event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        protected void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                VGPasswordModificationState passwordModificationStatus = null;
                // Windows mode changes the password through the form's credential object. Every
                // other mode uses the form's user id.
                VGAuthenticationMode selectedMode = vgWebLoginForm.SelectedAuthenticationMode;
                // All three inputs are trimmed before the change, so leading or trailing spaces
                // are not part of the password.
                string oldPassword = txtOldPassword.Text.Trim();
                string newPassword = txtNewPassword.Text.Trim();
                string confirmPassword = txtConfirmation.Text.Trim();

                if (selectedMode == VGAuthenticationMode.Windows)
                {
                    passwordModificationStatus = MembershipManagement.ChangePassword(vgWebLoginForm.VGCredential, oldPassword, newPassword, confirmPassword);
                }
                else
                {
                    passwordModificationStatus = MembershipManagement.ChangePassword(vgWebLoginForm.UserId, oldPassword, newPassword, confirmPassword);
                }

                string message;
                // The modification state is turned into a message and a success or error status
                // for the message panel.
                MessageStatus status = CommonShared.GetPasswordModificationMessage(passwordModificationStatus, out message);
                ShowMessage(status, message);
            }
            catch (Exception ex)
            {
                // Any exception is shown as an error using its own message text.
                ShowMessage(MessageStatus.Error, ex.Message);
            }
        }

        /// <summary>
        /// Sets the language menu for the languages/encoding selection link button.
        /// </summary>
        private void SetLanguageMenu()
        {
            HtmlGenericControl li = null;
            LinkButton lnkLanguage = null;
            List<Language> languages = CommonShared.GetSupportedLanguages();
            foreach (Language language in languages)
            {
                // The null check runs for each language, so no buttons are built when the list
                // control is absent.
                if (ulLanguages != null)
                {
                    li = new HtmlGenericControl("li");
                    lnkLanguage = new LinkButton();
                    // IDs come from the language name, so they match across postbacks and the
                    // Click event of the rebuilt button is found.
                    lnkLanguage.ID = "lnk" + language.Name;
                    lnkLanguage.Text = language.Name;
                    lnkLanguage.CommandArgument = language.Abbreviation;
                    lnkLanguage.Click += new EventHandler(lnkLanguage_Click);
                    li.Controls.Add(lnkLanguage);
                    ulLanguages.Controls.Add(li);
                }
            }
        }

        /// <summary>
        /// Sets the String Resource and Thread Culture
        /// </summary>
        public void SetLanguage()
        {
            // The markup's lnkLanguage control shows the parent culture. For UI culture fr-FR it
            // reads "français(French)" on an English system, and its argument is "fr-FR".
            CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
            if (ci.Parent != null)
            {
                lnkLanguage.Text = string.Format("{0}({1})", ci.Parent.NativeName, ci.Parent.DisplayName);
                lnkLanguage.CommandArgument = Thread.CurrentThread.CurrentUICulture.Name;
            }
        }

        /// <summary>
        /// Sets the vgWebLoginForm parameters depending on the IsUserLoggedIn and IsChangePassword
        /// </summary>
        /// <param name="IsUserLoggedIn">User is loggined or not.</param>
        /// <param name="IsChangePassword">User want to change password </param>
        private void SetLoginScreen(bool IsUserLoggedIn, bool IsChangePassword)
        {
            // The first-logon panel is shown only for a forced password change, and any earlier
            // message is hidden.
            pnlFirstLogon.Visible = IsChangePassword;
            pnlMessage.Visible = false;           

            if (IsUserLoggedIn)
            {
                // A signed-in or password-changing user gets no language menu.
                pnlLanguageContainer.Controls.Clear();
                if (IsChangePassword)
                {
                    lblLogin.Text = ControlResource.ChangePassword;
                    txtOldPassword.Focus();
                    pnlUserLogon.Visible = false;
                }
            }
            else
            {                
                // Restores the login title and the current-language button for the sign-in view.
                lblLogin.Text = ControlResource.Login;
                SetLanguage();
                pnlLanguageContainer.CssClass = "languageContainer";
            }
        }

        /// <summary>
        /// Clears the message.
        /// </summary>
        private void ClearMessage()
        {
            lblMessage.Text = string.Empty;
            lblMessage.Visible = false;
            pnlMessage.Visible = false;
        }

        /// <summary>
        /// Shows the localized message depending on the message type and message id.
        /// </summary>
        /// <param name="status">MessageType of the error</param>
        /// <param name="message">message</param>
        private void ShowMessage(MessageStatus status, string message)
        {
            lblMessage.Text = message;
            lblMessage.Visible = true;
            pnlMessage.Visible = true;
            // Statuses other than Error and Success leave the panel's previous CSS class in place.
            switch (status)
            {
                case MessageStatus.Error:
                    pnlMessage.CssClass = ConstantContainer.ERROR_CSS;
                    break;

                case MessageStatus.Success:
                    pnlMessage.CssClass = ConstantContainer.SUCCESS_CSS;
                    break;
            }
        }

        /// <summary>
        /// Handles Log Out event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        protected void lnkLogOut_Click(object sender, EventArgs e)
        {
            // Sign-out is handed entirely to CommonShared.
            CommonShared.SignOut();
        }

        /// <summary>
        /// Redirects to Administration Panel
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        protected void lnkAdministration_Click(object sender, EventArgs e) 
        {
            // Passing true ends the current response after the redirect.
            Response.Redirect("~/Admin/Default.aspx", true);
        }
    }
}

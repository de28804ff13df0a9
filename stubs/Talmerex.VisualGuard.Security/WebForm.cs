// Stand-in for the security runtime's web part: the HTTP module, forms sign-in, the app id
// encoding and the login form control.
using System;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Talmerex.VisualGuard.Security.AuthenticationModule;
using Talmerex.VisualGuard.Security.Token;

namespace Talmerex.VisualGuard.Security.WebForm
{
    /// <summary>Turns the forms ticket of each request into the signed-in VGIPrincipal.</summary>
    public class VGHttpModule : IHttpModule
    {
        internal static readonly VGSecurityRuntime DefaultRuntime = new VGSecurityRuntime();

        public static bool HasDefaultRuntime
        {
            get { return VGRepositoryFile.FilePath != null; }
        }

        public static VGSecurityRuntime GetSecurityRuntime(HttpContext context)
        {
            return DefaultRuntime;
        }

        public void Init(HttpApplication application)
        {
            application.PostAuthenticateRequest += (sender, e) =>
            {
                FormsIdentity identity = application.Context.User == null ? null : application.Context.User.Identity as FormsIdentity;
                // Read through IIdentity: Mono's FormsIdentity is no ClaimsIdentity.
                if (identity != null && ((IIdentity)identity).IsAuthenticated)
                {
                    VGSecurityManager.SetPrincipal(new VGPrincipal(identity.Ticket.Name, new VGToken(identity.Ticket.UserData)));
                }
            };
        }

        public void Dispose()
        {
        }
    }

    public static class VGFormsAuthentication
    {
        /// <summary>Issues the forms ticket for the principal's repository id, carrying its token.</summary>
        public static void SignIn(VGIPrincipal principal, bool createPersistentCookie)
        {
            FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(2, principal.RepositoryId, DateTime.Now, DateTime.Now.AddMinutes(30), createPersistentCookie, principal.Token.Data);
            HttpCookie cookie = new HttpCookie(FormsAuthentication.FormsCookieName, FormsAuthentication.Encrypt(ticket));
            cookie.Path = FormsAuthentication.FormsCookiePath;
            if (createPersistentCookie)
            {
                cookie.Expires = ticket.Expiration;
            }
            HttpContext.Current.Response.Cookies.Add(cookie);
        }

        public static void SignOut()
        {
            FormsAuthentication.SignOut();
        }
    }

    public static class VGWebPortalHelper
    {
        public static string EncryptString(string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        public static string DecryptString(string value)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(value.Replace(" ", "+")));
        }
    }

    public class SuccessEventArgs : EventArgs
    {
        public SuccessEventArgs(VGIPrincipal principal)
        {
            Principal = principal;
        }

        public VGIPrincipal Principal { get; private set; }
    }

    public class FailureEventArgs : EventArgs
    {
        public FailureEventArgs(VGAuthenticationState state)
        {
            authenticationState = state;
        }

        public VGAuthenticationState authenticationState { get; private set; }
    }

    /// <summary>
    /// The login form: authentication type, name, password, a sign-in button and an error label.
    /// The button authenticates through VGSecurityManager.Runtime and raises one of the two events.
    /// </summary>
    public class VGWebLoginForm : CompositeControl
    {
        private DropDownList ddlAuthenticationMode;
        private TextBox txtUserName;
        private TextBox txtPassword;
        private Label lblError;

        public event EventHandler<SuccessEventArgs> OnAuthenticateSucceded;

        public event EventHandler<FailureEventArgs> OnAuthenticateFailure;

        public VGAuthenticationMode SelectedAuthenticationMode
        {
            get { return ViewState["Mode"] == null ? VGAuthenticationMode.VisualGuard : (VGAuthenticationMode)ViewState["Mode"]; }
        }

        /// <summary>The repository id of the account last tried.</summary>
        public string UserId
        {
            get { return ViewState["UserId"] as string; }
        }

        public VGICredential VGCredential
        {
            get { return ViewState["Credential"] as VGICredential; }
        }

        public void ShowErrorMessage(string message)
        {
            EnsureChildControls();
            lblError.Text = HttpUtility.HtmlEncode(message);
        }

        public void ClearErrorMessage()
        {
            ShowErrorMessage(string.Empty);
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            ddlAuthenticationMode = new DropDownList { ID = "ddlAuthenticationMode" };
            VGAuthenticationMode supported = VGSecurityManager.Runtime.SupportedAuthenticationModes;
            foreach (VGAuthenticationMode mode in new[] { VGAuthenticationMode.VisualGuard, VGAuthenticationMode.Windows })
            {
                if ((supported & mode) == mode)
                {
                    ddlAuthenticationMode.Items.Add(new ListItem(mode.ToString(), ((int)mode).ToString()));
                }
            }
            txtUserName = new TextBox { ID = "txtUserName" };
            txtPassword = new TextBox { ID = "txtPassword", TextMode = TextBoxMode.Password };
            Button btnSignIn = new Button { ID = "btnSignIn", Text = "Sign in", CssClass = "button" };
            btnSignIn.Click += btnSignIn_Click;
            lblError = new Label { ID = "lblError", CssClass = "error" };
            Controls.Add(new LiteralControl("<dl><dt>Authentication</dt><dd>"));
            Controls.Add(ddlAuthenticationMode);
            Controls.Add(new LiteralControl("</dd><dt>User name</dt><dd>"));
            Controls.Add(txtUserName);
            Controls.Add(new LiteralControl("</dd><dt>Password</dt><dd>"));
            Controls.Add(txtPassword);
            Controls.Add(new LiteralControl("</dd></dl>"));
            Controls.Add(btnSignIn);
            Controls.Add(lblError);
        }

        private void btnSignIn_Click(object sender, EventArgs e)
        {
            VGAuthenticationMode mode = (VGAuthenticationMode)int.Parse(ddlAuthenticationMode.SelectedValue);
            string userName = txtUserName.Text.Trim();
            VGAuthenticationState state = VGSecurityManager.Runtime.Authenticate(userName, txtPassword.Text, mode);
            ViewState["Mode"] = mode;
            ViewState["UserId"] = state.UserId;
            ViewState["Credential"] = new VGUserNameCredential(userName, mode);
            if (state.IsFailed)
            {
                if (OnAuthenticateFailure != null)
                {
                    OnAuthenticateFailure(this, new FailureEventArgs(state));
                }
            }
            else
            {
                VGFormsAuthentication.SignIn(state.Principal, false);
                if (OnAuthenticateSucceded != null)
                {
                    OnAuthenticateSucceded(this, new SuccessEventArgs(state.Principal));
                }
            }
        }
    }
}

namespace Talmerex.VisualGuard.WebPortal.UserControls
{
    public partial class VGWebLogin
    {
        protected global::System.Web.UI.WebControls.Panel pnlLogin;
        protected global::System.Web.UI.WebControls.Panel pnlLanguageContainer;
        protected global::System.Web.UI.WebControls.LinkButton lnkLanguage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ulLanguages;
        protected global::System.Web.UI.WebControls.Panel pnlUserLogon;
        protected global::Talmerex.VisualGuard.Security.WebForm.VGWebLoginForm vgWebLoginForm;
        protected global::System.Web.UI.WebControls.Panel pnlAdminSection;
        protected global::System.Web.UI.WebControls.Label lblUserMessage;
        protected global::System.Web.UI.WebControls.LinkButton lnkAdministration;
        protected global::System.Web.UI.WebControls.LinkButton lnkLogOut;
        protected global::System.Web.UI.WebControls.Panel pnlFirstLogon;
        protected global::System.Web.UI.WebControls.Label lblLogin;
        protected global::System.Web.UI.WebControls.Label lblFirstLogon;
        protected global::System.Web.UI.WebControls.Label lblOldPassword;
        protected global::System.Web.UI.WebControls.TextBox txtOldPassword;
        protected global::System.Web.UI.WebControls.Label lblNewPassword;
        protected global::System.Web.UI.WebControls.TextBox txtNewPassword;
        protected global::System.Web.UI.WebControls.Label lblConfirmation;
        protected global::System.Web.UI.WebControls.TextBox txtConfirmation;
        protected global::System.Web.UI.WebControls.CustomValidator cvlConfirmPassword;
        protected global::System.Web.UI.WebControls.CompareValidator cvPassword;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::System.Web.UI.WebControls.Button btnOK;
        protected global::System.Web.UI.WebControls.ValidationSummary vsmChangePassword;
        protected global::System.Web.UI.UpdatePanel MessageUpdatePanel;
        protected global::System.Web.UI.WebControls.Panel pnlMessage;
        protected global::System.Web.UI.WebControls.Label lblMessage;
    }
}

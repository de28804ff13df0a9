public partial class UserControls_wucUserLogons
{
    protected global::System.Web.UI.WebControls.Panel pnlMain;
    protected global::System.Web.UI.WebControls.Panel pnlTop;
    protected global::System.Web.UI.WebControls.Panel pnlClose;
    protected global::System.Web.UI.WebControls.Panel pnlUserTypeIcon;
    protected global::System.Web.UI.WebControls.Label lblUserLogon;
    protected global::System.Web.UI.WebControls.Panel pnlCloseImage;
    protected global::System.Web.UI.WebControls.ImageButton lnkClose;
    protected global::System.Web.UI.WebControls.Panel pnlLogin;
    protected global::System.Web.UI.WebControls.Label lblPassword;
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ddRememberPassword;
    protected global::System.Web.UI.WebControls.CheckBox chkRememberPassword;
    protected global::System.Web.UI.WebControls.Label lblRememberPassword;
    protected global::System.Web.UI.WebControls.Button btnLoginUserLogons;
    protected global::System.Web.UI.WebControls.Panel pnlBottom;
}

public partial class _Default
{
    protected global::System.Web.UI.WebControls.Panel pnlLogonText;

    protected global::Talmerex.VisualGuard.WebPortal.UserControls.VGWebLogin wucVGWebLogin;
}

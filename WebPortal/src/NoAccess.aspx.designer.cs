public partial class NoAccess
{
    protected global::System.Web.UI.WebControls.Panel pnlMessage;

    protected global::System.Web.UI.WebControls.Label lblMessage;
}

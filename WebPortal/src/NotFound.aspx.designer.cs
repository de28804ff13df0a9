public partial class NotFound
{
    protected global::System.Web.UI.WebControls.Panel pnlManageUser;

    protected global::System.Web.UI.WebControls.Label lblError;
}

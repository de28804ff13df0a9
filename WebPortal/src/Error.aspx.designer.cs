public partial class Error
{
    protected global::System.Web.UI.WebControls.Panel pnlManageUser;

    protected global::System.Web.UI.WebControls.Label lblError;

    protected global::System.Web.UI.WebControls.LinkButton lnkClickForDetails;

    protected global::System.Web.UI.WebControls.Label lblMoreDetails;
}

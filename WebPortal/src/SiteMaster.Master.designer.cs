public partial class SiteMaster
{
    protected global::System.Web.UI.HtmlControls.HtmlLink style;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::System.Web.UI.ScriptManager commonMasterScriptManager;

    protected global::System.Web.UI.UpdateProgress uplProgressBar;

    protected global::AjaxControlToolkit.AlwaysVisibleControlExtender AlwaysVisibleControlExtender1;

    protected global::System.Web.UI.WebControls.ImageButton imgLogo;

    protected global::System.Web.UI.WebControls.ImageButton imgHelp;

    protected global::System.Web.UI.WebControls.LinkButton lnkHelp;

    protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;

    protected global::System.Web.UI.WebControls.Label lblVersionInfo;

    protected global::System.Web.UI.WebControls.Label lblSupport;
}

using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using VGEntity;
using VGLibrary;

public class VisualGuard_Settings_UserControls_wucColorPicker : System.Web.UI.UserControl
{
    protected Literal ltrColorPicker;
    protected LinkButton lnkCloseColorPallate;

    /// <summary>
    /// Handles the Load event of the Page control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The script is emitted only on the first request. On postbacks the Literal keeps its text
        // through view state.
        if (!Page.IsPostBack)
        {
            RegisterJavaSript();
        }
    }
    /// <summary>
    /// To create Java script for the color picker control
    /// </summary>
    private void RegisterJavaSript()
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        // Variable names carry the ClientID so several pickers on one page do not share state.
        // ShowBorder and HideBorder are global, so each instance redefines the same functions.
        sb.Append("<script language='javascript' type='text/javascript'>var " + ClientID + "_SlectedColor = '';");
        sb.Append("var " + ClientID + "_SlectedFont = '';");
        sb.Append("function ShowBorder(Control)");
        sb.Append("{");
        sb.Append("Control.className='Selected';");
        sb.Append("Control.style.cursor='default';");
        sb.Append("}");
        sb.Append("function HideBorder(Control)");
        sb.Append("{");
        sb.Append("Control.className='NotSelected';");
        sb.Append("}");
        sb.Append("</script>");
        ltrColorPicker.Text= sb.ToString();       
    }   
}

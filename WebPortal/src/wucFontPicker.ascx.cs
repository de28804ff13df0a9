using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing.Text;
using System.Drawing;

public class VisualGuard_Settings_UserControls_wucFontPicker : System.Web.UI.UserControl
{
    protected DropDownList ddlFonts;

    /// <summary>
    /// Handles the Load event of the Page control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// To get all system fonts
    /// </summary>
    public void GetSystemFont()
    {
        // The fonts listed are those installed on the server, not on the browsing machine.
        foreach (System.Drawing.FontFamily oFont in System.Drawing.FontFamily.Families)
        {
            ddlFonts.Items.Add(new System.Web.UI.WebControls.ListItem(oFont.Name, oFont.Name));
        }
    }
}

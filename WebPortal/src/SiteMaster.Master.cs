/*
 * Adds the jQuery and site scripts to the page head on every load. On the first request only, it
 * applies the custom user interface stored under the configured interface id. For an active
 * interface, it writes a logo file, points the logo button at it, sets the button's tooltip and
 * click target, and uses the client stylesheet if that file exists. For an inactive one, it writes
 * the default logo under the client logo name. If no interface is found, the logo and stylesheet
 * from the markup stay as they are.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using VGLibrary;


public partial class SiteMaster : System.Web.UI.MasterPage
{
    #region Protected Methods

    /// <summary>
    /// Handles the Load event of the Page control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {

        // The scripts are added in this order, so jQuery comes before JScript.js in the head.
        AddScript(this.Page.ResolveUrl("~/Scripts/jquery-1.6.2.min.js"));
        AddScript(this.Page.ResolveUrl("~/Scripts/JScript.js"));
        if (!this.Page.IsPostBack)
        {
            SetCustomUserInteface();
        }
    }
    private void AddScript(string src)
    {
        // Builds the script element by hand and appends it to the head, which needs a head with
        // runat=server, since Page.Header is null otherwise.
        HtmlGenericControl myScript = new HtmlGenericControl();
        myScript.TagName = "script";
        myScript.Attributes.Add("type", "text/javascript");
        myScript.Attributes.Add("language", "javascript");
        myScript.Attributes.Add("src", src);
        this.Page.Header.Controls.Add(myScript);
    }
    /// <summary>
    /// Sets the custom user inteface.
    /// </summary>
    private void SetCustomUserInteface()
    {

        // A missing interface id setting gives Guid.Empty, which is passed on as is.
        Talmerex.VisualGuard.Security.Membership.VGWebUserInterface objUserInterface = WebPortalAdmin.GetCustomUserInterface(CommonShared.GetWebPortalUserInterfaceId());
        if (objUserInterface != null)
        {
            if (objUserInterface.IsActive)
            {
                using (System.Drawing.Image defaultLogo = WebPortalAdmin.GetDefaultLogoImage())
                using (Bitmap defaultLogoBitmap = new Bitmap(defaultLogo))
                using (Bitmap customLogoBitmap = new Bitmap(objUserInterface.Image))
                {
                    // If the custom image matches the default pixel for pixel, the default image
                    // is written instead. The images made for the comparison are disposed after it.
                    if (CommonShared.CompareImage(defaultLogoBitmap, customLogoBitmap))
                    {
                        // Writes the file as ClientLogo plus the interface's extension in the logo
                        // folder. The fileName argument is used only if that write fails.
                        CommonShared.SaveCustomLogo(defaultLogo, Server.MapPath(ConstantContainer.LOGOPATH), ConstantContainer.CLIENTLOGO, objUserInterface.ImageExt);
                    }
                    else
                    {
                        CommonShared.SaveCustomLogo(objUserInterface.Image, Server.MapPath(ConstantContainer.LOGOPATH), ConstantContainer.CLIENTLOGO, objUserInterface.ImageExt);
                    }
                }

                // An extension of "png" gives "~/App_Themes/NovaTheme/Images/ClientLogo.png".
                imgLogo.ImageUrl = Path.Combine(ConstantContainer.LOGOPATH, ConstantContainer.CLIENTLOGO + "." + objUserInterface.ImageExt);
                imgLogo.ToolTip = objUserInterface.CompanyName;
                // The URL is escaped to fit the single-quoted script string, and returning false
                // stops the image button from posting back.
                imgLogo.Attributes.Add("onclick", "javascript:window.open('" + HttpUtility.JavaScriptStringEncode(objUserInterface.CompanyUrl) + "', 'newwindow'); return false;");

                // Otherwise the link keeps the stylesheet set in the markup.
                if (File.Exists(Server.MapPath(ConstantContainer.CSSPATH + ConstantContainer.CLIENTCSS)))
                {
                    style.Href = ConstantContainer.CSSPATH + ConstantContainer.CLIENTCSS;
                    return;
                }
            }
            else
            {
                // An inactive interface still overwrites the client logo file with the default
                // image, using the stored extension.
                CommonShared.SaveCustomLogo(WebPortalAdmin.GetDefaultLogoImage(), Server.MapPath(ConstantContainer.LOGOPATH), ConstantContainer.CLIENTLOGO, objUserInterface.ImageExt);
                imgLogo.ImageUrl = Path.Combine(ConstantContainer.LOGOPATH, ConstantContainer.CLIENTLOGO + "." + objUserInterface.ImageExt);
            }
        }
    }

    #endregion
}

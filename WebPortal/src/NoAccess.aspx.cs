using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class NoAccess : BasePage 
{
    #region Public Methods

    /// <summary>
    /// Handles the Load event of the Page control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.Title = Resources.ControlResource.NoAccess;
        string strMessage = Resources.ControlResource.AccessDeniedMessage;
        // The resource must use {0} for the sign-in link and {1} for the back link. Any higher
        // placeholder throws FormatException.
        lblMessage.Text = string.Format(strMessage, "<a href='Default.aspx'>" + Resources.ControlResource.Login + "</a>", "<a href='#' onclick='javascript:history.back(1);'>" + Resources.ControlResource.GoBack + "</a>");
    }

    #endregion
}

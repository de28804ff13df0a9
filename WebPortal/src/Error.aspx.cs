using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Error : System.Web.UI.Page
{
    #region Protected Methods

    /// <summary>
    /// Handles the Load event of the Page control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The message is the last one recorded in this user's session, HTML-encoded. It is empty
        // if none was recorded.
        lblError.Text = HttpUtility.HtmlEncode(CommonShared.ErrorMessage);
    }

    /// <summary>
    /// Handles the Click event of the lnkClickForDetails control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void lnkClickForDetails_Click(object sender, EventArgs e)
    {
        // The stack trace is shown only after the postback from the link.
        lblMoreDetails.Text = HttpUtility.HtmlEncode(CommonShared.ErrorStackTrace);
    }

    #endregion
}

using System;
/// <summary>
/// This is a User Control to handle multiple user logon credentials.
/// </summary>
public partial class UserControls_wucUserLogons : System.Web.UI.UserControl
{
    /// <summary>
    /// Page load event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}

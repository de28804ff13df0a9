/*
 * Shows the not-found page, with both its title and message taken from the control resources.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class NotFound : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Title = Resources.ControlResource.PageNotFoundTitle;
        lblError.Text = Resources.ControlResource.PageNotFound;
    }
}

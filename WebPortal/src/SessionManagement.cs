using System;
using System.Web;
using VGEntity;

/// <summary>
/// Summary description for SessionManagement
/// </summary>
public class SessionManagement
{
	public SessionManagement()
	{
       

	}
    /// <summary>
    /// Gets or sets the logged in user id.
    /// </summary>
    /// <value>The logged in user id.</value>
    public static string LoggedInUserId
    {
        // Convert.ToString turns a missing key into an empty string. Throws NullReferenceException
        // when there is no request or session.
        get { return Convert.ToString(HttpContext.Current.Session["LoggedInUserId"]); }
        set { HttpContext.Current.Session["LoggedInUserId"] = value; }
    }
}

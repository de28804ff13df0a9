using System;
using System.Web;
using Talmerex.VisualGuard.Security;
using Talmerex.VisualGuard.WebPortal.AppCode;

/// <summary>
/// Application class of the web portal (Global.asax): hands the runtime provider to the security
/// runtime and records unhandled errors for Error.aspx.
/// </summary>
public class Global : HttpApplication
{
    #region "APPLICATION EVENT(S)"

    /// <summary>
    /// Sets the provider the security runtime asks for the runtime of the current request.
    /// </summary>
    protected void Application_Start(object sender, EventArgs e)
    {
        VGSecurityManager.RuntimeProvider = new VGWebPortalRuntimeProvider();
    }

    /// <summary>
    /// Records the last unhandled error for Error.aspx, to which customErrors then sends the
    /// browser. A page's error comes wrapped in HttpUnhandledException, so its inner exception is
    /// recorded; a page not found (404) is not an error to record, nor one raised before the
    /// session, in which it is recorded, is available.
    /// </summary>
    protected void Application_Error(object sender, EventArgs e)
    {
        Exception ex = Server.GetLastError();
        if (ex is HttpUnhandledException && ex.InnerException != null)
        {
            ex = ex.InnerException;
        }

        if (ex == null || Context.Session == null || (ex is HttpException && ((HttpException)ex).GetHttpCode() == 404))
        {
            return;
        }

        CommonShared.ErrorMessage = ex.Message;
        CommonShared.ErrorTargetSiteName = ex.TargetSite != null ? ex.TargetSite.Name : string.Empty;
        CommonShared.ErrorStackTrace = ex.StackTrace;
    }

    #endregion
}

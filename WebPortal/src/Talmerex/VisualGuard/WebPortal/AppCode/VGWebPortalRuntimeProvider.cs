using System;
using Talmerex.VisualGuard.Security;
using System.Web;
using Talmerex.VisualGuard.Security.WebForm;
using Talmerex.VisualGuard.Security.Common;

namespace Talmerex.VisualGuard.WebPortal.AppCode
{
    /// <summary>
    /// This class implements a provider that is able to retrieve a VGSecurityRuntime instance
    /// given the context of the http invocation (using HttpContext).
    /// </summary>
    [Serializable]
    public class VGWebPortalRuntimeProvider : VGIRuntimeProvider
    {
        /// <summary>
        /// Base runtime shared by every request; each per-request runtime is built from it together
        /// with an application id.
        /// </summary>
        private static VGSecurityRuntime __runtime;

        /// <summary>
        /// Constant for storing the application id in a cookie
        /// </summary>
        private const String ApplicationIdCookieName = "VGWebPortalAppId";

        /// <summary>
        /// Query string key for the encoded application id
        /// </summary>
        private const string WebPortal_AppId = "appId";

        /// <summary>
        /// Key under which the per-request runtime is cached in HttpContext.Items, so it is built
        /// at most once per request.
        /// </summary>
        private const String VGWebPortalRuntimeName = "#VGWebPortalRUNTIME#";

        /// <summary>
        /// Gets a runtime from a context.
        /// </summary>
        /// <returns>The runtime</returns>
        public VGSecurityRuntime GetSecurityRuntime()
        {
            // HttpContext.Current is null outside a request, which makes this return null.
            return GetSecurityRuntime(System.Web.HttpContext.Current);
        }

        private VGSecurityRuntime GetSecurityRuntimeInContext(HttpContext context)
        {
            return context.Items[VGWebPortalRuntimeName] as VGSecurityRuntime;
        }

        /// <summary>
        /// Gets a runtime from a context.
        /// </summary>
        /// <param name="context">The current context.</param>
        /// <returns>The runtime</returns>
        public VGSecurityRuntime GetSecurityRuntime(HttpContext context)
        {
            if (context == null)
            {
                return null;
            }

            if (__runtime == null)
            {
                __runtime = VGHttpModule.GetSecurityRuntime(context);
            }
            
            VGSecurityRuntime runtime = GetSecurityRuntimeInContext(context);

            if (runtime == null)
            {
                lock (context.Items.SyncRoot)
                {
                    if (!VGHttpModule.HasDefaultRuntime)
                    {
                        return null;
                    }

                    // Guid.Empty means no usable id was found; nothing is cached then, so the next
                    // call in the same request tries again.
                    Guid appId = GetApplicationId(context);
                    if (Guid.Empty == appId)
                    {
                        return null;
                    }

                    runtime = new VGSecurityRuntime(__runtime, appId);
                    context.Items[VGWebPortalRuntimeName] = runtime;
                }
            }

            return runtime;
        }

        /// <summary>
        /// Gets the encoded APPLICATION identifier either from Query-String or cookie.
        /// </summary>
        /// <param name="context">The Context.</param>
        /// <returns>GUID corresponding to APPLICATION</returns>
        private Guid GetApplicationId(HttpContext context)
        {
            Guid applicationId = Guid.Empty;
            try
            {
                // The query string takes precedence over the cookie. An undecryptable or non-Guid
                // value only logs a warning and falls back to the cookie.
                if (context.Request.QueryString.HasKeys())
                {
                    if (context.Request.QueryString[WebPortal_AppId] != null)
                    {
                        if (!Guid.TryParse(VGWebPortalHelper.DecryptString(
                            context.Request.QueryString[WebPortal_AppId]), out applicationId))
                        {
                            VGTrace.WriteWarning("Couldn't get application Id as Guid from Query String.");
                        }
                    }
                }

                if (applicationId == Guid.Empty)
                {
                    var applicationIdCookie = context.Request.Cookies[ApplicationIdCookieName];
                    if (applicationIdCookie != null)
                    {
                        // TryParse leaves applicationId as Guid.Empty on failure, so the exception
                        // thrown here ends with Guid.Empty being returned.
                        if (!Guid.TryParse(VGWebPortalHelper.DecryptString(
                            applicationIdCookie.Value), out applicationId))
                        {
                            throw new VGInvalidOperationException("Couldn't get application Id as Guid from Cookie.");
                        }
                    }
                }

                // Rewriting the cookie whenever an id is found lets an id passed once in the query
                // string serve later requests without it.
                if (Guid.Empty != applicationId)
                {
                    // this means the value was read from either Query-String Or Cookie, 
                    // now set both in Cookie and context
                    HttpCookie cookie = new HttpCookie(ApplicationIdCookieName);
                    string encryptedGuid = VGWebPortalHelper.EncryptString(applicationId.ToString());
                    cookie.Value = encryptedGuid;
                    context.Response.Cookies.Add(cookie);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced, not rethrown; the id read so far is returned.
                VGTrace.TraceException(ex);
            }
            return applicationId;
        }
    }
}

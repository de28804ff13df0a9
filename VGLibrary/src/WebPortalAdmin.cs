namespace VGLibrary
{
    using Talmerex.VisualGuard.Security;
    using Talmerex.VisualGuard.Security.Membership;
    using Talmerex.VisualGuard.Security.UserInterface;
    using System;
    using System.Drawing;

    /// <summary>
    /// Handles the web interface admin.
    /// </summary>
    public class WebPortalAdmin
    {
        /// <summary>
        /// Update the user logon settings.
        /// </summary>
        /// <param name="settings">The application settings item.</param>
        public static void UpdateUserLogonSettings(Tuple<Guid, bool, bool, bool, int, string, string> settings)
        {
            // Tuple order matters: portal id, save login info, multiple identity, remember
            // password, days to save, URL, name.
            VGWebPortal webPortal = VGSecurityManager.Runtime.WebPortals.GetWebPortal(settings.Item1);
            webPortal.AllowToSaveLoginInfo = settings.Item2;
            webPortal.AllowMultipleIdentity = settings.Item3;
            webPortal.AllowToRememberPwd = settings.Item4;
            webPortal.DaysToSave = settings.Item5;
            webPortal.Url = settings.Item6;
            webPortal.Name = settings.Item7;

            // Property changes on the fetched portal are only stored by this Update call.
            VGSecurityManager.Runtime.WebPortals.Update(webPortal);
        }

        /// <summary>
        /// Gets the user logon settings.
        /// </summary>
        /// <returns>The application settings.</returns>
        public static Tuple<bool, bool, bool, int, string, string> GetUserLogonSettings(Guid webPortalId)
        {
            VGWebPortal webPortal = VGSecurityManager.Runtime.WebPortals.GetWebPortal(webPortalId);
            // Returns the same fields as UpdateUserLogonSettings takes, minus the leading id, and
            // in the same order, so a read value can be written back once the id is put in front.
            return Tuple.Create(webPortal.AllowToSaveLoginInfo, webPortal.AllowMultipleIdentity, webPortal.AllowToRememberPwd, webPortal.DaysToSave, webPortal.Url, webPortal.Name);
        }

        /// <summary>
        /// Sets the logon text of the web portal.
        /// </summary>
        /// <param name="webPortalId">The webPortal id.</param>
        /// <param name="text">The text to add</param>
        public static void InsertLogonText(Guid webPortalId, string text)
        {
            VGWebPortal webPortal = VGSecurityManager.Runtime.WebPortals.GetWebPortal(webPortalId);
            // Replaces the whole text rather than appending, despite the method name.
            webPortal.MainPageText = text;
            // Without this Update the new text is not stored.
            VGSecurityManager.Runtime.WebPortals.Update(webPortal);
        }

        /// <summary>
        /// Gets the logon text of the web portal.
        /// </summary>
        /// <param name="webPortalId">The webPortal id.</param>
        /// <returns>The logon text.</returns>
        public static string GetLogonText(Guid webPortalId)
        {
            VGWebPortal webPortal = VGSecurityManager.Runtime.WebPortals.GetWebPortal(webPortalId);
            return webPortal.MainPageText;
        }

        /// <summary>
        /// Inserts new custom user interface.
        /// </summary>
        public static void InsertCustomUserInterface()
        {
            // Always creates the interface from the default type; the caller gets no handle to it,
            // since nothing is returned.
            VGSecurityManager.Runtime.WebUserInterfaces.Create(VGUserInterfaceType.Default);
        }

        /// <summary>
        /// Update the custom user interface.
        /// </summary>
        /// <param name="webUserInterface">The web user interface.</param>
        public static void UpdateCustomInterface(VGWebUserInterface webUserInterface)
        {
            // The caller's object is written as given.
            VGSecurityManager.Runtime.WebUserInterfaces.Update(webUserInterface);
        }

        /// <summary>
        /// Get the custom user interface.
        /// </summary>
        /// <param name="userInterfaceId">The user interface id.</param>
        /// <returns>The web user interface.</returns>
        public static VGWebUserInterface GetCustomUserInterface(Guid userInterfaceId)
        {
            return VGSecurityManager.Runtime.WebUserInterfaces.Get(userInterfaceId);
        }

        /// <summary>
        /// Gets the logo image.
        /// </summary>
        /// <returns>The logo image.</returns>
        public static Image GetDefaultLogoImage()
        {
            // Returns the library's default portal logo, not any logo set on a custom interface.
            return VGSecurityManager.Runtime.WebUserInterfaces.DefaultLogoWebPortal;
        }
    }
}

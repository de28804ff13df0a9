namespace VGLibrary
{
    using Talmerex.VisualGuard.Security;
    using System.ComponentModel;

    /// <summary>
    /// Handles the permissions.
    /// </summary>
    public sealed class PermissionManagement
    {
        /// <summary>
        /// Determines whether this instance can update the web portal.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can update the web portal; otherwise, <c>false</c>.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool CanUpdateWebPortal()
        {
            // Only forwards to the runtime's portal administration check; the attribute just hides
            // this method from IntelliSense and does not restrict callers.
            return VGSecurityManager.Runtime.Administration.WebPortal.CanUpdateWebPortal();
        }

        /// <summary>
        /// Determines whether this instance can update the user interface.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can update the user interface; otherwise, <c>false</c>.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool CanUpdateWebUserInterface()
        {
            // Checks the interface right at the administration level, not per web portal.
            return VGSecurityManager.Runtime.Administration.CanUpdateUserInterface();
        }
    } // Class PermissionManagement
} // Namespace VGLibrary

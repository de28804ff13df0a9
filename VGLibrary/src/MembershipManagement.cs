namespace VGLibrary
{
    using System;
    using Talmerex.VisualGuard.Security;
    using Talmerex.VisualGuard.Security.AuthenticationModule;
    using Talmerex.VisualGuard.Security.Membership;

    /// <summary>
    /// Handles the memberships.
    /// </summary>
    public class MembershipManagement
    {
        /// <summary>
        /// Modifies a user password.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="oldPassword">The old password.</param>
        /// <param name="newPassword">The new password.</param>
        /// <param name="confirmPassword">The confirm password.</param>
        /// <returns>The result of the change password operation.</returns>
        public static VGPasswordModificationState ChangePassword(string userId, string oldPassword, string newPassword, string confirmPassword)
        {
            // The outcome comes back as a state value for the caller to check, so a rejected
            // change is reported here rather than thrown by this method.
            return VGSecurityManager.Runtime.Membership.ChangePassword(userId, oldPassword, newPassword, confirmPassword);
        }

        /// <summary>
        /// Modifies a user password.
        /// </summary>
        /// <param name="credential">The user's credential.</param>
        /// <param name="oldPassword">The old password.</param>
        /// <param name="newPassword">The new password.</param>
        /// <param name="confirmPassword">The confirm password.</param>
        /// <returns>The result of the change password operation.</returns>
        public static VGPasswordModificationState ChangePassword(VGICredential credential, string oldPassword, string newPassword, string confirmPassword)
        {
            // Same as the id overload, but the user is identified by a credential instead of a
            // repository id.
            return VGSecurityManager.Runtime.Membership.ChangePassword(credential, oldPassword, newPassword, confirmPassword);
        }

        /// <summary>
        /// Gets a value indicating whether the specified user must change his password on first logon.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns><c>true</c> if the user must change his password on first logon; otherwise, <c>false</c>.</returns>
        public static bool IsRequiredToChangePasswordAtFirstLogon(string userId)
        {
            // The flag is the "next logon" one, so it also holds after the first logon when it has
            // been set again.
            return GetUserProperties(userId).MustChangePasswordAtNextLogon;
        }

        /// <summary>
        /// Gets a membership user from its repository id.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns>The membership user.</returns>
        public static VGMembershipUser GetUserProperties(string userId)
        {
            return VGSecurityManager.Runtime.Membership.GetUserById(userId);
        }

        /// <summary>
        /// Gets the id of the logged-in user.
        /// </summary>
        /// <returns>The current logged-in user id.</returns>
        public static string GetLoggedInUserId()
        {
            // Converts the principal's repository id to its string form, the same form the userId
            // parameters of this class take.
            return VGSecurityManager.Runtime.Principal.RepositoryId.ToString();
        }

        /// <summary>
        /// Gets the name of the logged-in user.
        /// </summary>
        /// <returns>The current logged-in user name.</returns>
        public static string GetLoggedInUserLogon()
        {
            // Reads the user tied to the current session, not a user looked up by id.
            VGMembershipUser user = VGSecurityManager.Runtime.Membership.GetUser();

            if (user == null)
            {
                // Unlike GetLoggedInUserName, a missing current user is an error here rather than
                // a null result.
                throw new InvalidOperationException("Could not find current user while setting Admin Link.");
            }

            return user.UserName;
        }

        /// <summary>
        /// Gets the name of the logged-in user.
        /// <returns>The current logged-in user name.</returns>
        /// </summary>
        public static String GetLoggedInUserName(String UserId)
        {
            // Stays null when there is no security runtime or no current user, so callers must
            // handle a null result.
            String Nom = null;
            if (VGSecurityManager.Runtime != null)
            {
                // The UserId parameter is never read; the name always comes from the signed-in
                // user.
                VGMembershipUser User = VGSecurityManager.Runtime.Membership.GetUser();
                if (User != null)
                {
                    // With neither first nor last name set, only the logon name is returned, with
                    // no parentheses.
                    if (String.IsNullOrEmpty(User.FirstName) && String.IsNullOrEmpty(User.LastName))
                    {
                        Nom = User.UserName;
                    }
                    else
                    {
                        // Only a last name gives "jdoe(Doe)"; only a first name, further down,
                        // gives "jdoe(John)".
                        if (String.IsNullOrEmpty(User.FirstName) && !String.IsNullOrEmpty(User.LastName))
                        {
                            Nom = User.UserName + "(" + User.LastName + ")";
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(User.FirstName) && String.IsNullOrEmpty(User.LastName))
                            {
                                Nom = User.UserName + "(" + User.FirstName + ")";
                            }
                            else
                            {
                                // Both names present: last name comes first, e.g. "jdoe(Doe
                                // John)".
                                Nom = User.UserName + "(" + User.LastName + " " + User.FirstName + ")";
                            }
                        }
                    }
                }
            }
            return Nom;
        }
    } // Class MembershipManagement
} // Namespace VGLibrary

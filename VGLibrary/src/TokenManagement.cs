namespace VGLibrary
{
    using Talmerex.VisualGuard.Security.Token;
    using Talmerex.VisualGuard.Security;

    /// <summary>
    /// Handles the tokens.
    /// </summary>
    public class TokenManagement
    {
        /// <summary>
        /// Gets the token.
        /// </summary>
        /// <returns>The token.</returns>
        public static string GetToken()
        {
            VGToken token = VGSecurityManager.Principal.Token;
            // With no token, callers get an empty string instead of null, so an empty result means
            // no token.
            return token != null ? token.Data : string.Empty;
        }
    }
}

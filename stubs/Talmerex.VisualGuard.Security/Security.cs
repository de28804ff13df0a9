// Stand-in for the security runtime (namespace Talmerex.VisualGuard.Security): only the types and
// members that the project calls, doing their work on the repository file (VGRepositoryFile).
using System;
using System.Security.Principal;
using System.Threading;
using System.Web;
using Talmerex.VisualGuard.Security.AuthenticationModule;
using Talmerex.VisualGuard.Security.Membership;
using Talmerex.VisualGuard.Security.Token;
using Talmerex.VisualGuard.Security.WebForm;

namespace Talmerex.VisualGuard.Security
{
    [Flags]
    public enum VGAuthenticationMode
    {
        None = 0,
        VisualGuard = 1,
        Windows = 2,
        NTLM = 4,
        IdentityFederation = 8,
        AzureAD = 16,
        All = 31
    }

    [Flags]
    public enum VGAuthenticationStatus
    {
        Success = 0,
        PasswordIncorrect = 1,
        RetryLimitExceed = 2,
        LockedOut = 4,
        UnApproved = 8,
        InValid = 16,
        UnAvailable = 32,
        UnAuthorized = 64,
        MustChangePassword = 128,
        ProcessCancelled = 256
    }

    [Flags]
    public enum VGPasswordModificationStatus
    {
        Succeed = 1,
        OldPasswordIncorrect = 2,
        PolicyNotSatisfied = 4
    }

    public class VGPasswordModificationState
    {
        public VGPasswordModificationStatus Status { get; internal set; }
    }

    /// <summary>The outcome of an authentication, its flags set from the account.</summary>
    public class VGAuthenticationState
    {
        public VGAuthenticationStatus Status { get; internal set; }

        /// <summary>The repository id of the account tried, when there is one.</summary>
        public string UserId { get; internal set; }

        public VGIPrincipal Principal { get; internal set; }

        public bool IsLastBadLogin { get; internal set; }

        public bool IsFailed { get { return Status != VGAuthenticationStatus.Success; } }

        public bool IsCredentialInvalid { get { return Has(VGAuthenticationStatus.PasswordIncorrect) || Has(VGAuthenticationStatus.RetryLimitExceed); } }

        public bool IsUserNotAuthorized { get { return Has(VGAuthenticationStatus.UnAuthorized); } }

        public bool IsUserAccountExpired { get { return Has(VGAuthenticationStatus.InValid); } }

        public bool IsUserAccountNotYetAvailable { get { return Has(VGAuthenticationStatus.UnAvailable); } }

        public bool IsUserAccountLockedOut { get { return Has(VGAuthenticationStatus.LockedOut); } }

        public bool IsNotApproved { get { return Has(VGAuthenticationStatus.UnApproved); } }

        public bool MustChangePasswordAtNextLogon { get { return Has(VGAuthenticationStatus.MustChangePassword); } }

        private bool Has(VGAuthenticationStatus flag)
        {
            return (Status & flag) == flag;
        }
    }

    public interface VGIPrincipal : IPrincipal
    {
        string RepositoryId { get; }

        VGToken Token { get; }
    }

    internal class VGPrincipal : GenericPrincipal, VGIPrincipal
    {
        public VGPrincipal(string repositoryId, VGToken token) : base(new GenericIdentity(repositoryId, "VisualGuard"), new string[0])
        {
            RepositoryId = repositoryId;
            Token = token;
        }

        public string RepositoryId { get; private set; }

        public VGToken Token { get; private set; }
    }

    /// <summary>Gives the runtime of the current context (set by the host, e.g. Global.asax).</summary>
    public interface VGIRuntimeProvider
    {
        VGSecurityRuntime GetSecurityRuntime();
    }

    public static class VGSecurityManager
    {
        public static VGIRuntimeProvider RuntimeProvider { get; set; }

        /// <summary>The provider's runtime when it gives one, else the default runtime.</summary>
        public static VGSecurityRuntime Runtime
        {
            get
            {
                VGSecurityRuntime runtime = RuntimeProvider != null ? RuntimeProvider.GetSecurityRuntime() : null;
                return runtime ?? VGHttpModule.DefaultRuntime;
            }
        }

        /// <summary>The signed-in principal of the request, or of the thread outside a request.</summary>
        public static VGIPrincipal Principal
        {
            get { return (HttpContext.Current != null ? HttpContext.Current.User : Thread.CurrentPrincipal) as VGIPrincipal; }
        }

        public static VGAuthenticationState Authenticate(string userName, string password, VGAuthenticationMode mode)
        {
            return Runtime.Authenticate(userName, password, mode);
        }

        internal static void SetPrincipal(IPrincipal principal)
        {
            if (HttpContext.Current != null)
            {
                HttpContext.Current.User = principal;
            }
            Thread.CurrentPrincipal = principal;
        }

        internal static VGMembershipUser CurrentUser()
        {
            VGIPrincipal principal = Principal;
            return principal == null ? null : new VGMembershipManager().GetUserById(principal.RepositoryId);
        }
    }

    /// <summary>A runtime on the repository; one made with an application id authorizes that application's users only.</summary>
    public class VGSecurityRuntime
    {
        private readonly Guid mApplicationId;

        public VGSecurityRuntime()
        {
        }

        public VGSecurityRuntime(VGSecurityRuntime parent, Guid applicationId)
        {
            mApplicationId = applicationId;
        }

        public VGMembershipManager Membership { get; } = new VGMembershipManager();

        public VGAdministration Administration { get; } = new VGAdministration();

        public VGWebPortalManager WebPortals { get; } = new VGWebPortalManager();

        public VGWebUserInterfaceManager WebUserInterfaces { get; } = new VGWebUserInterfaceManager();

        public VGAdfsServerManager AdfsServers { get; } = new VGAdfsServerManager();

        public VGIPrincipal Principal
        {
            get { return VGSecurityManager.Principal; }
        }

        public VGAuthenticationMode SupportedAuthenticationModes
        {
            get { return VGRepositoryFile.Read(r => r.SupportedAuthenticationModes); }
        }

        public VGAuthenticationState Authenticate(string userName, string password, VGAuthenticationMode mode)
        {
            // NTLM has no Windows identity here, and no other mode has accounts of its own.
            if (mode != VGAuthenticationMode.VisualGuard && mode != VGAuthenticationMode.Windows)
            {
                return new VGAuthenticationState { Status = VGAuthenticationStatus.PasswordIncorrect };
            }
            return Authenticate(userName, password, u => u.IsWindowsAccount == (mode == VGAuthenticationMode.Windows));
        }

        public VGAuthenticationState Authenticate(VGAdfsServer server, string userName, string password)
        {
            return Authenticate(userName, password, u => server != null && server.Accounts.Exists(a => string.Equals(a, u.UserName, StringComparison.OrdinalIgnoreCase)));
        }

        private VGAuthenticationState Authenticate(string userName, string password, Predicate<VGMembershipUser> accepts)
        {
            VGAuthenticationState state = new VGAuthenticationState();
            VGRepositoryFile.Write(r =>
            {
                VGMembershipUser user = r.Users.Find(u => accepts(u) && string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
                VGApplication application = r.Applications.Find(a => a.Id == mApplicationId);
                DateTime now = DateTime.Now;
                if (user == null)
                {
                    state.Status = VGAuthenticationStatus.PasswordIncorrect;
                    return;
                }
                state.UserId = user.Id;
                if (user.Password != password)
                {
                    user.BadLogins++;
                    if (user.MaxBadLogins > 0 && user.BadLogins >= user.MaxBadLogins)
                    {
                        user.IsLockedOut = true;
                        state.Status = VGAuthenticationStatus.RetryLimitExceed;
                    }
                    else
                    {
                        state.Status = VGAuthenticationStatus.PasswordIncorrect;
                        state.IsLastBadLogin = user.MaxBadLogins > 0 && user.BadLogins == user.MaxBadLogins - 1;
                    }
                }
                else if (user.IsLockedOut)
                {
                    state.Status = VGAuthenticationStatus.LockedOut;
                }
                else if (!user.IsApproved)
                {
                    state.Status = VGAuthenticationStatus.UnApproved;
                }
                else if (now > user.ValidUntil)
                {
                    state.Status = VGAuthenticationStatus.InValid;
                }
                else if (now < user.ValidFrom)
                {
                    state.Status = VGAuthenticationStatus.UnAvailable;
                }
                else if (mApplicationId != Guid.Empty && (application == null || !application.Users.Exists(n => string.Equals(n, user.UserName, StringComparison.OrdinalIgnoreCase))))
                {
                    state.Status = VGAuthenticationStatus.UnAuthorized;
                }
                else if (user.MustChangePasswordAtNextLogon)
                {
                    state.Status = VGAuthenticationStatus.MustChangePassword;
                }
                else
                {
                    user.BadLogins = 0;
                    state.Principal = new VGPrincipal(user.Id, new VGToken(Guid.NewGuid().ToString("N")));
                }
            });
            if (state.Principal != null)
            {
                VGSecurityManager.SetPrincipal(state.Principal);
            }
            return state;
        }
    }

    public class VGAdministration
    {
        public VGWebPortalAdministration WebPortal { get; } = new VGWebPortalAdministration();

        public bool CanUpdateUserInterface()
        {
            VGMembershipUser user = VGSecurityManager.CurrentUser();
            return user != null && user.CanUpdateUserInterface;
        }
    }

    public class VGWebPortalAdministration
    {
        public bool CanUpdateWebPortal()
        {
            VGMembershipUser user = VGSecurityManager.CurrentUser();
            return user != null && user.CanUpdateWebPortal;
        }
    }

    public static class VGRuntimeExtension
    {
        /// <summary>The stand-in keeps no authorization cache, so there is nothing to clean.</summary>
        public static void CleanUpAuthorizationCache(this VGSecurityRuntime runtime)
        {
        }
    }
}

namespace Talmerex.VisualGuard.Security.Token
{
    [Serializable]
    public class VGToken
    {
        public VGToken(string data)
        {
            Data = data;
        }

        public string Data { get; private set; }
    }
}

namespace Talmerex.VisualGuard.Security.AuthenticationModule
{
    public interface VGICredential
    {
        string UserName { get; }

        VGAuthenticationMode AuthenticationMode { get; }
    }

    /// <summary>The name of an account and the way it signs in, kept in view state.</summary>
    [Serializable]
    public class VGUserNameCredential : VGICredential
    {
        public VGUserNameCredential(string userName, VGAuthenticationMode authenticationMode)
        {
            UserName = userName;
            AuthenticationMode = authenticationMode;
        }

        public string UserName { get; private set; }

        public VGAuthenticationMode AuthenticationMode { get; private set; }
    }
}

namespace Talmerex.VisualGuard.Security.UserInterface
{
    public enum VGUserInterfaceType
    {
        Default
    }
}

namespace Talmerex.VisualGuard.Security.Common
{
    public static class VGTrace
    {
        public static void WriteWarning(string message)
        {
            System.Diagnostics.Trace.TraceWarning(message);
        }

        public static void TraceException(Exception ex)
        {
            System.Diagnostics.Trace.TraceError(ex.ToString());
        }
    }

    public class VGInvalidOperationException : InvalidOperationException
    {
        public VGInvalidOperationException(string message) : base(message)
        {
        }
    }
}

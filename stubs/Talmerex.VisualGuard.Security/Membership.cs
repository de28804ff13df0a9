// Stand-in for the security runtime's membership, web portal, user interface and identity
// federation server data, read from and written to the repository file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;
using Talmerex.VisualGuard.Security.AuthenticationModule;
using Talmerex.VisualGuard.Security.UserInterface;

namespace Talmerex.VisualGuard.Security.Membership
{
    public class VGMembershipUser
    {
        public string Id { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public bool MustChangePasswordAtNextLogon { get; set; }

        public bool IsLockedOut { get; set; }

        public bool IsApproved { get; set; } = true;

        public DateTime ValidFrom { get; set; } = DateTime.MinValue;

        public DateTime ValidUntil { get; set; } = DateTime.MaxValue;

        public int BadLogins { get; set; }

        /// <summary>Failed logins that lock the account; 0 for no limit.</summary>
        public int MaxBadLogins { get; set; }

        public bool IsWindowsAccount { get; set; }

        public bool CanUpdateWebPortal { get; set; }

        public bool CanUpdateUserInterface { get; set; }
    }

    public class VGWebPortal
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Url { get; set; }

        public bool AllowToSaveLoginInfo { get; set; }

        public bool AllowMultipleIdentity { get; set; }

        public bool AllowToRememberPwd { get; set; }

        public int DaysToSave { get; set; }

        public string MainPageText { get; set; }
    }

    public class VGWebUserInterface
    {
        public Guid Id { get; set; }

        public bool IsActive { get; set; }

        public string CompanyName { get; set; }

        public string CompanyUrl { get; set; }

        public string ImageExt { get; set; }

        public string CSSData { get; set; }

        [XmlIgnore]
        public Image Image { get; set; }

        /// <summary>The image as Base64 of its bytes in its own format, as the file stores it.</summary>
        [XmlElement("Image")]
        public string ImageData
        {
            get
            {
                if (Image == null)
                {
                    return null;
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    Image.Save(ms, Image.RawFormat);
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            set { Image = string.IsNullOrEmpty(value) ? null : Image.FromStream(new MemoryStream(Convert.FromBase64String(value))); }
        }
    }

    public class VGAdfsServer
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>The repository user names that this server accepts.</summary>
        [XmlArrayItem("Account")]
        public List<string> Accounts { get; set; } = new List<string>();
    }

    public class VGMembershipManager
    {
        public VGMembershipUser GetUser()
        {
            return VGSecurityManager.CurrentUser();
        }

        public VGMembershipUser GetUserById(string userId)
        {
            return VGRepositoryFile.Read(r => r.Users.Find(u => u.Id == userId));
        }

        public VGPasswordModificationState ChangePassword(string userId, string oldPassword, string newPassword, string confirmPassword)
        {
            return ChangePassword(u => u.Id == userId, oldPassword, newPassword, confirmPassword);
        }

        public VGPasswordModificationState ChangePassword(VGICredential credential, string oldPassword, string newPassword, string confirmPassword)
        {
            return ChangePassword(u => credential != null && u.IsWindowsAccount == (credential.AuthenticationMode == VGAuthenticationMode.Windows) && string.Equals(u.UserName, credential.UserName, StringComparison.OrdinalIgnoreCase), oldPassword, newPassword, confirmPassword);
        }

        private VGPasswordModificationState ChangePassword(Predicate<VGMembershipUser> match, string oldPassword, string newPassword, string confirmPassword)
        {
            VGPasswordModificationState state = new VGPasswordModificationState();
            VGRepositoryFile.Write(r =>
            {
                VGMembershipUser user = r.Users.Find(match);
                if (user == null || user.Password != oldPassword)
                {
                    state.Status = VGPasswordModificationStatus.OldPasswordIncorrect;
                }
                else if (newPassword == null || newPassword.Length < r.MinimumPasswordLength || newPassword == oldPassword || newPassword != confirmPassword)
                {
                    state.Status = VGPasswordModificationStatus.PolicyNotSatisfied;
                }
                else
                {
                    user.Password = newPassword;
                    user.MustChangePasswordAtNextLogon = false;
                    state.Status = VGPasswordModificationStatus.Succeed;
                }
            });
            return state;
        }
    }

    public class VGWebPortalManager
    {
        public VGWebPortal GetWebPortal(Guid webPortalId)
        {
            return VGRepositoryFile.Read(r => r.WebPortals.Find(p => p.Id == webPortalId));
        }

        public void Update(VGWebPortal webPortal)
        {
            VGRepositoryFile.Write(r => r.WebPortals[r.WebPortals.FindIndex(p => p.Id == webPortal.Id)] = webPortal);
        }
    }

    public class VGWebUserInterfaceManager
    {
        /// <summary>A blank placeholder logo, made in code and read back from PNG bytes so that its RawFormat saves.</summary>
        public Image DefaultLogoWebPortal
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                using (Bitmap bitmap = new Bitmap(200, 50))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.Clear(Color.White);
                    }
                    bitmap.Save(ms, ImageFormat.Png);
                }
                return Image.FromStream(ms);
            }
        }

        /// <summary>Gets an interface; one with no stored image shows the default logo.</summary>
        public VGWebUserInterface Get(Guid userInterfaceId)
        {
            VGWebUserInterface userInterface = VGRepositoryFile.Read(r => r.WebUserInterfaces.Find(u => u.Id == userInterfaceId));
            if (userInterface != null && userInterface.Image == null)
            {
                userInterface.Image = DefaultLogoWebPortal;
            }
            return userInterface;
        }

        public void Update(VGWebUserInterface userInterface)
        {
            VGRepositoryFile.Write(r => r.WebUserInterfaces[r.WebUserInterfaces.FindIndex(u => u.Id == userInterface.Id)] = userInterface);
        }

        /// <summary>Adds an inactive interface with the default logo.</summary>
        public VGWebUserInterface Create(VGUserInterfaceType type)
        {
            VGWebUserInterface userInterface = new VGWebUserInterface { Id = Guid.NewGuid(), ImageExt = "png", Image = DefaultLogoWebPortal };
            VGRepositoryFile.Write(r => r.WebUserInterfaces.Add(userInterface));
            return userInterface;
        }
    }

    public class VGAdfsServerManager
    {
        public List<VGAdfsServer> GetAllAdfsServer()
        {
            return VGRepositoryFile.Read(r => r.AdfsServers);
        }

        public VGAdfsServer GetAdfsServer(Guid serverId)
        {
            return VGRepositoryFile.Read(r => r.AdfsServers.Find(s => s.Id == serverId));
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Talmerex.VisualGuard.Security;
using VGLibrary;

/// <summary>
/// Signs an account of a copy of the stand-in's sample repository in and prints what VGLibrary's
/// calls return for it: VGLibraryExample [name [password]] (default jdoe, Passw0rd!).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string repository = Path.Combine(Path.GetTempPath(), "vg-example-" + Guid.NewGuid().ToString("N") + ".xml");
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleRepository.xml"), repository);
        Environment.SetEnvironmentVariable("VG_REPOSITORY", repository);

        string userName = args.Length > 0 ? args[0] : "jdoe";
        VGAuthenticationState state = VGSecurityManager.Authenticate(userName, args.Length > 1 ? args[1] : "Passw0rd!", VGAuthenticationMode.VisualGuard);
        Console.WriteLine("Authenticate({0}): {1}", userName, state.Status);
        if (state.IsFailed)
        {
            return 1;
        }

        string userId = MembershipManagement.GetLoggedInUserId();
        Console.WriteLine("GetLoggedInUserId: " + userId);
        Console.WriteLine("IsRequiredToChangePasswordAtFirstLogon: " + MembershipManagement.IsRequiredToChangePasswordAtFirstLogon(userId));
        Console.WriteLine("GetUserProperties: {0} ({1} {2})", MembershipManagement.GetUserProperties(userId).UserName, MembershipManagement.GetUserProperties(userId).FirstName, MembershipManagement.GetUserProperties(userId).LastName);
        Console.WriteLine("TokenManagement.GetToken: " + TokenManagement.GetToken());

        WebPortalAdmin.InsertCustomUserInterface();
        Guid added = new Guid(XDocument.Load(repository).Descendants("WebUserInterface").Last().Element("Id").Value);
        Console.WriteLine("InsertCustomUserInterface added {0}: active {1}, logo {2}x{3}", added, WebPortalAdmin.GetCustomUserInterface(added).IsActive, WebPortalAdmin.GetCustomUserInterface(added).Image.Width, WebPortalAdmin.GetCustomUserInterface(added).Image.Height);
        File.Delete(repository);
        return 0;
    }
}

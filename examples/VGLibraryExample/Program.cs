/*
 * Runs against a per-run copy of SampleRepository.xml, so any change the sign-in or the added user
 * interface writes lands in the copy and not in the sample. After a successful sign-in it reads
 * the signed-in account's id, password flag, properties and token through VGLibrary, adds a custom
 * user interface and reads that interface back. The new interface's id is taken from the copy as
 * its last WebUserInterface element. The copy is deleted only when the run reaches its end.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Talmerex.VisualGuard.Security;
using Talmerex.VisualGuard.Security.Membership;
using VGLibrary;

/// <summary>
/// Signs an account of a copy of the stand-in's sample repository in and prints what VGLibrary's
/// calls return for it: VGLibraryExample [name [password]] (default jdoe, Passw0rd!).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The "N" format gives 32 hex digits without hyphens, so each run gets its own file.
        string repository = Path.Combine(Path.GetTempPath(), "vg-example-" + Guid.NewGuid().ToString("N") + ".xml");
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleRepository.xml"), repository);
        // This is set before any VGLibrary call, so every read and write goes to the copy.
        Environment.SetEnvironmentVariable("VG_REPOSITORY", repository);

        string userName = args.Length > 0 ? args[0] : "jdoe";
        VGAuthenticationState state = VGSecurityManager.Authenticate(userName, args.Length > 1 ? args[1] : "Passw0rd!", VGAuthenticationMode.VisualGuard);
        Console.WriteLine("Authenticate({0}): {1}", userName, state.Status);
        // Any status other than Success gives exit code 1 and leaves the temporary copy in place.
        if (state.IsFailed)
        {
            return 1;
        }

        string userId = MembershipManagement.GetLoggedInUserId();
        Console.WriteLine("GetLoggedInUserId: " + userId);
        Console.WriteLine("IsRequiredToChangePasswordAtFirstLogon: " + MembershipManagement.IsRequiredToChangePasswordAtFirstLogon(userId));
        VGMembershipUser user = MembershipManagement.GetUserProperties(userId);
        Console.WriteLine("GetUserProperties: {0} ({1} {2})", user.UserName, user.FirstName, user.LastName);
        Console.WriteLine("TokenManagement.GetToken: " + TokenManagement.GetToken());

        WebPortalAdmin.InsertCustomUserInterface();
        // This relies on the added interface being appended as the last WebUserInterface in the
        // file.
        Guid added = new Guid(XDocument.Load(repository).Descendants("WebUserInterface").Last().Element("Id").Value);
        VGWebUserInterface userInterface = WebPortalAdmin.GetCustomUserInterface(added);
        Console.WriteLine("InsertCustomUserInterface added {0}: active {1}, logo {2}x{3}", added, userInterface.IsActive, userInterface.Image.Width, userInterface.Image.Height);
        File.Delete(repository);
        return 0;
    }
}

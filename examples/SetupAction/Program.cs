// The installer's part of the setup action (004), against scripts/ldap.sh's slapd (LDAP_PORT, default 3890).
using System;
using System.IO;
using System.Reflection;
using System.Text;
using VGWebPortalSetupAction;

/// <summary>
/// Calls VGWebPortalSetupAction's helpers in turn and prints what each returns, ending with four
/// checks of LDAP entries against a server.
/// </summary>
class Program
{
    static void Main()
    {
        // The Common instance, with TargetDir set to a TargetDir folder beside the executable,
        // lives only while VGEntity is loaded and its location is printed.
        using (new Common { TargetDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TargetDir") })
            Console.WriteLine("Resolved: " + Assembly.Load("VGEntity").Location);

        // Writes a value, reads it back, deletes it and reads it again; the last read is printed
        // as "null" when it gives null.
        Common.WriteRegistry("INSTALLDIR", "/opt/webportal");
        Console.WriteLine("ReadRegistry: " + Common.ReadRegistry("INSTALLDIR"));
        Common.DeleteRegistry("INSTALLDIR");
        Console.WriteLine("After DeleteRegistry: " + (Common.ReadRegistry("INSTALLDIR") ?? "null"));

        // The brackets make an empty result visible for both the null argument and 42.
        Console.WriteLine("CheckNullForString: [" + Common.CheckNullForString(null) + "] [" + Common.CheckNullForString(42) + "]");
        // The string passed with true is only the Base64 of the UTF-8 bytes of a literal.
        string encrypted = Convert.ToBase64String(Encoding.UTF8.GetBytes("s3cret"));
        Console.WriteLine("CheckNullForString(" + encrypted + ", true): " + Common.CheckNullForString(encrypted, true));

        var domain = new DomainSettings("Domain: x", "User: y", "Password: z");
        Console.WriteLine("DomainSettings: " + domain.DomainName + " " + domain.DomainUsername + " " + domain.DomainPassword);

        string server = "127.0.0.1:" + (Environment.GetEnvironmentVariable("LDAP_PORT") ?? "3890") + "/dc=example,dc=test";
        Console.WriteLine("ValidateADUser known: " + ConfigurationManagement.ValidateADUser(server, "cn=jdoe,dc=example,dc=test", "jdoe-pw"));
        Console.WriteLine("ValidateADUser unknown: " + ConfigurationManagement.ValidateADUser(server, "cn=admin,dc=example,dc=test", "secret"));
        Console.WriteLine("ValidateADUser wildcard name: " + ConfigurationManagement.ValidateADUser(server, "cn=j*,dc=example,dc=test", "star-pw"));
        // A wrong password may return a value or throw, so both outcomes are printed, the second
        // with the exception's type and message.
        try
        {
            ConfigurationManagement.ValidateADUser(server, "cn=jdoe,dc=example,dc=test", "wrong");
            Console.WriteLine("ValidateADUser wrong password: no exception");
        }
        catch (Exception e)
        {
            Console.WriteLine("ValidateADUser wrong password: " + e.GetType().Name + ": " + e.Message);
        }
    }
}

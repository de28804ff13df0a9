using System.Diagnostics;
using System.IO;
using Xunit;

namespace Security.Tests
{
    /// <summary>The library example (L1) run as its README says.</summary>
    public class ExampleTests
    {
        public static string RunExample(string name, string arguments = "")
        {
            string program = Path.Combine(SiteFixture.Root, "examples", name, "bin/Debug/net48", name + ".exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + program + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, output);
                return output;
            }
        }

        [Fact]
        public void VGLibraryExample_PrintsTheCallsForTheSignedInAccount()
        {
            string output = RunExample("VGLibraryExample", "mary");

            Assert.Contains("GetLoggedInUserId: vg_mary", output);
            Assert.Contains("IsRequiredToChangePasswordAtFirstLogon: False", output);
            Assert.Contains("GetUserProperties: mary (Mary )", output);
            Assert.Matches("GetToken: [0-9a-f]{32}", output);
            Assert.Matches("InsertCustomUserInterface added [0-9a-f-]{36}: active False, logo 200x50", output);
        }
    }
}

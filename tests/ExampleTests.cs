/*
 * Runs the built library example under mono for the account mary and checks the lines it prints.
 * SiteFixture.Run ends the output with the exit code, so "exit 0" marks a normal end.
 */
using Xunit;

namespace Security.Tests
{
    /// <summary>The library example run as its README says.</summary>
    public class ExampleTests
    {
        [Fact]
        public void VGLibraryExample_PrintsTheCallsForTheSignedInAccount()
        {
            string output = SiteFixture.Run("mono", "examples/VGLibraryExample/bin/Debug/net48/VGLibraryExample.exe mary");

            Assert.EndsWith("exit 0", output);

            Assert.Contains("GetLoggedInUserId: vg_mary", output);
            Assert.Contains("IsRequiredToChangePasswordAtFirstLogon: False", output);
            Assert.Contains("GetUserProperties: mary (Mary )", output);
            Assert.Matches("GetToken: [0-9a-f]{32}", output);
            Assert.Matches("InsertCustomUserInterface added [0-9a-f-]{36}: active False, logo 200x50", output);
        }
    }
}

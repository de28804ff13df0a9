using System;
using System.IO;
using System.Text;
using VGWebPortalSetupAction;
using Xunit;

namespace Security.Tests
{
    /// <summary>Starts the private slapd of scripts/ldap.sh on a free loopback port.</summary>
    public class LdapFixture : IDisposable
    {
        public readonly string Port = SiteFixture.FreePort().ToString();

        public LdapFixture()
        {
            Assert.EndsWith("exit 0", Run("sh", "scripts/ldap.sh start"));
        }

        // Runs a program in the repository root with LDAP_PORT set; returns its output and exit code.
        public string Run(string program, string arguments)
        {
            return SiteFixture.Run(program, arguments, "LDAP_PORT", Port);
        }

        public void Dispose() => Run("sh", "scripts/ldap.sh stop");
    }

    /// <summary>
    /// The setup action: its example as a whole, then the rules it rests on. ValidateADUser
    /// runs only in the example's process: now and then a race in the threads of Mono's LDAP
    /// client (Novell.Directory.Ldap) crashes the process that uses it. A run of the example that
    /// dies of that is tried once more.
    /// </summary>
    public class SetupActionTests : IClassFixture<LdapFixture>
    {
        private readonly LdapFixture ldap;

        public SetupActionTests(LdapFixture ldap) { this.ldap = ldap; }

        [Fact]
        public void Example_DoesTheInstallersPart()
        {
            string output = ldap.Run("mono", "examples/SetupAction/bin/Debug/net48/SetupAction.exe");
            if (output.Contains("at Novell.Directory.Ldap."))
            {
                output = ldap.Run("mono", "examples/SetupAction/bin/Debug/net48/SetupAction.exe");
            }

            Assert.Contains("Resolved: " + Path.Combine(SiteFixture.Root, "examples/SetupAction/bin/Debug/net48/TargetDir/VGEntity.dll"), output);
            Assert.Contains("ReadRegistry: /opt/webportal\nAfter DeleteRegistry: null\n", output);
            Assert.Contains("CheckNullForString: [] [42]\nCheckNullForString(czNjcmV0, true): s3cret\n", output);
            Assert.Contains("DomainSettings: x y z\n", output);
            // Unescaped, (sAMAccountName=cn=j*,dc=example,dc=test) would match jdoe's account.
            Assert.Contains("ValidateADUser known: True\nValidateADUser unknown: False\nValidateADUser wildcard name: False\nValidateADUser wrong password: LdapException: Invalid Credentials\nexit 0", output);
        }

        [Theory]
        [InlineData("Domain: corp", "corp", "corp")]
        [InlineData(" corp ", "corp", " corp ")]
        [InlineData("Password: a:b ", "a:b", "a:b ")]
        [InlineData("a:b", "b", "a:b")]
        public void DomainSettings_KeepsTheTrimmedTextAfterTheFirstColonAndThePasswordAfterItsLabel(string line, string expected, string expectedPassword)
        {
            DomainSettings settings = new DomainSettings(line, line, line);

            Assert.Equal(new[] { expected, expected, expectedPassword }, new[] { settings.DomainName, settings.DomainUsername, settings.DomainPassword });
        }

        [Fact]
        public void CheckNullForString_GivesEmptyForNullAndDecryptsTheSecondFormWhenAsked()
        {
            Assert.Equal("", Common.CheckNullForString(null));
            Assert.Equal("42", Common.CheckNullForString(42));
            Assert.Equal("", Common.CheckNullForString(null, true));
            Assert.Equal("pässwörd", Common.CheckNullForString(Convert.ToBase64String(Encoding.UTF8.GetBytes("pässwörd")), true));
            Assert.Equal("plain", Common.CheckNullForString("plain", false));
        }
    }
}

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

        public string Server => "127.0.0.1:" + Port + "/dc=example,dc=test";

        // Runs a program in the repository root with LDAP_PORT set; returns its output and exit code.
        public string Run(string program, string arguments)
        {
            return SiteFixture.Run(program, arguments, "LDAP_PORT", Port);
        }

        public void Dispose() => Run("sh", "scripts/ldap.sh stop");
    }

    /// <summary>The setup action (S1): its example as a whole, then the rules it rests on.</summary>
    public class SetupActionTests : IClassFixture<LdapFixture>
    {
        private readonly LdapFixture ldap;

        public SetupActionTests(LdapFixture ldap) { this.ldap = ldap; }

        [Fact]
        public void Example_DoesTheInstallersPart()
        {
            string output = ldap.Run("mono", "examples/SetupAction/bin/Debug/net48/SetupAction.exe");

            Assert.Contains("Resolved: " + Path.Combine(SiteFixture.Root, "examples/SetupAction/bin/Debug/net48/TargetDir/VGEntity.dll"), output);
            Assert.Contains("ReadRegistry: /opt/webportal\nAfter DeleteRegistry: null\n", output);
            Assert.Contains("CheckNullForString: [] [42]\nCheckNullForString(czNjcmV0, true): s3cret\n", output);
            Assert.Contains("DomainSettings: x y z\n", output);
            Assert.Contains("ValidateADUser known: True\nValidateADUser unknown: False\nValidateADUser wrong password: LdapException: Invalid Credentials\nexit 0", output);
        }

        [Theory]
        [InlineData("Domain: corp", "corp")]
        [InlineData(" corp ", "corp")]
        [InlineData("Password: a:b ", "a:b")]
        public void DomainSettings_KeepsTheTrimmedTextAfterTheFirstColon(string line, string expected)
        {
            DomainSettings settings = new DomainSettings(line, line, line);

            Assert.Equal(new[] { expected, expected, expected }, new[] { settings.DomainName, settings.DomainUsername, settings.DomainPassword });
        }

        [Fact]
        public void ValidateADUser_EscapesTheNameInTheFilter()
        {
            // Unescaped, (sAMAccountName=cn=j*,dc=example,dc=test) would match jdoe's account.
            Assert.False(ConfigurationManagement.ValidateADUser(ldap.Server, "cn=j*,dc=example,dc=test", "star-pw"));
            Assert.True(ConfigurationManagement.ValidateADUser(ldap.Server, "cn=jdoe,dc=example,dc=test", "jdoe-pw"));
        }

        [Fact]
        public void CheckNullForString_GivesEmptyForNullAndDecryptsTheSecondForm()
        {
            Assert.Equal("", Common.CheckNullForString(null));
            Assert.Equal("42", Common.CheckNullForString(42));
            Assert.Equal("", Common.CheckNullForString(null, true));
            Assert.Equal("pässwörd", Common.CheckNullForString(Convert.ToBase64String(Encoding.UTF8.GetBytes("pässwörd")), true));
        }
    }
}

/*
 * Calls the library's membership and portal-admin methods inside the test process against a fresh
 * copy of the sample repository. xUnit makes a new instance per test, so the constructor gives
 * each test an unchanged copy and points VG_REPOSITORY at it. SignIn sets the signed-in user that
 * the membership calls then read.
 */
using System;
using Talmerex.VisualGuard.Security;
using VGLibrary;
using Xunit;

namespace Security.Tests
{
    /// <summary>VGLibrary's calls on the stand-in runtime and a copy of its sample repository.</summary>
    public class VGLibraryTests
    {
        private static readonly Guid WebPortalId = new Guid("6f1c2b0e-2d4f-4a57-9a0e-1b2c3d4e5f60");

        public VGLibraryTests()
        {
            TestRepository.Fresh();
        }

        private static void SignIn(string userName)
        {
            // Fails the test when the credentials are refused; the signed-in user is then read by
            // MembershipManagement.
            Assert.False(VGSecurityManager.Authenticate(userName, TestRepository.Password, VGAuthenticationMode.VisualGuard).IsFailed);
        }

        [Theory]
        [InlineData("admin", "admin(Admin Ada)")]
        [InlineData("jdoe", "jdoe")]
        [InlineData("mary", "mary(Mary)")]
        [InlineData("smith", "smith(Smith)")]
        public void GetLoggedInUserName_BuildsTheNameFormOfTheSignedInUser(string userName, string expected)
        {
            SignIn(userName);

            // Users with a full name get it in parentheses after the user name; jdoe gets the user
            // name alone.
            Assert.Equal(expected, MembershipManagement.GetLoggedInUserName(null));
        }

        [Fact]
        public void ChangePassword_RefusesAWrongOldPasswordAndAWeakNewOne_ThenStoresAGoodOne()
        {
            SignIn("jdoe");
            string userId = MembershipManagement.GetLoggedInUserId();

            // The old password is checked before the policy; only the third call changes the
            // password, as the sign-in with it afterwards proves.
            Assert.Equal(VGPasswordModificationStatus.OldPasswordIncorrect, MembershipManagement.ChangePassword(userId, "wrong", "N3wPassword", "N3wPassword").Status);
            Assert.Equal(VGPasswordModificationStatus.PolicyNotSatisfied, MembershipManagement.ChangePassword(userId, TestRepository.Password, "short", "short").Status);
            Assert.Equal(VGPasswordModificationStatus.Succeed, MembershipManagement.ChangePassword(userId, TestRepository.Password, "N3wPassword", "N3wPassword").Status);
            Assert.False(VGSecurityManager.Authenticate("jdoe", "N3wPassword", VGAuthenticationMode.VisualGuard).IsFailed);
        }

        [Fact]
        public void WebPortalAdmin_ReadsBackTheSettingsAndTheLogonTextItStored()
        {
            // The tuple is the portal's ID followed by six settings; GetUserLogonSettings returns
            // the same six without the ID.
            WebPortalAdmin.UpdateUserLogonSettings(Tuple.Create(WebPortalId, false, true, true, 7, "http://portal.test/", "Test portal"));
            WebPortalAdmin.InsertLogonText(WebPortalId, "<p>Hello</p>");

            Assert.Equal(Tuple.Create(false, true, true, 7, "http://portal.test/", "Test portal"), WebPortalAdmin.GetUserLogonSettings(WebPortalId));
            Assert.Equal("<p>Hello</p>", WebPortalAdmin.GetLogonText(WebPortalId));
        }
    }
}

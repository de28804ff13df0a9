using System;
using System.IO;
using Xunit;

// The tests share the repository file and the signed-in principal, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>Gives each test its own copy of the stand-in's sample repository.</summary>
    public static class TestRepository
    {
        public const string Password = "Passw0rd!";

        public static string Fresh()
        {
            string path = Path.Combine(Path.GetTempPath(), "vg-repository-" + Guid.NewGuid().ToString("N") + ".xml");
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(TestRepository).Assembly.Location), "SampleRepository.xml"), path);
            Environment.SetEnvironmentVariable("VG_REPOSITORY", path);
            return path;
        }
    }
}

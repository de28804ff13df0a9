// Stand-in for the security runtime's repository: one XML file, whose path is the VG_REPOSITORY
// environment variable when set, else the VGRepository appSetting ("~/" is the site's root).
// Every call reads the file again, and each change writes it back.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Web.Hosting;
using System.Xml.Serialization;
using Talmerex.VisualGuard.Security.Membership;

namespace Talmerex.VisualGuard.Security
{
    /// <summary>An application of the repository and the user names that it authorizes.</summary>
    public class VGApplication
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        [XmlArrayItem("User")]
        public List<string> Users { get; set; } = new List<string>();
    }

    [XmlRoot("Repository")]
    public class VGRepositoryFile
    {
        private static readonly object Sync = new object();
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(VGRepositoryFile));

        public VGAuthenticationMode SupportedAuthenticationModes { get; set; }

        public int MinimumPasswordLength { get; set; }

        [XmlArrayItem("User")]
        public List<VGMembershipUser> Users { get; set; } = new List<VGMembershipUser>();

        [XmlArrayItem("Application")]
        public List<VGApplication> Applications { get; set; } = new List<VGApplication>();

        [XmlArrayItem("WebPortal")]
        public List<VGWebPortal> WebPortals { get; set; } = new List<VGWebPortal>();

        [XmlArrayItem("WebUserInterface")]
        public List<VGWebUserInterface> WebUserInterfaces { get; set; } = new List<VGWebUserInterface>();

        [XmlArrayItem("AdfsServer")]
        public List<VGAdfsServer> AdfsServers { get; set; } = new List<VGAdfsServer>();

        internal static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("VG_REPOSITORY");
                if (string.IsNullOrEmpty(path))
                {
                    path = ConfigurationManager.AppSettings["VGRepository"];
                }
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }
                if (path.StartsWith("~/"))
                {
                    return HostingEnvironment.IsHosted ? HostingEnvironment.MapPath(path) : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.Substring(2));
                }
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            }
        }

        /// <summary>Reads the repository and returns what the reader takes from it.</summary>
        internal static T Read<T>(Func<VGRepositoryFile, T> reader)
        {
            lock (Sync)
            {
                return reader(Load());
            }
        }

        /// <summary>Reads the repository, changes it and writes it back.</summary>
        internal static void Write(Action<VGRepositoryFile> change)
        {
            lock (Sync)
            {
                VGRepositoryFile file = Load();
                change(file);
                using (StreamWriter writer = new StreamWriter(FilePath))
                {
                    Serializer.Serialize(writer, file);
                }
            }
        }

        private static VGRepositoryFile Load()
        {
            string path = FilePath;
            if (path == null)
            {
                throw new ConfigurationErrorsException("No repository: set the VGRepository appSetting.");
            }
            using (StreamReader reader = new StreamReader(path))
            {
                return (VGRepositoryFile)Serializer.Deserialize(reader);
            }
        }
    }
}

// Stand-in for the security runtime's configuration API, as the setup action (004) calls it.
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Talmerex.VisualGuard.Security.EntLib.Configuration;
using Talmerex.VisualGuard.Security.Repository.Configuration;

namespace Talmerex.VisualGuard.Security.Database
{
    public static class VGDatabaseHelper
    {
        public static string DecryptValue(string value) => Encoding.UTF8.GetString(Convert.FromBase64String(value));
    }
}

namespace Talmerex.VisualGuard.Security.EntLib.Configuration
{
    public class Context
    {
        public string Path { get; }
        public Context(string path) { Path = path; }
    }

    public static class ConfigurationManager
    {
        public static Context CreateContext(string path) => new Context(path);
    }
}

namespace Talmerex.VisualGuard.Security.Repository.Configuration
{
    public class VGRepositoryData
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string PathName { get; set; }
        public string PathValue { get; set; }
    }
}

namespace Talmerex.VisualGuard.Security.Configuration
{
    public class VGSecurityConfigurationView
    {
        static readonly string[] Known = { "type", "name", "supportedAuthenticationModes", "anonymousSessionSupported", "applicationId" };
        readonly Context context;
        public VGSecurityConfigurationView(Context context) { this.context = context; }

        // The first repository element of a file in the form of ConfigTemplate.VGConfig; the path
        // attribute is the one whose name the template leaves open ([Path]="[PathValue]").
        public VGRepositoryData GetRepositoryData()
        {
            XElement e = XDocument.Load(context.Path).Descendants().First(x => x.Name.LocalName == "repository");
            XAttribute path = e.Attributes().FirstOrDefault(a => !a.IsNamespaceDeclaration && !Known.Contains(a.Name.LocalName));
            return new VGRepositoryData
            {
                Name = (string)e.Attribute("name"),
                Type = (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == "type"),
                PathName = path?.Name.LocalName,
                PathValue = path?.Value,
            };
        }
    }
}

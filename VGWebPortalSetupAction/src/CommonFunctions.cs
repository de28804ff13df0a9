using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Talmerex.VisualGuard.Security.Configuration;
using Talmerex.VisualGuard.Security.Database;
using Talmerex.VisualGuard.Security.EntLib.Configuration;
using Talmerex.VisualGuard.Security.Repository.Configuration;
using Microsoft.Win32;

namespace VGWebPortalSetupAction
{
    public class Common : IDisposable
    {
        private string _configPath;
        private List<Assembly> loadedAssemblies;

        public Common()
        {
            // The handler is added to the current AppDomain and removed again by Dispose.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        public String TargetDir
        {
            get;
            set;
        }

        public static String CheckNullForString(Object strValue)
        {
            if (strValue == null)
            {
                strValue = String.Empty;
            }

            return (strValue.ToString());
        }

        public static String CheckNullForString(Object strValue, bool isEncrypt)
        {
            if (strValue == null)
            {
                strValue = String.Empty;
            }
            else if (isEncrypt)
            {
                // A value that is not null is decrypted when isEncrypt is set; a null value
                // becomes an empty string and is not decrypted.
                strValue = VGDatabaseHelper.DecryptValue(strValue.ToString());
            }

            return (strValue.ToString());
        }

        public static void WriteRegistry(String KeyName, Object Value)
        {
            String objSubKeyName = @"Software\Talmerex";
            try
            {
                // CreateSubKey opens the key if it already exists. Writing under HKLM needs
                // administrative rights, and a failure is passed on to the caller.
                using (RegistryKey objAspisKey = Registry.LocalMachine.CreateSubKey(objSubKeyName))
                {
                    objAspisKey.SetValue(KeyName, Value);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static void DeleteRegistry(String KeyName)
        {
            String objSubKeyName = @"Software\Talmerex";
            using (RegistryKey objAspisKey = Registry.LocalMachine.OpenSubKey(objSubKeyName, true))
            {
                if (objAspisKey != null)
                {
                    try
                    {
                        // A missing value makes DeleteValue throw; that error and any other are
                        // swallowed, so deleting an absent value does nothing.
                        objAspisKey.DeleteValue(KeyName);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
        }

        public static string ReadRegistry(string KeyName)
        {
            // OpenSubKey("SOFTWARE") returns the key itself, not null; only the Talmerex subkey can
            // be missing, and in that case the method returns null.
            using (RegistryKey objSoftwareKey = Registry.LocalMachine.OpenSubKey("SOFTWARE"))
            using (RegistryKey objAspisKey = objSoftwareKey.OpenSubKey("Talmerex"))
            {
                if (objAspisKey == null)
                {
                    return null;
                }

                try
                {
                    // The value name is upper-cased before the lookup, which is harmless because
                    // Windows registry value names ignore case. A value that is not a string makes
                    // the cast throw, and the method then returns null.
                    return (String)objAspisKey.GetValue(KeyName.ToUpper());
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly resolvedAssembly = null;

            // The list of loaded assemblies is taken once, on the first resolve, and is never
            // refreshed, so assemblies loaded later are not seen by the Exists check.
            if (loadedAssemblies == null)
                loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();

            string currentAssemblyFullName = args.Name.ToLower();
            // The match compares full display names without regard to case; a request that differs
            // only in version or token counts as not loaded.
            bool isLoaded = this.loadedAssemblies.Exists(x => x.FullName.ToLower() == currentAssemblyFullName);

            if (!isLoaded)
            {
                //To fix a bug with the resource assembly search.
                if (!currentAssemblyFullName.Contains("resources"))
                {
                    var assemblyName = new AssemblyName(args.Name);
                    // Loads "<simple name>.dll" from TargetDir, so TargetDir must be set before
                    // any resolve is raised; a null TargetDir makes Path.Combine throw. Version
                    // and culture in the requested name are not checked against the file, and
                    // with no such file the handler returns null.
                    string assemblyPath = Path.Combine(TargetDir, assemblyName.Name + ".dll"); // TargetDir is public property set outside 
                    if (File.Exists(assemblyPath))
                        resolvedAssembly = Assembly.LoadFrom(assemblyPath);
                }

            }

            return resolvedAssembly;
        }

        private VGRepositoryData GetVGRepositoryData()
        {
            VGRepositoryData vGRepositoryData;
            try
            {
                Context configContext = ConfigurationManager.CreateContext(_configPath);
                vGRepositoryData = (new VGSecurityConfigurationView(configContext)).GetRepositoryData();
            }
            catch (Exception)
            {
                throw;
            }

            return vGRepositoryData;
        }
        /// <summary>
        /// Lookbehind patterns that read an attribute value, quoted or unquoted, from configuration
        /// text. A quoted match keeps its surrounding quotes.
        /// </summary>
        internal static String RepositoryName = "(?<=name=)(\"(?:\\\\.|[^\"\\\\]+)*\"|[^,\"]*)";
        internal static String RepositoryType = "(?<=repository xsi:type=)(\"(?:\\\\.|[^\"\\\\]+)*\"|[^,\"]*)";
        internal static String ConnectionString = "(?<=connectionString=)(\"(?:\\\\.|[^\"\\\\]+)*\"|[^,\"]*)";
        internal static String SchemaName = "(?<=schema=)(\"(?:\\\\.|[^\"\\\\]+)*\"|[^,\"]*)";

        public void Dispose()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

    }

    public class ConfigTemplate
    {
        public ConfigTemplate() { }

        public static string VGConfig = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
"<VisualGuardConfiguration>\r\n" +
"  <xmlSerializerSection type=\"Talmerex.VisualGuard.Security.Configuration.VGSecuritySettings, Talmerex.VisualGuard.Security, Version=2019.1.0831.19, Culture=neutral, PublicKeyToken=8e423a8f05ffd0dc\">\r\n" +
"    <visualGuard.securitySettings xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" defaultRepositoryInstance=\"[RepositoryName]\" xmlns=\"http://www.visual-guard.com/01-09-2005/security\">\r\n" +
"      <repositories>\r\n" +
"        <repository xsi:type=\"[RepositoryType]\" name=\"[RepositoryName]\" supportedAuthenticationModes=\"All\" anonymousSessionSupported=\"false\" applicationId=\"a9efce21-c32a-47d5-a49b-b0953f2888b9\" [Path]=\"[PathValue]\" />\r\n" +
"      </repositories>\r\n" +
"    </visualGuard.securitySettings>\r\n" +
"  </xmlSerializerSection>\r\n" +
"</VisualGuardConfiguration>";

        public static string VGExeConfig = "<configuration>\r\n" +
"  <configSections>\r\n" +
"    <section name=\"visualGuard.configurationSettings\" type=\"System.Configuration.IgnoreSectionHandler, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\" />\r\n" +
"  </configSections>\r\n" +
"  <visualGuard.configurationSettings xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" applicationName=\"\" xmlns=\"http://www.visual-guard.com/01-09-2005/configuration\">\r\n" +
"  <configurationSections>\r\n" +
"    <configurationSection name=\"VisualGuardConfiguration\" encrypt=\"false\">\r\n" +
"      <storageProvider xsi:type=\"XmlFileStorageProviderData\" name=\"Storage\" path=\"VisualGuardConfiguration.config\" />\r\n" +
"      <dataTransformer xsi:type=\"XmlSerializerTransformerData\" name=\"securityConfiguration\">\r\n" +
"        <includeTypes>\r\n" +
"          <includeType name=\"[RepositoryType]\" type=\"[RepositoryConfig]\" />\r\n" +
"        </includeTypes>\r\n" +
"      </dataTransformer>\r\n" +
"    </configurationSection>\r\n" +
"  </configurationSections>\r\n" +
"  <keyAlgorithmStorageProvider xsi:nil=\"true\" />\r\n" +
"  <includeTypes />\r\n" +
"</visualGuard.configurationSettings>\r\n" +
"</configuration>";
    }

    public class ConfigurationManagement
    {
        public static bool ValidateADUser(string serverName, string userName, string password)
        {
            bool validationResult = false;
            try
            {
                // The bind uses the supplied credentials, so wrong credentials surface as an
                // exception from FindOne and never as a false result; false means only that no
                // account matched.
                // The entry and the searcher are disposed on every path, the error path included.
                using (DirectoryEntry entry = new DirectoryEntry(string.Format("LDAP://{0}", serverName), userName, password, AuthenticationTypes.Secure))
                using (DirectorySearcher searcher = new DirectorySearcher(entry))
                {
                    // The user name is escaped before it goes into the filter, so characters such
                    // as '*' or '(' in it cannot widen or break the sAMAccountName match.
                    searcher.Filter = "(sAMAccountName=" + EscapeLdapFilterValue(userName) + ")";
                    SearchResult searchResult = searcher.FindOne();
                    if (searchResult != null)
                    {
                        validationResult = true;
                    }
                    entry.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return validationResult;
        }

        private static string EscapeLdapFilterValue(string value)
        {
            // A null or empty value gives an empty filter value.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append(@"\5c"); break;
                    case '*': escaped.Append(@"\2a"); break;
                    case '(': escaped.Append(@"\28"); break;
                    case ')': escaped.Append(@"\29"); break;
                    case '\0': escaped.Append(@"\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }

    }

    public class DomainSettings
    {
        private string mstrDomainName;
        private string mstrDomainUsername;
        private string mstrDomainPassword;

        public string DomainName
        {
            get { return mstrDomainName; }
            set { mstrDomainName = value; }
        }

        public string DomainUsername
        {
            get { return mstrDomainUsername; }
            set { mstrDomainUsername = value; }
        }

        public string DomainPassword
        {
            get { return mstrDomainPassword; }
            set { mstrDomainPassword = value; }
        }

        public DomainSettings(string domain, string username, string password)
        {
            // Keeps only the text after the first colon and trims it, so "Domain: corp" gives
            // "corp"; a value with no colon is kept whole because IndexOf returns -1 and Substring
            // starts at 0. The password drops only a label that ends in ": " and is not trimmed,
            // since its colons and spaces are its own. A null argument throws.
            mstrDomainName = domain.Substring(domain.IndexOf(':') + 1).Trim();
            mstrDomainUsername = username.Substring(username.IndexOf(':') + 1).Trim();
            mstrDomainPassword = password.Contains(": ") ? password.Substring(password.IndexOf(": ") + 2) : password;
        }

    }
}

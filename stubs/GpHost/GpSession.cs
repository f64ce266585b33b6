// Stand-in for the GP host's login session: GP's own dictionary (its globals, tables, procedures
// and forms) and the session globals, which here come from the settings file
// stubs/gp-session.config (Key=Value lines, '#' comments; GP_SESSION_CONFIG may name another file).
using System;
using System.Collections.Generic;
using System.IO;
using Gbl = Microsoft.Dexterity.Applications.Dynamics.Globals;

namespace Microsoft.Dexterity.Bridge
{
    public static class GpSession
    {
        /// <summary>GP's own dictionary (product 0). A test or host program may set a script's
        /// Original here, e.g. Host.Procedures["CheckPostingPermission"].</summary>
        public static readonly DictionaryRoot Host = new DictionaryRoot(0, false);

        static GpSession()
        {
            Settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var path = Find();
            if (path != null) Load(path);
        }

        /// <summary>The settings file last loaded, or null.</summary>
        public static string FilePath { get; private set; }

        public static IDictionary<string, string> Settings { get; private set; }

        /// <summary>Loads the file that GP_SESSION_CONFIG names, or else stubs/gp-session.config in
        /// the first folder above this assembly that holds it.</summary>
        public static void Load()
        {
            var path = Find();
            if (path == null) throw new FileNotFoundException("No GP session settings: set GP_SESSION_CONFIG or add stubs/gp-session.config.");
            Load(path);
        }

        /// <summary>Reads the settings and logs the session in: sets GP's globals from them.</summary>
        public static void Load(string path)
        {
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                var eq = line.IndexOf('=');
                if (line.Length == 0 || line.StartsWith("#") || eq < 0) continue;
                settings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            Settings = settings;
            FilePath = Path.GetFullPath(path);
            Gbl.UserId.Value = Setting("UserId");
            Gbl.UserDate.Value = DateTime.Today;
            Gbl.SystemDatabaseName.Value = Setting("SystemDatabase");
            Gbl.SqlDataSourceName.Value = Setting("DataSource");
            Gbl.SqlPassword.Value = Setting("SqlPassword");
            Gbl.SqlServerName.Value = (Setting("SqlServer") == "" ? "127.0.0.1" : Setting("SqlServer")) + "," + Setting("SqlPort");
            SetCompany(Convert.ToInt16(Setting("CompanyId") == "" ? "0" : Setting("CompanyId")), Setting("IntercompanyId"), Setting("CompanyName"));
        }

        /// <summary>A SqlClient connection string to the named database on the session's server.</summary>
        public static string ConnectionString(string database)
        {
            return string.Format("Server={0};Database={1};User ID={2};Password={3};Encrypt=false",
                Gbl.SqlServerName.Value, database, Setting("SqlUser"), Setting("SqlPassword"));
        }

        /// <summary>GP switches the session to another company.</summary>
        internal static void SetCompany(short companyId, string intercompanyId, string companyName)
        {
            Gbl.CompanyId.Value = companyId;
            Gbl.IntercompanyId.Value = intercompanyId ?? string.Empty;
            Gbl.CompanyName.Value = companyName ?? string.Empty;
        }

        private static string Setting(string key)
        {
            string value;
            return Settings.TryGetValue(key, out value) ? value : string.Empty;
        }

        private static string Find()
        {
            var path = Environment.GetEnvironmentVariable("GP_SESSION_CONFIG");
            if (!string.IsNullOrEmpty(path)) return path;
            for (var dir = new DirectoryInfo(Path.GetDirectoryName(typeof(GpSession).Assembly.Location)); dir != null; dir = dir.Parent)
            {
                path = Path.Combine(dir.FullName, "stubs", "gp-session.config");
                if (File.Exists(path)) return path;
            }
            return null;
        }
    }
}

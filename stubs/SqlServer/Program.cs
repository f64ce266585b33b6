// Stand-in for SQL Server, written for this project (not the real server): listens on loopback, reads
// its port and SQL login from stubs/gp-session.config and keeps each database in DIR/<name>.db (SQLite).
// Start: dotnet run --project stubs/SqlServer -- --data DIR [--config FILE] [--verbose]
using System.Net;
using System.Net.Sockets;
using Microsoft.Data.Sqlite;

static class Server
{
    public static string Dir, User = "sa", Password = "", SysDb = "DYNAMICS", Name = Environment.MachineName.ToUpperInvariant();
    public static bool Verbose;

    static int Main(string[] args)
    {
        string config = Environment.GetEnvironmentVariable("GP_SESSION_CONFIG");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) Dir = args[++i];
            else if (args[i] == "--config" && i + 1 < args.Length) config = args[++i];
            else if (args[i] == "--verbose") Verbose = true;
        }
        if (Dir == null) { Console.Error.WriteLine("usage: SqlServer --data DIR [--config FILE] [--verbose]"); return 2; }
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); config == null && d != null; d = d.Parent)
            foreach (var f in new[] { Path.Combine(d.FullName, "gp-session.config"), Path.Combine(d.FullName, "stubs", "gp-session.config") })
                if (config == null && File.Exists(f)) config = f;
        var cfg = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        if (config != null && File.Exists(config))
            foreach (var line in File.ReadAllLines(config))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.TrimStart().StartsWith('#')) cfg[line[..eq].Trim()] = line[(eq + 1)..].Trim();
            }
        // Without SqlPort in the settings it listens on 14330, not on SQL Server's usual 1433.
        int port = int.Parse(cfg.GetValueOrDefault("SqlPort", "14330"));
        User = cfg.GetValueOrDefault("SqlUser", User);
        Password = cfg.GetValueOrDefault("SqlPassword", Password);
        SysDb = cfg.GetValueOrDefault("SystemDatabase", SysDb);

        Dir = Path.GetFullPath(Dir);
        Directory.CreateDirectory(Dir);
        if (!Directory.EnumerateFiles(Dir, "*.db").Any())
        {
            var script = Path.Combine(AppContext.BaseDirectory, "sample-gp.sql");
            new Session(null).Load(File.ReadAllText(script));
            Console.WriteLine($"Loaded {script} into {Dir}");
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port} (config {config ?? "none"}, data {Dir})");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            new Thread(() => { using (client) new Session(client.GetStream()).Run(); }) { IsBackground = true }.Start();
        }
    }

    public static string Path_(string name) => Path.Combine(Dir, name + ".db");

    // Database names are case-insensitive; the file name gives the canonical spelling.
    public static string Find(string name) =>
        Directory.EnumerateFiles(Dir, "*.db").Select(Path.GetFileNameWithoutExtension)
            .FirstOrDefault(n => n.Equals(name, StringComparison.OrdinalIgnoreCase));

    public static void Create(string name)
    {
        // Only letters, digits and underscores pass here; SQL Server accepts a wider set of
        // identifiers as database names.
        if (!name.All(c => char.IsLetterOrDigit(c) || c == '_')) throw new SqlErr(102, $"Incorrect syntax near '{name}'.");
        if (Find(name) != null) throw new SqlErr(1801, $"Database '{name}' already exists. Choose a different database name.");
        using var c = new SqliteConnection($"Data Source={Path_(name)};Mode=ReadWriteCreate;Pooling=False");
        c.Open();
        using var cmd = c.CreateCommand();
        cmd.CommandText = "pragma journal_mode=wal";
        cmd.ExecuteNonQuery();
    }

    public static SqliteConnection Connect(string name)
    {
        var c = new SqliteConnection($"Data Source={Path_(name)};Mode=ReadWrite;Pooling=False;Default Timeout=30");
        c.Open();
        c.CreateFunction("newid", () => Guid.NewGuid().ToString().ToUpperInvariant());
        c.CreateFunction("getdate", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        c.CreateFunction("len", (string s) => s == null ? (long?)null : s.TrimEnd().Length, true);
        // ASSEMBLYPROPERTY gives null for every argument here, while SQL Server returns the
        // requested property of a registered assembly.
        c.CreateFunction("assemblyproperty", (string a, string b) => (string)null);
        SQLitePCL.raw.sqlite3_busy_timeout(c.Handle, 30000);
        return c;
    }
}

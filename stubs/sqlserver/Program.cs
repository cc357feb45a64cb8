// SQL Server stand-in of this project: a small TDS server on 127.0.0.1:1433 that runs the project's T-SQL on PostgreSQL.
// Usage: dotnet sqlserver.dll [path/to/db/schema.sql] [--port 1433] [--log]
// Env: RAVI_PG (Npgsql connection string, default database ravi), RAVI_TDS_PORT, RAVI_SCHEMA (schema.sql path),
//      RAVI_TDS_LOG=1 (print every batch). At start it runs tsql.sql (beside the binary or the project) on PostgreSQL.
// Any login and catalog is accepted; every connection gets its own PostgreSQL session.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
string schemaPath = Environment.GetEnvironmentVariable("RAVI_SCHEMA");
int port = int.TryParse(Environment.GetEnvironmentVariable("RAVI_TDS_PORT"), out var ep) ? ep : 1433;
TdsConn.Log = Environment.GetEnvironmentVariable("RAVI_TDS_LOG") == "1";
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--port") port = int.Parse(args[++i]);
    else if (args[i] == "--log") TdsConn.Log = true;
    else schemaPath = args[i];
}
string Find(string rel)
{
    foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
        for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
        {
            var f = Path.Combine(d.FullName, rel);
            if (File.Exists(f)) return f;
        }
    return null;
}
schemaPath ??= Find("db/schema.sql");
string tsql = Find("tsql.sql") ?? Find("stubs/sqlserver/tsql.sql");

// lower-case name -> the case db/schema.sql writes it (reloaded when the file changes)
var names = new Dictionary<string, string>(); DateTime stamp = default; var lk = new object(); DateTime checkedAt = default;
void LoadNames()
{
    if (schemaPath == null || !File.Exists(schemaPath)) return;
    var t = File.GetLastWriteTimeUtc(schemaPath); if (t == stamp) return;
    var text = Regex.Replace(File.ReadAllText(schemaPath), @"--[^\n]*|/\*.*?\*/|'(?:[^']|'')*'", " ", RegexOptions.Singleline);
    var map = new Dictionary<string, string>();
    foreach (Match m in Regex.Matches(text, @"(?<![\w""])[A-Za-z_][A-Za-z0-9_]*"))
    {
        var w = m.Value;
        if (w == w.ToLowerInvariant() || (w == w.ToUpperInvariant() && Lexer.Keywords.Contains(w))) continue;
        map.TryAdd(w.ToLowerInvariant(), w);
    }
    names = map; stamp = t;
}
Session.SchemaName = n =>
{
    lock (lk) { if (DateTime.UtcNow - checkedAt > TimeSpan.FromSeconds(2)) { checkedAt = DateTime.UtcNow; try { LoadNames(); } catch { } } }
    return names.GetValueOrDefault(n.ToLowerInvariant());
};

var cs = Environment.GetEnvironmentVariable("RAVI_PG") ?? "Host=127.0.0.1;Port=5432;Database=ravi;Username=ravi;Password=ravi";
var ds = NpgsqlDataSource.Create(cs);
for (int attempt = 1; ; attempt++)
{
    try
    {
        using var c = ds.OpenConnection();
        if (tsql != null) using (var cmd = new NpgsqlCommand(File.ReadAllText(tsql), c)) cmd.ExecuteNonQuery();
        break;
    }
    catch (Exception e) when (attempt < 30) { Console.Error.WriteLine("PostgreSQL not ready: " + e.Message); Thread.Sleep(1000); }
}

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port} (PostgreSQL: {new NpgsqlConnectionStringBuilder(cs).Database}, schema names: {schemaPath ?? "none"})");
while (true)
{
    var s = listener.AcceptSocket();
    s.NoDelay = true;
    new Thread(new TdsConn(s, ds).Run) { IsBackground = true }.Start();
}

// A stand-in for Microsoft SQL Server, for this project's tests and runs (SQL Server itself can't run here).
// It listens on 127.0.0.1, speaks the part of TDS 7.4 that Mono's System.Data.SqlClient uses (no TLS,
// SQL login, SQL batches, RPC with sp_executesql or a stored procedure, transactions), and keeps every
// table in one SQLite file, a table of schema S under the name "S.Table" (dbo's under their own name;
// SQLite's attached databases won't do, as a view there can't read another one). A new data file is
// created by running the project's T-SQL schema script, 004_TelvenexMindDataAccess/sql/Mind.sql,
// whose stored procedures are kept as T-SQL and interpreted when called. Every row it answers comes
// from SQLite.
//
//   dotnet SqlServer.dll --port N --data FILE.db [--schema Mind.sql]     (--port 0: any free port)
// It prints "listening on 127.0.0.1:PORT" once it accepts connections.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

static class Program
{
    static string dataFile;

    static int Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        int port = 1433;
        string schema = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--data": dataFile = Path.GetFullPath(args[i + 1]); break;
                case "--schema": schema = args[i + 1]; break;
            }
        if (dataFile == null) { Console.Error.WriteLine("usage: SqlServer --port N --data FILE.db [--schema Mind.sql]"); return 2; }
        if (!File.Exists(dataFile) && !Create(schema ?? FindSchema())) return 1;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static string FindSchema()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            var f = Path.Combine(dir.FullName, "004_TelvenexMindDataAccess", "sql", "Mind.sql");
            if (File.Exists(f)) return f;
        }
        throw new FileNotFoundException("004_TelvenexMindDataAccess/sql/Mind.sql not found; give --schema");
    }

    /// <summary>Runs the schema script, batch by batch (GO lines), into a new data file.</summary>
    static bool Create(string script)
    {
        using var session = new Session(dataFile, null);
        var batch = new StringBuilder();
        foreach (var line in File.ReadLines(script).Append("GO"))
        {
            if (!line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase)) { batch.AppendLine(line); continue; }
            try { session.Execute(batch.ToString(), new(StringComparer.OrdinalIgnoreCase), false); }
            catch (Exception e)
            {
                Console.Error.WriteLine(script + ": " + e.Message + "\n" + batch);
                session.Dispose();
                SqliteConnection.ClearAllPools();
                File.Delete(dataFile);
                return false;
            }
            batch.Clear();
        }
        return true;
    }

    static void Serve(TcpClient client)
    {
        using var _ = client;
        var tds = new TdsConnection(client.GetStream());
        Session session = null;
        bool inTransaction = false;
        try
        {
            while (tds.Read(out byte type, out bool reset, out byte[] payload))
            {
                if (reset && inTransaction) { Rollback(session); inTransaction = false; }
                switch (type)
                {
                    case TdsConnection.PreLogin: tds.AnswerPreLogin(); continue;
                    case TdsConnection.Login7:
                        session = new Session(dataFile, tds);
                        tds.AnswerLogin(payload);
                        continue;
                    case TdsConnection.Attention:
                        tds.Done(0xFD, TdsConnection.Attn, 0, 0);
                        tds.Flush();
                        continue;
                }
                if (reset) tds.EnvChange(18, new byte[] { 0 }, new byte[] { 0 });
                var r = new BinaryReader(new MemoryStream(payload), Encoding.Unicode);
                r.BaseStream.Position = r.ReadInt32();  // ALL_HEADERS
                bool rpc = type == TdsConnection.Rpc;
                try
                {
                    if (type == TdsConnection.SqlBatch)
                        session.Execute(Encoding.Unicode.GetString(payload, (int)r.BaseStream.Position, payload.Length - (int)r.BaseStream.Position), new(StringComparer.OrdinalIgnoreCase), false);
                    else if (rpc) Call(session, tds, r);
                    else if (type == TdsConnection.TransactionManager) inTransaction = Transaction(session, tds, r.ReadUInt16(), inTransaction);
                    tds.Done(rpc ? (byte)0xFE : (byte)0xFD, 0, 0, 0);
                }
                catch (Exception e)
                {
                    var (number, cls) = ErrorNumber(session, e);
                    tds.ErrorToken(number, cls, e.Message);
                    tds.Done(rpc ? (byte)0xFE : (byte)0xFD, TdsConnection.Error, 0, 0);
                }
                tds.Flush();
            }
        }
        catch (IOException) { }
        finally { session?.Dispose(); }
    }

    /// <summary>An RPC: sp_executesql (proc id 10) or a stored procedure by name; output parameters come back as RETURNVALUE.</summary>
    static void Call(Session session, TdsConnection tds, BinaryReader r)
    {
        int nameLen = r.ReadUInt16();
        string proc = nameLen == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : throw new SqlError(2812, "only sp_executesql is served by id"))
            : Encoding.Unicode.GetString(r.ReadBytes(nameLen * 2));
        r.ReadUInt16();  // option flags
        var args = new List<(string Name, byte Status, TdsType Type, object Value)>();
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            string name = TdsType.ReadBVarChar(r);
            byte status = r.ReadByte();
            var type = TdsType.Read(r);
            args.Add((name, status, type, type.ReadValue(r)));
        }
        var vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        int returned = 0;
        if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            foreach (var a in args.Skip(2)) vars[a.Name] = a.Type.Code == 0xEF && a.Value is string s ? s.TrimEnd() : a.Value;
            session.Execute((string)args[0].Value, vars, true);
        }
        else
        {
            // nchar values are compared without their padding, as SQL Server ignores trailing spaces
            returned = session.ExecuteProcedure(proc, args.Select(a => (a.Name, a.Type.Code == 0xEF && a.Value is string s ? (object)s.TrimEnd() : a.Value)).ToList(), vars);
        }
        tds.ReturnStatus(returned);
        for (int i = 0; i < args.Count; i++)
            if ((args[i].Status & 1) != 0)
                tds.ReturnValue(i, args[i].Name, args[i].Type.ForOutput(), vars.GetValueOrDefault(args[i].Name));
    }

    /// <summary>Transaction-manager requests: begin (5), commit (7), rollback (8), save (9).</summary>
    static bool Transaction(Session session, TdsConnection tds, int request, bool open)
    {
        var id = new byte[] { 8, 1, 0, 0, 0, 0, 0, 0, 0 };
        using var cmd = session.Db.CreateCommand();
        switch (request)
        {
            case 5:
                cmd.CommandText = "BEGIN"; cmd.ExecuteNonQuery();
                tds.EnvChange(8, id, new byte[] { 0 });
                return true;
            case 7: case 8:
                if (open) { cmd.CommandText = request == 7 ? "COMMIT" : "ROLLBACK"; cmd.ExecuteNonQuery(); }
                tds.EnvChange((byte)(request == 7 ? 9 : 10), new byte[] { 0 }, id);
                return false;
            default: return open;
        }
    }

    static void Rollback(Session session)
    {
        using var cmd = session.Db.CreateCommand();
        cmd.CommandText = "ROLLBACK";
        try { cmd.ExecuteNonQuery(); } catch (SqliteException) { }
    }

    /// <summary>SQL Server's error number for a failure: constraint failures as 2627, 2601, 547, 515.</summary>
    static (int, byte) ErrorNumber(Session session, Exception e)
    {
        if (e is SqlError s) return (s.Number, s.Class);
        if (e is not SqliteException q) return (50000, 16);
        switch (q.SqliteExtendedErrorCode)
        {
            case 1555: return (2627, 14);
            case 787: return (547, 16);
            case 1299: return (515, 16);
            case 2067:
                // "UNIQUE constraint failed: T.a, T.b": a unique index made by CREATE UNIQUE INDEX gives 2601, a UNIQUE constraint 2627
                var cols = q.Message.Substring(q.Message.LastIndexOf(':') + 1).TrimEnd('.', '\'').Split(',').Select(c => c.Trim()).ToList();
                string table = cols[0].Substring(0, cols[0].LastIndexOf('.'));
                var names = cols.Select(c => c.Substring(c.LastIndexOf('.') + 1)).OrderBy(c => c).ToList();
                using (var cmd = session.Db.CreateCommand())
                {
                    cmd.CommandText = "SELECT i.name FROM pragma_index_list(@t) i WHERE i.[unique] = 1 AND i.origin = 'c'";
                    cmd.Parameters.AddWithValue("@t", table);
                    using var ir = cmd.ExecuteReader();
                    while (ir.Read())
                    {
                        using var c2 = session.Db.CreateCommand();
                        c2.CommandText = "SELECT name FROM pragma_index_info(@i)";
                        c2.Parameters.AddWithValue("@i", ir.GetString(0));
                        using var cr = c2.ExecuteReader();
                        var idx = new List<string>();
                        while (cr.Read()) idx.Add(cr.GetString(0));
                        if (idx.OrderBy(c => c).SequenceEqual(names, StringComparer.OrdinalIgnoreCase)) return (2601, 14);
                    }
                }
                return (2627, 14);
        }
        if (q.Message.Contains("no such table")) return (208, 16);
        if (q.Message.Contains("no such column")) return (207, 16);
        return (50000, 16);
    }
}

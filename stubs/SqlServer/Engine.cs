// The T-SQL side of the stand-in: splits a batch into statements, runs the control flow of stored
// procedures (DECLARE, SET, IF, WHILE, BEGIN/END, RETURN), and hands each plain statement to SQLite
// after translating the T-SQL forms the project's code and schema use.
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

enum TokKind { Word, Name, Str, Num, Var, Sym }

record Tok(TokKind Kind, string Text)
{
    public string Up => Kind == TokKind.Word ? Text.ToUpperInvariant() : null;
    public bool Is(params string[] words) => Kind == TokKind.Word && words.Contains(Up);
    public bool IsSym(string s) => Kind == TokKind.Sym && Text == s;
}

/// <summary>A T-SQL error to report with its SQL Server number.</summary>
class SqlError : Exception
{
    public int Number; public byte Class;
    public SqlError(int number, string message, byte cls = 16) : base(message) { Number = number; Class = cls; }
}

abstract class Stmt { }
class Simple : Stmt { public List<Tok> T; }
class Block : Stmt { public List<Stmt> Body = new(); }
class IfStmt : Stmt { public List<Tok> Cond; public Stmt Then, Else; }
class WhileStmt : Stmt { public List<Tok> Cond; public Stmt Body; }

static class Lexer
{
    public static List<Tok> Tokenize(string s)
    {
        var list = new List<Tok>();
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && At(s, i + 1) == '-') { while (i < s.Length && s[i] != '\n') i++; continue; }
            if (c == '/' && At(s, i + 1) == '*') { int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? s.Length : e + 2; continue; }
            if ((c == 'N' || c == 'n') && At(s, i + 1) == '\'') { i++; c = '\''; }
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c;
                var sb = new StringBuilder();
                for (i++; i < s.Length; i++)
                {
                    if (s[i] == close) { if (At(s, i + 1) == close) { sb.Append(close); i++; continue; } i++; break; }
                    sb.Append(s[i]);
                }
                list.Add(new Tok(c == '\'' ? TokKind.Str : TokKind.Name, sb.ToString()));
                continue;
            }
            int st = i;
            if (c == '@')
            {
                i++;
                if (At(s, i) == '@') i++;
                while (i < s.Length && IsIdent(s[i])) i++;
                string v = s.Substring(st, i - st);
                list.Add(v.StartsWith("@@") ? new Tok(TokKind.Word, v) : new Tok(TokKind.Var, v.ToLowerInvariant()));
                continue;
            }
            if (char.IsDigit(c) || c == '.' && char.IsDigit(At(s, i + 1)))
            {
                while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                list.Add(new Tok(TokKind.Num, s.Substring(st, i - st)));
                continue;
            }
            if (IsIdent(c)) { while (i < s.Length && IsIdent(s[i])) i++; list.Add(new Tok(TokKind.Word, s.Substring(st, i - st))); continue; }
            string two = i + 1 < s.Length ? s.Substring(i, 2) : "";
            if (two is "<>" or ">=" or "<=" or "!=" or "||") { list.Add(new Tok(TokKind.Sym, two)); i += 2; continue; }
            list.Add(new Tok(TokKind.Sym, c.ToString()));
            i++;
        }
        return list;
    }

    static char At(string s, int i) => i < s.Length ? s[i] : '\0';
    static bool IsIdent(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$' || c > 127;
}

/// <summary>Turns tokens into statements, following BEGIN/END, IF/ELSE and WHILE.</summary>
class Parser
{
    static readonly string[] Starts = { "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "DECLARE", "IF", "WHILE", "BEGIN", "END", "RETURN", "CREATE", "ELSE", "DROP", "EXEC", "EXECUTE" };
    readonly List<Tok> t;
    int p;

    public Parser(List<Tok> tokens) { t = tokens; }

    public List<Stmt> All()
    {
        var list = new List<Stmt>();
        while (SkipSemicolons()) list.Add(Next());
        return list;
    }

    bool SkipSemicolons() { while (p < t.Count && t[p].IsSym(";")) p++; return p < t.Count; }

    Stmt Next()
    {
        var head = t[p];
        if (head.Is("BEGIN"))
        {
            p++;
            var b = new Block();
            while (SkipSemicolons() && !t[p].Is("END")) b.Body.Add(Next());
            p++;
            return b;
        }
        if (head.Is("IF") || head.Is("WHILE"))
        {
            int from = ++p;
            p = Scan(from, "IF");
            var cond = t.GetRange(from, p - from);
            SkipSemicolons();
            var body = Next();
            if (head.Is("WHILE")) return new WhileStmt { Cond = cond, Body = body };
            var s = new IfStmt { Cond = cond, Then = body };
            int save = p;
            if (SkipSemicolons() && t[p].Is("ELSE")) { p++; SkipSemicolons(); s.Else = Next(); }
            else p = save;
            return s;
        }
        int start = p;
        p = head.Is("CREATE") && t.Count > p + 1 && t[p + 1].Is("PROC", "PROCEDURE") ? t.Count : Scan(p + 1, head.Up);
        return new Simple { T = t.GetRange(start, p - start) };
    }

    /// <summary>Finds where the statement begun with keyword head ends: at ';' or the next statement's first keyword.</summary>
    int Scan(int i, string head)
    {
        int depth = 0, cases = 0;
        bool values = false, set = false;
        for (; i < t.Count; i++)
        {
            var x = t[i];
            if (x.IsSym("(")) depth++;
            else if (x.IsSym(")")) depth--;
            else if (depth > 0) continue;
            else if (x.IsSym(";")) return i;
            else if (x.Is("CASE")) cases++;
            else if (x.Is("END") && cases > 0) cases--;
            else if (x.Is("VALUES")) values = true;
            else if (cases == 0 && x.Kind == TokKind.Word && Starts.Contains(x.Up))
            {
                var prev = t[i - 1];
                bool part = x.Is("SELECT") && (prev.Is("UNION", "ALL", "AS", "EXCEPT", "INTERSECT") || head == "INSERT" && !values)
                    || x.Is("SET") && head == "UPDATE" && !set
                    || x.Is("DELETE", "UPDATE") && prev.Is("ON");
                if (!part) return i;
                if (x.Is("SET")) set = true;
            }
        }
        return i;
    }
}

/// <summary>One session's executor: its own SQLite connection, its variables, and the replies it writes.</summary>
class Session : IDisposable
{
    public readonly SqliteConnection Db;
    readonly HashSet<string> schemas = new(StringComparer.OrdinalIgnoreCase);
    TdsConnection tds;
    bool inProc;
    int? returnStatus;

    public Session(string data, TdsConnection connection)
    {
        tds = connection;
        Db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = data, Pooling = false }.ToString());
        Db.Open();
        Run("PRAGMA foreign_keys = ON; CREATE TABLE IF NOT EXISTS _schemas (name TEXT PRIMARY KEY); CREATE TABLE IF NOT EXISTS _procs (name TEXT PRIMARY KEY, body TEXT)");
        schemas.UnionWith(Query("SELECT name FROM _schemas").Select(r => (string)r[0]));
    }

    public void Dispose() => Db.Dispose();

    void Run(string sql, Dictionary<string, object> vars = null)
    {
        using var cmd = Command(sql, vars);
        cmd.ExecuteNonQuery();
    }

    List<object[]> Query(string sql, Dictionary<string, object> vars = null)
    {
        using var cmd = Command(sql, vars);
        using var r = cmd.ExecuteReader();
        var rows = new List<object[]>();
        while (r.Read()) { var v = new object[r.FieldCount]; r.GetValues(v); rows.Add(v); }
        return rows;
    }

    SqliteCommand Command(string sql, Dictionary<string, object> vars)
    {
        var cmd = Db.CreateCommand();
        cmd.CommandText = sql;
        if (vars != null)
            foreach (var v in Lexer.Tokenize(sql).Where(x => x.Kind == TokKind.Var).Select(x => x.Text).Distinct())
            {
                if (!vars.TryGetValue(v, out var value)) throw new SqlError(137, "Must declare the scalar variable \"" + v + "\".", 15);
                cmd.Parameters.AddWithValue(v, ToDb(value));
            }
        return cmd;
    }

    static object ToDb(object v) => v switch
    {
        null or DBNull => DBNull.Value,
        bool b => b ? 1L : 0L,
        DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
        decimal m => (double)m,
        float f => (double)f,
        Guid g => g.ToString(),
        _ => v
    };

    /// <summary>A batch of T-SQL (a SQL batch, the text of sp_executesql, or a procedure body).</summary>
    public void Execute(string sql, Dictionary<string, object> vars, bool procedure)
    {
        inProc = procedure;
        foreach (var s in new Parser(Lexer.Tokenize(sql)).All())
            if (Exec(s, vars)) break;
    }

    /// <summary>Runs a stored procedure of the schema script; returns its status and leaves its variables in vars.</summary>
    public int ExecuteProcedure(string name, List<(string Name, object Value)> args, Dictionary<string, object> vars)
    {
        var rows = Query("SELECT body FROM _procs WHERE name = @n", new() { ["@n"] = ProcKey(Lexer.Tokenize(name), 0, out _) });
        if (rows.Count == 0) throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
        var t = Lexer.Tokenize((string)rows[0][0]);
        ProcKey(t, 2, out int i);
        if (i < t.Count && t[i].IsSym("(")) i++;
        int position = 0;
        while (i < t.Count && t[i].Kind == TokKind.Var)
        {
            string p = t[i++].Text;
            object value = null;
            bool given = false;
            int depth = 0;
            for (; i < t.Count && !(depth == 0 && (t[i].IsSym(",") || t[i].Is("AS") || t[i].IsSym(")"))); i++)
            {
                if (t[i].IsSym("(")) depth++; else if (t[i].IsSym(")")) depth--;
                // Only a single literal token is read as a default: a default such as -1 starts
                // with the '-' symbol, so the parameter gets null here, where SQL Server would
                // take the negative number.
                if (depth == 0 && t[i].IsSym("=")) { value = Literal(t[++i]); given = true; }
            }
            var arg = args.FirstOrDefault(a => a.Name.Equals(p, StringComparison.OrdinalIgnoreCase));
            if (arg.Name == null && position < args.Count && args[position].Name == "") arg = args[position];
            if (arg.Name == null && !given) throw new SqlError(201, "Procedure '" + name + "' expects parameter '" + p + "', which was not supplied.");
            vars[p] = arg.Name != null ? arg.Value : value;
            position++;
            if (i < t.Count && t[i].IsSym(",")) i++;
        }
        while (i < t.Count && !t[i].Is("AS")) i++;
        returnStatus = null;
        inProc = true;
        Exec(new Block { Body = new Parser(t.GetRange(i + 1, t.Count - i - 1)).All() }, vars);
        return returnStatus ?? 0;
    }

    static object Literal(Tok x) => x.Kind switch
    {
        TokKind.Str => x.Text,
        TokKind.Num => x.Text.Contains('.') ? double.Parse(x.Text, CultureInfo.InvariantCulture) : long.Parse(x.Text),
        _ => null
    };

    /// <summary>"schema.name" (lower case, dbo when no schema) of the name that starts at t[i]; i ends past it.</summary>
    static string ProcKey(List<Tok> t, int i, out int end)
    {
        var parts = new List<string>();
        if (t[i].IsSym(".")) { parts.Add(""); i++; }
        parts.Add(t[i++].Text);
        for (; i + 1 < t.Count && t[i].IsSym("."); i += 2) parts.Add(t[i + 1].Text);
        end = i;
        string schema = parts.Count > 1 && parts[^2] != "" ? parts[^2] : "dbo";
        return (schema + "." + parts[^1]).ToLowerInvariant();
    }

    /// <summary>Runs one statement; true when a RETURN ends the batch.</summary>
    bool Exec(Stmt s, Dictionary<string, object> vars)
    {
        switch (s)
        {
            case Block b:
                foreach (var x in b.Body) if (Exec(x, vars)) return true;
                return false;
            case IfStmt f:
                return Truth(f.Cond, vars) ? Exec(f.Then, vars) : f.Else != null && Exec(f.Else, vars);
            // There is no BREAK or CONTINUE: such a word becomes a plain statement that SQLite
            // rejects, so only RETURN leaves a loop early.
            case WhileStmt w:
                while (Truth(w.Cond, vars)) if (Exec(w.Body, vars)) return true;
                return false;
        }
        var t = ((Simple)s).T;
        var head = t[0];
        if (head.Is("DECLARE"))
        {
            foreach (var item in SplitCommas(t, 1, t.Count))
            {
                int eq = item.FindIndex(x => x.IsSym("="));
                // The declared type is skipped, and the variable keeps whatever SQLite returns for
                // its expression; DECLARE @x INT = '5' holds the text '5', where SQL Server would
                // convert it to the integer 5.
                vars[item[0].Text] = eq < 0 ? null : Eval(item.GetRange(eq + 1, item.Count - eq - 1), vars);
            }
        }
        else if (head.Is("SET"))
        {
            if (t.Count > 2 && t[1].Kind == TokKind.Var && t[2].IsSym("=")) vars[t[1].Text] = Eval(t.GetRange(3, t.Count - 3), vars);
            // other SET statements (NOCOUNT, FMTONLY, ...) are session options SQLite has no use for
        }
        else if (head.Is("RETURN"))
        {
            if (t.Count > 1) returnStatus = Convert.ToInt32(Eval(t.GetRange(1, t.Count - 1), vars));
            return true;
        }
        else if (head.Is("CREATE") && t[1].Is("SCHEMA"))
        {
            // A schema that already exists breaks the primary key of _schemas, so SQLite's
            // constraint error comes back instead of SQL Server's error 2714.
            Run("INSERT INTO _schemas (name) VALUES (@n)", new() { ["@n"] = t[2].Text });
            schemas.Add(t[2].Text);
        }
        else if (head.Is("CREATE") && t[1].Is("PROC", "PROCEDURE"))
        {
            var text = string.Join(" ", t.Select(Emit));
            // Creating a procedure whose name is already stored also fails on the primary key of
            // _procs with SQLite's error, not SQL Server's.
            Run("INSERT INTO _procs (name, body) VALUES (@n, @b)", new() { ["@n"] = ProcKey(t, 2, out _), ["@b"] = text });
        }
        else if (head.Is("SELECT") && t.Count > 2 && t[1].Kind == TokKind.Var && t[2].IsSym("=")) AssignSelect(t, vars);
        else if (head.Is("SELECT")) Select(t, vars);
        else
        {
            if (head.Is("INSERT", "UPDATE", "DELETE")) t = IntoBaseTable(t);
            int n;
            // A statement that SQLite rejects throws SQLite's own exception, not an SqlError
            // carrying a SQL Server error number.
            using (var cmd = Command(Translate(t), vars)) n = cmd.ExecuteNonQuery();
            // The row count is always reported, even after SET NOCOUNT ON, where SQL Server would
            // leave the count out.
            if (head.Is("INSERT", "UPDATE", "DELETE"))
                tds?.Done(inProc ? (byte)0xFF : (byte)0xFD, TdsConnection.More | TdsConnection.Count, (ushort)(head.Is("INSERT") ? 0xC3 : head.Is("DELETE") ? 0xC4 : 0xC5), n);
        }
        return false;
    }

    static List<List<Tok>> SplitCommas(List<Tok> t, int from, int to)
    {
        var items = new List<List<Tok>> { new() };
        int depth = 0;
        for (int i = from; i < to; i++)
        {
            if (t[i].IsSym("(")) depth++; else if (t[i].IsSym(")")) depth--;
            if (depth == 0 && t[i].IsSym(",")) items.Add(new()); else items[^1].Add(t[i]);
        }
        return items;
    }

    object Eval(List<Tok> expr, Dictionary<string, object> vars)
    {
        var rows = Query("SELECT " + Translate(expr), vars);
        return rows.Count == 0 || rows[0][0] is DBNull ? null : rows[0][0];
    }

    bool Truth(List<Tok> cond, Dictionary<string, object> vars) =>
        Convert.ToInt64(Eval(new[] { new Tok(TokKind.Word, "CASE"), new Tok(TokKind.Word, "WHEN") }.Concat(cond)
            .Concat(Lexer.Tokenize("THEN 1 ELSE 0 END")).ToList(), vars)) == 1;

    /// <summary>SELECT @a=x, @b=y FROM ...: the variables take the last row's values, and keep theirs when there is no row.</summary>
    void AssignSelect(List<Tok> t, Dictionary<string, object> vars)
    {
        int from = t.Count, depth = 0;
        for (int i = 1; i < t.Count; i++)
        {
            if (t[i].IsSym("(")) depth++; else if (t[i].IsSym(")")) depth--;
            else if (depth == 0 && t[i].Is("FROM")) { from = i; break; }
        }
        var items = SplitCommas(t, 1, from);
        var sql = new List<Tok> { t[0] };
        foreach (var item in items)
        {
            if (sql.Count > 1) sql.Add(new Tok(TokKind.Sym, ","));
            sql.AddRange(item.Skip(2));
        }
        sql.AddRange(t.Skip(from));
        var rows = Query(Translate(sql), vars);
        foreach (var row in rows)
            for (int i = 0; i < items.Count; i++) vars[items[i][0].Text] = row[i] is DBNull ? null : row[i];
        tds?.Done(inProc ? (byte)0xFF : (byte)0xFD, TdsConnection.More | TdsConnection.Count, 0xC1, rows.Count);
    }

    void Select(List<Tok> t, Dictionary<string, object> vars)
    {
        using var cmd = Command(Translate(t), vars);
        using var r = cmd.ExecuteReader();
        var names = new string[r.FieldCount];
        var declared = new string[r.FieldCount];
        for (int i = 0; i < names.Length; i++) { names[i] = r.GetName(i); declared[i] = DeclaredType(r, i); }
        var rows = new List<object[]>();
        while (r.Read()) { var v = new object[r.FieldCount]; r.GetValues(v); rows.Add(v); }
        var types = new TdsType[names.Length];
        for (int i = 0; i < types.Length; i++) types[i] = TypeOf(declared[i], rows.Select(x => x[i]).Where(x => x is not DBNull).ToList());
        if (tds == null) return;
        tds.Columns(names, types);
        foreach (var row in rows) tds.Row(types, row);
        tds.Done(inProc ? (byte)0xFF : (byte)0xFD, TdsConnection.More | TdsConnection.Count, 0xC1, rows.Count);
    }

    // the declared type of a table or view column, else SQLite's storage class of the first row's value
    static string DeclaredType(SqliteDataReader r, int i)
    {
        try { return r.GetDataTypeName(i); } catch (InvalidOperationException) { return ""; }
    }

    /// <summary>The column's TDS type: from the declared SQL Server type, else from the values of an expression column.</summary>
    static TdsType TypeOf(string declared, List<object> values)
    {
        string d = declared.ToLowerInvariant();
        if (d.Contains("bigint")) return TdsType.Int(8);
        if (d.Contains("smallint")) return TdsType.Int(2);
        if (d.Contains("tinyint")) return TdsType.Int(1);
        if (d.Contains("int") && d != "integer") return TdsType.Int(4);
        if (d == "bit") return TdsType.Bit;
        // Decimal, numeric and money columns go out as float, so clients receive doubles rather
        // than SQL Server's exact decimal and money types.
        if (d.Contains("float") || d.Contains("real") || d.Contains("decimal") || d.Contains("numeric") || d.Contains("money")) return TdsType.Float;
        if (d.Contains("date")) return TdsType.DateTime;
        if (d.Contains("binary") || d.Contains("image")) return TdsType.VarBinaryMax;
        if (d is not ("" or "integer" or "blob")) return TdsType.NVarCharMax;
        if (values.All(v => v is long) && (values.Count > 0 || d == "integer")) return TdsType.Int(values.All(v => (long)v is >= int.MinValue and <= int.MaxValue) ? 4 : 8);
        if (values.Count > 0 && values.All(v => v is long or double)) return TdsType.Float;
        if (values.Count > 0 && values.All(v => v is byte[])) return TdsType.VarBinaryMax;
        return TdsType.NVarCharMax;
    }

    /// <summary>INSERT/UPDATE/DELETE on a view goes to the view's base table (the first table its FROM names), as SQL Server allows.</summary>
    List<Tok> IntoBaseTable(List<Tok> t)
    {
        int i = t[1].Is("INTO", "FROM") ? 2 : 1, next = i + 1;
        var name = Table(t, ref next);
        var view = Query("SELECT sql FROM sqlite_master WHERE type = 'view' AND name = @n COLLATE NOCASE", new() { ["@n"] = name });
        if (view.Count == 0) return t;
        var v = Lexer.Tokenize((string)view[0][0]);
        int depth = 0, f = 0;
        for (; !(depth == 0 && v[f].Is("FROM")); f++) depth += v[f].IsSym("(") ? 1 : v[f].IsSym(")") ? -1 : 0;
        return t.Take(i).Append(v[f + 1]).Concat(t.Skip(next)).ToList();
    }

    /// <summary>The SQLite table name of the (one- or two-part) name at t[i - 1]: "Schema.Table", or Table for dbo; i ends past it.</summary>
    string Table(List<Tok> t, ref int i)
    {
        var x = t[i - 1];
        if (x.Kind is not (TokKind.Word or TokKind.Name) || i + 1 >= t.Count || !t[i].IsSym(".") || t[i + 1].Kind is not (TokKind.Word or TokKind.Name)) return x.Text;
        if (x.Text.Equals("dbo", StringComparison.OrdinalIgnoreCase)) { i += 2; return t[i - 1].Text; }
        if (!schemas.Contains(x.Text)) return x.Text;
        i += 2;
        return x.Text + "." + t[i - 1].Text;
    }

    static string Emit(Tok x) => x.Kind switch
    {
        TokKind.Str => "'" + x.Text.Replace("'", "''") + "'",
        TokKind.Name => "\"" + x.Text.Replace("\"", "\"\"") + "\"",
        _ => x.Text
    };

    /// <summary>T-SQL to SQLite: schema.table, getdate(), @@IDENTITY/SCOPE_IDENTITY(), IDENTITY columns; brackets and N'' by the lexer.</summary>
    string Translate(List<Tok> t)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            bool call = i + 2 < t.Count && t[i + 1].IsSym("(") && t[i + 2].IsSym(")");
            string s;
            // GETDATE() becomes the local time as text with milliseconds. @@IDENTITY and
            // SCOPE_IDENTITY() both become last_insert_rowid(), which gives 0 rather than NULL
            // when the connection has inserted nothing, and which changes with every insert into a
            // rowid table, not only with inserts into IDENTITY columns.
            if (x.Is("GETDATE") && call) { s = "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))"; i += 2; }
            else if (x.Is("@@IDENTITY")) s = "last_insert_rowid()";
            else if (x.Is("SCOPE_IDENTITY") && call) { s = "last_insert_rowid()"; i += 2; }
            else if (x.Kind is TokKind.Word or TokKind.Name && i + 1 < t.Count && t[i + 1].IsSym("."))
            {
                int next = i + 1;
                string name = Table(t, ref next);
                s = next > i + 1 ? Emit(new Tok(TokKind.Name, name)) : Emit(x);
                i = next - 1;
            }
            else if (x.Is("INT") && i + 1 < t.Count && t[i + 1].Is("IDENTITY"))
            {
                i += 2;
                if (i < t.Count && t[i].IsSym("(")) while (!t[i].IsSym(")")) i++;
                if (i + 2 < t.Count && t[i + 1].Is("PRIMARY") && t[i + 2].Is("KEY")) i += 2;
                // Seed and increment in IDENTITY(seed, increment) are skipped, and the column
                // always becomes the primary key. AUTOINCREMENT then counts 1, 2, 3, so
                // IDENTITY(100, 5) would still start at 1, where SQL Server would give 100, 105,
                // and so on.
                s = "INTEGER PRIMARY KEY AUTOINCREMENT";
            }
            else s = Emit(x);
            sb.Append(s).Append(' ');
        }
        return sb.ToString();
    }
}

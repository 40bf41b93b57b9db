// Stand-in for SQL Server, written from the library's callers (ValtaVik.Sql over System.Data.SqlClient):
// runs batches on SQLite (System.Data.SQLite). Loads the T-SQL schema (CREATE TABLE turned into
// SQLite, CREATE PROCEDURE kept and run on EXECUTE with its parameters put in), keeps
// SCOPE_IDENTITY per batch and named transactions, runs sp_executesql RPCs with their values put
// in, and gives each result column the type that the schema declares (datetime -> DateTime,
// bit -> bool, decimal -> decimal, uniqueidentifier -> Guid).
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    public class Column
    {
        public string Name;
        public string Type;    // T-SQL base type, lower case
        public int Scale;
        public bool Identity;
    }

    public class Procedure
    {
        public string Name;
        public List<string> Parameters = new List<string>();            // names with '@'
        public Dictionary<string, Token> Defaults = new Dictionary<string, Token>(StringComparer.OrdinalIgnoreCase);
        public List<Token> Body;
    }

    public class Engine
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private readonly SQLiteConnection db;
        private readonly object gate = new object();
        private readonly Dictionary<string, List<Column>> tables = new Dictionary<string, List<Column>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Procedure> procedures = new Dictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// This one transaction count belongs to the whole engine and is shared by every
        /// connection, whereas SQL Server keeps transactions per session. The lock on gate in
        /// ExecuteBatch also runs batches from all connections one at a time, where SQL Server runs
        /// sessions concurrently.
        /// </summary>
        private int tranCount;

        /// <summary>Opens a fresh database file (an old one at the path is replaced).</summary>
        public Engine(string path)
        {
            if (File.Exists(path)) File.Delete(path);
            db = new SQLiteConnection("Data Source=" + path + ";Version=3;");
            db.Open();
            using (SQLiteCommand cmd = new SQLiteCommand("PRAGMA journal_mode=WAL; PRAGMA synchronous=OFF;", db)) cmd.ExecuteNonQuery();
        }

        /// <summary>Runs a T-SQL script (schema or seed): parts between GO lines.</summary>
        public void LoadScript(string path)
        {
            string text = File.ReadAllText(path);
            foreach (string part in Regex.Split(text, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                List<Token> tokens = Translator.Tokenize(part);
                if (tokens.Count == 0) continue;
                if (tokens[0].Is("CREATE") && tokens.Count > 1 && (tokens[1].Is("PROCEDURE") || tokens[1].Is("PROC")))
                {
                    AddProcedure(tokens);
                    continue;
                }
                foreach (List<Token> statement in Translator.Split(tokens))
                {
                    if (statement[0].Is("CREATE") && statement.Count > 1 && statement[1].Is("TABLE")) CreateTable(statement);
                    else if (statement[0].Is("CREATE")) Run(CreateIndex(statement));
                    else
                    {
                        long? scope = null;
                        Execute(statement, ref scope, null, false);
                    }
                }
            }
        }

        private void Run(string sqlite)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sqlite, db)) cmd.ExecuteNonQuery();
        }

        /// <summary>CREATE TABLE in T-SQL -> SQLite; IDENTITY becomes INTEGER PRIMARY KEY AUTOINCREMENT.</summary>
        private void CreateTable(List<Token> t)
        {
            int i = 2;
            if (i + 2 < t.Count && t[i + 1].IsOp(".")) i += 2; // dbo.
            string table = t[i].Text;
            int open = i + 1, close = Translator.Matching(t, open);
            List<Column> columns = new List<Column>();
            List<string> defs = new List<string>();
            foreach (KeyValuePair<int, int> part in Translator.SplitCommas(t, open + 1, close))
            {
                int s = part.Key, e = part.Value;
                if (t[s].Is("CONSTRAINT")) s += 2;
                if (t[s].Is("PRIMARY") || t[s].Is("UNIQUE") || t[s].Is("FOREIGN") || t[s].Is("CHECK"))
                {
                    // table constraint: drop CLUSTERED/NONCLUSTERED; a primary key on the identity column is already there
                    List<Token> c = new List<Token>();
                    for (int k = s; k < e; k++) if (!t[k].Is("CLUSTERED") && !t[k].Is("NONCLUSTERED")) c.Add(t[k]);
                    // A table-level PRIMARY KEY is dropped whenever an identity column was
                    // declared before it, even if the key names other columns, because the
                    // identity column has already become the SQLite key. SQL Server keeps such a
                    // key as written, so composite keys lose their uniqueness here.
                    if (t[s].Is("PRIMARY") && columns.Exists(x => x.Identity)) continue;
                    defs.Add(Translator.Statement(c, null));
                    continue;
                }
                Column col = new Column { Name = t[s].Text, Type = t[s + 1].Text.ToLowerInvariant() };
                int k2 = s + 2;
                string size = "";
                if (k2 < e && t[k2].IsOp("("))
                {
                    int sc = Translator.Matching(t, k2);
                    List<KeyValuePair<int, int>> args = Translator.SplitCommas(t, k2 + 1, sc);
                    if (args.Count == 2) col.Scale = int.Parse(t[args[1].Key].Text, Inv);
                    StringBuilder sz = new StringBuilder("(");
                    for (int k = k2 + 1; k < sc; k++) sz.Append(t[k].Text);
                    size = sz.Append(')').ToString();
                    if (size.Equals("(max)", StringComparison.OrdinalIgnoreCase)) size = "";
                    k2 = sc + 1;
                }
                StringBuilder def = new StringBuilder("\"" + col.Name + "\" ");
                StringBuilder rest = new StringBuilder();
                bool primary = false;
                while (k2 < e)
                {
                    if (t[k2].Is("IDENTITY"))
                    {
                        col.Identity = true;
                        k2++;
                        // The seed and increment are skipped. SQLite's AUTOINCREMENT starts at 1
                        // and steps by 1, whereas SQL Server honours a declaration such as
                        // IDENTITY(100,10).
                        if (k2 < e && t[k2].IsOp("(")) k2 = Translator.Matching(t, k2) + 1;
                    }
                    else if (t[k2].Is("PRIMARY")) { primary = true; k2 += 2; }
                    else if (t[k2].Is("CLUSTERED") || t[k2].Is("NONCLUSTERED") || t[k2].Is("ROWGUIDCOL")) k2++;
                    else if (t[k2].Is("CONSTRAINT")) k2 += 2;
                    else if (t[k2].Is("NOT") && k2 + 1 < e && t[k2 + 1].Is("NULL")) { rest.Append(" NOT NULL"); k2 += 2; }
                    else if (t[k2].Is("NULL")) k2++;
                    else if (t[k2].Is("UNIQUE")) { rest.Append(" UNIQUE"); k2++; }
                    else if (t[k2].Is("DEFAULT"))
                    {
                        int ds = k2 + 1, de = ds + 1;
                        if (t[ds].IsOp("(")) de = Translator.Matching(t, ds) + 1;
                        else if (t[ds].IsOp("-")) de = ds + 2;
                        else if (de < e && t[de].IsOp("(")) de = Translator.Matching(t, de) + 1;
                        rest.Append(" DEFAULT (").Append(Translator.Range(t, ds, de, null)).Append(')');
                        k2 = de;
                    }
                    else throw new SqlError(102, "Incorrect syntax near '" + t[k2].Text + "' in table " + table + ".");
                }
                if (col.Identity) def.Append("INTEGER PRIMARY KEY AUTOINCREMENT");
                else
                {
                    // SQLite does not enforce the declared length. A 60-character value in an
                    // nvarchar(50) column is stored whole here, where SQL Server rejects it with a
                    // truncation error.
                    def.Append(col.Type).Append(size);
                    // SQLite's NOCASE folds only ASCII letters. As a result, 'Č' and 'č' compare
                    // as different here, unlike under SQL Server's usual case-insensitive
                    // collations.
                    if (IsText(col.Type)) def.Append(" COLLATE NOCASE");
                    if (primary) def.Append(" PRIMARY KEY");
                    def.Append(rest);
                }
                columns.Add(col);
                defs.Add(def.ToString());
            }
            Run("CREATE TABLE \"" + table + "\" (" + string.Join(", ", defs) + ")");
            tables[table] = columns;
        }

        private static string CreateIndex(List<Token> t)
        {
            List<Token> c = new List<Token>();
            foreach (Token k in t) if (!k.Is("CLUSTERED") && !k.Is("NONCLUSTERED")) c.Add(k);
            return Translator.Statement(c, null);
        }

        private static bool IsText(string type)
        {
            return type.Contains("char") || type.Contains("text") || type == "xml" || type == "uniqueidentifier" || type == "sysname";
        }

        /// <summary>CREATE PROCEDURE name @p type [= default], ... AS [BEGIN] body [END]</summary>
        private void AddProcedure(List<Token> t)
        {
            int i = 2;
            if (i + 2 < t.Count && t[i + 1].IsOp(".")) i += 2;
            Procedure p = new Procedure { Name = t[i].Text };
            i++;
            bool paren = i < t.Count && t[i].IsOp("(");
            if (paren) i++;
            while (i < t.Count && !t[i].Is("AS"))
            {
                if (t[i].Kind == TokenKind.Variable)
                {
                    string name = t[i].Text;
                    p.Parameters.Add(name);
                    i++;
                    int depth = 0;
                    while (i < t.Count && !(depth == 0 && (t[i].IsOp(",") || t[i].Is("AS") || t[i].IsOp("=")) || (paren && depth == 0 && t[i].IsOp(")"))))
                    {
                        if (t[i].IsOp("(")) depth++;
                        else if (t[i].IsOp(")")) depth--;
                        i++;
                    }
                    if (i < t.Count && t[i].IsOp("="))
                    {
                        p.Defaults[name] = t[i + 1];
                        i += 2;
                    }
                    continue;
                }
                i++;
            }
            int start = i + 1, end = t.Count;
            if (start < end && t[start].Is("BEGIN") && !(start + 1 < end && (t[start + 1].Is("TRAN") || t[start + 1].Is("TRANSACTION"))) && t[end - 1].Is("END"))
            {
                start++;
                end--;
            }
            p.Body = t.GetRange(start, end - start);
            procedures[p.Name] = p;
        }

        /// <summary>
        /// Runs an sp_executesql RPC (a SqlCommand with parameters): its statement with each
        /// @parameter replaced by its value as one literal.
        /// </summary>
        public void ExecuteRpc(byte[] message, TdsConnection tds)
        {
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            string name;
            try { name = TdsConnection.ReadRpc(message, parameters); }
            catch (Exception e) { name = e.Message; }
            // Only sp_executesql is run. A SqlCommand with CommandType.StoredProcedure, which SQL
            // Server accepts, gets error 50000 here. The loop below starts at index 2, so the
            // parameter declarations in parameters[1] are skipped, and their types and OUTPUT
            // markers have no effect.
            if (name != "sp_executesql" || parameters.Count == 0 || !(parameters[0].Value is string))
            {
                tds.WriteError(50000, "Only sp_executesql is supported by this server (" + name + ").", 1);
                tds.WriteDone(TdsConnection.DoneError, 0, 0, false);
                return;
            }
            Dictionary<string, Token> values = new Dictionary<string, Token>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i < parameters.Count; i++)
            {
                object v = parameters[i].Value;
                values[parameters[i].Key] = v == null ? new Token(TokenKind.Word, "NULL") : v is string ? new Token(TokenKind.String, (string)v)
                    : v is Guid ? new Token(TokenKind.String, v.ToString().ToUpperInvariant())
                    : v is DateTime ? new Token(TokenKind.String, ((DateTime)v).ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv)) : v is bool ? new Token(TokenKind.Number, (bool)v ? "1" : "0")
                    : new Token(TokenKind.Number, System.Convert.ToString(v, Inv));
            }
            ExecuteBatch((string)parameters[0].Value, tds, values);
        }

        /// <summary>Runs one batch and writes its token stream (results, counts, errors) to the client.</summary>
        public void ExecuteBatch(string sql, TdsConnection tds, Dictionary<string, Token> values = null)
        {
            lock (gate)
            {
                long? scope = null;
                List<List<Token>> statements;
                try
                {
                    List<Token> tokens = Translator.Tokenize(sql);
                    if (values != null) tokens = tokens.ConvertAll(t => t.Kind == TokenKind.Variable && values.ContainsKey(t.Text) ? values[t.Text] : t);
                    statements = Translator.Split(tokens);
                    if (statements.Count == 0) tds.WriteDone(0, 0, 0, false);
                    for (int i = 0; i < statements.Count; i++) Execute(statements[i], ref scope, tds, i < statements.Count - 1);
                }
                catch (Exception e)
                {
                    // Any failure ends the whole batch and rolls back an open transaction. In SQL
                    // Server, many statement errors, such as a duplicate key, end only that
                    // statement, and the rest of the batch and the transaction go on unless
                    // XACT_ABORT is on.
                    SqlError error = Map(e);
                    tds.WriteError(error.Number, error.Message, 1);
                    tds.WriteDone(TdsConnection.DoneError, 0, 0, false);
                    if (tranCount > 0) Rollback();
                    Console.Error.WriteLine("error " + error.Number + ": " + error.Message + " in: " + sql);
                }
                // a transaction is kept within its batch: what is left open is rolled back
                if (tranCount > 0) Rollback();
            }
        }

        private void Rollback()
        {
            tranCount = 0;
            try { Run("ROLLBACK"); } catch (SQLiteException) { }
        }

        private static SqlError Map(Exception e)
        {
            if (e is SqlError) return (SqlError)e;
            string m = e.Message;
            if (e is SQLiteException) m = m.Substring(m.LastIndexOf('\n') + 1).Trim();
            if (m.Contains("no such table")) return new SqlError(208, "Invalid object name: " + m);
            if (m.Contains("no such column")) return new SqlError(207, "Invalid column name: " + m);
            if (m.Contains("syntax error")) return new SqlError(102, "Incorrect syntax: " + m);
            // A duplicate in a UNIQUE index is also reported here as 2627. SQL Server reports 2601
            // for a unique index and 2627 only for PRIMARY KEY or UNIQUE constraints.
            if (m.Contains("UNIQUE constraint") || m.Contains("PRIMARY KEY")) return new SqlError(2627, "Violation of UNIQUE KEY constraint: " + m);
            if (m.Contains("NOT NULL constraint")) return new SqlError(515, "Cannot insert the value NULL: " + m);
            if (m.Contains("FOREIGN KEY")) return new SqlError(547, "The statement conflicted with a FOREIGN KEY constraint: " + m);
            return new SqlError(50000, m);
        }

        private void Execute(List<Token> s, ref long? scope, TdsConnection tds, bool more)
        {
            ushort flagMore = more ? TdsConnection.DoneMore : (ushort)0;
            Token first = s[0];
            // SET NOCOUNT ON does not take effect, so later DONE tokens still carry row counts. A
            // variable assignment such as SET @x = 1 assigns nothing, unlike in SQL Server.
            if (first.Is("SET"))
            {
                // session options (ARITHABORT, NOCOUNT, ANSI_..., XACT_ABORT, ...) change nothing here
                if (tds != null) tds.WriteDone(flagMore, 0, 0, false);
                return;
            }
            if (first.Is("BEGIN") || first.Is("COMMIT") || first.Is("ROLLBACK"))
            {
                if (first.Is("BEGIN"))
                {
                    // Only BEGIN TRAN or BEGIN TRANSACTION is accepted. A BEGIN ... END block
                    // outside a procedure, which SQL Server runs, fails here with error 102.
                    if (s.Count > 1 && !(s[1].Is("TRAN") || s[1].Is("TRANSACTION"))) throw new SqlError(102, "Incorrect syntax near 'BEGIN'.");
                    if (tranCount++ == 0) Run("BEGIN");
                }
                else if (first.Is("COMMIT"))
                {
                    if (tranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                    if (--tranCount == 0) Run("COMMIT");
                }
                else
                {
                    if (tranCount == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                    tranCount = 0;
                    Run("ROLLBACK");
                }
                if (tds != null) tds.WriteDone(flagMore, 0, 0, false);
                return;
            }
            if (first.Is("EXEC") || first.Is("EXECUTE"))
            {
                ExecuteProcedure(s, tds, flagMore);
                return;
            }

            string text = Translator.Statement(s, scope);
            using (SQLiteCommand cmd = new SQLiteCommand(text, db))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                if (reader.FieldCount > 0)
                {
                    ResultSet rs = Read(reader, first.Is("SELECT") ? Hints(s) : null);
                    if (tds != null)
                    {
                        tds.WriteResultSet(rs);
                        tds.WriteDone((ushort)(TdsConnection.DoneCount | flagMore), 0xC1, rs.Rows.Count, false);
                    }
                    return;
                }
                int affected = reader.RecordsAffected;
                if (first.Is("INSERT") && affected > 0 && HasIdentity(InsertTable(s))) scope = db.LastInsertRowId;
                if (tds != null)
                    tds.WriteDone((ushort)(TdsConnection.DoneCount | flagMore), first.Is("INSERT") ? (ushort)0xC3 : first.Is("DELETE") ? (ushort)0xC4 : (ushort)0xC5, Math.Max(affected, 0), false);
            }
        }

        private static string InsertTable(List<Token> s)
        {
            int i = 1;
            if (i < s.Count && s[i].Is("INTO")) i++;
            if (i + 2 < s.Count && s[i + 1].IsOp(".")) i += 2;
            return i < s.Count ? s[i].Text : "";
        }

        private bool HasIdentity(string table)
        {
            List<Column> cols;
            return tables.TryGetValue(table, out cols) && cols.Exists(c => c.Identity);
        }

        /// <summary>EXECUTE name @p = value, ... : runs the procedure's body with the values put in.</summary>
        private void ExecuteProcedure(List<Token> s, TdsConnection tds, ushort flagMore)
        {
            int i = 1;
            if (i + 2 < s.Count && s[i + 1].IsOp(".")) i += 2;
            Procedure p;
            if (!procedures.TryGetValue(s[i].Text, out p)) throw new SqlError(2812, "Could not find stored procedure '" + s[i].Text + "'.");
            Dictionary<string, Token> values = new Dictionary<string, Token>(p.Defaults, StringComparer.OrdinalIgnoreCase);
            int position = 0;
            foreach (KeyValuePair<int, int> arg in Translator.SplitCommas(s, i + 1, s.Count))
            {
                int a = arg.Key;
                string name;
                if (s[a].Kind == TokenKind.Variable && a + 1 < arg.Value && s[a + 1].IsOp("=")) { name = s[a].Text; a += 2; }
                else if (position < p.Parameters.Count) name = p.Parameters[position];
                else throw new SqlError(8144, "Procedure or function " + p.Name + " has too many arguments specified.");
                position++;
                if (!p.Parameters.Exists(x => x.Equals(name, StringComparison.OrdinalIgnoreCase)))
                    throw new SqlError(8145, name + " is not a parameter for procedure " + p.Name + ".");
                Token value = s[a];
                if (s[a].IsOp("-") && a + 1 < arg.Value) value = new Token(TokenKind.Number, "-" + s[a + 1].Text);
                values[name] = value;
            }
            foreach (string name in p.Parameters)
                if (!values.ContainsKey(name))
                    throw new SqlError(201, "Procedure or function '" + p.Name + "' expects parameter '" + name + "', which was not supplied.");

            List<Token> body = new List<Token>();
            // Arguments replace parameter tokens textually. Because SET statements are skipped, a
            // procedure that assigns to its own parameter keeps the passed value, where in SQL
            // Server the assignment would take effect.
            foreach (Token t in p.Body) body.Add(t.Kind == TokenKind.Variable && values.ContainsKey(t.Text) ? values[t.Text] : t);
            long? scope = null;
            // Body statements run with no client connection, so a SELECT inside a procedure sends
            // no result set, whereas SQL Server returns it to the caller. The caller receives only
            // the single DONEPROC below, with a count of 0.
            foreach (List<Token> statement in Translator.Split(body)) Execute(statement, ref scope, null, false);
            if (tds != null) tds.WriteDone(flagMore, 0xE0, 0, false);
        }

        // ---- result sets ----

        private class Hint
        {
            public string Name;     // null: keep SQLite's name
            public string Type;     // T-SQL type or null
            public bool ColumnRef;  // a plain column: SQLite's declared type comes first
        }

        /// <summary>Names and types of a SELECT's columns as SQL Server would give them (from the T-SQL).</summary>
        private List<Hint> Hints(List<Token> s)
        {
            int start = 1, depth = 0, end = s.Count;
            if (start < s.Count && (s[start].Is("DISTINCT") || s[start].Is("ALL"))) start++;
            if (start < s.Count && s[start].Is("TOP")) start += s[start + 1].IsOp("(") ? Translator.Matching(s, start + 1) - start + 1 : 2;
            for (int i = start; i < s.Count; i++)
            {
                if (s[i].IsOp("(")) depth++;
                else if (s[i].IsOp(")")) depth--;
                else if (depth == 0 && (s[i].Is("FROM") || s[i].Is("INTO") || s[i].Is("WHERE") || s[i].Is("ORDER") || s[i].Is("GROUP") || s[i].Is("UNION") || s[i].Is("HAVING")))
                {
                    end = i;
                    break;
                }
            }
            List<Hint> hints = new List<Hint>();
            foreach (KeyValuePair<int, int> item in Translator.SplitCommas(s, start, end))
            {
                int a = item.Key, e = item.Value;
                Hint h = new Hint();
                if (e - a >= 2 && (s[e - 1].Kind == TokenKind.Word || s[e - 1].Kind == TokenKind.Quoted || s[e - 1].Kind == TokenKind.String) && !s[e - 2].IsOp("."))
                {
                    if (s[e - 2].Is("AS")) { h.Name = s[e - 1].Text; e -= 2; }
                    else if (s[e - 2].Kind != TokenKind.Op || s[e - 2].IsOp(")")) { h.Name = s[e - 1].Text; e -= 1; }
                }
                if (e - a == 1 && s[a].IsOp("*")) return null;
                if (e - a == 3 && s[e - 1].IsOp("*")) return null;
                bool columnRef = (e - a == 1 && (s[a].Kind == TokenKind.Word || s[a].Kind == TokenKind.Quoted)) || (e - a == 3 && s[a + 1].IsOp("."));
                if (h.Name == null && !columnRef) h.Name = "";
                h.ColumnRef = columnRef;
                h.Type = columnRef ? ColumnTypeOf(s[e - 1].Text, s) : ExpressionType(s, a, e);
                hints.Add(h);
            }
            return hints;
        }

        private string ExpressionType(List<Token> s, int a, int e)
        {
            if (e - a == 1)
            {
                if (s[a].Kind == TokenKind.String) return "nvarchar";
                if (s[a].Kind == TokenKind.Number) return s[a].Text.Contains(".") ? "decimal" : "int";
            }
            if (e - a >= 3 && s[a].Kind == TokenKind.Word && s[a + 1].IsOp("(") && Translator.Matching(s, a + 1) == e - 1)
            {
                string f = s[a].Text.ToUpperInvariant();
                switch (f)
                {
                    case "CAST":
                        for (int i = e - 2; i > a; i--) if (s[i].Is("AS")) return s[i + 1].Text.ToLowerInvariant();
                        return null;
                    case "CONVERT": return s[a + 2].Text.ToLowerInvariant();
                    case "GETDATE": case "GETUTCDATE": case "SYSDATETIME": case "DATEADD": return "datetime";
                    case "YEAR": case "MONTH": case "DAY": case "LEN": case "DATEDIFF": case "COUNT": case "CHARINDEX": return "int";
                    case "NEWID": return "uniqueidentifier";
                    case "MAX": case "MIN": case "SUM": case "ISNULL": case "COALESCE": case "ABS": case "ROUND":
                        {
                            List<KeyValuePair<int, int>> args = Translator.SplitCommas(s, a + 2, e - 1);
                            if (args.Count == 0) return null;
                            int x = args[0].Key, y = args[0].Value;
                            if ((y - x == 1 && (s[x].Kind == TokenKind.Word || s[x].Kind == TokenKind.Quoted)) || (y - x == 3 && s[x + 1].IsOp(".")))
                                return ColumnTypeOf(s[y - 1].Text, s);
                            return ExpressionType(s, x, y);
                        }
                }
            }
            return null;
        }

        /// <summary>The declared type of a column name among the tables that the statement names.</summary>
        private string ColumnTypeOf(string column, List<Token> s)
        {
            foreach (Token t in s)
            {
                List<Column> cols;
                if ((t.Kind == TokenKind.Word || t.Kind == TokenKind.Quoted) && tables.TryGetValue(t.Text, out cols))
                {
                    Column c = cols.Find(x => x.Name.Equals(column, StringComparison.OrdinalIgnoreCase));
                    if (c != null) return c.Identity ? "int" : c.Type;
                }
            }
            return null;
        }

        private ResultSet Read(SQLiteDataReader reader, List<Hint> hints)
        {
            ResultSet rs = new ResultSet();
            int n = reader.FieldCount;
            if (hints != null && hints.Count != n) hints = null;
            List<object[]> raw = new List<object[]>();
            while (reader.Read())
            {
                object[] row = new object[n];
                for (int i = 0; i < n; i++) row[i] = RawValue(reader, i);
                raw.Add(row);
            }
            for (int i = 0; i < n; i++)
            {
                string decl = reader.GetDataTypeName(i);
                string type = hints != null && hints[i].Type != null && !(hints[i].ColumnRef && decl != "") ? hints[i].Type : decl;
                string name = hints != null && hints[i].Name != null ? hints[i].Name : reader.GetName(i);
                ColumnType ct = ToColumnType(type, raw, i);
                rs.Names.Add(name);
                rs.Types.Add(ct);
                rs.Scales.Add(ct == ColumnType.Decimal ? Scale(type, raw, i) : 0);
            }
            foreach (object[] row in raw)
            {
                object[] converted = new object[n];
                for (int i = 0; i < n; i++) converted[i] = Convert(rs.Types[i], row[i], rs.Names[i]);
                rs.Rows.Add(converted);
            }
            return rs;
        }

        private static object RawValue(SQLiteDataReader reader, int i)
        {
            if (reader.IsDBNull(i)) return DBNull.Value;
            try
            {
                return reader.GetValue(i);
            }
            catch (FormatException)
            {
                // a value that does not fit its declared type: the stored text goes on to Convert
                return reader.GetFieldAffinity(i) == TypeAffinity.Int64 ? (object)reader.GetInt64(i) : reader.GetString(i);
            }
        }

        private static ColumnType ToColumnType(string type, List<object[]> raw, int i)
        {
            string t = (type ?? "").ToLowerInvariant();
            int p = t.IndexOf('(');
            if (p >= 0) t = t.Substring(0, p);
            switch (t.Trim())
            {
                case "int": case "integer": return ColumnType.Int;
                case "bigint": return ColumnType.BigInt;
                case "smallint": case "tinyint": return ColumnType.SmallInt;
                case "bit": return ColumnType.Bit;
                case "decimal": case "numeric": case "money": case "smallmoney": return ColumnType.Decimal;
                case "float": case "real": return ColumnType.Float;
                case "datetime": case "smalldatetime": case "date": case "datetime2": return ColumnType.DateTime;
                case "uniqueidentifier": return ColumnType.Guid;
                case "": break;
                default: return ColumnType.NVarChar;
            }
            // no declared type: from the values
            ColumnType found = ColumnType.Int;
            foreach (object[] row in raw)
            {
                object v = row[i];
                if (v is DBNull) continue;
                if (v is long || v is int)
                {
                    long l = System.Convert.ToInt64(v);
                    if ((l > int.MaxValue || l < int.MinValue) && found == ColumnType.Int) found = ColumnType.BigInt;
                }
                else if (v is double || v is decimal) { if (found != ColumnType.NVarChar) found = ColumnType.Float; }
                else if (v is DateTime) return ColumnType.DateTime;
                else if (v is bool) return ColumnType.Bit;
                else if (v is Guid) return ColumnType.Guid;
                else return ColumnType.NVarChar;
            }
            return found;
        }

        private static int Scale(string type, List<object[]> raw, int i)
        {
            Match m = Regex.Match(type ?? "", @"\(\s*\d+\s*,\s*(\d+)\s*\)");
            if (m.Success) return int.Parse(m.Groups[1].Value, Inv);
            int scale = 0;
            foreach (object[] row in raw)
            {
                if (row[i] is DBNull) continue;
                decimal d = ToDecimal(row[i]);
                scale = Math.Max(scale, (decimal.GetBits(d)[3] >> 16) & 0xFF);
            }
            return Math.Min(scale, 10);
        }

        private static decimal ToDecimal(object v)
        {
            if (v is string) return decimal.Parse((string)v, NumberStyles.Float, Inv);
            if (v is bool) return (bool)v ? 1m : 0m;
            return System.Convert.ToDecimal(v, Inv);
        }

        private static object Convert(ColumnType type, object v, string column)
        {
            if (v is DBNull) return v;
            try
            {
                switch (type)
                {
                    case ColumnType.Int: return v is string ? int.Parse((string)v, Inv) : System.Convert.ToInt32(v, Inv);
                    case ColumnType.BigInt: return v is string ? long.Parse((string)v, Inv) : System.Convert.ToInt64(v, Inv);
                    case ColumnType.SmallInt: return v is string ? short.Parse((string)v, Inv) : System.Convert.ToInt16(v, Inv);
                    case ColumnType.Bit:
                        if (v is string) return (string)v == "1" || ((string)v).Equals("true", StringComparison.OrdinalIgnoreCase);
                        return System.Convert.ToBoolean(v, Inv);
                    case ColumnType.Decimal: return ToDecimal(v);
                    case ColumnType.Float: return v is string ? double.Parse((string)v, Inv) : System.Convert.ToDouble(v, Inv);
                    case ColumnType.DateTime:
                        if (v is DateTime) return v;
                        return DateTime.Parse(System.Convert.ToString(v, Inv), Inv, DateTimeStyles.AllowWhiteSpaces);
                    case ColumnType.Guid:
                        if (v is Guid) return v;
                        if (v is byte[]) return new Guid((byte[])v);
                        return Guid.Parse(System.Convert.ToString(v, Inv));
                    default:
                        if (v is Guid) return ((Guid)v).ToString().ToUpperInvariant();
                        if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv);
                        if (v is byte[]) return Encoding.UTF8.GetString((byte[])v);
                        if (v is double) return ((double)v).ToString("R", Inv);
                        return System.Convert.ToString(v, Inv);
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                // SQLite stores any value in any column. A value that SQL Server would have
                // rejected on INSERT is therefore caught only here, as error 245, when a later
                // SELECT reads it.
                throw new SqlError(245, "Conversion failed when converting the value '" + v + "' of column '" + column + "' to " + type + ".");
            }
        }
    }
}

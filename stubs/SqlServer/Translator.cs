// Stand-in for SQL Server, written from the library's callers (ValtaVik.Sql over System.Data.SqlClient):
// turns the T-SQL that the library sends into SQLite's dialect. Only what the library uses:
// N'..', [names], TOP n, getdate(), DATEDIFF, YEAR/MONTH/DAY, LEN, string '+', CAST/CONVERT,
// ISNULL, NEWID(), SCOPE_IDENTITY(), DELETE [t] WHERE, 0x.. literals; splits batches into statements.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SqlServer
{
    public enum TokenKind { Word, Quoted, String, Number, Variable, Op }

    public class Token
    {
        public TokenKind Kind;
        public string Text;   // word, operator or number as written; name of [x]; value of '..' (unescaped)

        public Token(TokenKind kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        public bool Is(string word)
        {
            return Kind == TokenKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsOp(string op)
        {
            return Kind == TokenKind.Op && Text == op;
        }

        /// <summary>The token as T-SQL (to hand values on to procedure bodies).</summary>
        public string ToTSql()
        {
            switch (Kind)
            {
                case TokenKind.String: return "N'" + Text.Replace("'", "''") + "'";
                case TokenKind.Quoted: return "[" + Text + "]";
                default: return Text;
            }
        }
    }

    public static class Translator
    {
        /// <summary>
        /// GETDATE, SYSDATETIME and CURRENT_TIMESTAMP become this ISO text of local time with
        /// fractional seconds, while SQL Server yields a datetime value, so comparisons and sorting
        /// here work on text.
        /// </summary>
        public const string Now = "strftime('%Y-%m-%dT%H:%M:%f','now','localtime')";

        private static readonly HashSet<string> Starters = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "SELECT", "INSERT", "UPDATE", "DELETE", "BEGIN", "COMMIT", "ROLLBACK", "EXEC", "EXECUTE", "SET",
            "CREATE", "DROP", "ALTER", "DECLARE", "PRINT", "TRUNCATE" };

        public static List<Token> Tokenize(string sql)
        {
            List<Token> tokens = new List<Token>();
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int e = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = e < 0 ? n : e + 2;
                    continue;
                }
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    StringBuilder sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= n) throw new SqlError(105, "Unclosed quotation mark after the character string '" + sb + "'.");
                        if (sql[i] == '\'')
                        {
                            if (i + 1 < n && sql[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
                            i++;
                            break;
                        }
                        sb.Append(sql[i++]);
                    }
                    tokens.Add(new Token(TokenKind.String, sb.ToString()));
                    continue;
                }
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    StringBuilder sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= n) throw new SqlError(105, "Unclosed quotation mark after the identifier '" + sb + "'.");
                        if (sql[i] == close)
                        {
                            if (i + 1 < n && sql[i + 1] == close) { sb.Append(close); i += 2; continue; }
                            i++;
                            break;
                        }
                        sb.Append(sql[i++]);
                    }
                    tokens.Add(new Token(TokenKind.Quoted, sb.ToString()));
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
                {
                    int s = i;
                    if (c == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X'))
                    {
                        i += 2;
                        while (i < n && Uri.IsHexDigit(sql[i])) i++;
                    }
                    else
                    {
                        while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                        if (i < n && (sql[i] == 'e' || sql[i] == 'E') && i + 1 < n && (char.IsDigit(sql[i + 1]) || sql[i + 1] == '-' || sql[i + 1] == '+'))
                        {
                            i += 2;
                            while (i < n && char.IsDigit(sql[i])) i++;
                        }
                    }
                    tokens.Add(new Token(TokenKind.Number, sql.Substring(s, i - s)));
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    int s = i;
                    i++;
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    string w = sql.Substring(s, i - s);
                    tokens.Add(new Token(c == '@' ? TokenKind.Variable : TokenKind.Word, w));
                    continue;
                }
                string two = i + 1 < n ? sql.Substring(i, 2) : "";
                if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" || two == "!<" || two == "!>")
                {
                    tokens.Add(new Token(TokenKind.Op, two));
                    i += 2;
                    continue;
                }
                tokens.Add(new Token(TokenKind.Op, c.ToString()));
                i++;
            }
            return tokens;
        }

        /// <summary>Splits a batch into statements: at ';' and where a new statement's first keyword starts.</summary>
        public static List<List<Token>> Split(List<Token> tokens)
        {
            List<List<Token>> statements = new List<List<Token>>();
            List<Token> current = new List<Token>();
            int depth = 0;
            foreach (Token t in tokens)
            {
                if (t.IsOp("(")) depth++;
                else if (t.IsOp(")")) depth--;
                if (depth == 0 && t.IsOp(";"))
                {
                    if (current.Count > 0) statements.Add(current);
                    current = new List<Token>();
                    continue;
                }
                if (depth == 0 && current.Count > 0 && t.Kind == TokenKind.Word && Starters.Contains(t.Text) && StartsStatement(current, t))
                {
                    statements.Add(current);
                    current = new List<Token>();
                }
                current.Add(t);
            }
            if (current.Count > 0) statements.Add(current);
            return statements;
        }

        private static bool StartsStatement(List<Token> current, Token t)
        {
            Token first = current[0], prev = current[current.Count - 1];
            if (first.Is("CREATE") || first.Is("ALTER")) return false;
            if (t.Is("SELECT"))
            {
                if (prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT")) return false;
                if (first.Is("INSERT") && !ContainsWord(current, "VALUES") && !ContainsWord(current, "SELECT")) return false;
                return true;
            }
            if (t.Is("SET")) return !(first.Is("UPDATE") && !ContainsWord(current, "SET"));
            return true;
        }

        private static bool ContainsWord(List<Token> tokens, string word)
        {
            int depth = 0;
            foreach (Token t in tokens)
            {
                if (t.IsOp("(")) depth++;
                else if (t.IsOp(")")) depth--;
                else if (depth == 0 && t.Is(word)) return true;
            }
            return false;
        }

        public static int Matching(List<Token> t, int open)
        {
            int depth = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (t[i].IsOp("(")) depth++;
                else if (t[i].IsOp(")") && --depth == 0) return i;
            }
            throw new SqlError(102, "Incorrect syntax near '('.");
        }

        /// <summary>Splits t[start..end) at commas of depth 0.</summary>
        public static List<KeyValuePair<int, int>> SplitCommas(List<Token> t, int start, int end)
        {
            List<KeyValuePair<int, int>> parts = new List<KeyValuePair<int, int>>();
            int depth = 0, s = start;
            for (int i = start; i < end; i++)
            {
                if (t[i].IsOp("(")) depth++;
                else if (t[i].IsOp(")")) depth--;
                else if (depth == 0 && t[i].IsOp(","))
                {
                    parts.Add(new KeyValuePair<int, int>(s, i));
                    s = i + 1;
                }
            }
            if (end > s) parts.Add(new KeyValuePair<int, int>(s, end));
            return parts;
        }

        /// <summary>Translates a whole statement (DML or SELECT) into SQLite.</summary>
        public static string Statement(List<Token> t, long? scopeIdentity)
        {
            return Range(t, 0, t.Count, scopeIdentity);
        }

        /// <summary>Translates t[start..end); a TOP n of a SELECT in this range becomes a LIMIT at its end.</summary>
        public static string Range(List<Token> t, int start, int end, long? scopeIdentity)
        {
            StringBuilder sb = new StringBuilder();
            string limit = null;
            for (int i = start; i < end; i++)
            {
                Token k = t[i];
                if (k.Is("SELECT"))
                {
                    sb.Append("SELECT ");
                    int j = i + 1;
                    if (j < end && (t[j].Is("DISTINCT") || t[j].Is("ALL"))) { sb.Append(t[j].Text).Append(' '); j++; }
                    if (j < end && t[j].Is("TOP"))
                    {
                        if (j + 1 < end && t[j + 1].IsOp("("))
                        {
                            int close = Matching(t, j + 1);
                            limit = Range(t, j + 2, close, scopeIdentity);
                            j = close + 1;
                        }
                        else
                        {
                            // TOP without parentheses takes just the next token, so a number or
                            // variable works but no expression, and the PERCENT and WITH TIES
                            // forms that SQL Server knows get no special handling.
                            limit = t[j + 1].Text;
                            j += 2;
                        }
                    }
                    i = j - 1;
                    continue;
                }
                if (k.Is("DELETE") && i == start && i + 1 < end && !t[i + 1].Is("FROM"))
                {
                    sb.Append("DELETE FROM ");
                    continue;
                }
                if (k.Kind == TokenKind.Word && i + 1 < end && t[i + 1].IsOp("("))
                {
                    int close = Matching(t, i + 1);
                    sb.Append(Function(t, i, close, scopeIdentity)).Append(' ');
                    i = close;
                    continue;
                }
                if (k.IsOp("("))
                {
                    int close = Matching(t, i);
                    sb.Append("(").Append(Range(t, i + 1, close, scopeIdentity)).Append(") ");
                    i = close;
                    continue;
                }
                // '+' becomes concatenation only when a string literal stands beside it; two
                // columns or variables holding text keep '+', which SQLite treats as numeric
                // addition, whereas SQL Server concatenates by the operands' types.
                if (k.IsOp("+") && i > start && i + 1 < end && IsOperand(t[i - 1]) &&
                    (t[i - 1].Kind == TokenKind.String || t[i + 1].Kind == TokenKind.String))
                {
                    sb.Append("|| ");
                    continue;
                }
                if (k.Is("CURRENT_TIMESTAMP")) { sb.Append(Now).Append(' '); continue; }
                // @@IDENTITY gives the same value as SCOPE_IDENTITY() here, while SQL Server's
                // @@IDENTITY can also return an identity made by a trigger in another scope.
                if (k.Kind == TokenKind.Variable && (k.Text.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase)))
                {
                    sb.Append(scopeIdentity.HasValue ? scopeIdentity.Value.ToString(CultureInfo.InvariantCulture) : "NULL").Append(' ');
                    continue;
                }
                sb.Append(Plain(k)).Append(' ');
            }
            string result = sb.ToString().TrimEnd();
            if (limit != null) result += " LIMIT " + limit;
            return result;
        }

        private static bool IsOperand(Token t)
        {
            return t.Kind != TokenKind.Op || t.Text == ")";
        }

        private static string Plain(Token k)
        {
            switch (k.Kind)
            {
                case TokenKind.String: return "'" + k.Text.Replace("'", "''") + "'";
                case TokenKind.Quoted: return "\"" + k.Text.Replace("\"", "\"\"") + "\"";
                case TokenKind.Number:
                    if (k.Text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                        return "X'" + (k.Text.Length % 2 == 1 ? "0" : "") + k.Text.Substring(2) + "'";
                    return k.Text;
                default: return k.Text;
            }
        }

        private static string Function(List<Token> t, int nameAt, int close, long? scopeIdentity)
        {
            string name = t[nameAt].Text.ToUpperInvariant();
            List<KeyValuePair<int, int>> argRanges = SplitCommas(t, nameAt + 2, close);
            Func<int, string> arg = a => Range(t, argRanges[a].Key, argRanges[a].Value, scopeIdentity);
            switch (name)
            {
                case "GETDATE":
                case "SYSDATETIME":
                    return Now;
                case "GETUTCDATE":
                    return "strftime('%Y-%m-%dT%H:%M:%f','now')";
                case "SCOPE_IDENTITY":
                    return scopeIdentity.HasValue ? scopeIdentity.Value.ToString(CultureInfo.InvariantCulture) : "NULL";
                case "NEWID":
                    return "upper(hex(randomblob(4))||'-'||hex(randomblob(2))||'-4'||substr(hex(randomblob(2)),2)||'-'||substr('89AB',1+(abs(random())%4),1)||substr(hex(randomblob(2)),2)||'-'||hex(randomblob(6)))";
                case "LEN":
                    return "length(rtrim(" + arg(0) + "))";
                case "YEAR": return "CAST(strftime('%Y'," + arg(0) + ") AS INTEGER)";
                case "MONTH": return "CAST(strftime('%m'," + arg(0) + ") AS INTEGER)";
                case "DAY": return "CAST(strftime('%d'," + arg(0) + ") AS INTEGER)";
                case "ISNULL": return "ifnull(" + arg(0) + "," + arg(1) + ")";
                case "SUBSTRING": return "substr(" + arg(0) + "," + arg(1) + "," + arg(2) + ")";
                // A third (start position) argument of CHARINDEX is dropped, where SQL Server
                // would begin the search there.
                case "CHARINDEX": return "instr(" + arg(1) + "," + arg(0) + ")";
                case "DATEDIFF":
                    return DateDiff(t[argRanges[0].Key].Text.ToLowerInvariant(), arg(1), arg(2));
                case "DATEADD":
                    return DateAdd(t[argRanges[0].Key].Text.ToLowerInvariant(), arg(1), arg(2));
                case "CAST":
                    {
                        int asAt = -1;
                        int depth = 0;
                        for (int i = nameAt + 2; i < close; i++)
                        {
                            if (t[i].IsOp("(")) depth++;
                            else if (t[i].IsOp(")")) depth--;
                            else if (depth == 0 && t[i].Is("AS")) asAt = i;
                        }
                        if (asAt < 0) throw new SqlError(102, "Incorrect syntax near 'CAST'.");
                        // Only the type's name is read, so a length as in varchar(3) is not
                        // applied and the value is not cut short the way SQL Server cuts it.
                        return Cast(Range(t, nameAt + 2, asAt, scopeIdentity), t[asAt + 1].Text);
                    }
                case "CONVERT":
                    // CONVERT's style argument is ignored, so a date style that SQL Server would
                    // use to format the value changes nothing here.
                    return Cast(arg(1), t[argRanges[0].Key].Text);
            }
            StringBuilder sb = new StringBuilder(t[nameAt].Text).Append('(');
            sb.Append(Range(t, nameAt + 2, close, scopeIdentity));
            return sb.Append(')').ToString();
        }

        private static string Cast(string expr, string type)
        {
            switch (type.ToLowerInvariant())
            {
                case "int":
                case "bigint":
                case "smallint":
                case "tinyint":
                case "bit":
                    return "CAST(" + expr + " AS INTEGER)";
                // The exact types decimal, numeric and money become floating-point REAL, so sums
                // can carry rounding error that SQL Server would not show.
                case "decimal":
                case "numeric":
                case "money":
                case "float":
                case "real":
                    return "CAST(" + expr + " AS REAL)";
                // Date types pass through unchanged, so CAST(x AS date) keeps any time part, which
                // SQL Server drops.
                case "datetime":
                case "date":
                case "smalldatetime":
                case "uniqueidentifier":
                    return "(" + expr + ")";
                default:
                    return "CAST(" + expr + " AS TEXT)";
            }
        }

        private static string DateDiff(string part, string a, string b)
        {
            string seconds = "((julianday(" + b + ")-julianday(" + a + "))*86400.0)";
            switch (part)
            {
                // Seconds are elapsed time rounded, while SQL Server counts boundaries crossed:
                // from 00:00:00.9 to 00:00:01.1 SQL Server gives 1 and this gives 0.
                case "s": case "ss": case "second": return "CAST(round" + seconds + " AS INTEGER)";
                case "ms": case "millisecond": return "CAST(round(" + seconds + "*1000) AS INTEGER)";
                case "mi": case "n": case "minute": return "CAST((strftime('%s',strftime('%Y-%m-%d %H:%M'," + b + "))-strftime('%s',strftime('%Y-%m-%d %H:%M'," + a + ")))/60 AS INTEGER)";
                case "hh": case "hour": return "CAST((strftime('%s',strftime('%Y-%m-%d %H:00'," + b + "))-strftime('%s',strftime('%Y-%m-%d %H:00'," + a + ")))/3600 AS INTEGER)";
                case "d": case "dd": case "day": return "CAST(julianday(date(" + b + "))-julianday(date(" + a + ")) AS INTEGER)";
                case "m": case "mm": case "month": return "((CAST(strftime('%Y'," + b + ") AS INTEGER)-CAST(strftime('%Y'," + a + ") AS INTEGER))*12+CAST(strftime('%m'," + b + ") AS INTEGER)-CAST(strftime('%m'," + a + ") AS INTEGER))";
                case "yy": case "yyyy": case "year": return "(CAST(strftime('%Y'," + b + ") AS INTEGER)-CAST(strftime('%Y'," + a + ") AS INTEGER))";
            }
            // Parts such as week, quarter or dayofyear, which SQL Server's DATEDIFF accepts, end
            // here with error 155.
            throw new SqlError(155, "'" + part + "' is not a recognized datediff option.");
        }

        private static string DateAdd(string part, string n, string d)
        {
            string unit;
            switch (part)
            {
                case "s": case "ss": case "second": unit = "seconds"; break;
                case "mi": case "n": case "minute": unit = "minutes"; break;
                case "hh": case "hour": unit = "hours"; break;
                case "d": case "dd": case "day": unit = "days"; break;
                // A month step goes through SQLite's date modifier, which rolls past a short
                // month's end: January 31 plus one month lands in early March, where SQL Server
                // gives the last day of February.
                case "m": case "mm": case "month": unit = "months"; break;
                case "yy": case "yyyy": case "year": unit = "years"; break;
                // Millisecond, week and quarter also land here, though SQL Server's DATEADD
                // accepts them.
                default: throw new SqlError(155, "'" + part + "' is not a recognized dateadd option.");
            }
            return "strftime('%Y-%m-%dT%H:%M:%f'," + d + ",(" + n + ")||' " + unit + "')";
        }
    }

    /// <summary>An error that goes back to the client as an ERROR token with this number.</summary>
    public class SqlError : Exception
    {
        public int Number;

        public SqlError(int number, string message) : base(message)
        {
            Number = number;
        }
    }
}

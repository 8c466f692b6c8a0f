// Part of the SQL Server stand-in: turns the T-SQL the project sends into SQLite. Only the
// constructs the project's code issues are rewritten; each is one entry in Rules (or BatchRules),
// so a new construct is one more entry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    static class TSql
    {
        const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        // One name part: [quoted] or plain.
        const string Part = @"(?:\[[^\]]*\]|[A-Za-z_#][\w#$]*)";

        sealed class Rule
        {
            public readonly Regex Pattern;
            public readonly Func<Match, Store, string> Replace;

            public Rule(string pattern, Func<Match, Store, string> replace)
            {
                Pattern = new Regex(pattern, Options);
                Replace = replace;
            }

            public Rule(string pattern, string replacement) : this(pattern, (m, s) => m.Result(replacement))
            {
            }
        }

        /// <summary>
        /// Applied to the whole batch (string literals already set aside) before it is split.
        /// </summary>
        static readonly Rule[] BatchRules =
        {
            // declare @keys table(...); INSERT ... OUTPUT INSERTED.[pk] INTO @keys VALUES (...);
            // SELECT t.[pk] FROM @keys ... WHERE @@ROWCOUNT > 0;  ->  INSERT ... RETURNING [pk]
            new Rule(@"declare\s+@(\w+)\s+table\s*\([^)]*\)\s*;\s*(INSERT\s+INTO\s.*?)\s+OUTPUT\s+INSERTED\.(\S+)\s+INTO\s+@\1\s+(.*?)\s*;\s*SELECT\s.*?\bFROM\s+@\1\b.*?@@ROWCOUNT\s*>\s*0\s*(;|$)",
                "$2 $4 RETURNING $3;"),
        };

        /// <summary>
        /// Applied in order to each statement (string literals set aside as \x01n\x02).
        /// </summary>
        static readonly Rule[] Rules =
        {
            // Table hints: SQLite locks the whole file anyway.
            new Rule(@"\bWITH\s*\(\s*(?:TABLOCKX|TABLOCK|HOLDLOCK|NOLOCK|UPDLOCK|ROWLOCK)(?:\s*,\s*\w+)*\s*\)", ""),
            // (MAX) lengths are kept in the declared type as (-1), which SQLite accepts.
            new Rule(@"\(\s*MAX\s*\)", "(-1)"),
            // INT IDENTITY (1,1) PRIMARY KEY: only INTEGER PRIMARY KEY numbers rows by itself.
            new Rule(@"\b(?:BIG|SMALL|TINY)?INT\s+IDENTITY\s*(?:\(\s*\d+\s*,\s*\d+\s*\))?(?:\s+NOT\s+NULL)?(?:\s+PRIMARY\s+KEY)?(?:\s+(?:NON)?CLUSTERED)?",
                "INTEGER PRIMARY KEY AUTOINCREMENT"),
            // Text columns compare ignoring case, as with SQL Server's default collation.
            new Rule(@"\b(?:N?VARCHAR|N?CHAR|N?TEXT|SYSNAME|UNIQUEIDENTIFIER)\b(?:\s*\(\s*-?\d+\s*\))?(?<=^\s*(?:CREATE|ALTER)\s+TABLE\b.*)",
                "$0 COLLATE NOCASE"),
            // DATEADD(day, n, d): the unit becomes text for the DATEADD function (Store.cs).
            new Rule(@"\bDATEADD\s*\(\s*(\w+)\s*,", "DATEADD('$1',"),
            // OBJECT_ID('dbo.t', 'U') or OBJECT_ID(@name, 'U'): 1 when the table exists, else NULL.
            new Rule(@"\bOBJECT_ID\s*\(\s*([^,()]+?)\s*(?:,\s*\x01(\d+)\x02\s*)?\)", (m, s) =>
            {
                var type = m.Groups[2].Success ? s.Literal(m.Groups[2].Value).Trim().ToUpperInvariant() : "";
                return "(SELECT 1 FROM sqlite_master WHERE name = OBJECT_NAME_PART(" + m.Groups[1].Value + ") COLLATE NOCASE AND type IN (" +
                    (type == "U" ? "'table'" : type == "V" ? "'view'" : "'table', 'view'") + "))";
            }),
            // Names in table positions: schema prefixes dropped, [db].dbo.t to an attached file,
            // sys.databases, sysdatabases and INFORMATION_SCHEMA views to filled temp tables.
            new Rule(@"\b(FROM|JOIN|INTO|UPDATE|TABLE|MERGE)(\s+)(" + Part + @"(?:\s*\.\s*" + Part + @"){0,3})", (m, s) =>
                m.Groups[1].Value + m.Groups[2].Value + TableName(m.Groups[3].Value, s)),
            // INSERT ... OUTPUT INSERTED.x VALUES (...)  ->  INSERT ... VALUES (...) RETURNING x
            new Rule(@"^(\s*INSERT\s+INTO\s.*?)\s+OUTPUT\s+((?:INSERTED\.[^\s,]+\s*,\s*)*INSERTED\.[^\s,]+)\s+((?:DEFAULT\s+)?VALUES\b.*|SELECT\b.*)$", (m, s) =>
                m.Groups[1].Value + " " + m.Groups[3].Value + " RETURNING " + Regex.Replace(m.Groups[2].Value, @"INSERTED\.", "", Options)),
            // MERGE t AS target USING (VALUES (...)) AS src (...) ON ... WHEN MATCHED THEN UPDATE SET ...
            // WHEN NOT MATCHED THEN INSERT (...) VALUES (...)  ->  UPDATE, then INSERT when nothing matched
            new Rule(@"^\s*MERGE\s+(?:INTO\s+)?(?<t>\S+)\s+(?:AS\s+)?(?<ta>\w+)\s+USING\s*\(\s*VALUES\s*\((?<v>.*?)\)\s*\)\s*(?:AS\s+)?(?<sa>\w+)\s*\((?<c>[^)]*)\)\s*ON\s+(?<on>.*?)\s+" +
                @"WHEN\s+MATCHED\s+THEN\s+UPDATE\s+SET\s+(?<set>.*?)\s+WHEN\s+NOT\s+MATCHED(?:\s+BY\s+TARGET)?\s+THEN\s+INSERT\s*\((?<ic>[^)]*)\)\s*VALUES\s*\((?<iv>.*?)\)\s*$", (m, s) =>
                {
                    var values = SplitTop(m.Groups["v"].Value);
                    var names = SplitTop(m.Groups["c"].Value).Select(n => n.Trim().Trim('[', ']')).ToList();
                    Func<string, string> source = text => Regex.Replace(
                        Regex.Replace(text, @"\b" + m.Groups["sa"].Value + @"\.\[?(\w+)\]?", x => values[names.FindIndex(n => n.Equals(x.Groups[1].Value, StringComparison.OrdinalIgnoreCase))], Options),
                        @"\b" + m.Groups["ta"].Value + @"\.", "", Options);
                    var t = m.Groups["t"].Value;
                    return "UPDATE " + t + " SET " + source(m.Groups["set"].Value) + " WHERE " + source(m.Groups["on"].Value) +
                        "; INSERT INTO " + t + " (" + m.Groups["ic"].Value + ") SELECT " + source(m.Groups["iv"].Value) + " WHERE changes() = 0";
                }),
            // ALTER TABLE t ALTER COLUMN c type: SQLite cannot, so the table is rebuilt.
            new Rule(@"^\s*ALTER\s+TABLE\s+(\S+)\s+ALTER\s+COLUMN\s+(\S+)\s+(.+?)\s*$", (m, s) =>
                s.AlterColumn(Unquote(m.Groups[1].Value), Unquote(m.Groups[2].Value), m.Groups[3].Value)),
            // CREATE DATABASE x: a new SQLite file in the data folder.
            new Rule(@"^\s*CREATE\s+DATABASE\s+(\S+)\s*$", (m, s) => Store.CreateDatabase(Unquote(m.Groups[1].Value))),
        };

        /// <summary>
        /// Splits a batch into its statements, string literals set aside for Rewrite. Comments are
        /// dropped, N'' literals lose their N.
        /// </summary>
        public static List<string> Statements(string batch, Store store)
        {
            var literals = new List<string>();
            var text = Protect(batch, literals);
            store.Literals = literals;
            foreach (var rule in BatchRules)
            {
                text = rule.Pattern.Replace(text, m => rule.Replace(m, store));
            }
            var result = new List<string>();
            foreach (var piece in Regex.Split(text, @";|^\s*GO\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline))
            {
                if (piece.Trim().Length > 0)
                {
                    result.Add(piece);
                }
            }
            return result;
        }

        /// <summary>
        /// One statement (as Statements set it aside) rewritten; empty when it was done here.
        /// </summary>
        public static string Rewrite(string statement, Store store)
        {
            foreach (var rule in Rules)
            {
                statement = rule.Pattern.Replace(statement, m => rule.Replace(m, store));
            }
            return Restore(statement, store.Literals);
        }

        /// <summary>
        /// Sets string literals aside as \x01n\x02 and drops comments; [names] stay as they are.
        /// </summary>
        static string Protect(string sql, List<string> literals)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    var lit = new StringBuilder();
                    for (i++; i < sql.Length && !(sql[i] == '\'' && (i + 1 >= sql.Length || sql[i + 1] != '\'')); i++)
                    {
                        lit.Append(sql[i]);
                        if (sql[i] == '\'')
                        {
                            i++;
                        }
                    }
                    if (sb.Length > 0 && (sb[sb.Length - 1] == 'N' || sb[sb.Length - 1] == 'n') && (sb.Length == 1 || !char.IsLetterOrDigit(sb[sb.Length - 2]) && sb[sb.Length - 2] != '_'))
                    {
                        sb.Length--;
                    }
                    sb.Append('\x01').Append(literals.Count).Append('\x02');
                    literals.Add(lit.ToString());
                }
                else if (c == '[')
                {
                    int end = sql.IndexOf(']', i);
                    end = end < 0 ? sql.Length - 1 : end;
                    sb.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    sb.Append('\n');
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 1;
                    sb.Append(' ');
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        static string Restore(string text, List<string> literals)
        {
            return Regex.Replace(text, "\x01(\\d+)\x02", m => "'" + literals[int.Parse(m.Groups[1].Value)].Replace("'", "''") + "'");
        }

        /// <summary>
        /// A name in table position as SQLite should see it.
        /// </summary>
        static string TableName(string name, Store store)
        {
            var parts = Regex.Split(name, @"\s*\.\s*").ToList();
            if (parts.Count == 4)
            {
                parts.RemoveAt(0);
            }
            var bare = parts.Select(Unquote).ToList();
            if (parts.Count == 1)
            {
                return bare[0].Equals("sysdatabases", StringComparison.OrdinalIgnoreCase) ? store.Databases() : name;
            }
            if (parts.Count == 2 && bare[0].Equals("sys", StringComparison.OrdinalIgnoreCase) && bare[1].Equals("databases", StringComparison.OrdinalIgnoreCase))
            {
                return store.Databases();
            }
            string database = parts.Count == 3 ? bare[0] : null;
            if (bare[parts.Count - 2].Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase))
            {
                return store.InformationSchema(bare[parts.Count - 1], database);
            }
            return store.Prefix(database) + parts[parts.Count - 1];
        }

        public static string Unquote(string name) => name.Trim().TrimStart('[').TrimEnd(']');

        /// <summary>
        /// Splits at commas outside parentheses and quotes.
        /// </summary>
        public static List<string> SplitTop(string text)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\'') quoted = !quoted;
                else if (quoted) continue;
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == ',' && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }
    }
}

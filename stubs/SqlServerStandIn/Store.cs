// Part of the SQL Server stand-in: one connection's SQLite side. Each database is the file
// DATAFOLDER/<name>.db (master is empty and in memory); [other].dbo.t attaches other.db.
// Statements run one by one; their results go back with the declared column types.
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    /// <summary>
    /// Keeps one connection's SQLite connection to its database. Execute splits a batch with
    /// TSql.Statements, rewrites each statement and runs it, then writes its rows and a DONE with a
    /// row count through the TokenWriter. Six known SQLite messages are turned into SQL Server
    /// error numbers. For the rewriter it also attaches other databases, builds temporary tables
    /// that act as the catalogue views, and rebuilds tables for ALTER COLUMN. The static
    /// constructor registers the extra scalar functions once per process.
    /// </summary>
    sealed class Store : IDisposable
    {
        public static string DataFolder;

        // DONE's current-command codes for the statements that report a row count.
        static readonly Dictionary<string, ushort> Commands = new Dictionary<string, ushort>
        {
            { "SELECT", 0xC1 }, { "INSERT", 0xC3 }, { "DELETE", 0xC4 }, { "UPDATE", 0xC5 }, { "MERGE", 0xC5 },
        };

        // SQLite messages to SQL Server's error numbers and texts.
        static readonly Tuple<Regex, int, string>[] Errors =
        {
            Tuple.Create(new Regex(@"no such table: (\S+)"), 208, "Invalid object name '$1'."),
            Tuple.Create(new Regex(@"table (\S+) already exists"), 2714, "There is already an object named '$1' in the database."),
            Tuple.Create(new Regex(@"no such column: (\S+)"), 207, "Invalid column name '$1'."),
            Tuple.Create(new Regex(@"duplicate column name: (\S+)"), 2705, "Column names in each table must be unique. Column name '$1' is specified more than once."),
            Tuple.Create(new Regex(@"UNIQUE constraint failed: (\S+)"), 2627, "Violation of UNIQUE KEY constraint. Cannot insert duplicate key in '$1'."),
            Tuple.Create(new Regex(@"NOT NULL constraint failed: (\S+)"), 515, "Cannot insert the value NULL into column '$1'; column does not allow nulls."),
        };

        readonly SqliteConnection conn;
        readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public readonly string Name;
        public bool InTransaction;
        public List<string> Literals;

        static Store()
        {
            foreach (var f in new[] { typeof(GetDate), typeof(NewId), typeof(DateAdd), typeof(ObjectNamePart) })
            {
                SqliteFunction.RegisterFunction(f);
            }
        }

        public Store(string database)
        {
            Name = database;
            var file = FileOf(database);
            if (file == null && !database.Equals("master", StringComparison.OrdinalIgnoreCase))
            {
                throw new SqlError(4060, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
            }
            conn = Open(file ?? ":memory:");
        }

        static SqliteConnection Open(string file)
        {
            var c = new SqliteConnection("Data Source=" + file + ";Default Timeout=10");
            c.Open();
            return c;
        }

        public void Dispose() => conn.Dispose();

        public static string FileOf(string database)
        {
            return Directory.GetFiles(DataFolder, "*.db").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(database, StringComparison.OrdinalIgnoreCase));
        }

        public static string CreateDatabase(string database)
        {
            if (FileOf(database) != null || database.Equals("master", StringComparison.OrdinalIgnoreCase))
            {
                throw new SqlError(1801, "Database '" + database + "' already exists. Choose a different database name.");
            }
            // Write-ahead logging (kept in the file) lets readers go on while a transaction writes.
            using (var c = Open(Path.Combine(DataFolder, database + ".db")))
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = "PRAGMA journal_mode=WAL";
                cmd.ExecuteNonQuery();
            }
            return "";
        }

        /// <summary>
        /// Runs a batch (or sp_executesql's statement) and writes its results; returns the error
        /// message, or null. An error ends the batch, as in SQL Server.
        /// </summary>
        public string Execute(string batch, Dictionary<string, object> parameters, TokenWriter w, bool rpc)
        {
            byte done = rpc ? (byte)0xFF : (byte)0xFD;
            string error = null;
            try
            {
                foreach (var statement in TSql.Statements(batch, this))
                {
                    var keyword = Regex.Match(statement, @"^\s*(\w+)").Groups[1].Value.ToUpperInvariant();
                    var sql = TSql.Rewrite(statement, this);
                    long count = sql.Trim().Length == 0 ? 0 : Run(sql, parameters, w, keyword == "SELECT");
                    ushort command;
                    Commands.TryGetValue(keyword, out command);
                    w.Done(done, (ushort)(TokenWriter.DoneMore | (command != 0 ? TokenWriter.DoneCount : 0)), command, count);
                }
            }
            catch (Exception e)
            {
                var sqlError = e as SqlError;
                // Any SQLite message not in Errors, and any other failure without its own number,
                // is reported as number 50000 with its own text, where SQL Server would give its
                // own number and message.
                int number = sqlError?.Number ?? 50000;
                error = e.Message;
                if (e is SqliteException)
                {
                    error = e.Message.Replace("SQLite error", "").Trim();
                    var known = Errors.FirstOrDefault(x => x.Item1.IsMatch(error));
                    if (known != null)
                    {
                        number = known.Item2;
                        error = known.Item1.Match(error).Result(known.Item3);
                    }
                }
                w.Error(number, error);
                w.Done(done, TokenWriter.DoneError | TokenWriter.DoneMore, 0, 0);
            }
            if (rpc)
            {
                w.ReturnStatus();
                w.Done(0xFE, error == null ? (ushort)0 : TokenWriter.DoneError, 0, 0);
            }
            else if (!w.EndLastDone())
            {
                w.Done(0xFD, 0, 0, 0);
            }
            return error;
        }

        long Run(string sql, Dictionary<string, object> parameters, TokenWriter w, bool select)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                foreach (var p in parameters ?? new Dictionary<string, object>())
                {
                    if (Regex.IsMatch(sql, Regex.Escape(p.Key) + @"(?!\w)", RegexOptions.IgnoreCase))
                    {
                        cmd.Parameters.Add(new SqliteParameter(p.Key, ToSqlite(p.Value)));
                    }
                }
                using (var r = cmd.ExecuteReader())
                {
                    long rows = 0;
                    do
                    {
                        if (r.FieldCount > 0)
                        {
                            rows += Result(r, w);
                        }
                    }
                    while (r.NextResult());
                    return select ? rows : Math.Max(r.RecordsAffected, rows);
                }
            }
        }

        static long Result(SqliteDataReader r, TokenWriter w)
        {
            var cols = new Col[r.FieldCount];
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i] = new Col(r.GetName(i), r.GetDataTypeName(i));
            }
            var rows = new List<object[]>();
            while (r.Read())
            {
                var row = new object[cols.Length];
                for (int i = 0; i < cols.Length; i++)
                {
                    row[i] = Raw(r, i, cols[i].Kind);
                }
                rows.Add(row);
            }
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].Settle(rows, i);
            }
            w.ColMetadata(cols);
            foreach (var row in rows)
            {
                w.Row(cols, row);
            }
            return rows.Count;
        }

        /// <summary>
        /// The stored value as SQLite holds it (long, double, string or byte[]), read by the getter
        /// that fits the column's type first; Mono.Data.Sqlite's own conversion is used only for
        /// binary and undeclared columns.
        /// </summary>
        static object Raw(SqliteDataReader r, int i, Kind kind)
        {
            if (r.IsDBNull(i))
            {
                return null;
            }
            Func<object> asLong = () => r.GetInt64(i), asDouble = () => r.GetDouble(i), asText = () => r.GetString(i);
            var order = kind <= Kind.Bit ? new[] { asLong, asDouble, asText }
                : kind <= Kind.Decimal ? new[] { asDouble, asText }
                : kind <= Kind.Text ? new[] { asText, asLong, asDouble }
                : new Func<object>[0];
            foreach (var get in order)
            {
                try
                {
                    return get();
                }
                catch (InvalidCastException)
                {
                }
            }
            return r.GetValue(i);
        }

        static object ToSqlite(object v)
        {
            switch (v)
            {
                case null: return DBNull.Value;
                case bool b: return b ? 1L : 0L;
                case DateTime d: return TokenWriter.DateText(d);
                case Guid g: return g.ToString();
                case decimal m: return (double)m;
                case float f: return (double)f;
                case string _:
                case byte[] _:
                case double _: return v;
                default: return Convert.ToInt64(v, CultureInfo.InvariantCulture);
            }
        }

        public void Begin()
        {
            Exec("BEGIN");
            InTransaction = true;
        }

        /// <summary>
        /// A commit or rollback with no open transaction does nothing and reports success here,
        /// whereas SQL Server answers it with error 3902 (commit) or 3903 (rollback).
        /// </summary>
        public void End(bool commit)
        {
            if (InTransaction)
            {
                InTransaction = false;
                Exec(commit ? "COMMIT" : "ROLLBACK");
            }
        }

        public string Literal(string index) => Literals[int.Parse(index, CultureInfo.InvariantCulture)];

        /// <summary>
        /// "" for this database, else "[name]." with the database's file attached.
        /// </summary>
        public string Prefix(string database)
        {
            if (database == null || database.Equals(Name, StringComparison.OrdinalIgnoreCase))
            {
                return "";
            }
            if (!attached.Contains(database))
            {
                var file = FileOf(database);
                if (file == null)
                {
                    throw new SqlError(911, "Database '" + database + "' does not exist. Make sure that the name is entered correctly.");
                }
                Exec("ATTACH DATABASE @p0 AS [" + database + "]", file);
                attached.Add(database);
            }
            return "[" + database + "].";
        }

        /// <summary>
        /// sys.databases / sysdatabases: master and every file in the data folder.
        /// </summary>
        public string Databases()
        {
            Exec("CREATE TEMP TABLE IF NOT EXISTS __databases(name NVARCHAR(128) COLLATE NOCASE, database_id INT, dbid SMALLINT)");
            Exec("DELETE FROM temp.__databases");
            Exec("INSERT INTO temp.__databases VALUES ('master', 1, 1)");
            // Of the system databases, only master is listed. The ids from 5 up follow the ordinal
            // order of the file names, so adding a file can change the ids of the databases listed
            // after it.
            int id = 5;
            foreach (var f in Directory.GetFiles(DataFolder, "*.db").OrderBy(f => f, StringComparer.Ordinal))
            {
                Exec("INSERT INTO temp.__databases VALUES (@p0, @p1, @p1)", Path.GetFileNameWithoutExtension(f), id++);
            }
            return "temp.__databases";
        }

        /// <summary>
        /// INFORMATION_SCHEMA.TABLES / COLUMNS of a database (null: this one), from SQLite's
        /// catalogue and the declared types; every table is in schema dbo.
        /// </summary>
        public string InformationSchema(string view, string database)
        {
            string catalog = database ?? Name;
            string schema = Prefix(database).Length == 0 ? "main" : database;
            string source = "FROM [" + schema + "].sqlite_master m WHERE m.type IN ('table', 'view') AND m.name NOT LIKE 'sqlite%'";
            if (view.Equals("TABLES", StringComparison.OrdinalIgnoreCase))
            {
                Exec("CREATE TEMP TABLE IF NOT EXISTS __tables(TABLE_CATALOG NVARCHAR(128) COLLATE NOCASE, TABLE_SCHEMA NVARCHAR(128) COLLATE NOCASE, " +
                    "TABLE_NAME NVARCHAR(128) COLLATE NOCASE, TABLE_TYPE VARCHAR(10) COLLATE NOCASE)");
                Exec("DELETE FROM temp.__tables");
                Exec("INSERT INTO temp.__tables SELECT @p0, 'dbo', m.name, CASE m.type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END " + source, catalog);
                return "temp.__tables";
            }
            if (!view.Equals("COLUMNS", StringComparison.OrdinalIgnoreCase))
            {
                throw new SqlError(208, "Invalid object name 'INFORMATION_SCHEMA." + view + "'.");
            }
            Exec("CREATE TEMP TABLE IF NOT EXISTS __columns(TABLE_CATALOG NVARCHAR(128) COLLATE NOCASE, TABLE_SCHEMA NVARCHAR(128) COLLATE NOCASE, " +
                "TABLE_NAME NVARCHAR(128) COLLATE NOCASE, COLUMN_NAME NVARCHAR(128) COLLATE NOCASE, ORDINAL_POSITION INT, IS_NULLABLE VARCHAR(3), " +
                "DATA_TYPE NVARCHAR(128) COLLATE NOCASE, CHARACTER_MAXIMUM_LENGTH INT, NUMERIC_PRECISION TINYINT, NUMERIC_SCALE INT)");
            Exec("DELETE FROM temp.__columns");
            var columns = new List<object[]>();
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT m.name, p.name, p.cid, p.type, p.\"notnull\" OR p.pk FROM [" + schema + "].sqlite_master m, pragma_table_info(m.name, '" + schema + "') p " +
                    source.Substring(source.IndexOf("WHERE", StringComparison.Ordinal)) + " ORDER BY m.name, p.cid";
                using (var r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        columns.Add(new object[] { r.GetString(0), r.GetString(1), r.GetInt64(2), r.GetString(3), r.GetInt64(4) });
                    }
                }
            }
            foreach (var c in columns)
            {
                var t = Col.ParseType((string)c[3]);
                var col = new Col("", (string)c[3]);
                string type = t.Item1.ToLowerInvariant() == "integer" ? "int" : t.Item1.ToLowerInvariant();
                object length = col.Kind == Kind.Text || col.Kind == Kind.Binary ? t.Item2 ?? (type == "ntext" ? 1073741823 : type == "text" || type == "image" ? int.MaxValue : 1) : (object)null;
                object precision = col.Kind == Kind.Decimal ? col.Precision : col.Kind <= Kind.Int8 ? new[] { 3, 5, 10, 19 }[(int)col.Kind]
                    : col.Kind == Kind.Real ? 24 : col.Kind == Kind.Float ? 53 : (object)null;
                object scale = col.Kind == Kind.Decimal ? col.Scale : col.Kind <= Kind.Int8 ? 0 : (object)null;
                Exec("INSERT INTO temp.__columns VALUES (@p0, 'dbo', @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                    catalog, c[0], c[1], (long)c[2] + 1, (long)c[4] != 0 ? "NO" : "YES", type, length, precision, scale);
            }
            return "temp.__columns";
        }

        /// <summary>
        /// ALTER TABLE t ALTER COLUMN c definition: the table is built anew with the column's new
        /// definition and its rows copied over.
        /// </summary>
        public string AlterColumn(string table, string column, string definition)
        {
            var sql = Query("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @p0 COLLATE NOCASE", table).Select(r => r[0] as string).FirstOrDefault();
            if (sql == null)
            {
                throw new SqlError(4902, "Cannot find the object \"" + table + "\" because it does not exist or you do not have permissions.");
            }
            int open = sql.IndexOf('(');
            var defs = TSql.SplitTop(sql.Substring(open + 1, sql.LastIndexOf(')') - open - 1));
            int i = defs.FindIndex(d => TSql.Unquote(Regex.Match(d.Trim(), @"^(\[[^\]]*\]|""[^""]*""|\S+)").Value.Trim('"')).Equals(column, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
            {
                throw new SqlError(4924, "ALTER TABLE ALTER COLUMN failed because column '" + column + "' does not exist in table '" + table + "'.");
            }
            defs[i] = "[" + column + "] " + definition;
            Exec("SAVEPOINT alter_column");
            try
            {
                Exec("CREATE TABLE [__alter_column](" + string.Join(",", defs) + ")");
                Exec("INSERT INTO [__alter_column] SELECT * FROM [" + table + "]");
                Exec("DROP TABLE [" + table + "]");
                Exec("ALTER TABLE [__alter_column] RENAME TO [" + table + "]");
                Exec("RELEASE alter_column");
            }
            catch (Exception)
            {
                Exec("ROLLBACK TO alter_column");
                Exec("RELEASE alter_column");
                throw;
            }
            return "";
        }

        void Exec(string sql, params object[] values)
        {
            Query(sql, values);
        }

        List<object[]> Query(string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.Add(new SqliteParameter("@p" + i, values[i] ?? DBNull.Value));
                }
                using (var r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        var row = new object[r.FieldCount];
                        r.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }

    // T-SQL functions SQLite lacks; dates are text in TokenWriter.DateText's form.
    [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
    sealed class GetDate : SqliteFunction
    {
        /// <summary>
        /// Gives local time as text, not as a datetime value.
        /// </summary>
        public override object Invoke(object[] args) => TokenWriter.DateText(DateTime.Now);
    }

    [SqliteFunction(Name = "NEWID", Arguments = 0, FuncType = FunctionType.Scalar)]
    sealed class NewId : SqliteFunction
    {
        public override object Invoke(object[] args) => Guid.NewGuid().ToString();
    }

    [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
    sealed class DateAdd : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[2] == null || args[2] is DBNull)
            {
                return null;
            }
            var d = args[2] as DateTime? ?? DateTime.Parse(Convert.ToString(args[2], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            int n = Convert.ToInt32(args[1], CultureInfo.InvariantCulture);
            switch (Convert.ToString(args[0], CultureInfo.InvariantCulture).ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": d = d.AddYears(n); break;
                case "month": case "mm": case "m": d = d.AddMonths(n); break;
                case "week": case "wk": case "ww": d = d.AddDays(7 * n); break;
                case "hour": case "hh": d = d.AddHours(n); break;
                case "minute": case "mi": case "n": d = d.AddMinutes(n); break;
                case "second": case "ss": case "s": d = d.AddSeconds(n); break;
                // Any datepart not listed, including quarter, dayofyear and millisecond, adds
                // days. SQL Server would honour those dateparts and reject unknown ones.
                default: d = d.AddDays(n); break;
            }
            return TokenWriter.DateText(d);
        }
    }

    /// <summary>
    /// OBJECT_ID's argument ("dbo.t", "[dbo].[t]") to the bare table name.
    /// </summary>
    [SqliteFunction(Name = "OBJECT_NAME_PART", Arguments = 1, FuncType = FunctionType.Scalar)]
    sealed class ObjectNamePart : SqliteFunction
    {
        /// <summary>
        /// Keeps only the part after the last dot, so any database or schema in the name is
        /// ignored.
        /// </summary>
        public override object Invoke(object[] args) => TSql.Unquote(Convert.ToString(args[0], CultureInfo.InvariantCulture).Split('.').Last());
    }
}

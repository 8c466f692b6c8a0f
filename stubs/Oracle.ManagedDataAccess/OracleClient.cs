// Stand-in for the Oracle managed client (Oracle.ManagedDataAccess.Client), which is not served
// for .NET Framework. It holds only the members OracleDB.cs uses and hands every statement on to
// SQLite through Mono.Data.Sqlite.
//
// Connection string: "User Id=U;Password=P;Data Source=FOLDER". The folder stands for the server:
// each file FOLDER/<OWNER>.db is one schema, attached under its owner name, so OWNER.TABLE and
// "OWNER"."TABLE" reach it unchanged. The user's own file is created when missing and attached
// first, so unqualified names look there first (CREATE TABLE must name its owner). The password
// is not checked; a missing folder fails like an unreachable server.
// all_tables and all_tab_columns are filled from SQLite's catalogue before a statement that names
// them; declared Oracle types are kept, so VARCHAR2(n), NUMBER(p,s), DATE, TIMESTAMP(n), BLOB,
// CLOB, CHAR(n) and RAW(n) come back as Oracle reports them. Names come back in upper case.
// :name binds by name, which SQLite does itself. As with the Oracle client, numbers come back as
// decimal, and an empty string is bound as NULL.
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;

namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType
    {
        Blob,
        Clob,
        Decimal,
        TimeStamp,
        Varchar2,
    }

    public sealed class OracleConnection : IDisposable
    {
        private readonly string userId = "";
        private readonly string dataSource = "";
        private OracleTransaction transaction;
        internal SqliteConnection Sqlite;

        public OracleConnection(string connectionString)
        {
            foreach (var part in connectionString.Split(';'))
            {
                var eq = part.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                var key = part.Substring(0, eq).Trim();
                var value = part.Substring(eq + 1).Trim();
                if (key.Equals("User Id", StringComparison.OrdinalIgnoreCase))
                {
                    userId = value.ToUpperInvariant();
                }
                else if (key.Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    dataSource = value;
                }
            }
        }

        public ConnectionState State => Sqlite != null && Sqlite.State == ConnectionState.Open ? ConnectionState.Open : ConnectionState.Closed;

        public void Open()
        {
            if (string.IsNullOrEmpty(userId) || !Directory.Exists(dataSource))
            {
                // The Oracle client reports this as an OracleException carrying ORA-12154; this
                // stub throws an InvalidOperationException with that text instead.
                throw new InvalidOperationException("ORA-12154: TNS:could not resolve the connect identifier specified");
            }
            var owners = new List<string> { userId };
            foreach (var file in Directory.GetFiles(dataSource, "*.db"))
            {
                var owner = Path.GetFileNameWithoutExtension(file).ToUpperInvariant();
                if (!owners.Contains(owner))
                {
                    owners.Add(owner);
                }
            }
            Sqlite = new SqliteConnection("Data Source=:memory:");
            Sqlite.Open();
            foreach (var owner in owners)
            {
                using (var cmd = Sqlite.CreateCommand())
                {
                    cmd.CommandText = "ATTACH DATABASE :file AS \"" + owner + "\"";
                    cmd.Parameters.Add(new SqliteParameter(":file", Path.Combine(dataSource, owner + ".db")));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public void Close()
        {
            Sqlite?.Close();
        }

        public void Dispose()
        {
            Close();
        }

        public OracleTransaction BeginTransaction()
        {
            if (transaction != null && !transaction.Done)
            {
                throw new InvalidOperationException("Connection is already part of a local or a global transaction");
            }
            transaction = new OracleTransaction(Sqlite.BeginTransaction());
            return transaction;
        }

        public OracleCommand CreateCommand()
        {
            return new OracleCommand(null, this);
        }

        /// <summary>
        /// Rebuilds temp.all_tables and temp.all_tab_columns from every attached schema.
        /// </summary>
        internal void FillDictionary()
        {
            // Only owner and table_name exist here, while Oracle's ALL_TABLES has many more
            // columns, such as TABLESPACE_NAME, so a query that names one of those fails against
            // this stub.
            Run("CREATE TEMP TABLE IF NOT EXISTS all_tables(owner VARCHAR2(128), table_name VARCHAR2(128))");
            Run("CREATE TEMP TABLE IF NOT EXISTS all_tab_columns(owner VARCHAR2(128), table_name VARCHAR2(128), column_name VARCHAR2(128), data_type VARCHAR2(128), " +
                "data_length NUMBER, data_precision NUMBER, data_scale NUMBER, nullable VARCHAR2(1), column_id NUMBER)");
            Run("DELETE FROM temp.all_tables");
            Run("DELETE FROM temp.all_tab_columns");

            var owners = new List<string>();
            foreach (var row in Query("SELECT name FROM pragma_database_list WHERE name NOT IN ('main', 'temp')"))
            {
                owners.Add((string)row[0]);
            }
            foreach (var owner in owners)
            {
                var columns = Query("SELECT m.name, p.cid, p.name, p.type, p.\"notnull\", p.pk FROM \"" + owner + "\".sqlite_master AS m, pragma_table_info(m.name, :owner) AS p " +
                    "WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite%' ORDER BY m.name, p.cid", owner);
                string lastTable = null;
                foreach (var col in columns)
                {
                    var table = ((string)col[0]).ToUpperInvariant();
                    if (table != lastTable)
                    {
                        Run("INSERT INTO temp.all_tables VALUES(:p0, :p1)", owner, table);
                        lastTable = table;
                    }
                    var type = OracleType((string)col[3]);
                    var nullable = (long)col[4] != 0 || (long)col[5] != 0 ? "N" : "Y";
                    Run("INSERT INTO temp.all_tab_columns VALUES(:p0, :p1, :p2, :p3, :p4, :p5, :p6, :p7, :p8)",
                        owner, table, ((string)col[2]).ToUpperInvariant(), type[0], type[1], type[2], type[3], nullable, (long)col[1] + 1);
                }
            }
        }

        /// <summary>
        /// Declared type to { data_type, data_length, data_precision, data_scale } as Oracle's
        /// dictionary gives them.
        /// </summary>
        private static object[] OracleType(string declared)
        {
            var name = declared.ToUpperInvariant().Trim();
            int? size = null;
            int? scale = null;
            var open = name.IndexOf('(');
            if (open >= 0)
            {
                var args = name.Substring(open + 1).TrimEnd(')').Split(',');
                size = int.Parse(args[0].Trim(), CultureInfo.InvariantCulture);
                if (args.Length > 1)
                {
                    scale = int.Parse(args[1].Trim(), CultureInfo.InvariantCulture);
                }
                name = name.Substring(0, open).Trim();
            }
            switch (name)
            {
                case "NUMBER":
                case "NUMERIC":
                case "DECIMAL":
                    return new object[] { "NUMBER", 22, size, size.HasValue ? scale ?? 0 : scale };
                case "INTEGER":
                case "INT":
                case "SMALLINT":
                    return new object[] { "NUMBER", 22, null, 0 };
                case "DATE":
                    return new object[] { "DATE", 7, null, null };
                case "TIMESTAMP":
                    return new object[] { "TIMESTAMP(" + (size ?? 6) + ")", 11, null, size ?? 6 };
                case "BLOB":
                case "CLOB":
                    return new object[] { name, 4000, null, null };
                case "VARCHAR":
                    return new object[] { "VARCHAR2", size ?? 1, null, null };
                default:
                    return new object[] { name, size ?? 1, null, null };
            }
        }

        private void Run(string sql, params object[] values)
        {
            using (var cmd = Sqlite.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.Add(new SqliteParameter(":p" + i, values[i] ?? DBNull.Value));
                }
                cmd.ExecuteNonQuery();
            }
        }

        private List<object[]> Query(string sql, string owner = null)
        {
            var rows = new List<object[]>();
            using (var cmd = Sqlite.CreateCommand())
            {
                cmd.CommandText = sql;
                if (owner != null)
                {
                    cmd.Parameters.Add(new SqliteParameter(":owner", owner));
                }
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }

    /// <summary>
    /// The connection's one local transaction. Commands run inside it whether or not their
    /// Transaction is set, as SQLite keeps one transaction per connection.
    /// </summary>
    public sealed class OracleTransaction : IDisposable
    {
        private readonly SqliteTransaction sqlite;
        internal bool Done;

        internal OracleTransaction(SqliteTransaction sqlite)
        {
            this.sqlite = sqlite;
        }

        public void Commit()
        {
            sqlite.Commit();
            Done = true;
        }

        public void Rollback()
        {
            Done = true;
            sqlite.Rollback();
        }

        public void Dispose()
        {
            Done = true;
            sqlite.Dispose();
        }
    }

    public sealed class OracleCommand : IDisposable
    {
        private readonly OracleConnection connection;

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            this.connection = connection;
        }

        public string CommandText { get; set; }

        public OracleTransaction Transaction { get; set; }

        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();

        public int ExecuteNonQuery()
        {
            using (var cmd = Prepare())
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public OracleDataReader ExecuteReader()
        {
            var cmd = Prepare();
            return new OracleDataReader(cmd, cmd.ExecuteReader());
        }

        /// <summary>
        /// Does nothing in this stub, unlike the Oracle client, which releases the command's
        /// resources. The SQLite command is disposed inside ExecuteNonQuery, or by the reader's
        /// Dispose after ExecuteReader.
        /// </summary>
        public void Dispose()
        {
        }

        private SqliteCommand Prepare()
        {
            if (connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("Connection must be open for this operation");
            }
            if (CommandText.IndexOf("all_tables", StringComparison.OrdinalIgnoreCase) >= 0 || CommandText.IndexOf("all_tab_columns", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                connection.FillDictionary();
            }
            var cmd = connection.Sqlite.CreateCommand();
            cmd.CommandText = CommandText;
            foreach (var p in Parameters)
            {
                // Parameters are matched by name here. The Oracle client binds by position unless
                // BindByName is set to true, and this stub has no BindByName.
                cmd.Parameters.Add(new SqliteParameter(":" + p.ParameterName.TrimStart(':'), p.SqliteValue()));
            }
            return cmd;
        }
    }

    public sealed class OracleParameter
    {
        public OracleParameter(string parameterName, OracleDbType type)
        {
            ParameterName = parameterName;
            OracleDbType = type;
        }

        public string ParameterName { get; }

        public OracleDbType OracleDbType { get; }

        public object Value { get; set; }

        /// <summary>
        /// The value converted the way the Oracle client converts it for the bound type.
        /// </summary>
        internal object SqliteValue()
        {
            if (Value == null || Value == DBNull.Value)
            {
                return DBNull.Value;
            }
            switch (OracleDbType)
            {
                case OracleDbType.Decimal:
                    // Bound as invariant text; NUMBER columns turn it into a number.
                    return Convert.ToDecimal(Value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case OracleDbType.TimeStamp:
                    return Convert.ToDateTime(Value, CultureInfo.InvariantCulture);
                case OracleDbType.Blob:
                    return Value;
                default:
                    var text = Convert.ToString(Value, CultureInfo.InvariantCulture);
                    return text.Length == 0 ? (object)DBNull.Value : text;
            }
        }
    }

    public sealed class OracleParameterCollection : List<OracleParameter>
    {
        public new OracleParameter Add(OracleParameter parameter)
        {
            base.Add(parameter);
            return parameter;
        }

        public OracleParameter Add(string name, OracleDbType type)
        {
            return Add(new OracleParameter(name, type));
        }
    }

    public sealed class OracleDataReader : IDisposable
    {
        private readonly SqliteCommand command;
        private readonly SqliteDataReader reader;

        internal OracleDataReader(SqliteCommand command, SqliteDataReader reader)
        {
            this.command = command;
            this.reader = reader;
        }

        public int FieldCount => reader.FieldCount;

        public object this[string name]
        {
            get
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (reader.GetName(i).Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        return GetValue(i);
                    }
                }
                throw new IndexOutOfRangeException(name);
            }
        }

        public bool Read() => reader.Read();

        public bool IsDBNull(int i) => reader.IsDBNull(i);

        /// <summary>
        /// Numbers come back as decimal, as NUMBER does from Oracle; DATE and TIMESTAMP columns
        /// as DateTime, BLOB as byte[], text as string.
        /// </summary>
        public object GetValue(int i)
        {
            var value = reader.GetValue(i);
            return value is long || value is int || value is double ? Convert.ToDecimal(value, CultureInfo.InvariantCulture) : value;
        }

        public string GetString(int i) => (string)GetValue(i);

        public int GetInt32(int i) => Convert.ToInt32(GetValue(i), CultureInfo.InvariantCulture);

        public void Dispose()
        {
            reader.Dispose();
            command.Dispose();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DBServiceSKY_Lib;
using DRAROTIA.Core.Enums;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Runs stubs/SqlServerStandIn on 127.0.0.1,14332 with a temporary data folder, a password, and
    /// the system schema (SydaNix/sql/SystemDatabase.sql) loaded as database IDO360; stopped on
    /// Dispose.
    /// Test classes share one instance through [Collection(SqlStandInFixture.Collection)].
    /// </summary>
    public class SqlStandInFixture : IDisposable
    {
        /// <summary>
        /// Shared by the CollectionDefinition below and the [Collection] attributes on test
        /// classes; the strings must match exactly.
        /// </summary>
        public const string Collection = "SQL Server stand-in";
        public const int Port = 14332;
        public const string SystemDb = "IDO360";
        public const string User = "sa";
        public const string Password = "standin";

        public static readonly string Root = FindRoot();
        public readonly string DataDir = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
        private readonly Process process;

        public SqlStandInFixture()
        {
            Directory.CreateDirectory(DataDir);
            var exe = Path.Combine(Root, "stubs", "SqlServerStandIn", "bin", "Debug", "net48", "SqlServerStandIn.exe");
            var schema = Path.Combine(Root, "SydaNix", "sql", "SystemDatabase.sql");
            // Paths are quoted so that spaces in the repository or temp path do not split the
            // arguments; --init loads the schema file as the system database.
            process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" 127.0.0.1,{Port} \"{DataDir}\" --password {Password} --init {SystemDb}=\"{schema}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // Set by the output handler, which both stdout and stderr feed.
            var listening = new ManualResetEventSlim();
            var output = new List<string>();
            DataReceivedEventHandler read = (s, e) =>
            {
                // Output and error events can arrive on different threads, hence the lock. A null
                // Data marks the end of a stream and is stored as well.
                lock (output) output.Add(e.Data);
                if (e.Data != null && e.Data.Contains("listening")) listening.Set();
            };
            process.OutputDataReceived += read;
            process.ErrorDataReceived += read;
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // If no line containing "listening" arrives within 30 seconds, the process is stopped
            // and all collected output goes into the exception message, read under the same lock.
            if (!listening.Wait(TimeSpan.FromSeconds(30)))
            {
                Dispose();
                lock (output) throw new InvalidOperationException("SQL Server stand-in did not start:\n" + string.Join("\n", output));
            }
        }

        /// <summary>
        /// Connection data of a database on the stand-in, as the configuration program stores it.
        /// </summary>
        public DBConfiguration Database(string name = SystemDb)
        {
            return new DBConfiguration
            {
                dbType = DB_TYPE.MS_SQL, server = "127.0.0.1", port = Port.ToString(), databaseName = name,
                dbUserName = User, dbUserPassword = Password, schema = "dbo.",
            };
        }

        /// <summary>
        /// Creates database name with the system schema loaded.
        /// </summary>
        public void CreateSystemDatabase(string name)
        {
            // The database is created through the default system database connection. The whole
            // schema file is then run in the new database as one command text.
            Sql("CREATE DATABASE " + name);
            Sql(Database(name), File.ReadAllText(Path.Combine(Root, "SydaNix", "sql", "SystemDatabase.sql")));
        }

        /// <summary>
        /// Runs one statement on the system database (values bind as @p0, @p1, ...) and returns
        /// its rows.
        /// </summary>
        public List<object[]> Sql(string sql, params object[] values)
        {
            return Sql(Database(), sql, values);
        }

        /// <summary>
        /// The same on the given database.
        /// </summary>
        public List<object[]> Sql(DBConfiguration database, string sql, params object[] values)
        {
            var rows = new List<object[]>();
            // A new connection is opened per call; the catalog comes from the given configuration,
            // while the server, user and password are the fixture's.
            using (var connection = new SqlConnection($"Data Source=127.0.0.1,{Port};Initial Catalog={database.databaseName};User id={User};Password={Password}"))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                // ExecuteReader also serves statements without a result set and then yields an
                // empty list. Row values come out in column order, with DBNull for SQL NULL.
                using (var reader = command.ExecuteReader())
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

        public void Dispose()
        {
            try
            {
                // HasExited and Kill throw InvalidOperationException when no process is associated
                // or it has already gone; that case is ignored.
                if (!process.HasExited) process.Kill();
                process.WaitForExit(5000);
            }
            catch (InvalidOperationException)
            {
            }
            try
            {
                // IO errors while deleting the data folder, for example from files still held
                // open, are swallowed.
                Directory.Delete(DataDir, true);
            }
            catch (IOException)
            {
            }
        }

        private static string FindRoot()
        {
            // Climbs parent folders until one holds Backend.sln. The trailing separator is trimmed
            // first, since GetDirectoryName of a path ending in a separator returns that same
            // folder.
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Backend.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }
    }

    /// <summary>
    /// Every class tagged with this collection shares one fixture instance, and xUnit runs the
    /// tests of one collection one after another.
    /// </summary>
    [CollectionDefinition(SqlStandInFixture.Collection)]
    public class SqlStandInCollection : ICollectionFixture<SqlStandInFixture>
    {
    }
}

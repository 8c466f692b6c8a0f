/*
 * Implements the database provider for SQL Server. It builds the connection string from the
 * configuration, writes and creates @-prefixed parameters, quotes identifiers in brackets, and
 * reads a table's columns from INFORMATION_SCHEMA. Each query method opens its own connection and
 * disposes it before returning. GetDataType reduces the server's column types to DB_DataType.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Database.Controllers
{
    /// <summary>
    /// SQL Server provider: connection string from the DatabaseConfiguration, [ ] quoting and
    /// GETDATE().
    /// </summary>
    public class MsSqlDbProvider : IDbProvider
    {
        public MsSqlDbProvider(DatabaseConfiguration config)
        {
            Config = config;
        }

        public DB_TYPE DbType => DB_TYPE.MS_SQL;

        public DatabaseConfiguration Config { get; }

        public IDbConnection CreateConnection()
        {
            // The port follows the server after a comma: server "db1" with port "1500" gives "Data
            // Source=db1,1500". Quotes in the database name are doubled inside the quoted catalog.
            // With Windows authentication no user id or password is added.
            string constring = "Data Source=" + Config.server +
                (string.IsNullOrEmpty(Config.port) ? "" : ("," + Config.port)) +
                ";Initial Catalog='" + (Config.databaseName ?? "").Replace("'", "''") + "';" +
                (Config.useEncryptedConnection ? "Encrypt=true;TrustServerCertificate=true;" : "") +
                "Integrated Security=" + (Config.useWindowsAuth ? "SSPI" : "false") + ";" +
                (Config.useWindowsAuth ? "" : "User id=" + Config.dbUserName + ";Password=" + Config.dbUserPassword + ";");
            // The connection is returned unopened; callers open and dispose it.
            return new SqlConnection(constring);
        }

        public string GetCurrentDateSql()
        {
            return "GETDATE()";
        }

        public string FormatParameter(string name)
        {
            return "@" + name;
        }

        public DbParameter CreateParameter(string name, object value)
        {
            // A null value becomes DBNull.Value, so the parameter is sent as SQL NULL.
            return new SqlParameter("@" + name, value ?? DBNull.Value);
        }

        public List<CustomerField> GetCustomerFields(string tableName)
        {
            List<CustomerField> fields = new List<CustomerField>();
            // INFORMATION_SCHEMA holds the bare schema name, so every dot is removed ("dbo."
            // becomes "dbo"). An empty schema falls back to dbo.
            string schema = string.IsNullOrEmpty(Config.schema) ? "dbo" : Config.schema.Replace(".", "");
            using (var connection = CreateConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH FROM INFORMATION_SCHEMA.COLUMNS " +
                        "WHERE TABLE_NAME = @table AND TABLE_SCHEMA = @schema ORDER BY ORDINAL_POSITION";
                    command.Parameters.Add(CreateParameter("table", tableName));
                    command.Parameters.Add(CreateParameter("schema", schema));
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // CHARACTER_MAXIMUM_LENGTH is -1 for (max) columns and NULL for
                            // non-character columns, so isMax is true only for the former.
                            bool isMax = !reader.IsDBNull(2) && Convert.ToInt32(reader.GetValue(2)) == -1;
                            fields.Add(new CustomerField { name = reader.GetString(0), type = GetDataType(reader.GetString(1), isMax) });
                        }
                    }
                }
            }
            return fields;
        }

        public bool TableExists(string tableName)
        {
            using (var connection = CreateConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT CASE WHEN OBJECT_ID(@name, 'U') IS NOT NULL THEN 1 ELSE 0 END";
                    // OBJECT_ID with type 'U' finds only user tables. The name is the schema
                    // prefix plus the table, for example "dbo." and "Customers" give
                    // "dbo.Customers".
                    command.Parameters.Add(CreateParameter("name", (Config.schema ?? "") + tableName));
                    return Convert.ToInt32(command.ExecuteScalar()) == 1;
                }
            }
        }

        public string QuoteIdentifier(string identifier)
        {
            // Closing brackets are doubled, so a]b becomes [a]]b].
            return "[" + identifier.Replace("]", "]]") + "]";
        }

        private static DB_DataType GetDataType(string sqlType, bool isMax)
        {
            // Any type not listed, such as varchar or decimal, falls through to VARCHAR or
            // VARCHAR_MAX.
            switch (sqlType)
            {
                case "int": return DB_DataType.INT;
                case "bigint": return DB_DataType.BIGINT;
                case "tinyint": return DB_DataType.TINYINT;
                case "datetime":
                case "datetime2":
                case "date": return DB_DataType.DATETIME;
                case "varbinary":
                case "image": return DB_DataType.BLOB;
                case "bit": return DB_DataType.BIT;
                case "uniqueidentifier": return DB_DataType.GUID;
                case "nvarchar":
                case "nchar":
                case "ntext": return isMax ? DB_DataType.NVARCHAR_MAX : DB_DataType.NVARCHAR;
                default: return isMax ? DB_DataType.VARCHAR_MAX : DB_DataType.VARCHAR;
            }
        }
    }
}

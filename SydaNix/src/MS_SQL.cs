/*
 * Carries out the DBBase data operations against Microsoft SQL Server through ADO.NET SqlClient. A
 * single SqlConnection field is opened by Connect, ConnectToMasterDB or TestConnection, used by
 * every query method and released by Disconnect, so one of the connect calls must come first.
 * Statements are built as strings from configured schema and table names. Values are either
 * inlined after EscStr doubles their quotes or bound as SqlParameters, and most writes run inside
 * a local transaction that is committed on success and rolled back on error. Select and
 * SingleSelect turn reader rows into lists of boxed values with NULL as null, and several readers
 * build on them. Most methods swallow exceptions and fall back to an empty or unchanged result.
 */
using DRAROTIA.Core;
using DRAROTIA.Core.Database;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Extensions;
using DRAROTIA.Core.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.NetworkInformation;
using DBServiceSKY_Lib;
using System.Numerics;

namespace SydaNix
{
    /// <summary>
    /// Every public method besides the constructor overrides a DBBase member. A SqlConnection holds
    /// at most one local transaction, and SqlClient rejects any command on that connection that
    /// does not carry the pending transaction. So methods that open a transaction attach it to each
    /// command they run, and the helpers that set none (Select, SingleSelect, IsView) cannot be
    /// used while a transaction is pending.
    /// </summary>
    public class MS_SQL : DBBase
    {
        /// <summary>
        /// Holds null before the first connect, after a failed open and after Disconnect. Each
        /// connect method stores a fresh SqlConnection here, and Disconnect closes only the one
        /// held at that moment. Calls made while it is null raise NullReferenceException. Most
        /// catch-all handlers absorb that, but methods that call BeginTransaction before their try
        /// block let it escape.
        /// </summary>
        private SqlConnection sqlConnection;

        /// <summary>
        /// Passes everything to DBBase, and the body adds nothing. Later code reads inherited
        /// members named tableName, primaryKey and mappingID, in InsertCustomerImage,
        /// UpdatePictureNameInCustomerTable and the card number methods. It reads dBConfiguration
        /// for every connection string and schema prefix.
        /// </summary>
        public MS_SQL(DBConfiguration dBConfiguration, string tableName, string primaryKey, int mappingID) : base(dBConfiguration, tableName, primaryKey, mappingID)
        {
        }

        public override void Connect()
        {
            // Builds the SQL Server connection string from dBConfiguration. A non-empty port is
            // appended to the server after a comma, the SqlClient form for an explicit port:
            // server "db1" with port "1433" gives "Data Source=db1,1433". The catalog name sits
            // inside single quotes, so EscStr doubles any quote in it. Windows authentication sets
            // Integrated Security=SSPI and leaves out the user id and password; otherwise
            // Integrated Security=false and both credentials are appended as given.
            string constring = @"Data Source=" + dBConfiguration.server +
                (string.IsNullOrEmpty(dBConfiguration.port) ? "" : ("," + dBConfiguration.port)) +
                ";Initial Catalog='" + EscStr(dBConfiguration.databaseName) + "';" +
                (dBConfiguration.useEncryptedConnection ? "Encrypt=true;TrustServerCertificate=true;" : "") +
                "Integrated Security=" + (dBConfiguration.useWindowsAuth ? "SSPI" : "false") + ";" +
                (dBConfiguration.useWindowsAuth ? "" : "User id=" + dBConfiguration.dbUserName + ";Password=" + dBConfiguration.dbUserPassword + ";");

            // The field is replaced here before Open is tried. If Open then fails, the catch sets
            // it to null, so a failed Connect leaves no connection in the field at all, not even
            // one that was open before the call.
            sqlConnection = new SqlConnection(constring);

            try
            {
                sqlConnection.Open();
            }
            catch (Exception)
            {
                // Open errors such as an unreachable server, rejected credentials or a missing
                // database are swallowed. The only trace left is the null field, which isConnected
                // reports as false.
                sqlConnection = null;
            }
        }

        /// <summary>
        /// Opens a connection to the server's master catalog instead of the configured database. It
        /// therefore checks server reachability and credentials even when the configured database
        /// does not exist. On success the open connection stays in sqlConnection, replacing the
        /// previous one, and remains open until Disconnect.
        /// </summary>
        public override bool TestConnection()
        {
            bool result = true;

            string constring = @"Data Source=" + dBConfiguration.server +
                (string.IsNullOrEmpty(dBConfiguration.port) ? "" : ("," + dBConfiguration.port)) +
                ";Initial Catalog=master;" +
                (dBConfiguration.useEncryptedConnection ? "Encrypt=true;TrustServerCertificate=true;" : "") +
                "Integrated Security=" + (dBConfiguration.useWindowsAuth ? "SSPI" : "false") + ";" +
                (dBConfiguration.useWindowsAuth ? "" : "User id=" + dBConfiguration.dbUserName + ";Password=" + dBConfiguration.dbUserPassword + ";");

            sqlConnection = new SqlConnection(constring);

            try
            {
                sqlConnection.Open();
            }
            catch (Exception)
            {
                // Any exception from Open counts as failure, and the field is cleared so
                // isConnected also reports false.
                result = false;
                sqlConnection = null;
            }

            return result;
        }

        public override void ConnectToMasterDB()
        {
            // Uses the same connection string as TestConnection, pointed at master. Unlike
            // TestConnection it reports nothing, so success is visible only through isConnected.
            string constring = @"Data Source=" + dBConfiguration.server +
                (string.IsNullOrEmpty(dBConfiguration.port) ? "" : ("," + dBConfiguration.port)) +
                ";Initial Catalog=master;" +
                (dBConfiguration.useEncryptedConnection ? "Encrypt=true;TrustServerCertificate=true;" : "") +
                "Integrated Security=" + (dBConfiguration.useWindowsAuth ? "SSPI" : "false") + ";" +
                (dBConfiguration.useWindowsAuth ? "" : "User id=" + dBConfiguration.dbUserName + ";Password=" + dBConfiguration.dbUserPassword + ";");

            sqlConnection = new SqlConnection(constring);

            try
            {
                sqlConnection.Open();
            }
            catch (Exception)
            {
                sqlConnection = null;
            }
        }

        /// <summary>
        /// Runs an arbitrary statement as one ExecuteNonQuery inside its own local transaction.
        /// Errors roll the transaction back and are then swallowed, so callers such as
        /// Update_AddDeleteDate cannot tell whether the statement took effect. BeginTransaction is
        /// outside the try block, so a null or closed connection throws to the caller.
        /// </summary>
        public override void ExecuteSQLQuery(string query)
        {
            // Start a local transaction.
            SqlTransaction trans = sqlConnection.BeginTransaction();
            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                // The command must carry the transaction explicitly. SqlClient refuses to execute
                // a command on a connection with a pending local transaction unless the command's
                // Transaction is set to that transaction.
                command.Transaction = trans;
                command.CommandText = query;
                command.ExecuteNonQuery();
                // Attempt to commit the transaction.
                trans.Commit();
            }
            catch (Exception ex)
            {
                // Attempt to roll back the transaction.
                try
                {
                    // Rollback itself can throw, for example when the server has already ended the
                    // transaction or the connection is broken. That second error is ignored too.
                    trans.Rollback();
                }
                catch (Exception ex2)
                {
                }
            }
        }

        public override bool DatabaseExists(string dbName)
        {
            bool exist = false;
            try
            {
                // Looks the name up in sys.databases. The name is embedded as a quoted literal, so
                // EscStr turns a name like it's into 'it''s'.
                string query = string.Format("SELECT database_id FROM sys.databases WHERE Name = '{0}'", EscStr(dbName));
                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandText = query;
                // ExecuteScalar returns null when no row matches, which leaves dbid at 0. A found
                // database returns its database_id, and those start at 1.
                object result = command.ExecuteScalar();
                int dbid = 0;
                if (result != null)
                {
                    int.TryParse(result.ToString(), out dbid);
                }

                // dbid > 0 therefore means the database exists. Any failure, including a null
                // connection, lands in the catch and also yields false.
                exist = dbid > 0;
            }
            catch (Exception e)
            {
                exist = false;
            }

            return exist;
        }

        public override void Disconnect()
        {
            // Close runs only on an Open connection, and a broken or already closed one is simply
            // dropped. In every case the field ends up null, so isConnected returns false
            // afterwards and a repeated Disconnect does nothing.
            if (sqlConnection != null)
            {
                if (sqlConnection.State == System.Data.ConnectionState.Open)
                {
                    try
                    {
                        sqlConnection.Close();
                    }
                    catch (Exception)
                    {
                    }
                }

                sqlConnection = null;
            }
        }

        public override void CreateConfigTable()
        {
            // Start a local transaction.
            SqlTransaction trans = sqlConnection.BeginTransaction();
            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                // dBConfiguration.schema is placed directly before the table name with no
                // separator, so it must either be empty or end with its own dot, as in "dbo.".
                // Column definitions come from the inherited GetDBDataType. The statement fails if
                // the table already exists, and that error is rolled back and swallowed.
                string createSPConfig =
                    "CREATE TABLE " + dBConfiguration.schema + sServiceConfigTable + "(" +
                        string.Format("{0} {1},", DBServiceConfig.configId, GetDBDataType(DB_DataType.INT_PRIMARY_KEY)) +
                        string.Format("{0} {1} NOT NULL,", DBServiceConfig.configTag, GetDBDataType(DB_DataType.VARCHAR)) +
                        string.Format("{0} {1}", DBServiceConfig.configValue, GetDBDataType(DB_DataType.NVARCHAR_MAX)) +
                        ");";

                command.Transaction = trans;
                command.CommandText = createSPConfig;
                command.ExecuteNonQuery();

                // Attempt to commit the transaction.
                trans.Commit();
            }
            catch (Exception e)
            {
                // Attempt to roll back the transaction.
                try
                {
                    trans.Rollback();
                }
                catch (Exception ex2)
                {
                }
            }
        }

        public override void ChangeCustomerID()
        {
            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                // Widens customerId in the cloud service table to NVARCHAR(250) without a
                // transaction. A failure, such as the table not existing, is swallowed. Repeating
                // the call changes nothing further, because the column already has that type.
                string changeCustomerIDType = "ALTER TABLE " + dBConfiguration.schema + sCloudServiceTable + " ALTER COLUMN customerId NVARCHAR(250);";

                command.CommandText = changeCustomerIDType;
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
            }
        }

        public override void Update_AddDeleteDate()
        {
            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                // Adds the deleteDate column as VARCHAR through ExecuteSQLQuery, which swallows
                // its own execution errors. This catch therefore sees only errors raised around
                // the call, such as a null connection. Adding a column that already exists fails
                // silently inside ExecuteSQLQuery.
                string addDelDateCol = string.Format("ALTER TABLE {0}{1} ADD {2} {3};", dBConfiguration.schema, sCloudServiceTable,
                    DBServiceConfig.deleteDate, GetDBDataType(DB_DataType.VARCHAR));

                ExecuteSQLQuery(addDelDateCol);
            }
            catch (Exception ex)
            {
            }
        }

        public override void Update_AddOnlinePictureTable()
        {
            // Start a local transaction.
            SqlTransaction trans = sqlConnection.BeginTransaction();
            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                // Creates the cloud service request table. It has an integer primary key, a
                // required INT customerId (which ChangeCustomerID turns into NVARCHAR(250)),
                // TINYINT status and type codes, two NVARCHAR_MAX image columns and a DATETIME
                // request date. SetExtImage later writes imgObj and requestStatus on rows of this
                // table, keyed by cloudServiceId.
                string addCloudUpdateTable =
                    "CREATE TABLE " + dBConfiguration.schema + sCloudServiceTable + "(" +
                        string.Format("{0} {1},", DBServiceConfig.requestId, GetDBDataType(DB_DataType.INT_PRIMARY_KEY)) +
                        string.Format("{0} {1} NOT NULL,", DBServiceConfig.customerId, GetDBDataType(DB_DataType.INT)) +
                        string.Format("{0} {1},", DBServiceConfig.requestStatus, GetDBDataType(DB_DataType.TINYINT)) +
                        string.Format("{0} {1},", DBServiceConfig.cloudServiceId, GetDBDataType(DB_DataType.INT)) +
                        string.Format("{0} {1},", DBServiceConfig.imgObj, GetDBDataType(DB_DataType.NVARCHAR_MAX)) +
                        string.Format("{0} {1},", DBServiceConfig.imgSig, GetDBDataType(DB_DataType.NVARCHAR_MAX)) +
                        string.Format("{0} {1},", DBServiceConfig.requestType, GetDBDataType(DB_DataType.TINYINT)) +
                        string.Format("{0} {1}", DBServiceConfig.requestDate, GetDBDataType(DB_DataType.DATETIME)) +
                        ");";

                command.Transaction = trans;
                command.CommandText = addCloudUpdateTable;
                command.ExecuteNonQuery();

                // Attempt to commit the transaction.
                trans.Commit();
            }
            catch (Exception e)
            {
                // Attempt to roll back the transaction.
                try
                {
                    trans.Rollback();
                }
                catch (Exception ex2)
                {
                }
            }
        }

        public override List<C_DBServiceConfig> GetConfigValues()
        {
            List<C_DBServiceConfig> configValues = new List<C_DBServiceConfig>();

            // Reads every row of the service config table with no filter, so one C_DBServiceConfig
            // is produced per stored row.
            string query = string.Format("SELECT {0},{1},{2} ",
                                DBServiceConfig.configId, DBServiceConfig.configTag, DBServiceConfig.configValue) +
                                "FROM " + dBConfiguration.schema + sServiceConfigTable + ";";
            try
            {
                var conValues = Select(query);
                foreach (var row in conValues)
                {
                    C_DBServiceConfig con = new C_DBServiceConfig();
                    // The casts expect the id to arrive as int and the tag as string. A different
                    // type throws, and the catch then returns the entries read before the bad row.
                    con.id = (int)row[0];
                    con.tag = (row[1] as string);
                    // Stored values are encrypted, because UpdateConfigValue writes
                    // value.Encrypt(), so each value is decrypted on read. A NULL column becomes
                    // "" without calling Decrypt.
                    con.value = (row[2] == null) ? "" : (row[2] as string).Decrypt();
                    configValues.Add(con);
                }
            }
            catch (Exception ex)
            {
            }

            return configValues;
        }

        public override void UpdateConfigValue(C_DBServiceConfig configValue)
        {
            string q = "";
            // An id of 0 marks a new entry and produces an INSERT of tag and value. Any other id
            // updates only the value of that row and leaves its tag unchanged. The new identity is
            // not read back, so configValue.id stays 0 after an insert and a second call with the
            // same object inserts a second row.
            if (configValue.id == 0)
            {
                q = "INSERT INTO " + dBConfiguration.schema + sServiceConfigTable + " " +
                    string.Format("({0},{1}) ", DBServiceConfig.configTag, DBServiceConfig.configValue) +
                    "VALUES (@p0,@p1);";
            }
            else
            {
                q = "UPDATE " + dBConfiguration.schema + sServiceConfigTable + " SET " +
                    string.Format("{0}=@p1 ", DBServiceConfig.configValue) +
                    string.Format("WHERE {0}={1};", DBServiceConfig.configId, configValue.id);
            }

            // Start a local transaction.
            SqlTransaction trans = sqlConnection.BeginTransaction();
            SqlCommand command = sqlConnection.CreateCommand();
            command.Transaction = trans;
            command.CommandText = q;
            if (configValue.id == 0)
            {
                // The tag is bound only for the INSERT, since the UPDATE text has no @p0. A null
                // tag is stored as "".
                command.Parameters.AddWithValue("@p0", configValue.tag ?? "");
            }
            // The value is encrypted before binding. It always goes into @p1, which both statement
            // forms reference.
            command.Parameters.AddWithValue("@p1", configValue.value.Encrypt());
            try
            {
                command.ExecuteNonQuery();
                // Attempt to commit the transaction.
                trans.Commit();
            }
            catch (Exception e)
            {
                // Attempt to roll back the transaction.
                try
                {
                    trans.Rollback();
                }
                catch (Exception ex2)
                {
                }
            }
        }

        //Get CardTypes from Database
        public override List<IDO360_CardType> GetCardTypes()
        {
            // Card types are read in two passes. One query loads every row of IDO360_CardType,
            // then one MAX query per type fills versionNumber. Any exception ends both passes and
            // returns whatever the list holds at that point, which can include types with no
            // version number set.
            List<IDO360_CardType> cardTypes = new List<IDO360_CardType>();
            try
            {
                int dbVer = 0;
                string chkIDOLayoutVer = string.Format("SELECT {0} ", DB_ColumnNames.versionNumber) +
                                        string.Format("from {0}{1} ", dBConfiguration.schema, DB_Tables.IDO360_DBVersion) +
                                        string.Format("WHERE {0}=1;", DB_ColumnNames.versionId);
                // The layout version comes from the row with versionId 1. If that query fails or
                // finds no row, Select yields an empty list, indexing it throws, and the method
                // returns an empty list.
                dbVer = (int)Select(chkIDOLayoutVer)[0][0];
                string query = "";
                // Versions above 25 keep a card type's settings in one JSON column; lower versions
                // store the auto numbering fields in separate columns. With dbVer 26 the query
                // reads settingsJSON, and with dbVer 25 it reads the seven-column form.
                if (dbVer > 25)
                {
                    query = string.Format("SELECT {0},{1},", DB_ColumnNames.cardTypeId, DB_ColumnNames.name) +
                                string.Format("settingsJSON,{0} ", DB_ColumnNames.catId) +
                                string.Format("FROM {0}{1};", dBConfiguration.schema, DB_Tables.IDO360_CardType);
                }
                else
                {
                    query = string.Format("SELECT {0},{1},", DB_ColumnNames.cardTypeId, DB_ColumnNames.name) +
                                string.Format("{0},{1},", DB_ColumnNames.autoNum, DB_ColumnNames.autoNumFrom) +
                                string.Format("{0},{1},", DB_ColumnNames.autoNumTo, DB_ColumnNames.autoNumCol) +
                                string.Format("{0} ", DB_ColumnNames.catId) +
                                string.Format("FROM {0}{1};", dBConfiguration.schema, DB_Tables.IDO360_CardType);
                }
                var layouts = Select(query);
                foreach (var layout in layouts)
                {
                    if (dbVer > 25)
                    {
                        // The JSON is deserialized into a full IDO360_CardType, and then its id,
                        // name and catId are overwritten from the table columns. Those columns
                        // therefore win over any matching values inside the JSON.
                        var ctType = JsonConvert.DeserializeObject(layout[2] as string, typeof(IDO360_CardType)) as IDO360_CardType;
                        ctType.cardTypeId = Convert.ToInt32(layout[0]);
                        ctType.name = layout[1] as string;
                        ctType.catId = Convert.ToInt32(layout[3]);
                        cardTypes.Add(ctType);
                    }
                    else
                    {
                        IDO360_CardType cardType = new IDO360_CardType();
                        cardType.cardTypeId = Convert.ToInt32(layout[0]);
                        cardType.name = layout[1] as string;
                        // autoNum is unboxed as byte, which is how SqlClient returns a TINYINT,
                        // and only the value 1 counts as true. A column of any other type makes
                        // the unboxing throw and ends the read.
                        cardType.autoNum = ((byte)layout[2] == 1);
                        cardType.numFrom = Convert.ToInt32(layout[3]);
                        cardType.numTo = Convert.ToInt32(layout[4]);
                        cardType.autoNumCol = layout[5] as string;
                        cardType.catId = Convert.ToInt32(layout[6]);
                        cardTypes.Add(cardType);
                    }
                }
                for (int gg = 0; gg < cardTypes.Count; gg++)
                {
                    // MAX returns one row even when a card type has no versions. Its NULL arrives
                    // as a null element, and Convert.ToInt32(null) turns that into 0. If
                    // SingleSelect fails and returns an empty list, result[0] throws and ends the
                    // method.
                    query = string.Format("SELECT MAX({0}) ", DB_ColumnNames.versionNumber) +
                            string.Format("FROM {0}{1} ", dBConfiguration.schema, DB_Tables.IDO360_CardTypeVersion) +
                            string.Format("WHERE {0}={1};", DB_ColumnNames.cardTypeId, cardTypes[gg].cardTypeId);

                    var result = SingleSelect(query);
                    cardTypes[gg].versionNumber = Convert.ToInt32(result[0]);
                }
            }
            catch (Exception e)
            {
            }
            return cardTypes;
        }

        public override List<CustomerField> GetCustomerColums(string customerTable, string schema)
        {
            List<CustomerField> colums = new List<CustomerField>();
            // An empty schema defaults to "dbo". This schema is a bare name compared against
            // TABLE_SCHEMA, unlike dBConfiguration.schema, which is used as a prefix.
            if (string.IsNullOrEmpty(schema))
            {
                schema = "dbo";
            }
            // Columns come from INFORMATION_SCHEMA.COLUMNS with no ORDER BY, so their order is
            // whatever the server returns. The table name is quoted through EscStr; the schema is
            // inserted as given.
            string columsqry = "select g.COLUMN_NAME,g.DATA_TYPE,g.CHARACTER_MAXIMUM_LENGTH from INFORMATION_SCHEMA.COLUMNS AS g WHERE g.TABLE_NAME='" +
                                EscStr(customerTable) + "' AND g.TABLE_SCHEMA='" + schema + "';";
            var columsresult = Select(columsqry);

            foreach (var colum in columsresult)
            {
                CustomerField preCol = new CustomerField();
                preCol.name = colum[0] as string;

                string type = colum[1] as string;
                // Maps the SQL Server type name to a DB_DataType. nchar is treated as NVARCHAR,
                // and both varbinary and image map to BLOB. No case produces DECIMAL, so columns
                // read here never get that type.
                switch (type)
                {
                    case "varchar":
                        preCol.type = DB_DataType.VARCHAR;
                        break;

                    case "int":
                        preCol.type = DB_DataType.INT;
                        break;

                    case "varbinary":
                    case "image":
                        preCol.type = DB_DataType.BLOB;
                        break;

                    case "datetime":
                        preCol.type = DB_DataType.DATETIME;
                        break;

                    case "nvarchar":
                        preCol.type = DB_DataType.NVARCHAR;
                        break;

                    case "bigint":
                        preCol.type = DB_DataType.BIGINT;
                        break;

                    case "bit":
                        preCol.type = DB_DataType.BIT;
                        break;

                    case "nchar":
                        preCol.type = DB_DataType.NVARCHAR;
                        break;

                    case "uniqueidentifier":
                        preCol.type = DB_DataType.GUID;
                        break;

                    // Any other type, such as decimal, date or money, is kept by name in
                    // unknownType and reported as VARCHAR. InsertNewCustomerEntry and
                    // UpdateCustomerEntry skip every column with a non-empty unknownType, so such
                    // columns are read but never written.
                    default:
                        {
                            preCol.unknownType = type;
                            preCol.type = DB_DataType.VARCHAR;
                            break;
                        }
                }
                // CHARACTER_MAXIMUM_LENGTH is NULL for numeric, date and similar types, which
                // leaves maxLen unset. For (max) columns SQL Server reports -1, stored as "-1". A
                // varchar(50) column gives "50".
                if (colum[2] != null)
                {
                    int maxLen = Convert.ToInt32(colum[2]);
                    if (maxLen == -1)
                    {
                        preCol.maxLen = "-1";
                    }
                    else
                    {
                        preCol.maxLen = string.Format("{0}", maxLen);
                    }
                }

                colums.Add(preCol);
            }
            return colums;
        }

        public override void GetCustomerEntry(ref CustomerRecord customerData, string schema)
        {
            // With no fields there would be no column list to select, so the record is returned
            // untouched.
            if (customerData.customerDataList.Count == 0)
            {
                return;
            }

            string qCustomerNames = "";
            foreach (var field in customerData.customerDataList)
            {
                // Column names are wrapped in brackets, so names with spaces or reserved words
                // still form valid identifiers.
                qCustomerNames += "[" + field.column.name + "],";
            }

            if (!string.IsNullOrEmpty(qCustomerNames))
            {
                qCustomerNames = qCustomerNames.Remove(qCustomerNames.Length - 1, 1);
            }

            // Only the key value is bound, as @paramIdent. Schema, table and key column names are
            // placed inside brackets.
            string selectCmd = "SELECT " + qCustomerNames + " FROM [" + schema + "].[" +
                                customerData.customerTable + "] WHERE [" + customerData.primaryKeyColumn + "]=@paramIdent;";

            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandText = selectCmd;
                command.Parameters.AddWithValue("@paramIdent", customerData.primaryKeyValue);

                using (SqlDataReader dr = command.ExecuteReader())
                {
                    // Only the first matching row is used. When no row matches, the values in
                    // customerDataList keep whatever they held before the call.
                    if (dr.Read())
                    {
                        if (dr.FieldCount > 0)
                        {
                            List<object> customerEntryRow = new List<object>();
                            for (int i = 0; i < dr.FieldCount; i++)
                            {
                                if (dr.IsDBNull(i))
                                {
                                    customerEntryRow.Add(null);
                                }
                                else
                                {
                                    customerEntryRow.Add(dr.GetValue(i));
                                }
                            }

                            // Values are assigned by position: the i-th selected column belongs to
                            // customerDataList[i]. This holds because the column list was built
                            // from the same list in the same order. NULL columns set the value to
                            // null.
                            for (int i = 0; i < customerData.customerDataList.Count; i++)
                            {
                                customerData.customerDataList[i].value = customerEntryRow[i];
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public override List<string> GetDatabaseTables(string databaseName)
        {
            List<string> retVal = new List<string>();

            try
            {
                // Lists the tables of the named database through that database's own
                // INFORMATION_SCHEMA, so the call works from a connection opened on master.
                // INFORMATION_SCHEMA.TABLES also lists views, so views appear in the result as
                // well.
                string selectCmd = "SELECT table_name FROM [" + databaseName + "].INFORMATION_SCHEMA.TABLES;";
                var result = Select(selectCmd);
                foreach (var r in result)
                {
                    string tableName = r[0] as string;
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        // Names starting with "spt_" are dropped; SQL Server keeps helper tables
                        // with that prefix in master.
                        if (!tableName.StartsWith("spt_"))
                        {
                            retVal.Add(tableName);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return retVal;
        }

        public override List<string> GetSystemDatabases()
        {
            List<string> retVal = new List<string>();

            try
            {
                // sysdatabases has one row per database on the server, so the result holds user
                // databases as well as system ones. NULL or empty names are skipped.
                string selectCmd = "SELECT name from sysdatabases;";

                var result = Select(selectCmd);
                foreach (var r in result)
                {
                    string tableName = r[0] as string;
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        retVal.Add(tableName);
                    }
                }
            }
            catch (Exception e)
            {
            }

            return retVal;
        }

        public override void InsertNewCustomerEntry(ref CustomerRecord entry, string schema)
        {
            string columNames = "";
            string newEntryValStr = "";

            Dictionary<string, object> parameters = new Dictionary<string, object>();

            // Parameters are numbered from @p_1, and the counter rises only when a value is bound.
            // An INT field followed by a DATETIME field therefore become @p_1 and @p_2, while
            // inlined text values take no number.
            int paramNumb = 1;
            string paramStr = string.Format("@p_{0}", paramNumb);

            // A field is written only if it is not the key column, its column is not blocked, and
            // GetCustomerColums recognised its type, leaving unknownType empty.
            foreach (var customerData in entry.customerDataList)
            {
                //autoincrement column name = value comparison is only precaution, an autoincrement column should always have value null
                if (!customerData.column.name.Equals(entry.primaryKeyColumn) && !customerData.column.configuration.isBlocked && string.IsNullOrEmpty(customerData.column.unknownType))
                {
                    if (customerData.value != null)
                    {
                        // A GUID column that already has a value is left out entirely, so the
                        // database default or NULL applies. A GUID column without a value is
                        // filled with NEWID() in the else branch below.
                        if (customerData.column.type == DB_DataType.GUID)
                        {
                            continue;
                        }
                        columNames += "[" + customerData.column.name + "],";
                        if (customerData.column.type == DB_DataType.BIT)
                        {
                            paramStr = string.Format("@p_{0}", paramNumb);
                            paramNumb++;
                            // A bit value is bound as its formatted text, for example true as
                            // "True". SQL Server converts the strings "True" and "False" to 1 and
                            // 0.
                            parameters.Add(paramStr, string.Format("{0}", customerData.value));
                            newEntryValStr += paramStr + ",";
                        }
                        else if (customerData.column.type == DB_DataType.INT ||
                            customerData.column.type == DB_DataType.DECIMAL ||
                             customerData.column.type == DB_DataType.BIGINT)
                        {
                            paramStr = string.Format("@p_{0}", paramNumb);
                            paramNumb++;
                            parameters.Add(paramStr, customerData.value);
                            newEntryValStr += paramStr + ",";
                        }
                        else if (customerData.column.type == DB_DataType.VARCHAR ||
                            customerData.column.type == DB_DataType.NVARCHAR)
                        {
                            // VARCHAR and NVARCHAR values are inlined as quoted literals after
                            // EscStr. NVARCHAR values also take this branch, so their literal has
                            // no N prefix.
                            string conv = customerData.value as string;
                            newEntryValStr += "'" + EscStr(conv) + "',";
                        }
                        else if (customerData.column.type == DB_DataType.DATETIME)
                        {
                            paramStr = string.Format("@p_{0}", paramNumb);
                            paramNumb++;
                            // DATETIME and BLOB values are cast to DateTime and byte[] before
                            // binding. A value of another type throws InvalidCastException before
                            // the transaction starts, and the exception leaves the method.
                            parameters.Add(paramStr, (DateTime)customerData.value);
                            newEntryValStr += paramStr + ",";
                        }
                        else if (customerData.column.type == DB_DataType.BLOB)
                        {
                            paramStr = string.Format("@p_{0}", paramNumb);
                            paramNumb++;
                            parameters.Add(paramStr, ((byte[])customerData.value));
                            newEntryValStr += paramStr + ",";
                        }
                        else if (customerData.column.type == DB_DataType.NVARCHAR ||
                                  customerData.column.type == DB_DataType.NVARCHAR)
                        {
                            string conv = customerData.value as string;
                            newEntryValStr += "N'" + EscStr(conv) + "',";
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                        // Null values of non-GUID types add nothing, so those columns get their
                        // default.
                        if (customerData.column.type == DB_DataType.GUID)
                        {
                            columNames += "[" + customerData.column.name + "],";
                            newEntryValStr += "NEWID(),";
                        }
                    }
                }
            }
            // Both lists end with a comma after their last item, which is removed here. Empty
            // lists stay empty and lead to DEFAULT VALUES below.
            if (!string.IsNullOrEmpty(columNames))
            {
                columNames = columNames.Remove(columNames.Length - 1, 1);
            }
            if (!string.IsNullOrEmpty(newEntryValStr))
            {
                newEntryValStr = newEntryValStr.Remove(newEntryValStr.Length - 1, 1);
            }

            // Inserts the row and captures the generated key through OUTPUT INSERTED into the
            // table variable @generated_keys, then selects the key back by joining it to the
            // customer table. The table variable declares the key as int, so the generated key
            // must fit an int. With no writable values the statement becomes INSERT ... DEFAULT
            // VALUES.
            string identCmd = "declare @generated_keys table([" + entry.primaryKeyColumn + "] int);" +
                        "INSERT INTO [" + schema + "].[" + entry.customerTable + "] " + (String.IsNullOrEmpty(columNames) ? "" : ("(" + columNames + ")")) +
                        " OUTPUT INSERTED.[" + entry.primaryKeyColumn + "] INTO @generated_keys" +
                        ((String.IsNullOrEmpty(newEntryValStr)) ? " DEFAULT VALUES" : " VALUES (" + newEntryValStr + ")") +
                        ";SELECT t.[" + entry.primaryKeyColumn + "] FROM @generated_keys AS g " +
                        "INNER JOIN [" + schema + "].[" + entry.customerTable + "] AS t " +
                        "ON g.[" + entry.primaryKeyColumn + "]=t.[" + entry.primaryKeyColumn + "] WHERE @@ROWCOUNT > 0;";

            // BeginTransaction and the parameter loop sit outside the try, so connection errors
            // propagate. Only execution errors are rolled back and swallowed.
            SqlTransaction trans = sqlConnection.BeginTransaction();
            SqlCommand command = sqlConnection.CreateCommand();
            command.Transaction = trans;
            command.CommandText = identCmd;

            foreach (var d in parameters)
            {
                command.Parameters.AddWithValue(d.Key, d.Value);
            }

            try
            {
                string retVal = "";
                // ExecuteScalar returns the first column of the final SELECT, which is the new
                // key. An identity value of 42 makes primaryKeyValue "42". On failure
                // primaryKeyValue keeps its previous value.
                object result = command.ExecuteScalar();
                trans.Commit();

                if (result != null)
                {
                    retVal = Convert.ToString(result);
                    entry.primaryKeyValue = retVal;
                }
            }
            catch (Exception e)
            {
                // Attempt to roll back the transaction.
                try
                {
                    trans.Rollback();
                }
                catch (Exception ex2)
                {
                }
            }
        }

        /// <summary>
        /// Writes one row to IDO360_Protocol and stores the generated protocolId in entry.entryId.
        /// Everything, including GetDBVersion and the string building, sits inside an outer try, so
        /// a failure shows only as an unchanged entryId.
        /// </summary>
        public override void InsertProtocolEntry(ProtocolEntry entry, string insertVals = "", string insertCols = "")
        {
            try
            {
                int dbVer = GetDBVersion();
                string desc = "";

                // The stored description depends on the kind of entry. recipe_changed stores
                // additionalDesc, virtual_image_saved stores an empty string, and every other kind
                // stores the enum member name.
                if (entry.desc == ProtocolDesc.recipe_changed)
                {
                    desc = entry.additionalDesc;
                }
                else if (entry.desc == ProtocolDesc.virtual_image_saved)
                {
                    desc = "";
                }
                else
                {
                    desc = entry.desc.ToString();
                }

                // userAction, userId, result and dbVer are formatted straight into the statement;
                // text fields are quoted after EscStr, and the date comes from the server through
                // GETDATE(). A cardtype of 0 writes NULL to all three card type columns, and a
                // mappingID of 0 writes NULL. OUTPUT INSERTED returns the new protocolId as the
                // scalar result.
                string insertString = string.Format("INSERT INTO {0}{1} ", dBConfiguration.schema, DB_Tables.IDO360_Protocol) +
                                       string.Format("({0},", Col_Protocol.userAction) +
                                              string.Format("{0},", Col_Protocol.userId) +
                                              string.Format("{0},", Col_Protocol.protocolDate) +
                                              string.Format("{0},", Col_Protocol.result) +
                                              string.Format("{0},", Col_Protocol.description) +
                                              string.Format("{0},", Col_Protocol.customerId) +
                                              string.Format("{0},", Col_Protocol.swVer) +
                                              string.Format("{0},", Col_Protocol.dbVer) +
                                              string.Format("{0},", Col_ProtocolCardtype.cardtypeId) +
                                              string.Format("{0},", Col_ProtocolCardtype.cardtypeVer) +
                                              string.Format("{0},", Col_ProtocolCardtype.cardtypeName) +
                                              string.Format("{0},", Col_Protocol.mappingID) +
                                              string.Format("{0}) ", Col_Protocol.dataJSON) +
                                       string.Format("OUTPUT INSERTED.{0} ", Col_Protocol.protocolId) +
                                       "VALUES " +
                                       string.Format("({0},", entry.userAction) +
                                              string.Format("{0},", entry.userId) +
                                              "GETDATE(),"+
                                              string.Format("{0},", entry.result) +
                                              "'" + EscStr(desc ?? "") + "'," +
                                              "'" + EscStr(entry.customerId ?? "") + "'," +
                                              "'" + EscStr(entry.swVersion ?? "") + "'," +
                                              string.Format("{0},", dbVer) +
                                              ((entry.cardtype == 0) ? "NULL" : entry.cardtype.ToString()) + "," + 
                                              ((entry.cardtype == 0) ? "NULL" : entry.cardtypeVer.ToString()) + "," + 
                                              ((entry.cardtype == 0) ? "NULL" : ("'" + EscStr(entry.cardtypeName.ToString()) + "'")) + "," + 
                                              ((entry.mappingID != 0) ? entry.mappingID.ToString() : "NULL") + 
                                              ",@p1);";



                // Start a local transaction.
                SqlTransaction trans = sqlConnection.BeginTransaction();
                try
                {
                    SqlCommand command = sqlConnection.CreateCommand();
                    command.Transaction = trans;
                    command.CommandText = insertString;
                    // insertVals is the only bound value and fills the dataJSON column. Null or
                    // empty becomes "", so the parameter always has a value.
                    command.Parameters.AddWithValue("@p1", (String.IsNullOrEmpty(insertVals) ? "" : insertVals));

                    //Protocol ID is Bigint in DB
                    var identVal = (BigInteger)Convert.ToInt64(command.ExecuteScalar());

                    trans.Commit();
                    // entryId is set only after the commit succeeds. The scalar is converted to
                    // Int64 and then widened to BigInteger.
                    entry.entryId = identVal;
                }
                catch (Exception e)
                {
                    try
                    {
                        trans.Rollback();
                    }
                    catch (Exception ex2)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        public override bool isConnected()
        {
            // Returns true only for a non-null connection in the Open state; a broken or closed
            // connection reports false.
            if (sqlConnection != null && sqlConnection.State == System.Data.ConnectionState.Open)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the statement without a transaction, so it cannot be used while a local transaction
        /// is pending on the connection. The SqlClient error that would cause is swallowed like any
        /// other.
        /// </summary>
        public override List<List<object>> Select(string selectStatement)
        {
            List<List<object>> retVal = new List<List<object>>();
            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandText = selectStatement;

                using (SqlDataReader dr = command.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        if (dr.FieldCount > 0)
                        {
                            List<object> row = new List<object>();
                            for (int i = 0; i < dr.FieldCount; i++)
                            {
                                // Each row becomes a list with one boxed value per column, with
                                // DBNull mapped to null.
                                if (dr.IsDBNull(i))
                                {
                                    row.Add(null);
                                }
                                else
                                {
                                    row.Add(dr.GetValue(i));
                                }
                            }
                            retVal.Add(row);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
            // An error leaves the rows read so far, often none. An empty list can therefore mean
            // either no rows or a failed query.
            return retVal;
        }

        /// <summary>
        /// Returns the first row only, as one list of column values. It returns an empty list when
        /// there is no row or the query fails, so callers that index element 0 rely on their own
        /// catch for that case. Like Select, it sets no transaction.
        /// </summary>
        public override List<object> SingleSelect(string selectStatement)
        {
            List<object> preRes = new List<object>();
            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandText = selectStatement;

                using (SqlDataReader dr = command.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        if (dr.FieldCount > 0)
                        {
                            for (int i = 0; i < dr.FieldCount; i++)
                            {
                                // Each value replaces the placeholder object, so the list holds
                                // either the column value or null.
                                object rowRes = new object();
                                if (dr.IsDBNull(i))
                                {
                                    rowRes = null;
                                }
                                else
                                {
                                    rowRes = dr.GetValue(i);
                                }

                                preRes.Add(rowRes);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }

            return preRes;
        }

        /// <summary>
        /// Picks a write strategy by whether the target is a view: one UPDATE per field for a view,
        /// one UPDATE for all fields otherwise. Both run inside a single transaction and discard
        /// errors after rolling back.
        /// </summary>
        public override void UpdateCustomerEntry(CustomerRecord customerData, string schema)
        {
            String updateFields = "";

            #region Check if customer table is a view

            bool isView = false;
            // Reads TABLE_TYPE, "BASE TABLE" or "VIEW", from INFORMATION_SCHEMA.TABLES. Here the
            // schema is compared as given, whereas IsView strips dots and defaults to dbo.
            string isViewQry = "select TABLE_TYPE from INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = '" + schema + "' AND TABLE_NAME = '" + EscStr(customerData.customerTable) + "'";
            try
            {
                var result = SingleSelect(isViewQry);

                if (result != null)
                {
                    if (result[0].ToString().Equals("VIEW"))
                    {
                        isView = true;
                    }
                }
            }
            catch (Exception e)
            {
                // When no table or view matches, SingleSelect returns an empty list, result[0]
                // throws, and the method returns without writing. A failed query ends the same
                // way.
                return;
            }

            #endregion Check if customer table is a view

            //VIEW
            if (isView)
            {
                // Start a local transaction.
                SqlTransaction trans = sqlConnection.BeginTransaction();
                bool fail = false;
                // SQL Server lets one UPDATE through a view change columns of only one base table,
                // so each field gets its own statement. The first failing statement stops the
                // loop, and the whole transaction is rolled back.
                foreach (var field in customerData.customerDataList)
                {
                    //autoincrement column name = value comparison is only precaution, an autoincrement column should always have value null
                    if (!field.column.name.Equals(customerData.primaryKeyColumn) &&
                            !field.column.configuration.isBlocked &&
                            field.column.type != DB_DataType.GUID &&
                            string.IsNullOrEmpty(field.column.unknownType))
                    {
                        string updateFieldsI = "[" + field.column.name + "]=";
                        // Each statement binds at most one value, so the name @p_1 serves every
                        // field.
                        string paramStr = "@p_1";
                        DateTime? customerDate = null;
                        byte[] customerBytes = null;
                        object customerValue = null;

                        // Text types are inlined as literals, NVARCHAR with an N prefix. Numbers,
                        // binary data, dates and bits are bound. A null value writes NULL.
                        if (field.value != null)
                        {
                            switch (field.column.type)
                            {
                                case DB_DataType.INT:
                                case DB_DataType.DECIMAL:
                                case DB_DataType.BIGINT:
                                    customerValue = field.value;
                                    updateFieldsI +=
                                        paramStr;
                                    break;

                                case DB_DataType.VARCHAR:
                                    string conv = field.value as string;
                                    updateFieldsI +=
                                        "'" + EscStr(conv) + "'";
                                    break;

                                case DB_DataType.BLOB:
                                    customerBytes = ((byte[])field.value);
                                    updateFieldsI +=
                                        paramStr;
                                    break;

                                case DB_DataType.DATETIME:
                                    customerDate = (DateTime)field.value;
                                    updateFieldsI +=
                                        paramStr;
                                    break;

                                case DB_DataType.NVARCHAR:
                                    string conv2 = field.value as string;
                                    updateFieldsI +=
                                        "N'" + EscStr(conv2) + "'";
                                    break;

                                case DB_DataType.BIT:
                                    // A bit value is bound as formatted text such as "False",
                                    // which SQL Server converts to 0.
                                    customerValue = string.Format("{0}", field.value);
                                    updateFieldsI += paramStr;
                                    break;
                            }
                        }
                        else
                        {
                            updateFieldsI += "NULL";
                        }

                        string updateString =
                                "UPDATE [" + schema + "].[" + customerData.customerTable + "] SET " +
                                updateFieldsI + " WHERE [" + customerData.primaryKeyColumn + "]=@paramIdent;";
                        try
                        {
                            SqlCommand command = sqlConnection.CreateCommand();
                            command.Transaction = trans;
                            command.CommandText = updateString;

                            // At most one of the three holders is set per field, so @p_1 is added
                            // only when the SET clause uses it. Inlined text and NULL need no
                            // parameter.
                            if (customerDate != null)
                            {
                                command.Parameters.AddWithValue(paramStr, customerDate);
                            }
                            if (customerBytes != null)
                            {
                                command.Parameters.AddWithValue(paramStr, customerBytes);
                            }
                            if (customerValue != null)
                            {
                                command.Parameters.AddWithValue(paramStr, customerValue);
                            }
                            command.Parameters.AddWithValue("@paramIdent", customerData.primaryKeyValue);
                            command.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            fail = true;
                            break;
                        }
                    }
                }

                // Rolling back on the first failure undoes every field already written. A failed
                // commit is also followed by a rollback attempt.
                if (fail)
                {
                    try
                    {
                        trans.Rollback();
                    }
                    catch (Exception ex2)
                    {
                    }
                }
                else
                {
                    try
                    {
                        trans.Commit();
                    }
                    catch (Exception e)
                    {
                        try
                        {
                            trans.Rollback();
                        }
                        catch (Exception ex2)
                        {

                        }
                    }
                }
            }
            else
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                // The counter advances only when a parameter is bound. For fields INT, VARCHAR
                // "x", DATETIME and a null BIT the clause reads SET
                // [a]=@p_1,[b]='x',[c]=@p_2,[d]=NULL.
                int paramNumb = 1;
                foreach (var field in customerData.customerDataList)
                {
                    //autoincrement column name = value comparison is only precaution, an autoincrement column should always have value null
                    if (!field.column.name.Equals(customerData.primaryKeyColumn) && !field.column.configuration.isBlocked &&
                                field.column.type != DB_DataType.GUID &&
                                string.IsNullOrEmpty(field.column.unknownType))
                    {
                        updateFields += "[" + field.column.name + "]=";
                        // The name is computed for every field but used only by the bound types.
                        string paramStr = string.Format("@p_{0}", paramNumb);
                        if (field.value != null)
                        {
                            switch (field.column.type)
                            {
                                case DB_DataType.INT:
                                case DB_DataType.DECIMAL:
                                case DB_DataType.BIGINT:
                                    parameters.Add(paramStr, field.value);
                                    updateFields +=
                                        paramStr + ",";
                                    paramNumb++;
                                    break;

                                case DB_DataType.VARCHAR:
                                    string conv = field.value as string;
                                    updateFields +=
                                        "'" + EscStr(conv) + "',";
                                    break;

                                case DB_DataType.BLOB:
                                    parameters.Add(paramStr, ((byte[])field.value));
                                    updateFields +=
                                        paramStr + ",";
                                    paramNumb++;
                                    break;

                                case DB_DataType.DATETIME:
                                    parameters.Add(paramStr, (DateTime)field.value);
                                    updateFields +=
                                        paramStr + ",";
                                    paramNumb++;
                                    break;

                                case DB_DataType.NVARCHAR:
                                    string conv2 = field.value as string;
                                    updateFields +=
                                        "N'" + EscStr(conv2) + "',";
                                    break;

                                case DB_DataType.BIT:
                                    parameters.Add(paramStr, string.Format("{0}", field.value));
                                    updateFields += paramStr + ",";
                                    paramNumb++;
                                    break;
                            }
                        }
                        else
                        {
                            updateFields += "NULL,";
                        }
                    }
                }
                // Removes the trailing comma. With no writable fields updateFields stays empty and
                // the UPDATE has no assignments; its error is rolled back and swallowed.
                if (!string.IsNullOrEmpty(updateFields))
                {
                    updateFields = updateFields.Remove(updateFields.Length - 1, 1);
                }

                // The WHERE clause uses the record's key column, with the key value bound as
                // @paramIdent.
                string updateString =
                        "UPDATE [" + schema + "].[" + customerData.customerTable + "] SET " + updateFields +
                        " WHERE [" + customerData.primaryKeyColumn + "]=@paramIdent;";

                // Start a local transaction.
                SqlTransaction trans = sqlConnection.BeginTransaction();
                try
                {
                    SqlCommand command = sqlConnection.CreateCommand();
                    command.Transaction = trans;
                    command.CommandText = updateString;

                    // Parameters are matched by name, so the order in which they are added does
                    // not matter.
                    foreach (var d in parameters)
                    {
                        command.Parameters.AddWithValue(d.Key, d.Value);
                    }

                    command.Parameters.AddWithValue("@paramIdent", customerData.primaryKeyValue);

                    command.ExecuteNonQuery();

                    trans.Commit();
                }
                catch (Exception e)
                {
                    try
                    {
                        trans.Rollback();
                    }
                    catch (Exception ex2)
                    {
                    }
                }
            }
        }

        //Sets the picture export status in the SP_CloudService
        public override void SetExtImage(int cloudServiceId, string img)
        {
            // Sets imgObj and resets requestStatus to 0 on the row with the given cloudServiceId.
            // An empty or null img writes the literal '' instead of binding a parameter. Otherwise
            // the value is bound under the name formed from ESystemField.sys_picture, which is
            // @sys_picture.
            string updateString =
                        "UPDATE " + dBConfiguration.schema + sCloudServiceTable + " SET " +
                            string.Format("{0}={1},", DBServiceConfig.imgObj,
                                string.IsNullOrEmpty(img) ? "''" : "@" + ESystemField.sys_picture.ToString()) +
                            string.Format("{0}={1} ", DBServiceConfig.requestStatus,
                                0) +
                        "WHERE " +
                            string.Format("{0}={1};", DBServiceConfig.cloudServiceId,
                                cloudServiceId);

            // Start a local transaction.
            SqlTransaction trans = sqlConnection.BeginTransaction();
            SqlCommand command = sqlConnection.CreateCommand();
            command.Transaction = trans;
            command.CommandText = updateString;
            // The parameter is added under the same condition that put its placeholder into the
            // statement, so the two stay in step.
            if (!string.IsNullOrEmpty(img))
            {
                command.Parameters.AddWithValue("@" + ESystemField.sys_picture.ToString(), img);
            }

            try
            {
                command.ExecuteNonQuery();
                // Attempt to commit the transaction.
                trans.Commit();
            }
            catch (Exception e)
            {
                // Attempt to roll back the transaction.
                try
                {
                    trans.Rollback();
                }
                catch (Exception ex2)
                {
                }
            }
        }

        /// <summary>
        /// With hasMatching the picture goes into a column of the customer table itself. Otherwise
        /// it is upserted into IDO360_CustomerTableReference for the customer and mapping, and a
        /// protocol entry is written afterwards. Unlike most methods here, errors reach the caller.
        /// </summary>
        public override void InsertCustomerImage(string customerId, int mappingId, byte[] image, bool hasMatching = false, string columnName = "", bool isBase64 = false, string schema = "", int userid = 1)
        {
            if (hasMatching)
            {
                // Uses the inherited tableName and primaryKey, not values from the caller. schema
                // and columnName are placed inside brackets as given.
                string updateCmd = "UPDATE [" + schema + "].[" + EscStr(tableName) + "] SET ";
                //Update fields
                updateCmd += "[" + columnName + "]=";
                // A null image writes NULL and binds no picture parameter.
                updateCmd += image == null ? "NULL " : "@" + ESystemField.sys_picture.ToString() + " ";
                //Where
                updateCmd += "WHERE [" + primaryKey + "]=@customerIdent;";

                // Start a local transaction.
                SqlTransaction trans = sqlConnection.BeginTransaction();
                SqlCommand command = sqlConnection.CreateCommand();
                command.Transaction = trans;
                command.CommandText = updateCmd;

                #region Write image prams
                //Update values
                if (image != null)
                {
                    // isBase64 stores the picture as a Base64 string instead of raw bytes; for
                    // example the bytes 0x01 0x02 become "AQI=".
                    if (!isBase64)
                    {
                        command.Parameters.AddWithValue("@" + ESystemField.sys_picture.ToString(), image);
                    }
                    else
                    {
                        string imgBase64 = Convert.ToBase64String(image);

                        command.Parameters.AddWithValue("@" + ESystemField.sys_picture.ToString(), imgBase64);
                    }
                }

                //Where Val
                command.Parameters.AddWithValue("@customerIdent", customerId);

                #endregion Write image prams

                try
                {
                    command.ExecuteNonQuery();
                    // Attempt to commit the transaction.
                    trans.Commit();
                }
                catch (Exception e)
                {
                    // Attempt to roll back the transaction.
                    try
                    {
                        trans.Rollback();
                    }
                    catch (Exception ex2)
                    {
                    }
                    // After the rollback the error is rethrown as a new Exception carrying only
                    // the original message, so callers see a plain Exception type.
                    throw new Exception(e.Message);
                }
            }
            else
            {
                // MERGE matches on customerId and mappingId. An existing reference row gets the
                // new picture; otherwise a row with just these three columns is inserted. All
                // three values are bound as parameters.
                string updateCmd = $@"
MERGE {dBConfiguration.schema}{DB_Tables.IDO360_CustomerTableReference} AS target
USING (VALUES (@customerId, @mappingId, @picture)) AS src (customerId, mappingId, picture)
    ON target.{CustomerTableReference.customerID} = src.customerId
   AND target.{CustomerTableReference.mappingID} = src.mappingId
WHEN MATCHED THEN 
    UPDATE SET picture = src.picture
WHEN NOT MATCHED THEN
    INSERT ({CustomerTableReference.customerID}, {CustomerTableReference.mappingID}, picture)
    VALUES (src.customerId, src.mappingId, src.picture);
";
                using (SqlTransaction trans = sqlConnection.BeginTransaction())
                {
                    //Insert or update image
                    using (SqlCommand setImageCmd = sqlConnection.CreateCommand())
                    {
                        setImageCmd.Transaction = trans;
                        setImageCmd.CommandText = updateCmd;
                        setImageCmd.Parameters.AddWithValue("@customerId", customerId);

                        setImageCmd.Parameters.AddWithValue("@mappingId", mappingId);
                        // A null image is bound as DBNull.Value, which clears the stored picture.
                        // A parameter given plain null would count as having no value.
                        if (image == null)
                        {
                            setImageCmd.Parameters.AddWithValue("@picture", DBNull.Value);
                        }
                        else
                        {
                            setImageCmd.Parameters.AddWithValue("@picture", image);
                        }
                        try
                        {
                            setImageCmd.ExecuteNonQuery();
                            trans.Commit();
                        }
                        catch
                        {
                            try
                            {
                                trans.Rollback();
                            }
                            catch
                            { }
                            // After the rollback the original exception is rethrown unchanged, and
                            // the protocol insert below is skipped.
                            throw;
                        }

                        //Insert log
                        string insertString = string.Format("INSERT INTO {0}{1} ", dBConfiguration.schema, DB_Tables.IDO360_Protocol) +
                                           string.Format("({0},", Col_Protocol.userAction) +
                                                  string.Format("{0},", Col_Protocol.userId) +
                                                  string.Format("{0},", Col_Protocol.protocolDate) +
                                                  string.Format("{0},", Col_Protocol.result) +
                                                  string.Format("{0},", Col_Protocol.description) +
                                                  string.Format("{0},", Col_Protocol.customerId) +
                                                  string.Format("{0},", Col_Protocol.swVer) +
                                                  string.Format("{0},", Col_Protocol.dbVer) +
                                                  string.Format("{0},", Col_ProtocolCardtype.cardtypeId) +
                                                  string.Format("{0},", Col_ProtocolCardtype.cardtypeVer) +
                                                  string.Format("{0},", Col_ProtocolCardtype.cardtypeName) +
                                                  string.Format("{0},", Col_Protocol.mappingID) +
                                                  string.Format("{0}) ", Col_Protocol.dataJSON) +
                                           string.Format("OUTPUT INSERTED.{0} ", Col_Protocol.protocolId) +
                                           "VALUES " +
                                           string.Format("({0},", (int)UserAction.EXT_IMG_INSERT) +
                                                  string.Format("{0},", userid) +
                                                  "GETDATE()," +
                                                  "1," +
                                                  string.Format("'{0}',", ProtocolDesc.customer_image) +
                                                  "'" + EscStr(customerId ?? "") + "'," +
                                                  "'-'," +
                                                  string.Format("{0}", 1) + "," +
                                                  "NULL,NULL,NULL," +
                                                  string.Format("{0},", mappingId) +
                                                  "N'[]');";
                        // The same command is reused for the protocol row after the commit, so
                        // this insert is outside the picture transaction. If it fails, the error
                        // propagates but the picture stays stored. The row records action
                        // EXT_IMG_INSERT with result 1, software version "-", database version 1,
                        // no card type and an empty JSON array.
                        setImageCmd.CommandText = insertString;
                        setImageCmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Writes a customer's system fields to IDO360_CustomerTableReference. If no row exists for
        /// the record's mappingID and key it inserts one; otherwise it updates the existing row by
        /// referenceID. Values are partly inlined and partly bound, and the binding loop further
        /// down must add a parameter for every @ placeholder the statement contains.
        /// </summary>
        public override void InsertCustomerReferenceData(CustomerRecord entry, PictureConfiguration pictureConfig)
        {
            //find out if there is a reference entry in SP_Customer already
            string searchObjPos = string.Format("SELECT {0} ", CustomerTableReference.referenceID) +
                                   string.Format("FROM {0}{1} ", dBConfiguration.schema, DB_Tables.IDO360_CustomerTableReference) +
                                   string.Format("WHERE {0}={1} AND {2}='{3}';",
                                        CustomerTableReference.mappingID, entry.mappingID,
                                        CustomerTableReference.customerID, EscStr(entry.primaryKeyValue ?? ""));

            // An empty result means no reference row exists. SingleSelect also returns an empty
            // list on failure, which then leads to an insert attempt.
            var res = SingleSelect(searchObjPos);

            string updateString = "";

            if (res.Count == 0)
            {
                //No reference entry in SP_Customer found, so insert new one
                updateString =
                    string.Format("INSERT INTO {0}{1} ({2},{3},", dBConfiguration.schema, DB_Tables.IDO360_CustomerTableReference,
                                   CustomerTableReference.mappingID, CustomerTableReference.customerID);
                // The column list is built in systemDataList order, and the value loop below walks
                // the same list, so each value lines up with its column.
                foreach (var d in entry.systemDataList)
                {
                    updateString += d.column.systemFieldName + ",";
                }
                // Drops the trailing comma. With an empty systemDataList only the mapping and
                // customer columns remain, and after the second trim the insert is still well
                // formed.
                updateString = updateString.Substring(0, updateString.Length - 1);
                updateString += string.Format(") VALUES ({0},'{1}',", entry.mappingID, EscStr(entry.primaryKeyValue ?? ""));
                foreach (var customerData in entry.systemDataList)
                {
                    // Numbers are inlined, text fields are quoted after EscStr, and binary data,
                    // dates and IO_Order become @ placeholders named after the ESystemField
                    // member. Example: with mappingID 2, key "17", IO_Status 1 and a picture, the
                    // values read (2,'17',1,@sys_picture).
                    switch (customerData.column.systemField)
                    {
                        case ESystemField.IO_Status:
                            updateString += (customerData.value == null) ? "NULL," : customerData.value + ",";
                            break;
                        case ESystemField.sys_cardId:
                            updateString += (customerData.value == null) ? "NULL," : customerData.value + ",";
                            break;
                        case ESystemField.sys_cardType:
                            // The card type comes from entry.cardtype, not from the field's own
                            // value, and 0 writes NULL.
                            updateString += (entry.cardtype == 0) ? "NULL," : entry.cardtype.ToString() + ",";
                            break;
                        case ESystemField.sys_picture:
                        case ESystemField.ExtPicture_Data:
                            updateString += (customerData.value == null) ? "NULL," : "@" + customerData.column.systemField.ToString() + ",";
                            break;
                        case ESystemField.IO_Time:
                        case ESystemField.IO_Counter:
                            updateString += (customerData.value == null) ? "NULL," : customerData.value + ",";
                            break;
                        case ESystemField.IO_ExportDate:
                        case ESystemField.IO_ExportImgDate:
                        case ESystemField.sys_updatedDate:
                            updateString += (customerData.value == null) ? "NULL," : "@" + customerData.column.systemField.ToString() + ",";
                            break;
                        case ESystemField.IO_Job:
                            updateString += (customerData.value == null) ? "NULL," : "'" + EscStr(customerData.value.ToString()) + "',";
                            break;
                        case ESystemField.IO_Job2:
                            updateString += (customerData.value == null) ? "NULL," : "'" + EscStr(customerData.value.ToString()) + "',";
                            break;
                        case ESystemField.IO_AlbumId:
                            updateString += (customerData.value == null) ? "NULL," : customerData.value + ",";
                            break;
                        case ESystemField.IO_Order:
                            updateString += (customerData.value == null) ? "NULL," : "@" + customerData.column.systemField.ToString() + ",";
                            break;
                        case ESystemField.IO_Motif:
                            updateString += (customerData.value == null) ? "NULL," : "'" + EscStr(customerData.value.ToString()) + "',";
                            break;
                        // CustomerHash and CardUpdateRequired always start as NULL in a new row;
                        // only the update branch writes their values.
                        case ESystemField.CustomerHash:
                            updateString += "NULL,";
                            break;
                        case ESystemField.CardUpdateRequired:
                            updateString += "NULL,";
                            break;
                        // every listed column needs a value; fields not written here start empty
                        default:
                            updateString += "NULL,";
                            break;
                    }
                }
                updateString = updateString.Substring(0, updateString.Length - 1);
                updateString += ");";
            }
            else
            {
                //Reference entry in SP_Customer already exists, so update the entry
                int referenceID = (int)res[0];
                // The update lists only the fields that have a case below. System fields without
                // one, such as ExtPicture_Sig, keep their current values in the existing row. The
                // referenceID found by the lookup is cast to int.
                updateString = string.Format("UPDATE {0}{1} SET ", dBConfiguration.schema, DB_Tables.IDO360_CustomerTableReference);
                foreach (var customerData in entry.systemDataList)
                {
                    switch (customerData.column.systemField)
                    {
                        case ESystemField.IO_Status:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (customerData.value == null) ? "NULL," : customerData.value + ",";
                            break;
                        case ESystemField.sys_cardId:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (customerData.value == null) ? "NULL," : customerData.value + ",";
                            break;
                        case ESystemField.sys_cardType:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (entry.cardtype == 0) ? "NULL," : entry.cardtype.ToString() + ",";
                            break;
                        case ESystemField.sys_picture:
                        case ESystemField.ExtPicture_Data:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (customerData.value == null) ? "NULL," : "@" + customerData.column.systemField.ToString() + ",";
                            break;
                        case ESystemField.IO_Time:
                        case ESystemField.IO_Counter:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (customerData.value == null) ? "NULL," : customerData.value + ",";
                            break;
                        case ESystemField.IO_ExportDate:
                        case ESystemField.IO_ExportImgDate:
                        case ESystemField.sys_updatedDate:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (customerData.value == null) ? "NULL," : "@" + customerData.column.systemField.ToString() + ",";
                            break;
                        case ESystemField.IO_Job:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (customerData.value == null) ? "NULL," : "'" + EscStr(customerData.value.ToString()) + "',";
                            break;
                        case ESystemField.IO_Job2:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (customerData.value == null) ? "NULL," : "'" + EscStr(customerData.value.ToString()) + "',";
                            break;
                        case ESystemField.IO_AlbumId:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (customerData.value == null) ? "NULL," : customerData.value + ",";
                            break;
                        case ESystemField.IO_Order:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (customerData.value == null) ? "NULL," : "@" + customerData.column.systemField.ToString() + ",";
                            break;
                        case ESystemField.IO_Motif:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (customerData.value == null) ? "NULL," : "'" + EscStr(customerData.value.ToString()) + "',";
                            break;
                        case ESystemField.CustomerHash:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (customerData.value == null) ? "NULL," : "@" + customerData.column.systemField.ToString() + ",";
                            break;
                        case ESystemField.CardUpdateRequired:
                            updateString += customerData.column.systemFieldName + "=";
                            updateString += (customerData.value == null) ? "NULL," : customerData.value + ",";
                            break;
                    }
                }
                // Removes the final comma and targets the row found above by referenceID.
                updateString = updateString.Substring(0, updateString.Length - 1);
                updateString += string.Format(" WHERE {0}={1};", CustomerTableReference.referenceID, referenceID);
            }

            // Start a local transaction.
            SqlTransaction trans = sqlConnection.BeginTransaction();
            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                command.Transaction = trans;
                command.CommandText = updateString;

                // Adds a parameter for each non-null field that has an @ placeholder in either
                // branch. IO_Motif, ExtPicture_Sig, CardUpdateRequired and IO_Status get no
                // parameter, because their values are inlined or not written.
                foreach (var customerData in entry.systemDataList)
                {
                    switch (customerData.column.systemField)
                    {
                        case ESystemField.sys_picture:
                            if (customerData.value != null)
                            {
                                if (pictureConfig.picturesInFile)
                                {
                                    // the global setting is set to have the picture as file
                                    // in the filesystem so we add any fake binary data, which should
                                    // be ignored
                                    byte[] dummy = { 0x01 };
                                    command.Parameters.AddWithValue("@" + customerData.column.systemField.ToString(), dummy);
                                }
                                else
                                {
                                    byte[] data = (byte[])customerData.value;
                                    command.Parameters.AddWithValue("@" + customerData.column.systemField.ToString(), data);
                                }
                            }
                            break;

                        case ESystemField.ExtPicture_Data:
                            if (customerData.value != null)
                            {
                                byte[] data = (byte[])customerData.value;
                                command.Parameters.AddWithValue("@" + customerData.column.systemField.ToString(), data);
                            }
                            break;

                        case ESystemField.IO_ExportDate:
                            if (customerData.value != null)
                            {
                                // The date is cast to DateTime, so an IO_ExportDate value of
                                // another type throws and the whole write is rolled back.
                                command.Parameters.AddWithValue("@" + customerData.column.systemField.ToString(), (DateTime)customerData.value);
                            }
                            break;

                        case ESystemField.IO_Order:
                        case ESystemField.CustomerHash:
                        case ESystemField.IO_ExportImgDate:
                        case ESystemField.sys_updatedDate:
                            if (customerData.value != null)
                            {
                                command.Parameters.AddWithValue("@" + customerData.column.systemField.ToString(), customerData.value);
                            }
                            break;

                        case ESystemField.IO_Motif:
                            break;

                        case ESystemField.ExtPicture_Sig:
                            break;

                        case ESystemField.CardUpdateRequired:
                            break;

                        case ESystemField.IO_Status:
                            break;
                    }
                }
                command.ExecuteNonQuery();
                // Attempt to commit the transaction.
                trans.Commit();
            }
            catch (Exception e)
            {
                // Attempt to roll back the transaction.
                try
                {
                    trans.Rollback();
                }
                catch (Exception ex2)
                {
                }
            }
        }

        /// <summary>
        /// Rewrites the hardware id, license key, serial number and commission name of the license
        /// row with the given id. Text values are inlined after EscStr, the key and commission name
        /// as N literals. date_update is bound to the local DateTime.Now.
        /// </summary>
        public override void UpdateLicense(IDOLicense license)
        {
            string updateLicense = string.Format("UPDATE {0}{1} ", dBConfiguration.schema, DB_Tables.IDO360_License) +
                                    "SET " +
                                    string.Format("{0}='{1}',", LicenseTable.hardwareid, EscStr(license.physicalAddr)) +
                                    string.Format("{0}=N'{1}',", LicenseTable.license, EscStr(license.regKey)) +
                                    string.Format("{0}=@insertDate,", LicenseTable.date_update) +
                                    string.Format("{0}='{1}',", LicenseTable.licenseSNR, EscStr(license.serialNumber)) +
                                    string.Format("{0}=N'{1}' ", LicenseTable.commissionName, EscStr(license.commissionName)) +
                                    "WHERE " + string.Format("{0}={1};", LicenseTable.licenseId, license.id);

            // Start a local transaction.
            SqlTransaction trans = sqlConnection.BeginTransaction();
            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                command.Transaction = trans;
                command.CommandText = updateLicense;
                command.Parameters.AddWithValue("@insertDate", DateTime.Now);

                command.ExecuteNonQuery();
                // Attempt to commit the transaction.
                trans.Commit();
            }
            catch (Exception e)
            {
                // Attempt to roll back the transaction.
                try
                {
                    trans.Rollback();
                }
                catch (Exception ex2)
                {
                }
            }
        }

        /// <summary>
        /// Replaces all "'" with "''" to avoid errors when customer names contain a "'" and they are used in queries
        /// </summary>
        /// <param name="value">the string to escape</param>
        /// <returns>escaped string</returns>
        private string EscStr(string value)
        {
            // Doubles every single quote so the value can sit inside a '...' literal: "it's"
            // becomes "it''s". Other characters are untouched, and a null value throws
            // NullReferenceException, so callers that may hold null pass value ?? "" first.
            return value.Replace("'", "''");
        }

        public override void CreateAutoExportTable()
        {
            try
            {
                SqlCommand command = sqlConnection.CreateCommand();

                // Creates the auto export table with a BIGINT_PRIMARY_KEY id, INT event, card
                // type, mapping and customer columns, NVARCHAR_MAX old and new JSON, and an
                // NVARCHAR status. It runs without a transaction, and if the table already exists
                // the statement fails silently.
                string createTable =
                    "CREATE TABLE " + dBConfiguration.schema + AutoExportLibrary.autoExportTable + "(" +
                        string.Format("{0} {1},", AutoExportTable.autoExportID, GetDBDataType(DB_DataType.BIGINT_PRIMARY_KEY)) +
                        string.Format("{0} {1},", AutoExportTable.exportEvent, GetDBDataType(DB_DataType.INT)) +
                        string.Format("{0} {1},", AutoExportTable.cardtypeID, GetDBDataType(DB_DataType.INT)) +
                        string.Format("{0} {1},", AutoExportTable.mappingID, GetDBDataType(DB_DataType.INT)) +
                        string.Format("{0} {1},", AutoExportTable.customerID, GetDBDataType(DB_DataType.INT)) +
                        string.Format("{0} {1},", AutoExportTable.oldDataJSON, GetDBDataType(DB_DataType.NVARCHAR_MAX)) +
                        string.Format("{0} {1},", AutoExportTable.newDataJSON, GetDBDataType(DB_DataType.NVARCHAR_MAX)) +
                        string.Format("{0} {1}", AutoExportTable.exportStatus, GetDBDataType(DB_DataType.NVARCHAR)) +
                        ");";

                command.CommandText = createTable;

                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
            }
        }

        public override void DeleteAutoExportTable()
        {
            try
            {
                SqlCommand command = sqlConnection.CreateCommand();

                // Drops the auto export table without a transaction; a missing table raises an
                // error that the empty catch absorbs.
                string delTable =
                    "DROP TABLE " + dBConfiguration.schema + AutoExportLibrary.autoExportTable + ";";

                command.CommandText = delTable;

                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
            }
        }

        public override void InsertAutoExportValues(ExportAction action, int cardtypeId, int mappingId, string oldData, string newData)
        {
            SqlCommand command = sqlConnection.CreateCommand();

            // Inlines the event, card type and mapping and binds the two JSON strings. customerID
            // and exportStatus are not written, so they take their defaults or NULL.
            string insertString = "INSERT INTO " + dBConfiguration.schema + AutoExportLibrary.autoExportTable + " (" +
                string.Format("{0},", AutoExportTable.exportEvent) +
                string.Format("{0},", AutoExportTable.cardtypeID) +
                string.Format("{0},", AutoExportTable.mappingID) +
                string.Format("{0},", AutoExportTable.oldDataJSON) +
                string.Format("{0}", AutoExportTable.newDataJSON) +
                ") VALUES (" +
                    string.Format("{0},", (int)action) +
                    string.Format("{0},", cardtypeId) +
                    string.Format("{0},", mappingId) +
                    "@pOldData,@pNewData);";

            command.CommandText = insertString;
            // AddWithValue with a null string leaves the parameter without a value. The execute
            // error that follows is swallowed, so no row is written.
            command.Parameters.AddWithValue("@pOldData", oldData);
            command.Parameters.AddWithValue("@pNewData", newData);

            try
            {
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
            }
        }

        public override bool TableExists(string tableName)
        {
            string command = "";


            SqlCommand testCmd = sqlConnection.CreateCommand();
            try
            {
                // OBJECT_ID with type 'U' finds only user tables, so a view of the same name
                // reports false. The object name is dBConfiguration.schema plus the escaped table
                // name, and the CASE yields 1 or 0 as an int, which the cast expects.
                command = "SELECT CASE WHEN OBJECT_ID('" + dBConfiguration.schema + EscStr(tableName) + "', 'U') IS NOT NULL THEN 1 ELSE 0 END";

                testCmd.CommandText = command;
                int res = (int)testCmd.ExecuteScalar();

                return res == 1;
            }
            catch (Exception testEx)
            {
                // A query error, such as an unknown schema, returns false. A null connection fails
                // earlier in CreateCommand, outside the try, and propagates.
                return false;
            }
        }

        /// <summary>
        /// Allocates the next card number for the record across all card types of this mapping,
        /// except types whose layout uses auto numbering. It writes the number into the record and
        /// its reference row and returns whether that succeeded. TABLOCKX with HOLDLOCK keeps an
        /// exclusive lock on IDO360_CustomerTableReference until the transaction ends, so
        /// concurrent allocations wait instead of reading the same maximum.
        /// </summary>
        public override bool GetGlobalMaxNumber(List<IDO360_CardType> layouts, ref CustomerRecord customerData, BigInteger from, BigInteger to)
        {
            bool isOk = true;

            // Start a local transaction.
            using (SqlTransaction trans = sqlConnection.BeginTransaction())
            {
                try
                {
                    //SELECT MAX(sys_CardID),sys_CardType  FROM [SP_Customer] WHERE sys_MappingID=2 GROUP BY sys_CardType;
                    string getMaxCardNumbers = string.Format("SELECT MAX([{0}]),[{1}] ", RequiredCustomerFields.cardId, RequiredCustomerFields.cardType) +
                                               string.Format("FROM {0}[{1}] WITH (TABLOCKX, HOLDLOCK) ", dBConfiguration.schema, DB_Tables.IDO360_CustomerTableReference) +
                                               "WHERE " +
                                                    string.Format("[{0}]={1} ", CustomerTableReference.mappingID, mappingID) +
                                                    string.Format("GROUP BY [{0}];", RequiredCustomerFields.cardType);

                    // The query returns one row per card type holding that type's highest card id
                    // and the type id. A NULL card id or NULL type becomes 0 below.
                    SqlCommand command = sqlConnection.CreateCommand();
                    command.Transaction = trans;
                    command.CommandText = getMaxCardNumbers;

                    List<List<object>> maxCardNums = new List<List<object>>();
                    using (SqlDataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            if (dr.FieldCount > 0)
                            {
                                List<object> row = new List<object>();
                                for (int i = 0; i < dr.FieldCount; i++)
                                {
                                    if (dr.IsDBNull(i))
                                    {
                                        row.Add(null);
                                    }
                                    else
                                    {
                                        row.Add(dr.GetValue(i));
                                    }
                                }
                                maxCardNums.Add(row);
                            }
                        }
                    }
                    List<BigInteger> validNumbers = new List<BigInteger>();
                    foreach (var rRow in maxCardNums)
                    {
                        int cardTypeid = (rRow[1] == null) ? 0 : Convert.ToInt32(rRow[1]);
                        BigInteger cardid = (rRow[0] == null) ? new BigInteger(0) : BigInteger.Parse(rRow[0].ToString());

                        bool skip = false;
                        // A type whose layout has autoNum set is left out of the maximum; types
                        // not found in layouts are included.
                        foreach (var l in layouts)
                        {
                            if (l.autoNum && l.cardTypeId == cardTypeid)
                            {
                                skip = true;
                                break;
                            }
                        }
                        if (!skip)
                        {
                            validNumbers.Add(cardid);
                        }
                    }

                    if (validNumbers.Count > 0)
                    {
                        // After sorting, the last element is the overall maximum, and Distinct
                        // does not change that. Example: rows (1500, type 3) and (2200, type 5),
                        // with type 5 auto numbered, leave [1500], so number is 1500.
                        validNumbers = validNumbers.OrderBy(x => x).Distinct().ToList();
                    }

                    BigInteger number = 0;
                    if (validNumbers.Count > 0)
                    {
                        number = validNumbers[validNumbers.Count - 1];
                    }

                    // Range rule with from 1000 and to 2000: a maximum of 1500 gives 1501, a
                    // maximum of 0 or anything below 1000 gives 1000, and 2000 or more fails.
                    // Because the check is number < to, a maximum of 1999 still yields 2000, so to
                    // itself is the last number handed out.
                    if (number < to && number >= from)
                    {
                        number++;
                    }
                    else if (number < from)
                    {
                        number = from;
                    }
                    else
                    {
                        isOk = false;
                    }

                    //update customer table
                    if (isOk)
                    {
                        // SetCardId changes customerData before the reference row is found. A
                        // false return caused by a missing reference row therefore still leaves
                        // the new number in the record.
                        DBWrapper.SetCardId(number, ref customerData);

                        //Update reference table
                        getMaxCardNumbers = string.Format("SELECT {0} ", CustomerTableReference.referenceID) +
                                               string.Format("FROM {0}{1} ", dBConfiguration.schema, DB_Tables.IDO360_CustomerTableReference) +
                                               "WHERE " +
                                                    string.Format("{0}={1} AND {2}='{3}';", CustomerTableReference.mappingID, mappingID,
                                                    CustomerTableReference.customerID, EscStr(customerData.primaryKeyValue ?? ""));
                        command.CommandText = getMaxCardNumbers;
                        // ExecuteScalar gives null when no reference row matches. Null differs
                        // from DBNull.Value, so it reaches Convert.ToInt32, which turns it into 0,
                        // and the call is marked as failed.
                        object res = command.ExecuteScalar();

                        int referenceID = (res != System.DBNull.Value) ? Convert.ToInt32(res) : 0;
                        if (referenceID > 0)
                        {
                            getMaxCardNumbers = string.Format("UPDATE {0}[{1}] ", dBConfiguration.schema, DB_Tables.IDO360_CustomerTableReference) +
                                                   "SET " +
                                                        string.Format("{0}={1} WHERE {2}={3};", RequiredCustomerFields.cardId, number,
                                                        CustomerTableReference.referenceID, referenceID);
                            command.CommandText = getMaxCardNumbers;
                            command.ExecuteNonQuery();
                        }
                        else
                        {
                            isOk = false;
                        }
                    }

                    // Commit also runs when isOk is false. In that case nothing was written, and
                    // the commit only ends the transaction and releases the table lock.
                    trans.Commit();
                }
                catch (Exception e)
                {
                    // Any error rolls back everything, including the card id update, and returns
                    // false; customerData may already hold the new number.
                    isOk = false;

                    // Attempt to roll back the transaction.
                    trans.Rollback();
                }
            }

            return isOk;
        }

        /// <summary>
        /// Performs the same allocation as GetGlobalMaxNumber, but the maximum is taken only over
        /// rows with this cardTypeId and mappingID. The same exclusive table lock applies, and the
        /// same range rule and reference row update follow.
        /// </summary>
        public override bool GetMaxCardnumber(int cardTypeId, ref CustomerRecord customerData, BigInteger from, BigInteger to)
        {
            bool isOk = true;

            // Start a local transaction.
            using (SqlTransaction trans = sqlConnection.BeginTransaction())
            {
                try
                {
                    //SELECT MAX(sys_CardID) FROM [SP_Customer] WHERE sys_CardType=5 AND sys_MappingID=2
                    string getMaxCardNumber = string.Format("SELECT MAX([{0}]) ", RequiredCustomerFields.cardId) +
                                              string.Format("FROM {0}[{1}] WITH (TABLOCKX, HOLDLOCK) ", dBConfiguration.schema, DB_Tables.IDO360_CustomerTableReference) +
                                              "WHERE " +
                                                    string.Format("[{0}]={1} AND [{2}]={3}", RequiredCustomerFields.cardType, cardTypeId,
                                                                    CustomerTableReference.mappingID, mappingID);
                    SqlCommand command = sqlConnection.CreateCommand();
                    command.Transaction = trans;
                    command.CommandText = getMaxCardNumber;
                    object res = command.ExecuteScalar();

                    // MAX without GROUP BY always yields one row, DBNull when nothing matches. A
                    // card type with no cards therefore starts from 0 and receives from, or 1 when
                    // from is 0.
                    BigInteger number = (res != System.DBNull.Value) ? BigInteger.Parse(res.ToString()) : 0;

                    if (number < to && number >= from)
                    {
                        number++;
                    }
                    else if (number < from)
                    {
                        number = from;
                    }
                    else
                    {
                        isOk = false;
                    }

                    //update customer table
                    if (isOk)
                    {
                        DBWrapper.SetCardId(number, ref customerData);

                        //Update reference table
                        getMaxCardNumber = string.Format("SELECT {0} ", CustomerTableReference.referenceID) +
                                               string.Format("FROM {0}{1} ", dBConfiguration.schema, DB_Tables.IDO360_CustomerTableReference) +
                                               "WHERE " +
                                                    string.Format("{0}={1} AND {2}='{3}';", CustomerTableReference.mappingID, mappingID,
                                                    CustomerTableReference.customerID, EscStr(customerData.primaryKeyValue ?? ""));
                        command.CommandText = getMaxCardNumber;
                        object referenceIdResult = command.ExecuteScalar();

                        int referenceID = (referenceIdResult != System.DBNull.Value) ? Convert.ToInt32(referenceIdResult) : 0;
                        if (referenceID > 0)
                        {
                            getMaxCardNumber = string.Format("UPDATE {0}[{1}] ", dBConfiguration.schema, DB_Tables.IDO360_CustomerTableReference) +
                                                   "SET " +
                                                        string.Format("{0}={1} WHERE {2}={3};", RequiredCustomerFields.cardId, number,
                                                        CustomerTableReference.referenceID, referenceID);
                            command.CommandText = getMaxCardNumber;
                            command.ExecuteNonQuery();
                        }
                        else
                        {
                            isOk = false;
                        }
                    }

                    trans.Commit();
                }
                catch (Exception e)
                {
                    isOk = false;

                    // Attempt to roll back the transaction.
                    trans.Rollback();
                }
            }

            return isOk;
        }

        private bool IsView(string table, string schema)
        {
            bool isView = false;
            // An empty schema becomes dbo, and dots are removed, so "dbo." becomes "dbo" to match
            // TABLE_SCHEMA.
            string command = "select TABLE_TYPE from INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = '" + (string.IsNullOrEmpty(schema) ? "dbo" : schema.Replace(".", "")) + "' AND TABLE_NAME = '" + EscStr(table) + "'";
            try
            {
                var result = SingleSelect(command);

                // An unknown table gives an empty list, result[0] throws, and the catch leaves
                // isView false.
                if (result != null)
                {
                    if (result[0].ToString().Equals("VIEW"))
                    {
                        isView = true;
                    }
                }
            }
            catch (Exception e)
            {
            }
            return isView;
        }

        /// <summary>
        /// Writes exported column values into an external table inside one transaction. It first
        /// looks up an existing row by the export identifier, then inserts a new row when none was
        /// found and CanCreateEntries allows it, and otherwise updates by identifier. Errors roll
        /// back and are rethrown as a new Exception carrying the original message.
        /// </summary>
        public override void ExportToDatabase(DatabaseExportSettings databaseExportSettings, List<ExportColumn> columns, string IdentifierValue, bool CanCreateEntries)
        {
            // IsView runs before BeginTransaction because its SingleSelect sets no transaction,
            // which SqlClient refuses once a transaction is pending.
            bool isView = IsView(databaseExportSettings.ExportTable, databaseExportSettings.ExportConnection.schema);

            using (SqlTransaction trans = sqlConnection.BeginTransaction())
            {
                try
                {
                    string exportTableRowId = "";

                    // An empty export schema becomes "dbo.". The schema keeps its trailing dot
                    // here, and IsVarbinary receives it with the dots removed.
                    string schema = String.IsNullOrEmpty(databaseExportSettings.ExportConnection.schema) ? "dbo." : (databaseExportSettings.ExportConnection.schema + ".");
                    // The lookup runs only when both the identifier value and the identifier
                    // column are set. Otherwise exportTableRowId stays empty, and the code
                    // continues as if no row existed.
                    if (!string.IsNullOrEmpty(IdentifierValue) && !string.IsNullOrEmpty(databaseExportSettings.ExportIdentifier))
                    {
                        string selectCmd = "SELECT [" + databaseExportSettings.ExportIdentifier + "] FROM " + schema + "[" + databaseExportSettings.ExportTable + "] WHERE [" + databaseExportSettings.ExportIdentifier + "]=@WhereValue;";

                        SqlCommand command = sqlConnection.CreateCommand();
                        command.Transaction = trans;
                        command.CommandText = selectCmd;

                        command.Parameters.AddWithValue("@WhereValue", IdentifierValue);
                        List<object> rows = new List<object>();
                        using (SqlDataReader dr = command.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (dr.IsDBNull(0))
                                {
                                    rows.Add(null);
                                }
                                else
                                {
                                    rows.Add(dr.GetValue(0));
                                }
                            }
                        }
                        // More than one match aborts the whole export through the rollback in the
                        // catch.
                        if (rows.Count > 1)
                        {
                            throw new Exception("Multiple entries found in export table for identifier:" + IdentifierValue);
                        }
                        else if (rows.Count == 1)
                        {
                            if (rows[0] != null)
                            {
                                exportTableRowId = rows[0].ToString();
                            }
                        }
                    }

                    // A row is inserted only when none was found and CanCreateEntries is true.
                    // When none was found and creation is not allowed, the update branch runs and
                    // its WHERE matches nothing.
                    if (string.IsNullOrEmpty(exportTableRowId) && CanCreateEntries)
                    {
                        List<string> columnNames = new List<string>();
                        List<string> insertVals = new List<string>();
                        foreach (var exportColumn in columns)
                        {
                            if (exportColumn.value != null)
                            {
                                // Only non-null values are written, each bound under @p followed
                                // by the column name.
                                columnNames.Add("[" + exportColumn.columnName + "]");
                                insertVals.Add("@p" + exportColumn.columnName);
                            }
                        }
                        String columnNamesStr = string.Join(",", columnNames);
                        String insertValsStr = string.Join(",", insertVals);

                        string insertString = "INSERT INTO " + schema + "[" + databaseExportSettings.ExportTable + "] (" + columnNamesStr + ") VALUES (" + insertValsStr + ");";
                        SqlCommand command = sqlConnection.CreateCommand();
                        command.Transaction = trans;
                        command.CommandText = insertString;
                        foreach (var exportColumn in columns)
                        {
                            if (exportColumn.value != null)
                            {
                                // Each column's type is checked in INFORMATION_SCHEMA inside the
                                // open transaction. For varbinary the value is taken as a Base64
                                // string and decoded, so "AQI=" is stored as the bytes 0x01 0x02.
                                if (IsVarbinary(schema.Replace(".", ""), databaseExportSettings.ExportTable, exportColumn.columnName, trans))
                                {
                                    command.Parameters.AddWithValue("@p" + exportColumn.columnName, Convert.FromBase64String(exportColumn.value.ToString()));
                                }
                                else
                                {
                                    command.Parameters.AddWithValue("@p" + exportColumn.columnName, exportColumn.value);
                                }
                            }
                        }

                        command.ExecuteNonQuery();
                    }
                    else
                    {
                        // For a view each column is updated by its own statement, since one UPDATE
                        // through a view can change only one base table. The command is reused,
                        // and its parameters are cleared before each statement.
                        if (isView)
                        {
                            SqlCommand command = sqlConnection.CreateCommand();
                            command.Transaction = trans;
                            foreach (var exportColumn in columns)
                            {
                                if (exportColumn.value != null)
                                {
                                    string updateString =
                                            "UPDATE " + schema + "[" + databaseExportSettings.ExportTable + "] SET " +
                                            "[" + exportColumn.columnName + "]=@p" + exportColumn.columnName +
                                            " WHERE [" + databaseExportSettings.ExportIdentifier + "]=@WhereValue;";

                                    command.CommandText = updateString;
                                    command.Parameters.Clear();
                                    command.Parameters.AddWithValue("@WhereValue", IdentifierValue);
                                    if (IsVarbinary(schema.Replace(".", ""), databaseExportSettings.ExportTable, exportColumn.columnName, trans))
                                    {
                                        command.Parameters.AddWithValue("@p" + exportColumn.columnName, Convert.FromBase64String(exportColumn.value.ToString()));
                                    }
                                    else
                                    {
                                        command.Parameters.AddWithValue("@p" + exportColumn.columnName, exportColumn.value);
                                    }
                                    command.ExecuteNonQuery();
                                }
                            }
                        }
                        else
                        {
                            // For a table a single UPDATE sets all non-null columns at once.
                            List<string> insertNameValPairs = new List<string>();
                            foreach (var exportColumn in columns)
                            {
                                if (exportColumn.value != null)
                                {
                                    insertNameValPairs.Add("[" + exportColumn.columnName + "]=@p" + exportColumn.columnName);
                                }
                            }

                            string insertNameValPairsStr = string.Join(",", insertNameValPairs);

                            string updateString =
                            "UPDATE " + schema + "[" + databaseExportSettings.ExportTable + "] SET " + insertNameValPairsStr +
                                    " WHERE [" + databaseExportSettings.ExportIdentifier + "]=@WhereValue;";

                            SqlCommand command = sqlConnection.CreateCommand();
                            command.Transaction = trans;
                            command.CommandText = updateString;
                            command.Parameters.AddWithValue("@WhereValue", IdentifierValue);
                            foreach (var exportColumn in columns)
                            {
                                if (exportColumn.value != null)
                                {
                                    if (IsVarbinary(schema.Replace(".", ""), databaseExportSettings.ExportTable, exportColumn.columnName, trans))
                                    {
                                        command.Parameters.AddWithValue("@p" + exportColumn.columnName, Convert.FromBase64String(exportColumn.value.ToString()));
                                    }
                                    else
                                    {
                                        command.Parameters.AddWithValue("@p" + exportColumn.columnName, exportColumn.value);
                                    }
                                }
                            }
                            command.ExecuteNonQuery();
                        }
                    }

                    trans.Commit();
                }
                catch (Exception e)
                {
                    trans.Rollback();
                    throw new Exception(e.Message);
                }
            }
        }

        /// <summary>
        /// Checks if a specific column has the data type varbinary
        /// </summary>
        /// <param name="schema">Schema name</param>
        /// <param name="table">Table name</param>
        /// <param name="column">Column name</param>
        /// <param name="transaction">Transaction to run the query in</param>
        /// <returns>true: if the column has varbinary as type</returns>
        private bool IsVarbinary(string schema, string table, string column, SqlTransaction transaction)
        {
            // Runs inside the caller's transaction, because ExportToDatabase holds a pending
            // transaction on the connection. Returns true only for varbinary, compared
            // case-insensitively; image columns and lookup errors give false.
            bool isVarbinary = false;

            try
            {
                // Schema, table and column are bound as parameters here, so the names are compared
                // as values rather than placed in the SQL text.
                string query = @"
            SELECT DATA_TYPE 
            FROM INFORMATION_SCHEMA.COLUMNS 
            WHERE TABLE_SCHEMA = @schema 
            AND TABLE_NAME = @table 
            AND COLUMN_NAME = @column";

                using (SqlCommand cmd = new SqlCommand(query, sqlConnection, transaction))
                {
                    cmd.Parameters.AddWithValue("@schema", schema);
                    cmd.Parameters.AddWithValue("@table", table);
                    cmd.Parameters.AddWithValue("@column", column);

                    object result = cmd.ExecuteScalar();
                    return result != null && result.ToString().Equals("varbinary", StringComparison.OrdinalIgnoreCase);
                }
            }
            catch (Exception e)
            { }
            return isVarbinary;
        }

        public override void UpdatePictureNameInCustomerTable(string Id, string column, string value, string schema, string table)
        {
            // Sets a picture name on the customer row identified by the inherited primaryKey
            // column. A null or empty value writes an empty string, not NULL.
            string update = "UPDATE [" + schema + "].[" + table + "] SET [" + column + "]='" + (string.IsNullOrEmpty(value) ? "" : EscStr(value)) + "' WHERE [" + primaryKey + "]=@paramIdent;";

            SqlTransaction trans = sqlConnection.BeginTransaction();
            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                command.Transaction = trans;
                command.CommandText = update;
                command.Parameters.AddWithValue("@paramIdent", Id);
                command.ExecuteNonQuery();

                trans.Commit();
            }
            catch (Exception e)
            {
                try
                {
                    trans.Rollback();
                }
                catch (Exception ex2)
                {
                }
            }
        }

        public override List<string> SelectValues(List<string> colums, string customerId, bool customerTable, ServiceConfiguration serviceConfiguration)
        {
            List<string> retVal = new List<string>();

            string cols = "";
            foreach (var c in colums)
            {
                // Each requested column is stripped of brackets and cut at the first comma:
                // "[sys_Picture]" becomes "sys_Picture" and "name,other" becomes "name".
                string entry = c.Replace("[", "").Replace("]", "");
                try
                {
                    entry = entry.Split(',').ToList().First();
                }
                catch (Exception)
                {
                }

                cols += entry + ",";
            }

            if (!string.IsNullOrEmpty(cols))
            {
                cols = cols.Substring(0, cols.Length - 1);
            }

            if (!customerTable)
            {
                // For the reference table every "sys_" in the column list is removed, so
                // "sys_CardID,sys_CardType" becomes "CardID,CardType".
                cols = cols.Replace("sys_", "");
            }

            // The customer table is addressed through the extra table schema and the customer key
            // column. The reference table uses dBConfiguration.schema, the customerID column and a
            // mappingID filter from the service configuration.
            string selectStatement = "SELECT " + cols +
                " FROM " + (customerTable ? "[" + serviceConfiguration.extraTableConfig.schemaName + "].[" + serviceConfiguration.customerTableName + "]" :
                    (dBConfiguration.schema + DB_Tables.IDO360_CustomerTableReference.ToString())) +
                " WHERE " + (customerTable ? "[" + serviceConfiguration.customerPrimaryKey + "]" :
                    CustomerTableReference.customerID.ToString()) + "=@paramIdent" + (customerTable ? "" : string.Format(" AND {0}={1}", CustomerTableReference.mappingID, serviceConfiguration.mappingID)) + ";";

            // The read runs in its own transaction, which is committed afterwards. Values come
            // back as strings with NULL kept as null, and no row or any error gives an empty list.
            SqlTransaction trans = sqlConnection.BeginTransaction();

            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                command.Transaction = trans;
                command.CommandText = selectStatement;
                command.Parameters.AddWithValue("@paramIdent", customerId);

                using (SqlDataReader dr = command.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        if (dr.FieldCount > 0)
                        {
                            for (int i = 0; i < dr.FieldCount; i++)
                            {
                                if (dr.IsDBNull(i))
                                {
                                    retVal.Add(null);
                                }
                                else
                                {
                                    retVal.Add(dr.GetValue(i).ToString());
                                }
                            }
                        }
                    }
                }

                trans.Commit();
            }
            catch (Exception e)
            {
                try
                {
                    trans.Rollback();
                }
                catch (Exception ex2)
                {
                }
            }

            return retVal;
        }

        public override string GetPictureNameFromCustomerTable(string customerID, PictureConfiguration config, ServiceConfiguration serviceConfiguration)
        {
            string retVal = "";

            string selectStatement = "SELECT [" + config.pictureField + "]" +
                " FROM [" + serviceConfiguration.extraTableConfig.schemaName + "].[" + serviceConfiguration.customerTableName + "] WHERE [" + serviceConfiguration.customerPrimaryKey + "]=@paramIdent;";

            SqlTransaction trans = sqlConnection.BeginTransaction();

            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                command.Transaction = trans;
                command.CommandText = selectStatement;
                command.Parameters.AddWithValue("@paramIdent", customerID);

                using (SqlDataReader dr = command.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        // Returns the picture field of the first matching row as text. NULL, no
                        // row and errors all give "".
                        retVal = (dr.IsDBNull(0)) ? "" : dr.GetValue(0).ToString();
                    }
                }
                trans.Commit();
            }
            catch (Exception e)
            {
                // Attempt to roll back the transaction.
                try
                {
                    trans.Rollback();
                }
                catch (Exception ex2)
                {
                }
            }
            return retVal;
        }

        public override string GetKeyValueEntry(string value, string primaryKey, string columnName, string tableName, 
            ServiceConfiguration serviceConfiguration, int mappingID = 0)
        {
            string retVal = "";

            // With mappingID 0 the table is looked up under the extra table schema; otherwise it
            // is looked up under dBConfiguration.schema and restricted to that mappingID. The
            // primaryKey parameter hides the inherited member of the same name.
            string selectCmd = "SELECT [" + primaryKey + "] FROM " + (mappingID == 0 ? "[" + serviceConfiguration.extraTableConfig.schemaName + "].": dBConfiguration.schema) + "[" + tableName + "] WHERE [" + columnName + "]=@paramIdent" + (mappingID == 0 ? "" : string.Format(" AND mappingID={0}", mappingID)) + ";";

            try
            {
                SqlCommand command = sqlConnection.CreateCommand();
                command.CommandText = selectCmd;
                command.Parameters.AddWithValue("@paramIdent", value);

                using (SqlDataReader dr = command.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        // Only the first matching row is read. No match, NULL and errors all give
                        // "".
                        retVal = (dr.IsDBNull(0)) ? "" : dr.GetValue(0).ToString();
                    }
                }
            }
            catch (Exception)
            {
            }

            return retVal;
        }
    }
}

/*
 * Connects to an Oracle database and carries out the Oracle-specific database work of the base
 * class: reading and updating customer records, storing images and picture names, exporting rows,
 * and reading the data dictionary. All of it runs over one shared OracleConnection, which Connect,
 * TestConnection or ConnectToMasterDB must open before any query method is called. SQL text is
 * built by joining table and column names into strings, while record values are passed as Oracle
 * parameters. Each writing method opens its own transaction, commits when it succeeds and rolls
 * back when it fails. GetDatabaseTables and GetCustomerColums read the data dictionary to produce
 * "OWNER.TABLE" names and DB_DataType mappings, and the update methods later rely on those. Many
 * overrides only pass the call on to the base class.
 */
using DBServiceSKY_Lib;
using DRAROTIA.Core;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Models;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Numerics;

namespace SydaNix
{
    public class OracleDB : DBBase
    {
        /// <summary>
        /// The one connection every query method here uses. Each connect method replaces it with a
        /// new instance. After a failed TestConnection or ConnectToMasterDB, or a failed close, it
        /// is null.
        /// </summary>
        private OracleConnection OracleConnection;

        /// <summary>
        /// All constructor arguments go to the base constructor. The tableName and primaryKey
        /// fields that the image and picture-name methods read come from the base class.
        /// </summary>
        public OracleDB(DBConfiguration dBConfiguration, string tableName, string primaryKey, int mappingID) : base(dBConfiguration, tableName, primaryKey, mappingID)
        {
        }

        public override void Connect()
        {
            try
            {
                // The connection string is built from the configured user, password and server.
                // The server value is used as the Oracle data source.
                var strConnection = "User Id=" + this.dBConfiguration.dbUserName + ";Password=" + this.dBConfiguration.dbUserPassword + ";Data Source=" + this.dBConfiguration.server;
                // If Open throws, the exception is swallowed and the new, unopened connection
                // stays in the field. Callers find out through isConnected, which then returns
                // false because the state is not Open.
                this.OracleConnection = new OracleConnection(strConnection);
                this.OracleConnection.Open();
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Opens the connection the same way Connect does, but reports whether it worked. On
        /// success the connection stays open and becomes the one all later queries use.
        /// </summary>
        public override bool TestConnection()
        {
            bool success = true;
            try
            {
                var strConnection = "User Id=" + this.dBConfiguration.dbUserName + ";Password=" + this.dBConfiguration.dbUserPassword + ";Data Source=" + this.dBConfiguration.server;
                this.OracleConnection = new OracleConnection(strConnection);
                this.OracleConnection.Open();
            }
            catch (Exception)
            {
                // Clearing the field on failure lets isConnected and Disconnect see that there is
                // no usable connection.
                this.OracleConnection = null;
                success = false;
            }
            return success;
        }
        public override void Disconnect()
        {
            // A connection that is closed, broken or never opened is left as it is. After a normal
            // close the object stays in the field with state Closed, so isConnected returns false.
            if (this.OracleConnection != null && this.OracleConnection.State == ConnectionState.Open)
            {
                try
                {
                    this.OracleConnection.Close();
                }
                catch (Exception)
                {
                    this.OracleConnection = null;
                }
            }
        }

        public override bool isConnected()
        {
            try
            {
                // The connection counts as usable only if it exists and its state is exactly Open.
                // A Broken connection therefore reports false.
                return this.OracleConnection != null && this.OracleConnection.State == ConnectionState.Open;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override void ConnectToMasterDB()
        {
            try
            {
                // Uses the same connection string as Connect, so it opens the configured data
                // source again. The field is set to null if that fails.
                var strConnection = "User Id=" + this.dBConfiguration.dbUserName + ";Password=" + this.dBConfiguration.dbUserPassword + ";Data Source=" + this.dBConfiguration.server;
                this.OracleConnection = new OracleConnection(strConnection);
                this.OracleConnection.Open();
            }
            catch (Exception)
            {
                this.OracleConnection = null;
            }
        }
        public override void ExecuteSQLQuery(string query)
        {
            // BeginTransaction is outside the try, so if there is no open connection the exception
            // goes straight to the caller. Only failures of the statement itself are rolled back.
            OracleTransaction transaction = this.OracleConnection.BeginTransaction();
            try
            {
                using (OracleCommand cmd = new OracleCommand(query, this.OracleConnection))
                {
                    cmd.Transaction = transaction;
                    // Any error while running the statement is rolled back and swallowed, so the
                    // caller cannot tell success from failure.
                    cmd.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
            catch (Exception)
            {
                transaction.Rollback();
            }
        }
        /// <summary>
        /// These overrides, like the others further down that contain only a base call, keep the
        /// base class behaviour unchanged.
        /// </summary>
        public override bool DatabaseExists(string dbName)
        {
            return base.DatabaseExists(dbName);
        }
        public override List<string> GetSystemDatabases()
        {
            return base.GetSystemDatabases();
        }
        /// <summary>
        /// The databaseName argument is not used. The query lists every table the connected user
        /// can see in all schemas except SYS, ordered by owner and then table.
        /// </summary>
        public override List<string> GetDatabaseTables(string databaseName)
        {
            var tables = new List<string>();
            try
            {
                var query = "SELECT owner, table_name FROM all_tables WHERE owner != 'SYS' ORDER BY owner, table_name";

                var command = new OracleCommand(query, OracleConnection);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var tableName = reader["table_name"].ToString();
                        var tableOwner = reader["owner"].ToString();

                        // Example: owner HR with table EMPLOYEES becomes "HR.EMPLOYEES". Owner
                        // MDSYS is dropped by IsValidSchema, and a table named "BIN$X1" is dropped
                        // by IsSystemTable.
                        if (IsSystemTable(tableName) || !IsValidSchema(tableOwner))
                        {
                            continue;
                        }

                        // The "OWNER.TABLE" form is what GetCustomerColums, IsDatetime and
                        // IsVarbinary later split on '.'.
                        tables.Add($"{tableOwner}.{tableName}");
                    }
                }
            }
            catch (Exception) { }

            // If the query fails partway, the tables collected so far are returned. An empty list
            // can therefore mean there are no tables or that an error occurred.
            return tables;
        }

        /// <summary>
        /// Returns true for any owner not in this fixed list of built-in Oracle schemas. The
        /// comparison ignores case, so "mdsys" is excluded just as "MDSYS" is.
        /// </summary>
        private static bool IsValidSchema(string schemaName)
        {
            var builtInSchemas = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "SYS",
                "CTXSYS",
                "XDB",
                "ORDDATA",
                "MDSYS",
                "ORDSYS",
                "WMSYS",
                "EXFSYS",
                "DBSNMP",
                "OUTLN",
                "APPQOSSYS",
                "AUDSYS",
            };

            return !builtInSchemas.Contains(schemaName);
        }

        /// <summary>
        /// The last test catches any name that contains '$', which includes every name the prefix
        /// tests catch. For example "EMP$HIST" is treated as a system table.
        /// </summary>
        private static bool IsSystemTable(string tableName) => tableName.StartsWith("BIN$", StringComparison.OrdinalIgnoreCase) ||
                                         tableName.StartsWith("MLOG$", StringComparison.OrdinalIgnoreCase) ||
                                         tableName.StartsWith("RUPD$", StringComparison.OrdinalIgnoreCase) ||
                                         tableName.StartsWith("DR$", StringComparison.OrdinalIgnoreCase) ||
                                         tableName.StartsWith("AQ$", StringComparison.OrdinalIgnoreCase) ||
                                         tableName.Contains("$");

        public override void CreateConfigTable()
        {
            base.CreateConfigTable();
        }
        public override void Update_AddDeleteDate()
        {
            base.Update_AddDeleteDate();
        }
        public override void Update_AddOnlinePictureTable()
        {
            base.Update_AddOnlinePictureTable();
        }
        public override string GetDBDataType(DB_DataType dataType)
        {
            return base.GetDBDataType(dataType);
        }
        /// <summary>
        /// Returns each row as a list of its column values in select order, with database NULL
        /// turned into null.
        /// </summary>
        public override List<List<object>> Select(string selectStatement)
        {
            var result = new List<List<object>>();
            try
            {
                using (OracleCommand comm = new OracleCommand(selectStatement, this.OracleConnection))
                {
                    using (OracleDataReader dr = comm.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Rows are added only when the reader reports at least one field.
                            if (dr.FieldCount > 0)
                            {
                                var row = new List<object>();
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
                                result.Add(row);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Reads only the first row. If there is no row, or if anything throws, the list comes back
        /// empty.
        /// </summary>
        public override List<object> SingleSelect(string selectStatement)
        {
            var result = new List<object>();
            try
            {
                using (OracleCommand comm = new OracleCommand(selectStatement, this.OracleConnection))
                {
                    using (OracleDataReader dr = comm.ExecuteReader())
                    {
                        if (dr.Read() && dr.FieldCount > 0)
                        {
                            for (int i = 0; i < dr.FieldCount; i++)
                            {
                                if (dr.IsDBNull(i))
                                {
                                    result.Add(null);
                                }
                                else
                                {
                                    result.Add(dr.GetValue(i));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// The schema argument is not used. The owner comes from the part of customerTable before
        /// the first '.', and the table name from the part after it.
        /// </summary>
        public override List<CustomerField> GetCustomerColums(string customerTable, string schema)
        {
            var customerFields = new List<CustomerField>();

            try
            {
                // ORDER BY column_id returns the columns in table definition order. The owner and
                // table name are compared exactly, so they must match the stored dictionary names.
                var query = @"
            SELECT column_name, data_type, data_length, nullable, data_precision, data_scale 
            FROM all_tab_columns
            WHERE owner = :owner AND table_name = :tableName
            ORDER BY column_id";

                using (var command = new OracleCommand(query, OracleConnection))
                {
                    var tableSchema = customerTable.Split('.')[0];
                    // If customerTable has no '.', indexing [1] throws. The catch below then turns
                    // that into an empty field list.
                    var table = customerTable.Split('.')[1];
                    // ODP.NET binds by position unless BindByName is set. The parameters are
                    // therefore added in the same order as :owner and :tableName appear in the
                    // query.
                    command.Parameters.Add("owner", OracleDbType.Varchar2).Value = tableSchema;
                    command.Parameters.Add("tableName", OracleDbType.Varchar2).Value = table;

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var columnName = reader.GetString(0);
                            var dataType = reader.GetString(1);
                            // For character columns data_length is the declared length, and it is
                            // stored as maxLen only for the VARCHAR-mapped types.
                            var maxLength = reader.GetInt32(2);
                            var isNullable = reader.GetString(3);

                            var customerField = new CustomerField
                            {
                                name = columnName
                            };

                            // Oracle type names are matched exactly, except that a timestamp
                            // with its precision, such as "TIMESTAMP(6)", counts as TIMESTAMP.
                            // Other variants such as NVARCHAR2 fall to the default branch.
                            switch (dataType.StartsWith("TIMESTAMP") ? "TIMESTAMP" : dataType)
                            {
                                case "VARCHAR2":
                                case "CHAR":
                                case "CLOB":
                                    customerField.type = DB_DataType.VARCHAR;
                                    customerField.maxLen = maxLength.ToString();
                                    break;

                                case "NUMBER":
                                    // The as casts give null when the dictionary value is NULL, as
                                    // it is for a NUMBER declared without precision or scale.
                                    var precision = reader["data_precision"] as decimal?;
                                    var scale = reader["data_scale"] as decimal?;

                                    // Scale is tested first, so any fractional column is DECIMAL.
                                    // For example NUMBER(10,2) is DECIMAL, NUMBER(5) is INT,
                                    // NUMBER(12) is DECIMAL, and plain NUMBER with no precision is
                                    // also DECIMAL.
                                    if (scale.HasValue && scale.Value > 0)
                                    {
                                        customerField.type = DB_DataType.DECIMAL;
                                    }
                                    else if (precision.HasValue && precision.Value <= 9)
                                    {
                                        customerField.type = DB_DataType.INT;
                                    }
                                    else if (precision.HasValue && precision.Value <= 18)
                                    {
                                        customerField.type = DB_DataType.DECIMAL;
                                    }
                                    else
                                    {
                                        customerField.type = DB_DataType.DECIMAL;
                                    }
                                    break;

                                case "DATE":
                                case "TIMESTAMP":
                                    customerField.type = DB_DataType.DATETIME;
                                    break;

                                case "BLOB":
                                case "RAW":
                                    // BLOB and RAW are the same two types that IsVarbinary treats
                                    // as binary when exporting.
                                    customerField.type = DB_DataType.BLOB;
                                    break;

                                default:
                                    // Setting unknownType makes UpdateCustomerEntry skip this
                                    // column, so it can be read but is never written back.
                                    customerField.unknownType = dataType;
                                    customerField.type = DB_DataType.VARCHAR; // Default to string for unknown types
                                    break;
                            }


                            customerFields.Add(customerField);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return customerFields;
        }
        public override void InsertNewCustomerEntry(ref CustomerRecord entry, string schema)
        {
            base.InsertNewCustomerEntry(ref entry, schema);
        }
        /// <summary>
        /// Builds a SET list of the form "col=:paramN" for every column it can write, then runs the
        /// update inside its own transaction.
        /// </summary>
        public override void UpdateCustomerEntry(CustomerRecord entry, string schema)
        {
            var columns = "";
            var parameters = new List<OracleParameter>();
            var paramsCounter = 1;

            foreach (var d in entry.customerDataList)
            {
                // Skipped columns: the primary key, NOT_INCLUDED columns, columns whose Oracle
                // type was not recognised, and columns marked as blocked in their configuration.
                if (d.column.name.Equals(entry.primaryKeyColumn) || d.column.type == DB_DataType.NOT_INCLUDED || !string.IsNullOrEmpty(d.column.unknownType) || d.column.configuration.isBlocked)
                {
                    continue;
                }

                columns += d.column.name + "=";

                // The counter goes up only when a parameter is bound. For example NAME="Ann",
                // AGE=null, PHOTO=bytes gives "NAME=:param1,AGE=NULL,PHOTO=:param2".
                var param = string.Format(":param{0}", paramsCounter);

                if (d.value != null)
                {
                    switch (d.column.type)
                    {
                        case DB_DataType.BIT:

                        case DB_DataType.INT:

                        case DB_DataType.DECIMAL:
                            // BIT, INT and DECIMAL values all fall through to this case and are
                            // bound as Oracle Decimal.
                            parameters.Add(new OracleParameter(param, OracleDbType.Decimal)
                            {
                                Value = d.value
                            });
                            columns += param + ",";
                            paramsCounter++;
                            break;
                        case DB_DataType.CHAR:

                        case DB_DataType.ERROR_TYPE:

                        case DB_DataType.UNKNOWN_TYPE:

                        case DB_DataType.NOT_INCLUDED:

                        case DB_DataType.VARCHAR:
                            parameters.Add(new OracleParameter(param, OracleDbType.Varchar2)
                            {
                                Value = d.value.ToString()
                            });
                            columns += param + ",";
                            paramsCounter++;
                            break;
                        case DB_DataType.BLOB:
                            parameters.Add(new OracleParameter(param, OracleDbType.Blob)
                            {
                                Value = (byte[])d.value
                            });
                            columns += param + ",";
                            paramsCounter++;
                            break;
                        case DB_DataType.DATETIME:
                            parameters.Add(new OracleParameter(param, OracleDbType.TimeStamp)
                            {
                                Value = (DateTime)d.value
                            });
                            columns += param + ",";
                            paramsCounter++;
                            break;
                    }
                }
                else
                {
                    // A null value is written as the literal NULL, with no parameter, so the
                    // column is cleared.
                    columns += "NULL,";
                }
            }
            if (!string.IsNullOrEmpty(columns))
            {
                // Removes the trailing comma. If every column was skipped, the SET list stays
                // empty, the database rejects the statement, and the failure comes back as the
                // exception rethrown below.
                columns = columns.Remove(columns.Length - 1, 1);
            }

            // The table and key column are joined into the statement as text. Only the values and
            // the key are parameters.
            var stmt = "UPDATE " + entry.customerTable + " SET " + columns + " WHERE " + entry.primaryKeyColumn + "= :id";
            var transaction = this.OracleConnection.BeginTransaction();
            try
            {
                using (var command = new OracleCommand(stmt, this.OracleConnection))
                {
                    foreach (var param in parameters)
                    {
                        // Binding is positional, so the parameters are added in the order of their
                        // placeholders, with :id last, matching its place in the WHERE clause.
                        command.Parameters.Add(param);
                    }
                    // The key is always sent as a string, whatever the type of the key column.
                    command.Parameters.Add(":id", OracleDbType.Varchar2).Value = entry.primaryKeyValue;
                    command.Transaction = transaction;
                    int numRowsAfctedByUpdate = command.ExecuteNonQuery();
                    if (numRowsAfctedByUpdate == 0)
                    {
                        // An update that matches no row counts as a failure, so the transaction is
                        // rolled back instead of committed.
                        throw new Exception("0 Rows affected on update (ID: " + entry.primaryKeyValue + ")");
                    }
                    transaction.Commit();
                }
            }
            catch (Exception e)
            {
                transaction.Rollback();
                // The error is rethrown as a plain Exception that carries only the message, so the
                // original exception type is not passed on.
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Fills the values of customerDataList by selecting those same columns for the row whose
        /// primary key equals primaryKeyValue. The schema argument is not used.
        /// </summary>
        public override void GetCustomerEntry(ref CustomerRecord customerData, string schema)
        {
            // An empty column list returns at once, which keeps the code below from building a
            // SELECT with no columns.
            if (customerData.customerDataList.Count == 0)
            {
                return;
            }

            var columns = "";
            foreach (var d in customerData.customerDataList)
            {
                columns += d.column.name + ",";
            }

            if (!string.IsNullOrEmpty(columns))
            {
                columns = columns.Remove(columns.Length - 1, 1);
            }

            // Columns are selected in list order, so reader column i belongs to
            // customerDataList[i] in the loop below.
            var query = "SELECT " + columns + " FROM " + customerData.customerTable + " WHERE " + customerData.primaryKeyColumn + "= :id";
            try
            {
                using (OracleCommand cmd = new OracleCommand(query, this.OracleConnection))
                {
                    cmd.Parameters.Add(":id", OracleDbType.Varchar2).Value = customerData.primaryKeyValue;
                    using (OracleDataReader dr = cmd.ExecuteReader())
                    {
                        // If no row matches, every value keeps whatever it held before.
                        if (dr.Read())
                        {
                            for (int i = 0; i < customerData.customerDataList.Count; i++)
                            {
                                // DBNull becomes null. If an error occurs, it is swallowed, and
                                // any values already assigned stay changed.
                                customerData.customerDataList[i].value = dr.GetValue(i) == DBNull.Value ? null : dr.GetValue(i);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        public override void InsertProtocolEntry(ProtocolEntry entry, string insertVals = "", string insertCols = "")
        {
            base.InsertProtocolEntry(entry, insertVals, insertCols);
        }
        public override List<IDO360_CardType> GetCardTypes()
        {
            return base.GetCardTypes();
        }
        public override void InsertCustomerReferenceData(CustomerRecord entry, PictureConfiguration pictureConfig)
        {
            base.InsertCustomerReferenceData(entry, pictureConfig);
        }
        public override List<C_DBServiceConfig> GetConfigValues()
        {
            return base.GetConfigValues();
        }
        public override void UpdateConfigValue(C_DBServiceConfig configValue)
        {
            base.UpdateConfigValue(configValue);
        }
        /// <summary>
        /// Does something only when hasMatching is true; otherwise it returns without touching the
        /// database. It writes to the base tableName and primaryKey, and uses sysColumnImage as the
        /// parameter name.
        /// </summary>
        public override void InsertCustomerImage(string customerId, int mappingId, byte[] image, bool hasMatching = false, string columnName = "", bool isBase64 = false, string schema = "", int userid = 1)
        {
            if (hasMatching)
            {
                var query = "UPDATE " + tableName + " SET ";
                query += columnName + "=";
                // A null image is written as a literal NULL with no image parameter. This is why
                // the image binding below is added only when there is an image.
                query += image == null ? "NULL " : ":" + sysColumnImage + " ";
                query += "WHERE " + primaryKey + " = :customerIdent";
                // BeginTransaction is outside any try block, so a missing or closed connection
                // throws straight to the caller.
                var transaction = this.OracleConnection.BeginTransaction();
                using (OracleCommand cmd = this.OracleConnection.CreateCommand())
                {
                    cmd.Transaction = transaction;
                    cmd.CommandText = query;
                    if (image != null)
                    {
                        if (!isBase64)
                        {
                            cmd.Parameters.Add(":" + sysColumnImage, OracleDbType.Blob).Value = image;
                        }
                        else
                        {
                            // In base64 mode the image is stored as CLOB text, so the bytes 1, 2,
                            // 3 are stored as "AQID". Otherwise the raw bytes are bound as a BLOB.
                            var base64 = Convert.ToBase64String(image);
                            cmd.Parameters.Add(":" + sysColumnImage, OracleDbType.Clob).Value = base64;
                        }
                    }
                    // The customer key is added last to match its position in the statement, since
                    // binding is positional.
                    cmd.Parameters.Add(":customerIdent", OracleDbType.Varchar2).Value = customerId;

                    try
                    {
                        int numRowsAfctedByUpdate = cmd.ExecuteNonQuery();
                        if (numRowsAfctedByUpdate == 0)
                        {
                            throw new Exception("0 rows affected on update (ID: " + customerId + ")");
                        }
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            // Errors from Rollback are ignored so that the original failure
                            // message is the one rethrown.
                            transaction.Rollback();
                        }
                        catch (Exception)
                        { }
                        throw new Exception(ex.Message);
                    }
                }
            }
        }

        public override void UpdateLicense(IDOLicense license)
        {
            base.UpdateLicense(license);
        }
        public override void SetExtImage(int cloudServiceId, string img)
        {
            base.SetExtImage(cloudServiceId, img);
        }
        public override void CreateAutoExportTable()
        {
            base.CreateAutoExportTable();
        }
        public override void DeleteAutoExportTable()
        {
            base.DeleteAutoExportTable();
        }
        public override bool TableExists(string tableName)
        {
            return base.TableExists(tableName);
        }
        public override void InsertAutoExportValues(ExportAction action, int cardtypeId, int mappingId, string oldData, string newData)
        {
            base.InsertAutoExportValues(action, cardtypeId, mappingId, oldData, newData);
        }
        public override bool GetMaxCardnumber(int cardTypeId, ref CustomerRecord customerData, BigInteger from, BigInteger to)
        {
            return base.GetMaxCardnumber(cardTypeId, ref customerData, from, to);
        }
        public override bool GetGlobalMaxNumber(List<IDO360_CardType> layouts, ref CustomerRecord customerData, BigInteger from, BigInteger to)
        {
            return base.GetGlobalMaxNumber(layouts, ref customerData, from, to);
        }
        /// <summary>
        /// Writes one exported row inside a single transaction that covers both the lookup and the
        /// write. It updates the row whose identifier column equals IdentifierValue, or inserts a
        /// new row when none exists and CanCreateEntries is true.
        /// </summary>
        public override void ExportToDatabase(DatabaseExportSettings databaseExportSettings, List<ExportColumn> columns, string IdentifierValue, bool CanCreateEntries)
        {
            using (var transaction = this.OracleConnection.BeginTransaction())
            {
                try
                {
                    var primaryKeyValue = "";
                    // The existing row is located only when both an identifier value and an
                    // identifier column are given. Otherwise primaryKeyValue stays empty, and a
                    // new row is inserted when CanCreateEntries allows it.
                    if (!string.IsNullOrEmpty(IdentifierValue) && !string.IsNullOrEmpty(databaseExportSettings.ExportIdentifier))
                    {
                        // The lookup selects the identifier column itself, so any key found is
                        // just the identifier text read back from the table.
                        var selectStmt = "SELECT " + databaseExportSettings.ExportIdentifier + " FROM " + databaseExportSettings.ExportTable + " WHERE " + databaseExportSettings.ExportIdentifier + "= :WhereValue";

                        using (OracleCommand selectCmd = this.OracleConnection.CreateCommand())
                        {
                            selectCmd.Transaction = transaction;
                            selectCmd.CommandText = selectStmt;
                            selectCmd.Parameters.Add(":WhereValue", OracleDbType.Varchar2).Value = IdentifierValue;
                            var pks = new List<string>();
                            using (OracleDataReader dr = selectCmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    pks.Add(Convert.ToString(dr.GetValue(0)));
                                }
                            }

                            // More than one matching row aborts the whole export and rolls it
                            // back.
                            if (pks.Count > 1)
                            {
                                throw new Exception("Multiple entries found in export table for identifier:" + IdentifierValue);
                            }

                            // A single match whose value reads as empty is treated like no match,
                            // so that case goes down the insert path.
                            if (pks.Count == 1 && !string.IsNullOrEmpty(pks[0]))
                            {
                                primaryKeyValue = pks[0];
                            }
                        }
                    }

                    bool create = string.IsNullOrEmpty(primaryKeyValue);
                    // If no row was found and creating rows is not allowed, nothing is written,
                    // and the empty transaction is still committed.
                    if (!create || CanCreateEntries)
                    {
                        var keyValuePairs = new List<string>();
                        foreach (var col in columns)
                        {
                            if (col.value != null)
                            {
                                // Columns whose value is null are left out of the statement, so an
                                // update keeps their current contents and an insert leaves them to
                                // the table's defaults. For example column NAME becomes
                                // "NAME=:pNAME".
                                keyValuePairs.Add(col.columnName + "=:p" + col.columnName);
                            }
                        }

                        var params_str = string.Join(",", keyValuePairs);

                        var updateStatement = "UPDATE " + databaseExportSettings.ExportTable + " SET " + params_str + " WHERE " + databaseExportSettings.ExportIdentifier + "=:WhereValue";
                        if (create)
                        {
                            var names = columns.Where(x => x.value != null).Select(x => x.columnName).ToList();
                            // The insert uses the same filtered column names, in the same order,
                            // as the parameters bound below.
                            updateStatement = "INSERT INTO " + databaseExportSettings.ExportTable + " (" + string.Join(",", names) + ") VALUES (" + string.Join(",", names.Select(x => ":p" + x)) + ")";
                        }
                        using (OracleCommand updateCmd = this.OracleConnection.CreateCommand())
                        {
                            updateCmd.Transaction = transaction;
                            updateCmd.CommandText = updateStatement;
                            foreach (var col in columns)
                            {
                                if (col.value != null)
                                {
                                    // The type of each column is looked up inside the transaction,
                                    // with binary checked before date. A binary column's value
                                    // must be base64 text, which is decoded here and throws on
                                    // text that is not valid base64.
                                    if (IsVarbinary("", databaseExportSettings.ExportTable, col.columnName, transaction))
                                    {
                                        updateCmd.Parameters.Add(":p" + col.columnName, OracleDbType.Blob).Value = Convert.FromBase64String(col.value.ToString());
                                    }
                                    else if (IsDatetime("", databaseExportSettings.ExportTable, col.columnName, transaction))
                                    {
                                        updateCmd.Parameters.Add(":p" + col.columnName, OracleDbType.TimeStamp).Value = col.value;
                                    }
                                    else
                                    {
                                        // When the dictionary lookups fail or find nothing, for
                                        // example because ExportTable has no "OWNER." prefix, the
                                        // value is bound as text.
                                        updateCmd.Parameters.Add(":p" + col.columnName, OracleDbType.Varchar2).Value = col.value;
                                    }
                                }
                            }
                            // :WhereValue exists only in the update statement. Adding it last
                            // keeps it at the end, matching its position there.
                            if (!create)
                                updateCmd.Parameters.Add(":WhereValue", OracleDbType.Varchar2).Value = IdentifierValue;
                            int rows = updateCmd.ExecuteNonQuery();
                            if (rows == 0)
                            {
                                // Any write that affects no row aborts the export, and the catch
                                // below then rolls the transaction back.
                                throw new Exception("0 Rows affected on update ID " + IdentifierValue);
                            }
                        }
                    }
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    // Rollback and rethrow as a plain Exception carrying only the message.
                    // Disposing the transaction afterwards ends it.
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// The schema argument is ignored, and the owner comes from the part of table before '.'.
        /// Returns true for DATE and for any type starting with TIMESTAMP, such as "TIMESTAMP(6)
        /// WITH TIME ZONE".
        /// </summary>
        private bool IsDatetime(string schema, string table, string column, OracleTransaction transaction)
        {
            var isDatetime = false;

            try
            {
                var query = @"
            SELECT column_name, data_type, data_length, nullable, data_precision, data_scale 
            FROM all_tab_columns
            WHERE owner = :owner AND table_name = :tableName AND column_name = :columnName";

                using (var command = new OracleCommand(query, this.OracleConnection))
                {
                    // The lookup runs in the caller's transaction, on the same connection as the
                    // pending export.
                    command.Transaction = transaction;
                    var tableSchema = table.Split('.')[0];
                    var tableName = table.Split('.')[1];
                    command.Parameters.Add(":owner", OracleDbType.Varchar2).Value = tableSchema;
                    command.Parameters.Add(":tableName", OracleDbType.Varchar2).Value = tableName;
                    command.Parameters.Add(":columnName", OracleDbType.Varchar2).Value = column;

                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            var dataType = reader.GetString(1);
                            if (dataType.Equals("DATE") || dataType.StartsWith("TIMESTAMP"))
                            {
                                isDatetime = true;
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {

            }

            // Returns false when the column is not found, when table has no '.', or when the query
            // throws.
            return isDatetime;
        }
        /// <summary>
        /// Works like IsDatetime but returns true only for BLOB and RAW. Any other type, or any
        /// lookup failure, gives false.
        /// </summary>
        private bool IsVarbinary(string schema, string table, string column, OracleTransaction transaction)
        {
            var isVarbinary = false;

            try
            {
                var query = @"
            SELECT column_name, data_type, data_length, nullable, data_precision, data_scale 
            FROM all_tab_columns
            WHERE owner = :owner AND table_name = :tableName AND column_name = :columnName";

                using (var command = new OracleCommand(query, this.OracleConnection))
                {
                    command.Transaction = transaction;
                    var tableSchema = table.Split('.')[0];
                    var tableName = table.Split('.')[1];
                    command.Parameters.Add(":owner", OracleDbType.Varchar2).Value = tableSchema;
                    command.Parameters.Add(":tableName", OracleDbType.Varchar2).Value = tableName;
                    command.Parameters.Add(":columnName", OracleDbType.Varchar2).Value = column;

                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            var dataType = reader.GetString(1);
                            if (dataType.Equals("BLOB") || dataType.Equals("RAW"))
                            {
                                isVarbinary = true;
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {

            }

            return isVarbinary;
        }

        /// <summary>
        /// The schema and table arguments are not used. The update always targets the base
        /// tableName and primaryKey, and column is joined into the statement as text.
        /// </summary>
        public override void UpdatePictureNameInCustomerTable(string Id, string column, string value, string schema, string table)
        {
            // Null and empty values are both sent as "", which Oracle stores as NULL in a VARCHAR2
            // column.
            var valueToUpdate = string.IsNullOrEmpty(value) ? "" : value;
            var updateTransaction = this.OracleConnection.BeginTransaction();
            try
            {
                using (OracleCommand cmd = new OracleCommand("UPDATE " + this.tableName + " SET " + column + "= :valueParam WHERE " + this.primaryKey + "= :id", this.OracleConnection))
                {
                    cmd.Parameters.Add(":valueParam", OracleDbType.Varchar2).Value = valueToUpdate;
                    cmd.Parameters.Add(":id", OracleDbType.Varchar2).Value = Id;
                    cmd.Transaction = updateTransaction;
                    // Unlike UpdateCustomerEntry, this update does not check how many rows were
                    // affected, so a missing key still commits without error.
                    cmd.ExecuteNonQuery();
                    updateTransaction.Commit();
                }
            }
            catch (Exception)
            {
                // Failures are rolled back and swallowed, and the caller receives no signal.
                updateTransaction.Rollback();
            }
        }
        /// <summary>
        /// Returns an empty list when there are no columns or when customerTable is false.
        /// Otherwise it reads the named columns of the customer row from the serviceConfiguration
        /// table.
        /// </summary>
        public override List<string> SelectValues(List<string> colums, string customerId, bool customerTable, ServiceConfiguration serviceConfiguration)
        {
            var result = new List<string>();
            if (colums.Count == 0)
            {
                return result;
            }

            if (!customerTable)
            {
                return result;
            }

            //Retrieve only one column on customer table
            var cols = "";
            foreach (var column in colums)
            {
                // Each column spec is cut down to a plain name by removing brackets and keeping
                // the text before the first comma. For example "[NAME],20" becomes "NAME".
                var col = column.Replace("[", "").Replace("]", "");
                try
                {
                    col = col.Split(',').ToList().First();
                }
                catch (Exception) { }
                cols = cols + col + ",";
            }

            if (!string.IsNullOrEmpty(cols))
            {
                cols = cols.Substring(0, cols.Length - 1);
            }

            // There is no catch here, so a query error reaches the caller, unlike most readers in
            // this class.
            using (OracleCommand cmd = new OracleCommand("SELECT " + cols + " FROM " + serviceConfiguration.customerTableName + " WHERE " + serviceConfiguration.customerPrimaryKey + "= :id", this.OracleConnection))
            {
                cmd.Parameters.Add(":id", OracleDbType.Varchar2).Value = customerId;
                using (OracleDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        foreach (var column in colums)
                        {
                            var col = column.Replace("[", "").Replace("]", "");
                            try
                            {
                                col = col.Split(',').ToList().First();
                            }
                            catch (Exception) { }
                            // Adds one string per requested column for every matching row, in
                            // request order. Convert.ToString turns DBNull into "".
                            result.Add(Convert.ToString(dr[col]));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the picture field of the first matching customer row. It returns "" when there
        /// is no row, when the value is null or empty, or when the query throws.
        /// </summary>
        public override string GetPictureNameFromCustomerTable(string customerID, PictureConfiguration config, ServiceConfiguration serviceConfiguration)
        {
            var result = "";
            try
            {
                using (OracleCommand cmd = new OracleCommand("SELECT " + config.pictureField + " FROM " + serviceConfiguration.customerTableName + " WHERE " + serviceConfiguration.customerPrimaryKey + "= :id", this.OracleConnection))
                {
                    cmd.Parameters.Add(":id", OracleDbType.Varchar2).Value = customerID;
                    using (OracleDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            var picVal = Convert.ToString(dr.GetValue(0));
                            if (!string.IsNullOrEmpty(picVal))
                            {
                                result = picVal;
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            return result;
        }
        public override void ChangeCustomerID()
        {
            base.ChangeCustomerID();
        }
        /// <summary>
        /// Returns the primaryKey value of the first row whose columnName equals value. It returns
        /// "" when there is no row, when the value is NULL, or on error.
        /// </summary>
        public override string GetKeyValueEntry(string value, string primaryKey, string columnName, string tableName, ServiceConfiguration serviceConfiguration, int mappingID = 0)
        {
            var result = "";
            // A mappingID of 0 adds no filter. Any other value is appended as a literal, so
            // mappingID 5 adds " AND mappingID=5".
            var query = "SELECT " + primaryKey + " FROM " + tableName + " WHERE " + columnName + "= :paramIdent" + (mappingID == 0 ? "" : string.Format(" AND mappingID={0}", mappingID));
            try
            {
                using (OracleCommand command = this.OracleConnection.CreateCommand())
                {
                    command.CommandText = query;
                    command.Parameters.Add(":paramIdent", OracleDbType.Varchar2).Value = value;
                    using (OracleDataReader dr = command.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            result = dr.IsDBNull(0) ? "" : dr.GetValue(0).ToString();
                        }
                    }
                }
            }
            catch (Exception) { }
            return result;
        }
    }
}

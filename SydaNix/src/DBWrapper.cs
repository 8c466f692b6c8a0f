using System;
using System.Collections.Generic;
using System.Linq;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Extensions;
using DRAROTIA.Core.Models;

namespace SydaNix
{
    /// <summary>
    /// This class handels all interactions with the used database. Including all IDO360 specific queries.
    /// </summary>
    public class DBWrapper
    {
        /// <summary>
        /// database access instance
        /// </summary>
        private DBBase database;

        /// <summary>
        /// current database configuration
        /// </summary>
        private DBServiceSKY_Lib.DBConfiguration dBConfiguration;

        /// <summary>
        /// Holds the full service configuration from the first constructor, or null when the
        /// instance was built from a bare DBConfiguration. Methods that read customerTableName,
        /// extraTableConfig or mappingID from it need the first constructor. GetSystemConfiguration
        /// is the only method that guards these reads with null-conditional access.
        /// </summary>
        private DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration;

        /// <summary>
        /// service database version. each servive version requires its matching database version
        /// </summary>
        private int dbVersion = 8;

        /// <summary>
        /// name of the cloud service table in the database
        /// </summary>
        internal string sCloudServiceTable = "ID_CloudService";

        /// <summary>
        /// Constructor of the class. 
        /// It initializes the class depending on the given configuration.
        /// </summary>
        /// <param name="serviceConfig">configuration to use.</param>
        /// <param name="isSystem">if true, the system database from the configuration is used. otherwise the customer one is used.</param>
        public DBWrapper(DBServiceSKY_Lib.ServiceConfiguration serviceConfig, bool isSystem = false)
        {
            // Stored so that later calls can reach the customer table name, primary key, mapping
            // id and extra table config.
            serviceConfiguration = serviceConfig;
            // isSystem selects the system database. Otherwise the customer database decides both
            // the backend class and the customer table settings passed to it.
            if (isSystem)
            {
                // The system database always goes through MS_SQL, whatever its dbType says, with
                // an empty table name and primary key. The configured dbType is still handed on
                // through SetDbType two lines below.
                database = new MS_SQL(serviceConfig.systemDatabase, "", "", serviceConfig.mappingID);
                dBConfiguration = serviceConfig.systemDatabase;
                database.SetDbType(serviceConfig.systemDatabase.dbType);
            }
            else
            {

                // Only MS_SQL and ORACLE create a backend here. The backend receives the customer
                // table name, its primary key and the mapping id from the configuration.
                switch (serviceConfig.customerDatabase.dbType)
                {
                    case DB_TYPE.MS_SQL:
                        database = new MS_SQL(serviceConfig.customerDatabase, serviceConfig.customerTableName, serviceConfig.customerPrimaryKey, serviceConfig.mappingID);
                        break;
                    case DB_TYPE.ORACLE:
                        database = new OracleDB(serviceConfig.customerDatabase, serviceConfig.customerTableName, serviceConfig.customerPrimaryKey, serviceConfig.mappingID);
                        break;
                }
                // dBConfiguration supplies the schema prefix and database name that the query
                // builders below use, so it must describe the same database the backend is
                // connected to.
                dBConfiguration = serviceConfig.customerDatabase;
                // SetDbType runs after construction on every path. GetAvailableDatabases later
                // branches on the backend's dbType.
                database.SetDbType(serviceConfig.customerDatabase.dbType);
            }
        }

        /// <summary>
        /// Constructor of the class. 
        /// It initializes the class depending on the given configuration.
        /// This method is to be used for new configurations. Not existing ones
        /// </summary>
        /// <param name="config">configuration to use</param>
        /// <param name="tableName">table name of the IDO360 system database.</param>
        /// <param name="primaryKey">primary key of the IDO360 system database.</param>
        public DBWrapper(DBServiceSKY_Lib.DBConfiguration config, string tableName = "", string primaryKey = "")
        {
            // No service configuration exists on this path, so methods that dereference
            // serviceConfiguration cannot be used on instances created here. The backend always
            // receives mapping id 0.
            serviceConfiguration = null;
            // Chooses the backend the same way as the customer branch of the other constructor,
            // but the table name and primary key come from the parameters and are empty by
            // default.
            switch (config.dbType)
            {
                case DB_TYPE.MS_SQL:
                    database = new MS_SQL(config, tableName, primaryKey, 0);
                    break;
                case DB_TYPE.ORACLE:
                    database = new OracleDB(config, tableName, primaryKey, 0);
                    break;
            }
            // The schema and database name of this configuration drive every query built in this
            // class.
            dBConfiguration = config;
            database.SetDbType(config.dbType);
        }

        /// <summary>
        /// Connect to the database
        /// </summary>
        public void Connect()
        {
            // Opens the backend connection. Most methods below open their own connection, so an
            // explicit Connect by a caller only matters for the methods that test isConnected
            // before opening one.
            database.Connect();
        }

        /// <summary>
        /// Disconnect from the database.
        /// </summary>
        public void Disconnect()
        {
            // Closes the backend connection. The self-managing methods below call this on their
            // own paths.
            database.Disconnect();
        }

        /// <summary>
        /// Indicates if the database connection is valid
        /// </summary>
        /// <returns>true -&gt; valid connectrion, false -&gt; no valid connection</returns>
        public bool TestConnection()
        {
            // The test result is saved first. Disconnect then runs regardless of the result, and
            // the saved value is returned.
            bool connected = database.TestConnection();
            Disconnect();
            return connected;
        }

        /// <summary>
        /// returns a value indicating if there is a valid connection to the database.
        /// </summary>
        /// <returns>connection state</returns>
        public bool isConnected()
        {
            // Reports the backend's state. GetCustomerEntryData, SelectValues and the other
            // conditional-open methods check this before deciding whether to call Connect.
            return database.isConnected();
        }

        /// <summary>
        /// Retrieves the version of the database structure at the connected database.
        /// </summary>
        /// <returns>database version</returns>
        public int GetDBVersion()
        {
            // 0 is the fallback result. Any exception while connecting or reading the version is
            // swallowed and 0 is returned, so callers cannot tell an unreachable database from one
            // that reports version 0.
            int version = 0;
            try
            {
                database.Connect();
                version = database.GetDBVersion();
                database.Disconnect();
            }
            catch (Exception)
            {
            }
            return version;
        }

        /// <summary>
        /// Retrieves all available databases from the database server.
        /// </summary>
        /// <returns>list of databases</returns>
        public List<string> GetAvailableDatabases()
        {
            List<string> databases = new List<string>();
            try
            {
                // For ORACLE backends the empty list is returned at once, before any connection is
                // made.
                if (database.dbType == DB_TYPE.ORACLE)
                {
                    return databases;
                }
                // Uses ConnectToMasterDB instead of Connect, as DatabaseExists also does. The
                // Disconnect below closes that connection.
                database.ConnectToMasterDB();
                databases = database.GetSystemDatabases();
                database.Disconnect();
            }
            catch (Exception)
            {
            }
            return databases;
        }

        /// <summary>
        /// Retrieves all available tables in the configured database name.
        /// </summary>
        /// <returns>list of tables</returns>
        public List<string> GetAvailableTables()
        {
            List<string> tables = new List<string>();
            try
            {
                database.Connect();
                // Lists the tables of the database named in dBConfiguration. On any failure the
                // empty list created above is returned.
                tables = database.GetDatabaseTables(dBConfiguration.databaseName);
                database.Disconnect();
            }
            catch (Exception)
            {
            }
            return tables;
        }

        /// <summary>
        /// Check if database exists.
        /// </summary>
        /// <param name="databaseName">name of the database to check for.</param>
        /// <returns>database existence</returns>
        public bool DatabaseExists(string databaseName)
        {
            // false is also the failure result, so a connection error looks the same as a database
            // that does not exist.
            bool exists = false;
            try
            {
                // Goes through ConnectToMasterDB, like GetAvailableDatabases, rather than through
                // the configured database.
                database.ConnectToMasterDB();
                exists = database.DatabaseExists(databaseName);
                database.Disconnect();
            }
            catch (Exception)
            {
            }
            return exists;
        }

        /// <summary>
        /// Creates a service configuration table. Used for config options like sorting or picture import folders.
        /// </summary>
        public void CreateServiceConfiguration()
        {
            // Errors are swallowed, so callers get no signal of whether the table was created.
            try
            {
                database.Connect();
                database.CreateConfigTable();
                database.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Inserts inital configuration values into the service configuration table.
        /// </summary>
        public void InitServiceConfiguration()
        {
            try
            {
                database.Connect();
                // Seeding only happens when the config table is empty, so repeated calls never
                // overwrite existing values. The first setup writes serviceVersion 1, which is
                // where UpdateServiceConfiguration starts migrating from.
                if (database.GetConfigValues().Count == 0)
                {
                    // One object is reused for both rows. Only tag and value change between the
                    // two UpdateConfigValue calls, and id keeps its default.
                    C_DBServiceConfig configValue = new C_DBServiceConfig();
                    configValue.tag = DBServiceConfig.serviceVersion.ToString();
                    configValue.value = "1";
                    database.UpdateConfigValue(configValue);

                    // onlinePicture starts with an empty value.
                    configValue.tag = DBServiceConfig.onlinePicture.ToString();
                    configValue.value = "";
                    database.UpdateConfigValue(configValue);
                }
                database.Disconnect();
            }
            catch (Exception)
            {
                // The catch also disconnects, so a failed seed does not leave the connection open.
                database.Disconnect();
            }
        }

        /// <summary>
        /// Updates the service configuration.
        /// </summary>
        public void UpdateServiceConfiguration()
        {
            try
            {
                database.Connect();
                // Migration runs in order. The stored serviceVersion picks the first step, each
                // switch case makes the change that takes the schema from that version to the next
                // one, and the version row is rewritten after every step.
                List<C_DBServiceConfig> configValues = database.GetConfigValues();

                //get current db version
                if (configValues.Count > 0)
                {
                    // If no row carries the serviceVersion tag, currentVersion stays 0 and
                    // versionConfig keeps its defaults. An empty table skips migration entirely,
                    // which is why InitServiceConfiguration must have run first.
                    int currentVersion = 0;
                    C_DBServiceConfig versionConfig = new C_DBServiceConfig();
                    foreach (C_DBServiceConfig value in configValues)
                    {
                        // Tags are compared exactly (ordinal and case-sensitive) with the enum
                        // name. Only the first serviceVersion row is used.
                        if (value.tag.Equals(DBServiceConfig.serviceVersion.ToString()))
                        {
                            // A stored value that is not a number throws here, and the catch below
                            // ends the whole update.
                            currentVersion = Convert.ToInt32(value.value);
                            // Copying id, tag and value lets the loop below write the new version
                            // number back through this same config object.
                            versionConfig.value = value.value;
                            versionConfig.tag = value.tag;
                            versionConfig.id = value.id;
                            break;
                        }
                    }

                    //updating to next version
                    while (currentVersion < dbVersion)
                    {
                        // Trace: a stored version of 3 with dbVersion 8 runs cases 3, 4, 5, 6 and
                        // 7 (autoImport, autoExport, wallet, ChangeCustomerID, autoDelete) and
                        // stores 4, 5, 6, 7 and 8 in turn, stopping at 8. A stored version of 8 or
                        // higher skips the loop.
                        switch (currentVersion)
                        {
                            // Step from version 1 to 2: add the online picture table.
                            case 1:
                                database.Update_AddOnlinePictureTable();
                                break;
                            // Step from version 2 to 3: add the delete date.
                            case 2:
                                database.Update_AddDeleteDate();
                                break;
                            case 3:
                                // Steps 3, 4, 5 and 7 only add a new config row with an empty
                                // value. No id is set on these new objects.
                                C_DBServiceConfig autoImportConfig = new C_DBServiceConfig();
                                autoImportConfig.tag = DBServiceConfig.autoImport.ToString();
                                autoImportConfig.value = "";
                                database.UpdateConfigValue(autoImportConfig);
                                break;
                            case 4:
                                C_DBServiceConfig autoExportConfig = new C_DBServiceConfig();
                                autoExportConfig.tag = DBServiceConfig.autoExport.ToString();
                                autoExportConfig.value = "";
                                database.UpdateConfigValue(autoExportConfig);
                                break;
                            case 5:
                                C_DBServiceConfig walletConfig = new C_DBServiceConfig();
                                walletConfig.tag = DBServiceConfig.wallet.ToString();
                                walletConfig.value = "";
                                database.UpdateConfigValue(walletConfig);
                                break;
                            case 6:
                                // Step from version 6 to 7: ChangeCustomerID, which, like steps 1
                                // and 2, is a backend schema call rather than a config row.
                                database.ChangeCustomerID();
                                break;
                            case 7:
                                C_DBServiceConfig autoDeleteConfig = new C_DBServiceConfig();
                                autoDeleteConfig.tag = DBServiceConfig.autoDelete.ToString();
                                autoDeleteConfig.value = "";
                                database.UpdateConfigValue(autoDeleteConfig);
                                break;
                            
                        }
                        // The new version is written after each step. An exception part-way
                        // through, caught below, therefore leaves the stored version at the last
                        // completed step, and the next run resumes at the failed step instead of
                        // repeating the earlier ones.
                        currentVersion++;
                        versionConfig.value = currentVersion.ToString();
                        database.UpdateConfigValue(versionConfig);
                    }
                }
                database.Disconnect();
            }
            catch (Exception)
            {
                // A failure in any step ends the migration here and closes the connection.
                database.Disconnect();
            }
        }

        /// <summary>
        /// Creates the auto export table in the IDO360 system database
        /// (Using only the master connection)
        /// </summary>
        public void CreateAutoExportTable()
        {
            try
            {
                // The finally block closes the connection whether creation succeeded or threw.
                // Errors themselves are swallowed.
                database.Connect();
                database.CreateAutoExportTable();
            }
            catch (Exception)
            {
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Deletes the auto export table in the IDO360 system database
        /// (Using only the master connection)
        /// </summary>
        public void DeleteAutoExportTable()
        {
            try
            {
                // Same pattern as CreateAutoExportTable: errors are swallowed and the finally
                // block always disconnects.
                database.Connect();
                database.DeleteAutoExportTable();
            }
            catch (Exception)
            {
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Returns a value from the service configuration.
        /// </summary>
        /// <param name="tag">tag to get the configuration value from</param>
        /// <returns>configuration value</returns>
        public C_DBServiceConfig GetServiceConfiguration(DBServiceConfig tag)
        {
            //get service configuration
            C_DBServiceConfig config = new C_DBServiceConfig();
            try
            {
                // The connection is closed before the scan, because the matching happens in
                // memory.
                database.Connect();
                List<C_DBServiceConfig> configValues = database.GetConfigValues();
                database.Disconnect();

                // The first row whose tag equals the enum name wins. If nothing matches or the
                // read fails, the fresh, empty object from above is returned instead of null, so
                // callers should check its tag or value.
                foreach (C_DBServiceConfig value in configValues)
                {
                    if (value.tag.Equals(tag.ToString()))
                    {
                        config.id = value.id;
                        config.tag = value.tag;
                        config.value = value.value;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return config;
        }

        /// <summary>
        /// Stores the inserted service configurations
        /// </summary>
        /// <param name="serviceConfig">an instance of <see cref="C_DBServiceConfig"/> with the new values</param>
        public void SaveServiceConfig(C_DBServiceConfig serviceConfig)
        {
            try
            {
                // Writes through UpdateConfigValue, the same call that seeding and migration use.
                // On failure the catch still disconnects.
                database.Connect();
                database.UpdateConfigValue(serviceConfig);
                database.Disconnect();
            }
            catch (Exception)
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Gets all system fields from the system customer table. This method is to be used to correctly match the data to the entries and internal names.
        /// </summary>
        /// <param name="DBVersion">database version of the system database.</param>
        /// <returns>list of system fields</returns>
        public List<SystemField> GetSystemFields(int DBVersion)
        {
            // Fields come out in the enum's declaration order. Through InitCustomerDataObject,
            // this order later fixes the column order of the SELECT in GetSystemEntryData.
            List<SystemField> systemFields = new List<SystemField>();

            foreach (ESystemField sys in Enum.GetValues(typeof(ESystemField)))
            {
                // PhotoTakenDate, printedDate and printedByUser need system database version 43 or
                // later. With DBVersion 42 these three are left out; with 43 they pass this check.
                if ((sys == ESystemField.sys_PhotoTakenDate || sys == ESystemField.sys_printedDate || sys == ESystemField.sys_printedByUser)
                    && DBVersion < 43)
                    continue;

                // sys_remarks is never returned, whatever the version.
                if (sys == ESystemField.sys_remarks)
                    continue;

                SystemField sysField = new SystemField();
                // systemFieldName drops the sys_ text, so sys_cardId becomes cardId. This stripped
                // name is used as the SQL column name, while configuration matching uses the full
                // enum name.
                sysField.systemFieldName = sys.ToString().Replace("sys_", "");
                sysField.systemField = sys;
                // Sets the DB_DataType for the field. Fields without a case keep the type they
                // were created with.
                AddSystemType(ref sysField);
                systemFields.Add(sysField);
            }
            return systemFields;
        }

        /// <summary>
        /// Gets the DB_DataType for the given SystemField
        /// </summary>
        /// <param name="field">The <see cref="SystemField"/> to get the type for.</param>
        private static void AddSystemType(ref SystemField field)
        {
            // Enum values that are not listed leave field.type untouched. sys_remarks has a case
            // here even though GetSystemFields skips it before calling this method.
            switch (field.systemField)
            {
                case ESystemField.sys_cardId:
                    field.type = DB_DataType.DECIMAL;
                    break;
                case ESystemField.sys_cardType:
                case ESystemField.sys_onlinePicture:
                    field.type = DB_DataType.INT;
                    break;
                // picture and thumbnail are BLOB. This matches the byte arrays that
                // GetSystemEntryData reads and SetPicture stores.
                case ESystemField.sys_picture:
                case ESystemField.sys_thumbnail:
                    field.type = DB_DataType.BLOB;
                    break;
                // User references are INT ids. GetSystemEntryData turns them into login names for
                // display.
                case ESystemField.sys_createdByUser:
                case ESystemField.sys_deletedby:
                case ESystemField.sys_updatedByUser:
                case ESystemField.sys_printedByUser:
                    field.type = DB_DataType.INT;
                    break;
                case ESystemField.sys_createdDate:
                case ESystemField.sys_deletedTime:
                case ESystemField.sys_remarks:
                case ESystemField.sys_updatedDate:
                case ESystemField.sys_PhotoTakenDate:
                case ESystemField.sys_printedDate:
                    field.type = DB_DataType.DATETIME;
                    break;
                case ESystemField.sys_validfrom:
                case ESystemField.sys_validto:
                    field.type = DB_DataType.DATETIME;
                    break;
                case ESystemField.sys_addinfo:
                    field.type = DB_DataType.VARCHAR;
                    break;
            }
        }

        /// <summary>
        /// Gets the external mapping for customer table and system table connection values.
        /// </summary>
        /// <param name="tablename">name of the table to get the mapping for.</param>
        /// <param name="conf">an instance of <see cref="DBServiceSKY_Lib.ServiceConfiguration"/> to fill with the results</param>
        public void GetMappingForSysCon(string tablename, ref DBServiceSKY_Lib.ServiceConfiguration conf)
        {
            // Reads the mapping id, customer primary key and read-only flag for the customer table
            // named tablename. The name is quote-escaped with EscStr, so Cust'A becomes Cust''A
            // inside the literal.
            string query =
                "SELECT " +
                string.Format("{0},", CustomerTableMapping.mappingID) +
                string.Format("{0},", CustomerTableMapping.customerPrimaryKey) +
                string.Format("{0} ", CustomerTableMapping.isReadOnly) +
                string.Format("FROM {0}{1} ", dBConfiguration.schema, DB_Tables.IDO360_CustomerTableMapping) +
                string.Format("WHERE {0}='{1}';", CustomerTableMapping.customerTableName, EscStr(tablename));

            try
            {
                database.Connect();
                // The indices below follow the column order of the SELECT above.
                List<Object> mappingRow = database.SingleSelect(query);
                database.Disconnect();
                // With no row, conf keeps whatever values it came in with.
                if (mappingRow.Count > 0)
                {
                    // mappingID is unboxed as int, so the column must come back as an int. Any
                    // other type throws, and the catch leaves the remaining conf fields as they
                    // were.
                    conf.mappingID = (int)mappingRow[0];
                    // A null primary key becomes an empty string, and a null read-only flag means
                    // the table is writable.
                    conf.customerPrimaryKey = "";
                    if (mappingRow[1] != null)
                        conf.customerPrimaryKey = (string)mappingRow[1];
                    conf.isCustomerReadOnly = false;
                    // The flag comes back as a byte. Only 1 makes the customer table read-only; 0
                    // or any other byte gives false.
                    if (mappingRow[2] != null)
                        conf.isCustomerReadOnly = ((byte)mappingRow[2] == 1);
                }
            }
            catch (Exception)
            {
            }

            // The extra JSON config is read in a second, separate query with its own connection,
            // so a failure in the first part does not prevent this read.
            try
            {
                query = string.Format("SELECT {0} ", CustomerTableMapping.extraConfigJSON) +
                    string.Format("FROM {0}{1} ", dBConfiguration.schema, DB_Tables.IDO360_CustomerTableMapping) +
                    string.Format("WHERE {0}='{1}';", CustomerTableMapping.customerTableName, EscStr(tablename));
                database.Connect();
                List<Object> values = database.SingleSelect(query);
                database.Disconnect();
                // A null JSON column leaves conf.extraTableConfig as it was; otherwise it is
                // replaced by the deserialized object. Several methods below read
                // extraTableConfig.schemaName from it.
                if (values.Count > 0 && values[0] != null)
                {
                    conf.extraTableConfig = (DRAROTIA.Core.Models.ExtraTableConfig)Newtonsoft.Json.JsonConvert.DeserializeObject(values[0] as string, typeof(DRAROTIA.Core.Models.ExtraTableConfig));
                }

            }
            catch (Exception)
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Gets the driver license from the database. Returns null if none is fond.
        /// </summary>
        /// <returns>valid IDO360 driver license from the database</returns>
        public IDOLicense GetLicense()
        {
            // The result is null unless exactly one license row exists, so zero rows and two or
            // more rows both give null. Connection and query errors are not caught and reach the
            // caller.
            IDOLicense license = null;
            string query =
                "SELECT " +
                string.Format("{0},", LicenseTable.licenseId) +
                string.Format("{0},", LicenseTable.hardwareid) +
                string.Format("{0}, {1},{2} ", LicenseTable.license, LicenseTable.licenseSNR, LicenseTable.commissionName) +
                string.Format("FROM {0}{1};", dBConfiguration.schema, DB_Tables.IDO360_License);

            database.Connect();
            var results = database.Select(query);
            database.Disconnect();
            if (results.Count == 1)
            {
                // The loop only takes the single row and then breaks.
                foreach (List<object> result in results)
                {
                    license = new IDOLicense();
                    // Column order is id, hardware id, license key, serial number, commission
                    // name. Serial number and commission name fall back to empty strings when
                    // null.
                    license.id = (int)result[0];
                    license.physicalAddr = result[1] as string;
                    license.regKey = result[2] as string;
                    license.serialNumber = result[3] == null ? "" : result[3] as string;
                    license.commissionName = result[4] == null ? "" : result[4] as string;
                    // The stored license key is decrypted with the Decrypt extension, and the
                    // plain text goes to BuildLicense together with the object, which is passed by
                    // ref.
                    IDOLicense.BuildLicense(ref license, license.regKey.Decrypt());
                    break;
                }
            }
            return license;
        }

        /// <summary>
        /// Gets the field of the given customer table.
        /// </summary>
        /// <returns>list of customer table fields</returns>
        public List<CustomerField> GetCustomerFields()
        {
            // The customer table and schema come from serviceConfiguration. This method therefore
            // needs the first constructor and a loaded extraTableConfig, for example one filled by
            // GetMappingForSysCon. Errors are not caught.
            List<CustomerField> customerFields = new List<CustomerField>();
            database.Connect();
            customerFields = database.GetCustomerColums(serviceConfiguration.customerTableName, serviceConfiguration.extraTableConfig.schemaName);
            database.Disconnect();
            return customerFields;
        }

        /// <summary>
        /// Gets a customer field for the given name
        /// </summary>
        /// <param name="table">table to look for the field in</param>
        /// <param name="name">name of the field</param>
        /// <returns>the matching field or null</returns>
        public CustomerField GetCustomerField(string table, string name)
        {
            // A null or empty name returns null before any connection is opened.
            if (string.IsNullOrEmpty(name))
                return null;

            CustomerField target = null;
            database.Connect();
            // Looks in the schema of the database configuration, not the schema of the extra table
            // config used elsewhere. That schema is stored with a trailing dot ("dbo.").
            List<CustomerField> customerFields = database.GetCustomerColums(table, database.dBConfiguration.schema.TrimEnd('.'));
            database.Disconnect();

            // Names must match exactly, including case. The first match is returned, and null when
            // there is none.
            foreach (CustomerField field in customerFields)
            {
                if (field.name.Equals(name))
                {
                    target = field;
                    break;
                }
            }
            return target;
        }

        /// <summary>
        /// Gets the column names of the given table.
        /// </summary>
        /// <param name="TableName">name of the table</param>
        /// <param name="Schema">schema of the table</param>
        /// <returns>list of column names</returns>
        public List<string> GetCustomerFields(string TableName, string Schema)
        {
            // Uses the same column source as GetCustomerField, but with a table and schema chosen
            // by the caller, reduced to names in the order the backend returns them.
            List<string> columnNames = new List<string>();
            database.Connect();
            List<CustomerField> customerFields = database.GetCustomerColums(TableName, Schema);
            database.Disconnect();

            foreach (CustomerField field in customerFields)
            {
                columnNames.Add(field.name);
            }
            return columnNames;
        }

        /// <summary>
        /// Updates the cloud service table of the IDO360 system database with the given request id.
        /// </summary>
        /// <param name="id">cloud service id to insert</param>
        /// <param name="requestId">requestId received from prior insertions</param>
        /// <param name="linkValid">days the link stays valid; the entry may be deleted three days after that</param>
        /// <param name="removeBackground">true - the removal request is to be handled</param>
        public void SetExtImgRequestID(int id, int requestId, int linkValid, bool removeBackground)
        {
            // The stored deleteDate lies linkValid + 3 days ahead, so linkValid 7 gives a date ten
            // days from today. Only the date part is kept, in the yyyy-MM-dd form that
            // ClearOldRequests parses back.
            DateTime date = DateTime.Now.AddDays(linkValid + 3);
            string dateString = date.ToString("yyyy-MM-dd");

            // Links the queued row, found by requestId, to the cloud service id. It stamps the
            // request time with the server-side GETDATE() and sets requestType to 6 for background
            // removal or 0 otherwise. Once cloudServiceId is set, the row leaves the GetRequests
            // result set and appears in GetCompletedRequests while requestStatus is 0.
            string query =
                "UPDATE " + dBConfiguration.schema + sCloudServiceTable +
                " SET " + string.Format("{0}={1},", DBServiceConfig.cloudServiceId, id) +
                string.Format("{0}=GETDATE(),", DBServiceConfig.requestDate) +
                string.Format("{0}={1},", DBServiceConfig.requestType, removeBackground ? 6 : 0) +
                string.Format("{0}='{1}' ", DBServiceConfig.deleteDate, dateString) +
                "WHERE " + string.Format("{0}={1};", DBServiceConfig.requestId, requestId);

            try
            {
                // Errors are swallowed, and the finally block always closes the connection.
                database.Connect();
                database.ExecuteSQLQuery(query);
            }
            catch (Exception)
            {
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Gets completed cloud service requests from the IDO360 system database.
        /// </summary>
        /// <returns>list of requests</returns>
        public List<ExternalImageRequest> GetCompletedRequests()
        {
            // Returns rows that have a cloudServiceId and requestStatus 0. SetRequestFinished
            // later sets the status to 1, and ClearFinishedRequests deletes rows with that status.
            List<ExternalImageRequest> requests = new List<ExternalImageRequest>();

            string query = "SELECT " +
                string.Format("{0},{1},", DBServiceConfig.requestId, DBServiceConfig.customerId) +
                string.Format("{0},{1} ", DBServiceConfig.requestType, DBServiceConfig.cloudServiceId) +
                "FROM " + dBConfiguration.schema + sCloudServiceTable + " " +
                string.Format("WHERE {0} IS NOT NULL ", DBServiceConfig.cloudServiceId) +
                string.Format("AND {0}={1};", DBServiceConfig.requestStatus, 0);

            try
            {
                database.Connect();
                List<List<Object>> results = database.Select(query);

                foreach (List<object> result in results)
                {
                    // Each row is converted inside its own try, so a row with an unexpected type
                    // is dropped without losing the others.
                    try
                    {
                        ExternalImageRequest request = new ExternalImageRequest();
                        request.id = (int)result[0];
                        // customerId is read through Convert.ToString, so numeric and text key
                        // columns both give a string, and null gives an empty string.
                        request.customerId = Convert.ToString(result[1]);
                        if (result[2] != null)
                        {
                            // requestType is stored as a byte. A null type counts as ExtImg.
                            request.requestType = (RequestType)(byte)result[2];
                        }
                        else
                        {
                            request.requestType = RequestType.ExtImg;
                        }
                        // The WHERE clause guarantees cloudServiceId is non-null, so only the int
                        // unboxing can fail here.
                        request.cloudServiceId = (int)result[3];
                        requests.Add(request);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                database.Disconnect();
            }
            return requests;
        }

        /// <summary>
        /// Inserts an external image into a preconfigured customer table. This is used in connection with external access through cloud services.
        /// </summary>
        /// <param name="customerId">The unser given primary key value for the pre-configured customer table.</param>
        /// <param name="mappingId">IDO360 internal mapping id for the provided customer table.</param>
        /// <param name="imgStr">image data in base64.</param>
        /// <param name="hasMatching">true, if the imgStr is to be inserted in its own column in the customer table. false, if its to be inserted in the picture column connected to the customer table.</param>
        /// <param name="columnName">the DB column name, if the imgStr is to be inserted in its own column in the customer table. Otherwise ignored.</param>
        /// <param name="isBase64">indicates, if binary or image data is provided.</param>
        /// <param name="userid">IDO360 internal user that is submitting the change.</param>
        public void InsertExtImg(string customerId, int mappingId, string imgStr, bool hasMatching = false, string columnName = "", bool isBase64 = false, int userid = 1)
        {
            try
            {
                database.Connect();
                // The text "1" becomes a single byte with value 1 instead of being base64-decoded.
                // GetSystemEntryData shows pictures of one byte or less as an empty display value.
                byte[] imgData = null;
                if (imgStr.Equals("1"))
                {
                    imgData = new byte[1] { 1 };
                }
                else
                {
                    // Empty text gives null data; anything else must be valid base64, or
                    // FromBase64String throws. imgStr itself must not be null, because Equals is
                    // called on it first.
                    imgData = string.IsNullOrEmpty(imgStr) ? null : Convert.FromBase64String(imgStr);
                }
                // There is no catch, so errors, including decoding errors, reach the caller after
                // the finally block closes the connection. The schema comes from
                // serviceConfiguration.extraTableConfig, so the first constructor is required.
                database.InsertCustomerImage(
                    customerId,
                    mappingId,
                    imgData,
                    hasMatching,
                    columnName,
                    isBase64,
                    serviceConfiguration.extraTableConfig.schemaName,
                    userid);
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Gets the image stored in the IDO360 system database from the given request id.
        /// </summary>
        /// <param name="request">IDO360 internal cloud service request id.</param>
        public void GetImgRequestValue(ref ExternalImageRequest request)
        {
            // Reads the imgObj column of the queued request whose requestId equals request.id.
            string query = "SELECT " +
                string.Format("{0} ", DBServiceConfig.imgObj) +
                "FROM " + dBConfiguration.schema + sCloudServiceTable + " " +
                string.Format("WHERE {0}={1};", DBServiceConfig.requestId, request.id);

            try
            {
                database.Connect();
                List<object> result = database.SingleSelect(query);
                // A null column gives an empty string. If the result has no element, the indexing
                // throws, the catch swallows it, and request.imgObj keeps its old value.
                request.imgObj = result[0] == null ? "" : result[0].ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Set the status of the given cloud service request to finished (1=finished)
        /// </summary>
        /// <param name="id">request id</param>
        public void SetRequestFinished(int id)
        {
            // Status 1 marks a request as done. ClearFinishedRequests deletes rows with that
            // status.
            string query = "UPDATE " + dBConfiguration.schema + sCloudServiceTable + " " +
                string.Format("SET {0}={1} WHERE ", DBServiceConfig.requestStatus, 1) +
                string.Format("{0}={1};", DBServiceConfig.requestId, id);

            try
            {
                database.Connect();
                database.ExecuteSQLQuery(query);
            }
            catch (Exception)
            {
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Removes all cloud service requests that have been set completed unser the IDO360 IO framework.
        /// </summary>
        public void ClearFinishedRequests()
        {
            // Deletes every row with requestStatus 1 in one statement, whatever its deleteDate.
            string query = string.Format("DELETE FROM {0}{1} WHERE {2}={3};",
                dBConfiguration.schema, sCloudServiceTable, DBServiceConfig.requestStatus, 1);
            try
            {
                database.Connect();
                database.ExecuteSQLQuery(query);
            }
            catch (Exception)
            {
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Removes all old cloud service entries. Used to prevent database bloating in the long run.
        /// </summary>
        public void ClearOldRequests()
        {
            // The current local time is taken once and compared with the deleteDate of every row.
            DateTime date = DateTime.Now;
            // All rows are read, and expired ones are then deleted one at a time by requestId
            // while the same connection stays open.
            string query = string.Format("SELECT {0},{1} FROM {2}{3};",
                DBServiceConfig.requestId, DBServiceConfig.deleteDate, dBConfiguration.schema, sCloudServiceTable);
            try
            {
                database.Connect();
                List<List<Object>> results = database.Select(query);

                foreach (List<object> result in results)
                {
                    try
                    {
                        // Rows without a deleteDate are never removed by this method.
                        if (result[1] != null)
                        {
                            int requestId = (int)result[0];
                            // deleteDate must read back as text in exactly the yyyy-MM-dd form
                            // that SetExtImgRequestID writes; anything else throws and the row is
                            // skipped. The parsed threshold is midnight at the start of that day,
                            // so a row dated today is already deleted, since any moment today is
                            // later than that midnight.
                            DateTime treshold = DateTime.ParseExact(result[1].ToString(), "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                            if (date > treshold)
                            {
                                string deleteQuery = string.Format("DELETE FROM {0}{1} WHERE {2}={3};",
                                    dBConfiguration.schema, sCloudServiceTable,
                                    DBServiceConfig.requestId, requestId);
                                database.ExecuteSQLQuery(deleteQuery);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Sets the export status for each exported account
        /// </summary>
        /// <param name="exportStatus">Instance of <see cref="ExportStatus"/></param>
        /// <param name="exportID">Context id of auto export entries.</param>
        public void SetExportStatus(ExportStatus exportStatus, System.Numerics.BigInteger exportID)
        {
            // The whole ExportStatus object is stored as JSON inside an N'' Unicode literal. The
            // BigInteger id is written with its default formatting as a plain integer.
            string query = "UPDATE " + dBConfiguration.schema + AutoExportLibrary.autoExportTable + " " +
    $"SET {AutoExportTable.exportStatus}=N'{Newtonsoft.Json.JsonConvert.SerializeObject(exportStatus)}' " +
    $"WHERE {AutoExportTable.autoExportID}={exportID};";

            try
            {
                database.Connect();
                database.ExecuteSQLQuery(query);
            }
            catch (Exception)
            {
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Gets cloud service requests according to the given request type.
        /// </summary>
        /// <param name="requestType">Type of <see cref="RequestType"/> to get requests for.</param>
        /// <returns>List of <see cref="ExternalImageRequest"/></returns>
        public List<ExternalImageRequest> GetRequests(RequestType requestType)
        {
            // Unlike GetCompletedRequests, the type filter runs in memory. Every row without a
            // cloudServiceId is read and converted, and it is kept only when its type equals
            // requestType.
            List<ExternalImageRequest> result = new List<ExternalImageRequest>();
            string query = "SELECT " +
                string.Format("{0},{1},", DBServiceConfig.requestId, DBServiceConfig.customerId) +
                string.Format("{0},{1},", DBServiceConfig.imgObj, DBServiceConfig.imgSig) +
                string.Format("{0} ", DBServiceConfig.requestType) +
                "FROM " + dBConfiguration.schema + sCloudServiceTable + " " +
                string.Format("WHERE {0} is NULL;", DBServiceConfig.cloudServiceId);

            try
            {
                database.Connect();
                List<List<Object>> results = database.Select(query);

                foreach (List<object> row in results)
                {
                    try
                    {
                        ExternalImageRequest request = new ExternalImageRequest();
                        request.id = (int)row[0];
                        request.customerId = Convert.ToString(row[1]);
                        // Null image or signature objects become empty strings.
                        request.imgObj = row[2] == null ? "" : row[2].ToString();
                        request.sigObj = row[3] == null ? "" : row[3].ToString();
                        if (row[4] != null)
                        {
                            // A null stored type counts as ExtImg, so asking for ExtImg also
                            // returns rows that have no type set.
                            request.requestType = (RequestType)(byte)row[4];
                        }
                        else
                        {
                            request.requestType = RequestType.ExtImg;
                        }
                        if (request.requestType == requestType)
                        {
                            result.Add(request);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                database.Disconnect();
            }
            return result;
        }

        /// <summary>
        /// Gets the request type for a given cloudservice request (identified by the cloudServiceId)
        /// </summary>
        /// <param name="cloudServiceId">CloudService ID to get the reqTyp for</param>
        /// <returns>The RequestType this request refers to.</returns>
        public RequestType GetRequestType(int cloudServiceId)
        {
            // ExtImg is the fallback when no row matches or any step fails. Otherwise the stored
            // byte is cast straight to RequestType.
            RequestType reqType = RequestType.ExtImg;
            string query = $"SELECT {DBServiceConfig.requestType} FROM {dBConfiguration.schema}{sCloudServiceTable} WHERE " +
                $"{DBServiceConfig.cloudServiceId}={cloudServiceId};";

            try
            {
                database.Connect();
                reqType = (RequestType)((byte)database.SingleSelect(query)[0]);
                database.Disconnect();
            }
            catch (Exception)
            {
                database.Disconnect();
            }
            return reqType;
        }

        /// <summary>
        /// Stores an updated image for a given cloudservice request.
        /// </summary>
        /// <param name="cloudServiceId">CloudService ID of to set the image for.</param>
        /// <param name="img">Image data to store for the respective request in base64.</param>
        /// <returns>true, if successfully stored a new image</returns>
        public bool SetExtImage(int cloudServiceId, string img)
        {
            // The returned flag is the only failure signal: any exception turns it false, and the
            // connection is closed either way.
            bool noError = true;
            try
            {
                database.Connect();
                database.SetExtImage(cloudServiceId, img);
            }
            catch (Exception)
            {
                noError = false;
            }
            finally
            {
                database.Disconnect();
            }
            return noError;
        }

        /// <summary>
        /// Initialized a CustomerData object.
        /// </summary>
        /// <param name="conf">Configuration to use</param>
        /// <param name="fields">Sytem field to use.</param>
        /// <returns>CustomerData object.</returns>
        public CustomerRecord InitCustomerDataObject(DBServiceSKY_Lib.ServiceConfiguration conf, List<SystemField> fields)
        {
            // Creates an empty record shell: mapping data from conf plus one SystemDBData per
            // field, each with only its column set.
            CustomerRecord result = new CustomerRecord();
            result.primaryKeyColumn = conf.customerPrimaryKey;
            result.mappingID = conf.mappingID;
            result.customerTable = conf.customerTableName;

            foreach (SystemField sys in fields)
            {
                // sys_remarks is left out here too. The field order is kept, and
                // GetSystemEntryData relies on that order to line up its result columns.
                if (sys.systemField != ESystemField.sys_remarks)
                    result.systemDataList.Add(new SystemDBData() { column = sys });
            }
            return result;
        }

        /// <summary>
        /// Gets the customer entry from the customer table for the given customer entry
        /// </summary>
        /// <param name="customerData">an instance of <see cref="CustomerRecord"/> with the id to get this for</param>
        public void GetCustomerEntryData(ref CustomerRecord customerData)
        {
            // Opens a connection only when none is open, and closes only a connection it opened
            // itself, so a caller that holds a connection keeps it. The schema comes from
            // serviceConfiguration.extraTableConfig, and errors are not caught.
            bool openedConnection = false;
            if (!database.isConnected())
            {
                database.Connect();
                openedConnection = true;
            }
            database.GetCustomerEntry(ref customerData, this.serviceConfiguration.extraTableConfig.schemaName);
            if (openedConnection)
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Gets a system entry from the respective IDO360 system customer table for the given customer id.
        /// </summary>
        /// <param name="customerData">an instance of <see cref="CustomerRecord"/> with the id to get the information for.</param>
        public void GetSystemEntryData(ref CustomerRecord customerData)
        {
            // Builds the column list from each field's stripped name. For the fields cardId and
            // cardType the text becomes "SELECT cardId,cardType," and the trailing comma is cut
            // below. The list must hold at least one field; otherwise the cut removes the space
            // after SELECT instead.
            string query = "SELECT ";
            foreach (SystemDBData sysData in customerData.systemDataList)
            {
                query += sysData.column.systemFieldName + ",";
            }
            // Drops the last character, which is the trailing comma.
            query = query.Substring(0, query.Length - 1);
            // Filters on the mapping id and the quote-escaped primary key value. A null key is
            // searched for as an empty string.
            query = string.Format("{0} FROM {1}{2} WHERE ", query, dBConfiguration.schema, DB_Tables.IDO360_CustomerTableReference) +
                string.Format("({0}={1} AND {2}='{3}');", CustomerTableReference.mappingID, customerData.mappingID, CustomerTableReference.customerID, EscStr(customerData.primaryKeyValue ?? ""));

            bool openedConnection = false;
            if (!database.isConnected())
            {
                database.Connect();
                openedConnection = true;
            }
            // Result values are assigned by position, so results[i] goes to systemDataList[i].
            // This works because the SELECT lists the columns in the same order as the list.
            var results = database.SingleSelect(query);
            // When no row matches, all values and display values stay as they were. The
            // picture-file step further down still runs.
            if (results.Count > 0)
            {
                for (int i = 0; i < customerData.systemDataList.Count; i++)
                {
                    customerData.systemDataList[i].value = results[i];
                }


                // The second pass fills displayValue. Most fields show value.ToString() or an
                // empty string, while the card type and user fields run extra lookups on the
                // connection that is still open.
                foreach (SystemDBData systemData in customerData.systemDataList)
                {
                    switch (systemData.column.systemField)
                    {
                        case ESystemField.sys_cardId:
                            systemData.displayValue = systemData.value == null ? "" : systemData.value.ToString();
                            break;
                        case ESystemField.sys_cardType:
                            // A null or 0 card type means no card type: the record's cardtype is
                            // set to 0 and nothing is displayed. The int cast expects the column
                            // to arrive boxed as int.
                            if (systemData.value == null || (int)systemData.value == 0)
                            {
                                customerData.cardtype = 0;
                                systemData.displayValue = "";
                            }
                            else
                            {
                                // The numeric card type is copied to the record-level cardtype,
                                // which the Map methods and the protocol writers read, and its
                                // name is looked up for display.
                                customerData.cardtype = (int)systemData.value;
                                string getCardTypeName = string.Format("SELECT {0} FROM {1}{2} WHERE {3}={4};",
                                    DB_ColumnNames.name, dBConfiguration.schema, DB_Tables.IDO360_CardType, DB_ColumnNames.cardTypeId, (int)systemData.value);
                                var nameResults = database.SingleSelect(getCardTypeName);
                                // A name is shown only when exactly one non-null name comes back;
                                // otherwise the display stays empty.
                                if (nameResults.Count == 1 && nameResults[0] != null)
                                {
                                    systemData.displayValue = nameResults[0] as string;
                                }
                                else
                                {
                                    systemData.displayValue = "";
                                }
                            }
                            break;
                        case ESystemField.sys_picture:
                            // Pictures of one byte or less count as empty, which includes the
                            // single-byte marker that InsertExtImg stores for the text "1". Longer
                            // data is shown as base64.
                            if (systemData.value != null)
                            {
                                // The cast expects the picture column to arrive as a byte array.
                                byte[] data = (byte[])systemData.value;
                                if (data.Length > 1)
                                {
                                    try
                                    {
                                        systemData.displayValue = Convert.ToBase64String(data);
                                    }
                                    catch (Exception)
                                    {
                                        systemData.displayValue = "";
                                    }
                                }
                                else
                                {
                                    systemData.displayValue = "";
                                }
                            }
                            else
                            {
                                systemData.displayValue = "";
                            }
                            break;
                        case ESystemField.sys_createdByUser:
                            // A user id of 0 or null displays nothing; any other id is resolved to
                            // the user's loginName through a separate lookup. The same rule
                            // repeats below for updatedByUser, deletedby and printedByUser.
                            if (systemData.value == null || (int)systemData.value == 0)
                            {
                                systemData.displayValue = "";
                            }
                            else
                            {
                                string getCreatorValue = string.Format("SELECT {0} FROM {1}{2} WHERE {3}={4};",
                                    DB_ColumnNames.loginName, dBConfiguration.schema, DB_Tables.IDO360_User, DB_ColumnNames.userId, (int)systemData.value);
                                var creatorResults = database.SingleSelect(getCreatorValue);
                                if (creatorResults.Count == 1 && creatorResults[0] != null)
                                {
                                    systemData.displayValue = creatorResults[0] as string;
                                }
                                else
                                {
                                    systemData.displayValue = "";
                                }
                            }
                            break;
                        case ESystemField.sys_createdDate:
                            // Dates are displayed through ToString, so for DateTime values the
                            // text follows the current culture.
                            systemData.displayValue = systemData.value == null ? "" : systemData.value.ToString();
                            break;
                        case ESystemField.sys_updatedByUser:
                            if (systemData.value == null || (int)systemData.value == 0)
                            {
                                systemData.displayValue = "";
                            }
                            else
                            {
                                string getUpdatedVlaue = string.Format("SELECT {0} FROM {1}{2} WHERE {3}={4};",
                                    DB_ColumnNames.loginName, dBConfiguration.schema, DB_Tables.IDO360_User, DB_ColumnNames.userId, (int)systemData.value);
                                var updatedResults = database.SingleSelect(getUpdatedVlaue);
                                if (updatedResults.Count == 1 && updatedResults[0] != null)
                                {
                                    systemData.displayValue = updatedResults[0] as string;
                                }
                                else
                                {
                                    systemData.displayValue = "";
                                }
                            }
                            break;
                        case ESystemField.sys_updatedDate:
                            systemData.displayValue = systemData.value == null ? "" : systemData.value.ToString();
                            break;
                        case ESystemField.sys_PhotoTakenDate:
                            systemData.displayValue = systemData.value == null ? "" : systemData.value.ToString();
                            break;
                        case ESystemField.sys_deletedby:
                            // Same user lookup as for createdByUser, applied to the deleting user.
                            if (systemData.value == null || (int)systemData.value == 0)
                            {
                                systemData.displayValue = "";
                            }
                            else
                            {
                                string getDeleteVlaue = string.Format("SELECT {0} FROM {1}{2} WHERE {3}={4};",
                                    DB_ColumnNames.loginName, dBConfiguration.schema, DB_Tables.IDO360_User, DB_ColumnNames.userId, (int)systemData.value);
                                var deleteResults = database.SingleSelect(getDeleteVlaue);
                                if (deleteResults.Count == 1 && deleteResults[0] != null)
                                {
                                    systemData.displayValue = deleteResults[0] as string;
                                }
                                else
                                {
                                    systemData.displayValue = "";
                                }
                            }
                            break;
                        case ESystemField.sys_deletedTime:
                            systemData.displayValue = systemData.value == null ? "" : systemData.value.ToString();
                            break;
                        case ESystemField.sys_addinfo:
                            systemData.displayValue = systemData.value == null ? "" : systemData.value.ToString();
                            break;
                        case ESystemField.sys_validfrom:
                            systemData.displayValue = systemData.value == null ? "" : systemData.value.ToString();
                            break;
                        case ESystemField.sys_validto:
                            systemData.displayValue = systemData.value == null ? "" : systemData.value.ToString();
                            break;
                        case ESystemField.sys_printedDate:
                            systemData.displayValue = systemData.value == null ? "" : systemData.value.ToString();
                            break;
                        case ESystemField.sys_printedByUser:
                            // Same user lookup, applied to the user who last printed.
                            if (systemData.value == null || (int)systemData.value == 0)
                            {
                                systemData.displayValue = "";
                            }
                            else
                            {
                                string getLastUser = string.Format("SELECT {0} FROM {1}{2} WHERE {3}={4};",
                                    DB_ColumnNames.loginName, dBConfiguration.schema, DB_Tables.IDO360_User, DB_ColumnNames.userId, (int)systemData.value);
                                var lastUserResults = database.SingleSelect(getLastUser);
                                if (lastUserResults.Count == 1 && lastUserResults[0] != null)
                                {
                                    systemData.displayValue = lastUserResults[0] as string;
                                }
                                else
                                {
                                    systemData.displayValue = "";
                                }
                            }
                            break;
                    }
                }
            }
            // Closes only a connection this method opened.
            if (openedConnection)
            {
                database.Disconnect();
            }

            try
            {
                // After the database values are in place, the record goes to
                // PictureFromFileWrapper, which is built from serviceConfiguration. Any exception
                // there is swallowed.
                PictureFromFileWrapper pffw = new PictureFromFileWrapper(serviceConfiguration);
                pffw.GetPictureFromFile(ref customerData);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Gets the value of the first entry with the given key
        /// </summary>
        /// <param name="value">the key to inner join/look for.</param>
        /// <param name="primaryKey">the ke to look for.</param>
        /// <param name="columnName">the other key, from which the value is to be retrieved.</param>
        /// <param name="tableName">name of the suitable table.</param>
        /// <param name="mappingID">mapping id to use.</param>
        /// <returns>Value of the looked column or "" if nothing is found</returns>
        public string GetKeyValueEntry(string value, string primaryKey, string columnName, string tableName, int mappingID = 0)
        {
            // Passes the call to the backend, adding serviceConfiguration. Errors are not caught.
            database.Connect();
            string result = database.GetKeyValueEntry(value, primaryKey, columnName, tableName, serviceConfiguration, mappingID);
            database.Disconnect();
            return result;
        }

        private string EscStr(string value)
        {
            // Doubles each single quote so the value stays inside a SQL string literal, turning
            // a'b into a''b. value must not be null.
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Retrieves the layout for a given cardtype
        /// </summary>
        /// <param name="front">returned front layout</param>
        /// <param name="back">returned back layout</param>
        /// <param name="id">card type</param>
        public void GetCardLayouts(ref string front, ref string back, int id)
        {
            // Sorting by versionNumber in descending order puts the newest version first, and that
            // row's front and back layouts are read.
            string query =
                $"SELECT {DB_ColumnNames.layoutFront},{DB_ColumnNames.layoutBack} " +
                $"FROM {dBConfiguration.schema}{DB_Tables.IDO360_CardTypeVersion} " +
                $"WHERE {DB_ColumnNames.cardTypeId}={id} " +
                $"ORDER BY {DB_ColumnNames.versionNumber} DESC;";
            database.Connect();
            var result = database.SingleSelect(query);
            database.Disconnect();
            // With no row, front and back keep the values the caller passed in. Null columns
            // become empty strings.
            if (result.Count > 0)
            {
                front = result[0] == null ? "" : result[0].ToString();
                back = result[1] == null ? "" : result[1].ToString();
            }
        }

        /// <summary>
        /// Gets a CardType by its id from the connected IDO360 system database.
        /// </summary>
        /// <param name="id">IDO360 internal card type id to get the card type for</param>
        /// <returns>Instance of <see cref="IDO360_CardType"/></returns>
        public IDO360_CardType GetCardtype(int id)
        {
            IDO360_CardType cardType = new IDO360_CardType();
            // Reads the card type's settingsJSON and deserializes it into the result.
            string query =
                "SELECT settingsJSON " +
                $"FROM {dBConfiguration.schema}{DB_Tables.IDO360_CardType} " +
                $"WHERE {DB_ColumnNames.cardTypeId}={id};";
            try
            {
                database.Connect();
                // If the row is missing, the JSON is bad or the connection fails, the catch
                // disconnects and the blank instance created above is returned.
                cardType = (IDO360_CardType)Newtonsoft.Json.JsonConvert.DeserializeObject((database.SingleSelect(query)[0] as string), typeof(IDO360_CardType));
                database.Disconnect();
            }
            catch (Exception)
            {
                database.Disconnect();
            }
            return cardType;
        }

        /// <summary>
        /// Gets all available Card Types for the connected IDO360 system database.
        /// </summary>
        /// <returns>List of <see cref="IDO360_CardType"/></returns>
        public List<IDO360_CardType> GetCardTypeList()
        {
            // There is no error handling, so exceptions reach the caller. InsertWalletProtocol and
            // InsertProtocol call this method inside their own try blocks.
            database.Connect();
            List<IDO360_CardType> cardTypes = database.GetCardTypes();
            database.Disconnect();
            return cardTypes;
        }

        /// <summary>
        /// Updates the given license in the database.
        /// </summary>
        /// <param name="license">an instance of <see cref="IDOLicense"/></param>
        public void UpdateLicense(IDOLicense license)
        {
            // Errors from connecting or updating reach the caller.
            database.Connect();
            database.UpdateLicense(license);
            database.Disconnect();
        }

        /// <summary>
        /// Insers a new customer entry into the peconfigured customer table.
        /// Also retrieves the auto generated values and assigns them to the provided CustomerRecord instance.
        /// </summary>
        /// <param name="customerData">CustomerRecord instance, with customer data and mapping information filled in.</param>
        public void InsertCustomerData(ref CustomerRecord customerData)
        {
            // The backend receives the record by ref together with the schema from
            // extraTableConfig; errors are not caught.
            database.Connect();
            this.database.InsertNewCustomerEntry(ref customerData, serviceConfiguration.extraTableConfig.schemaName);
            database.Disconnect();
        }

        /// <summary>
        /// Inserts new customer reference data into the IDO360 system database. Must be executed after creating a customer table record.
        /// </summary>
        /// <param name="data">CustomerRecord instance with all required information filled in.</param>
        public void InsertSystemData(CustomerRecord data, bool create = false)
        {

            // The system configuration is read first, with its own connect and disconnect, because
            // its pictureConfig is passed to the reference insert.
            SystemConfiguration sysConf = GetSystemConfiguration();

            //database
            this.database.Connect();
            this.database.InsertCustomerReferenceData(data, sysConf.pictureConfig);
            this.database.Disconnect();
            //Picture / Signature
            PictureFromFileWrapper pffw = new PictureFromFileWrapper(this.serviceConfiguration);
            // The picture and signature go to files last, after the database connection is closed.
            // create is passed through unchanged.
            pffw.SavePictureToFile(data, create);
        }

        /// <summary>
        /// Inserts the wallet protocol entries into the IDO360 system database.
        /// This is used to protocol that a wallet entry got deleted, due to it being inactive or stale.
        /// </summary>
        /// <param name="customerData">an instance of <see cref="CustomerRecord"/> with the needed infos.</param>
        /// <param name="action">an instance of <see cref="UserAction"/>, to determine the reason for deleting the entry.</param>
        public void InsertWalletProtocol(CustomerRecord customerData, UserAction action)
        {
            // Builds a JSON snapshot of the record as pairs of column name and value, then writes
            // one protocol entry tagged walletDelete with the given action.
            string protocolData = "";
            List<ProtocolData> protocolDataEntries = new List<ProtocolData>();
            try
            {
                if (customerData != null)
                {
                    foreach (CustomerDBData cData in customerData.customerDataList)
                    {
                        string content = "";
                        // Binary columns are logged as the text [BLOB] when they hold data and as
                        // an empty string when null, which keeps BLOB bytes out of the protocol.
                        // Other values use ToString.
                        if (cData.column.type == DB_DataType.BLOB)
                        {
                            if (cData.value != null)
                                content = "[BLOB]";
                        }
                        else
                        {
                            if (cData.value != null)
                                content = cData.value.ToString();
                        }
                        ProtocolData dataEntry = new ProtocolData();
                        dataEntry.columnName = cData.column.name;
                        dataEntry.columnValue = content;
                        protocolDataEntries.Add(dataEntry);
                    }

                    foreach (SystemDBData sysData in customerData.systemDataList)
                    {
                        string content = "";
                        if (sysData.column.systemField == ESystemField.sys_picture ||
                            sysData.column.systemField == ESystemField.sys_thumbnail)
                        {
                            if (sysData.value != null)
                                content = "[BLOB]";
                        }
                        else
                        {
                            if (sysData.value != null)
                                content = sysData.value.ToString();
                        }
                        ProtocolData dataEntry = new ProtocolData();
                        // System fields are named by their full enum name, such as sys_cardId,
                        // while customer columns keep their table names.
                        dataEntry.columnName = sysData.column.systemField.ToString();
                        dataEntry.columnValue = content;
                        protocolDataEntries.Add(dataEntry);
                    }
                }
            }
            catch (Exception)
            {
            }
            // The snapshot is serialized even when customerData is null or the loops stopped
            // part-way. A null record gives an empty JSON array.
            protocolData = Newtonsoft.Json.JsonConvert.SerializeObject(protocolDataEntries);

            ProtocolEntry entry = new ProtocolEntry();
            entry.userAction = (int)action;
            entry.mappingID = customerData == null ? 0 : customerData.mappingID;
            entry.desc = ProtocolDesc.walletDelete;
            entry.additionalDesc = "";
            // The record-level cardtype, as set by GetSystemEntryData, chooses the card type
            // details below.
            entry.cardtype = customerData == null ? 0 : customerData.cardtype;
            entry.cardtypeVer = 0;
            entry.cardtypeName = "";
            try
            {
                // First throws when no card type has this id, including cardtype 0, and the catch
                // then keeps version 0 and an empty name. Unlike InsertProtocol, there is no
                // cardtype > 0 check, so the full list is always loaded.
                IDO360_CardType type = GetCardTypeList().Where(x => x.cardTypeId == entry.cardtype).First();
                entry.cardtypeVer = type.versionNumber;
                entry.cardtypeName = type.name;
            }
            catch (Exception)
            {
            }
            entry.customerId = customerData == null ? "" : customerData.primaryKeyValue;
            entry.result = 1;
            entry.swVersion = "";
            // The user id is fixed at 1 for wallet deletions.
            entry.userId = 1;

            // The insert itself is outside any try, so its errors reach the caller.
            this.database.Connect();
            this.database.InsertProtocolEntry(entry, protocolData, "");
            this.database.Disconnect();
        }

        /// <summary>
        /// Inserts the protocol entries into the IDO360 system database, by retrieving the current IDO360 system database connection
        /// </summary>
        /// <param name="customerData">an instance of <see cref="CustomerRecord"/> with the data to protocol</param>
        /// <param name="create">true -&gt; new customer entry created; false -&gt; customer entry updated</param>
        /// <param name="userId">the IDO360 user id that created/updated the customer entry.</param>
        public void InsertProtocol(CustomerRecord customerData, bool create = true, int userId = 1)
        {
            // Builds the snapshot the same way as InsertWalletProtocol. Only the action, the
            // description and the user id differ.
            string protocolData = "";
            List<ProtocolData> protocolDataEntries = new List<ProtocolData>();
            try
            {
                if (customerData != null)
                {
                    foreach (CustomerDBData cData in customerData.customerDataList)
                    {
                        string content = "";
                        if (cData.column.type == DB_DataType.BLOB)
                        {
                            if (cData.value != null)
                                content = "[BLOB]";
                        }
                        else
                        {
                            if (cData.value != null)
                                content = cData.value.ToString();
                        }
                        ProtocolData dataEntry = new ProtocolData();
                        dataEntry.columnName = cData.column.name;
                        dataEntry.columnValue = content;
                        protocolDataEntries.Add(dataEntry);
                    }

                    foreach (SystemDBData sysData in customerData.systemDataList)
                    {
                        string content = "";
                        if (sysData.column.systemField == ESystemField.sys_picture ||
                            sysData.column.systemField == ESystemField.sys_thumbnail)
                        {
                            if (sysData.value != null)
                                content = "[BLOB]";
                        }
                        else
                        {
                            if (sysData.value != null)
                                content = sysData.value.ToString();
                        }
                        ProtocolData dataEntry = new ProtocolData();
                        dataEntry.columnName = sysData.column.systemField.ToString();
                        dataEntry.columnValue = content;
                        protocolDataEntries.Add(dataEntry);
                    }
                }
            }
            catch (Exception)
            {
            }
            protocolData = Newtonsoft.Json.JsonConvert.SerializeObject(protocolDataEntries);

            ProtocolEntry entry = new ProtocolEntry();
            // create selects CREATE_VIA_SERVICE; otherwise UPDATE_VIA_SERVICE is used.
            entry.userAction = create ? (int)UserAction.CREATE_VIA_SERVICE : (int)UserAction.UPDATE_VIA_SERVICE; //NEW or UPDATE
            entry.mappingID = customerData == null ? 0 : customerData.mappingID;
            entry.desc = ProtocolDesc.manualUpdateRecord;
            entry.additionalDesc = "";
            entry.cardtype = customerData == null ? 0 : customerData.cardtype;
            entry.cardtypeVer = 0;
            entry.cardtypeName = "";
            try
            {
                // The card type list is only loaded for a positive cardtype. 0 keeps version 0 and
                // an empty name.
                if (entry.cardtype > 0)
                {
                    IDO360_CardType type = GetCardTypeList().Where(x => x.cardTypeId == entry.cardtype).First();
                    entry.cardtypeVer = type.versionNumber;
                    entry.cardtypeName = type.name;
                }
            }
            catch (Exception)
            {
            }
            entry.customerId = customerData == null ? "" : customerData.primaryKeyValue;
            entry.result = 1;
            entry.swVersion = "";
            entry.userId = userId;

            this.database.Connect();
            this.database.InsertProtocolEntry(entry, protocolData, "");
            this.database.Disconnect();
        }

        /// <summary>
        /// Updates the customer table wih the supplied information
        /// </summary>
        /// <param name="customerData">a list of <see cref="CustomerDBData"/> to update</param>
        public void UpdateCustomerData(CustomerRecord customerData)
        {
            // An empty list of customer columns returns before connecting, so no update is sent.
            if (customerData.customerDataList.Count == 0)
            {
                return;
            }
            database.Connect();
            this.database.UpdateCustomerEntry(customerData, serviceConfiguration.extraTableConfig.schemaName);
            database.Disconnect();
        }

        /// <summary>
        /// Updates a value of the Online picture in the customer table
        /// </summary>
        /// <param name="Id">id of the customer to update the entry for</param>
        /// <param name="column">column name to update</param>
        /// <param name="value">new value</param>
        public void UpdatePictureNameInCustomerTable(string Id, string column, String value)
        {
            // Uses the schema and customer table from serviceConfiguration. Errors are not caught.
            database.Connect();
            database.UpdatePictureNameInCustomerTable(Id, column, value,
                serviceConfiguration.extraTableConfig.schemaName, serviceConfiguration.customerTableName);
            database.Disconnect();
        }

        /// <summary>
        /// Returns a value from the customer table by column name and customer id
        /// </summary>
        /// <param name="colums">column name to select values from</param>
        /// <param name="customerId">id to get a value for</param>
        /// <param name="customerTable">true, if the value is to be retrieved from the customer table. false, if its to be retrieved from the IDO360 system customer table</param>
        /// <returns>stored values in the table, null values as ""</returns>
        public List<String> SelectValues(List<String> colums, string customerId, bool customerTable)
        {
            List<String> result = new List<String>();
            // An empty column list returns the empty result without touching the database.
            if (colums.Count == 0)
            {
                return result;
            }
            try
            {
                // Uses the same conditional open as GetCustomerEntryData.
                bool openedConnection = false;
                if (!database.isConnected())
                {
                    openedConnection = true;
                    database.Connect();
                }
                List<String> values = database.SelectValues(colums, customerId, customerTable, serviceConfiguration);
                if (openedConnection)
                {
                    database.Disconnect();
                }
                // Null values become empty strings, so the result holds one string per returned
                // value, in the order the backend returns them.
                if (values.Count > 0)
                {
                    foreach (String val in values)
                    {
                        if (val == null)
                        {
                            result.Add("");
                        }
                        else
                        {
                            result.Add(val);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // On an exception the connection is closed here, and the list built so far is
                // returned.
                database.Disconnect();
            }
            return result;
        }

        /// <summary>
        /// Gets the picture name from the customer table for the given user id
        /// </summary>
        /// <param name="customerID">id of the customer to get the name for</param>
        /// <param name="config">picture configuration to use</param>
        /// <returns>the picture name</returns>
        public string GetPictureNameFromCustomerTable(string customerID, PictureConfiguration config)
        {
            // Uses the conditional open and close, and passes the given picture configuration
            // together with serviceConfiguration to the backend.
            bool openedConnection = false;
            if (!database.isConnected())
            {
                database.Connect();
                openedConnection = true;
            }
            string Picture = database.GetPictureNameFromCustomerTable(customerID, config, this.serviceConfiguration);
            if (openedConnection)
            {
                database.Disconnect();
            }

            return Picture;
        }

        /// <summary>
        /// Gets the system configuration from the IDO360 system database.
        /// </summary>
        /// <returns>an instance of <see cref="SystemConfiguration"/></returns>
        public SystemConfiguration GetSystemConfiguration()
        {
            // Fields that no row sets keep the defaults of a new SystemConfiguration.
            SystemConfiguration systemConfig = new SystemConfiguration();
            // The active mapping is the one the service configuration holds.
            systemConfig.activeTableID = serviceConfiguration?.mappingID ?? 0;
            // With the second constructor serviceConfiguration is null, so activeTableID is 0 and
            // the table and key are null.
            systemConfig.customerTable = serviceConfiguration?.customerTableName;
            systemConfig.customerPrimaryKey = serviceConfiguration?.customerPrimaryKey;

            // Reads every tag and value pair from the configuration table. Each row sets at most
            // one field, chosen by an exact match of its tag with a ConfigTag name.
            string query = string.Format("SELECT {0},{1} FROM {2}{3};",
                ConfigTable.config_tag, ConfigTable.config_value, dBConfiguration.schema, DB_Tables.IDO360_Configuration);

            try
            {
                database.Connect();
                List<List<Object>> results = database.Select(query);
                // The connection is closed before parsing, because all further work happens in
                // memory.
                database.Disconnect();

                foreach (List<object> row in results)
                {

                    // A null value becomes an empty string. A null tag makes Equals throw, and the
                    // outer catch turns that into an early end of the loop.
                    string config_tag = row[0] as string;
                    string config_value = row[1] == null ? "" : row[1] as string;

                    if (config_tag.Equals(ConfigTag.useCategory.ToString()))
                    {
                        // Boolean flags are true only for the exact text 1. The texts 0 and true,
                        // an empty string and anything else all give false.
                        systemConfig.useCategory = config_value.Equals("1") ? true : false;
                    }
                    else if (config_tag.Equals(ConfigTag.useDefaultCardtype.ToString()))
                    {
                        systemConfig.useDefaultCardtype = config_value.Equals("1") ? true : false;
                    }
                    else if (config_tag.Equals(ConfigTag.defaultCardtypeId.ToString()))
                    {
                        // An empty value gives 0. Text that is not a number throws and ends the
                        // loop.
                        systemConfig.defaultCardtypeId = string.IsNullOrEmpty(config_value) ? 0 : Convert.ToInt32(config_value);
                    }
                    else if (config_tag.Equals(ConfigTag.useUniC10Webservice.ToString()))
                    {
                        systemConfig.useUniC10Webservice = config_value.Equals("1") ? true : false;
                    }
                    else if (config_tag.Equals(ConfigTag.unic10WebserviceAddr.ToString()))
                    {
                        systemConfig.unic10Webservice = string.IsNullOrEmpty(config_value) ? "" : config_value;
                    }
                    else if (config_tag.Equals(ConfigTag.unic10User.ToString()))
                    {
                        systemConfig.unic10User = string.IsNullOrEmpty(config_value) ? "" : config_value;
                    }
                    else if (config_tag.Equals(ConfigTag.unic10Password.ToString()))
                    {
                        systemConfig.unic10Password = string.IsNullOrEmpty(config_value) ? "" : config_value;
                    }
                    else if (config_tag.Equals(ConfigTag.codingSourceFolder.ToString()))
                    {
                        systemConfig.codingSourceFolder = string.IsNullOrEmpty(config_value) ? "" : config_value;
                    }
                    else if (config_tag.Equals(ConfigTag.imageDir.ToString()))
                    {
                        systemConfig.imageDir = string.IsNullOrEmpty(config_value) ? "" : config_value;
                    }
                    else if (config_tag.Equals(ConfigTag.privacyActive.ToString()))
                    {
                        systemConfig.privacyActive = config_value.Equals("1") ? true : false;
                    }
                    else if (config_tag.Equals(ConfigTag.splashScreenFile.ToString()))
                    {
                        systemConfig.splashScreenFile = string.IsNullOrEmpty(config_value) ? "" : config_value;
                    }
                    else if (config_tag.Equals(ConfigTag.globalAutoNum.ToString()))
                    {
                        systemConfig.globalAutoNum = config_value.Equals("1") ? true : false;
                    }
                    else if (config_tag.Equals(ConfigTag.globalAutoNumTrigger.ToString()))
                    {
                        // There is no guard for empty values here or for the two BigInteger
                        // bounds. An empty or non-numeric value throws, and because the try wraps
                        // the whole loop, every row after it is left unread while fields set
                        // earlier keep their values.
                        systemConfig.autoNumTrigger = (AutoNumTrigger)Convert.ToInt32((config_value));
                    }
                    else if (config_tag.Equals(ConfigTag.globalAutoFrom.ToString()))
                    {
                        // BigInteger.Parse also reads integers beyond the long range, such as a
                        // bound with 20 digits.
                        systemConfig.autoNumFrom = System.Numerics.BigInteger.Parse((config_value));
                    }
                    else if (config_tag.Equals(ConfigTag.globalAutoTo.ToString()))
                    {
                        systemConfig.autoNumTo = System.Numerics.BigInteger.Parse((config_value));
                    }
                    else if (config_tag.Equals(ConfigTag.globalAutoNumCol.ToString()))
                    {
                        systemConfig.autoNumCol = config_value;
                    }
                    else if (config_tag.Equals(ConfigTag.allowDuplicateIds.ToString()))
                    {
                        systemConfig.allowDuplicates = config_value.Equals("1") ? true : false;
                    }
                    else if (config_tag.Equals(ConfigTag.retryFails.ToString()))
                    {
                        systemConfig.retryFails = config_value.Equals("1") ? true : false;
                    }
                    else if (config_tag.Equals(ConfigTag.pictureConfig.ToString()))
                    {
                        // An empty value gives a fresh PictureConfiguration. Bad JSON is swallowed
                        // and leaves the field as it was, which is the default unless an earlier
                        // row set it.
                        if (string.IsNullOrEmpty(config_value))
                        {
                            systemConfig.pictureConfig = new PictureConfiguration();
                        }
                        else
                        {
                            try
                            {
                                systemConfig.pictureConfig = (PictureConfiguration)Newtonsoft.Json.JsonConvert.DeserializeObject(config_value, typeof(PictureConfiguration));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else if (config_tag.Equals(ConfigTag.advancedConfiguration.ToString()))
                    {
                        if (string.IsNullOrEmpty(config_value))
                        {
                            systemConfig.advancedSettings = new AdvancedSettings();
                        }
                        else
                        {
                            try
                            {
                                // The advanced settings are stored encrypted: the value is
                                // decrypted with Decrypt and then read as JSON. Unlike
                                // pictureConfig above, a failure in either step gives a fresh
                                // AdvancedSettings.
                                string data = config_value.Decrypt();
                                systemConfig.advancedSettings = (AdvancedSettings)Newtonsoft.Json.JsonConvert.DeserializeObject(data, typeof(AdvancedSettings));
                            }
                            catch (Exception)
                            {
                                systemConfig.advancedSettings = new AdvancedSettings();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return systemConfig;
        }

        /// <summary>
        /// Gets the current maximum cardnumber for the given card type, inside the given boundaries.
        /// </summary>
        /// <param name="cardTypeId">Cardtypeid to get the max number for.</param>
        /// <param name="customerData">an instance <see cref="CustomerRecord"/> to include the max card number infos with.</param>
        /// <param name="from">value as string to get from the connected IDO360 system database. Used for BigIntegers</param>
        /// <param name="to">value as string to get to in the connected IDO360 system database. Used for BigIntegers</param>
        /// <returns>true if the value is not out of bounds</returns>
        public bool GetMaxCardnumberCard(int cardTypeId, ref CustomerRecord customerData, System.Numerics.BigInteger from, System.Numerics.BigInteger to)
        {
            // Wraps the backend call in the conditional open and close. The result, and any change
            // to customerData, come from the backend.
            bool openedConnection = false;
            if (!database.isConnected())
            {
                database.Connect();
                openedConnection = true;
            }
            bool result = database.GetMaxCardnumber(cardTypeId, ref customerData, from, to);
            if (openedConnection)
            {
                database.Disconnect();
            }
            return result;
        }

        /// <summary>
        /// Gets the current maximum cardnumber for all card types, inside the given boundaries.
        /// </summary>
        /// <param name="layouts">List of card types to check for.</param>
        /// <param name="customerData">an instance <see cref="CustomerRecord"/> to include the max card number infos with.</param>
        /// <param name="from">value as string to get from the connected IDO360 system database. Used for BigIntegers</param>
        /// <param name="to">value as string to get to in the connected IDO360 system database. Used for BigIntegers</param>
        /// <returns>true if the value is not out of bounds</returns>
        public bool GetGlobalMaxNumber(List<IDO360_CardType> layouts, ref CustomerRecord customerData, System.Numerics.BigInteger from, System.Numerics.BigInteger to)
        {
            // Same wrapping as GetMaxCardnumberCard, but the backend checks every card type in
            // layouts.
            bool openedConnection = false;
            if (!database.isConnected())
            {
                database.Connect();
                openedConnection = true;
            }
            bool result = database.GetGlobalMaxNumber(layouts, ref customerData, from, to);
            if (openedConnection)
            {
                database.Disconnect();
            }
            return result;
        }

        /// <summary>
        /// Gets all defined column configurations from IDO360 and returns them as a list
        /// </summary>
        /// <returns>a list of <see cref="ColumnConfiguration"/> from the database</returns>
        public List<ColumnConfiguration> GetColumnConfigurations()
        {
            List<ColumnConfiguration> configs = new List<ColumnConfiguration>();
            // Reads only the column configurations for this mapping, so serviceConfiguration must
            // be set.
            string query =
                "SELECT " +
                $"{TableColumnConfiguration.columnConfigId},{TableColumnConfiguration.columnName},{TableColumnConfiguration.columnJSON} " +
                $"FROM {dBConfiguration.schema}{DB_Tables.IDO_ColumnConfiguration} " +
                $"WHERE {Col_Protocol.mappingID}={serviceConfiguration.mappingID};";

            // Uses the conditional open and close. Errors, including JSON errors in the loop
            // below, are not caught.
            bool openedConnection = false;
            if (!database.isConnected())
            {
                openedConnection = true;
                database.Connect();
            }
            var results = database.Select(query);
            if (openedConnection)
            {
                database.Disconnect();
            }

            foreach (List<object> result in results)
            {
                // Each row's JSON becomes the configuration object. id and name are then taken
                // from their own columns and replace whatever the JSON held for them.
                ColumnConfiguration config = (ColumnConfiguration)Newtonsoft.Json.JsonConvert.DeserializeObject(result[2] as string, typeof(ColumnConfiguration));
                config.id = (int)result[0];
                config.name = result[1] as string;
                configs.Add(config);
            }
            return configs;
        }

        /// <summary>
        /// Match column configurations. The result are the change/updates of each given CustomerField/SystemField.
        /// </summary>
        /// <param name="configs">List of <see cref="ColumnConfiguration"/> to be matched.</param>
        /// <param name="customerFields">List of <see cref="CustomerField"/> fields to be matched with the given configs.</param>
        /// <param name="systemFields">List of <see cref="SystemField"/> fields to be matched with the given configs.</param>
        public static void MatchColumnConfigs(List<ColumnConfiguration> configs, ref List<CustomerField> customerFields, ref List<SystemField> systemFields)
        {
            // Each customer field gets the first configuration whose name equals the field name.
            // Fields without a match keep their current configuration.
            foreach (CustomerField customerField in customerFields)
            {
                foreach (ColumnConfiguration config in configs)
                {
                    if (customerField.name.Equals(config.name))
                    {
                        customerField.configuration = config;
                        break;
                    }
                }
            }

            // System fields match on the full enum name: a configuration named sys_cardId attaches
            // to sys_cardId, while one named cardId does not.
            foreach (SystemField sysField in systemFields)
            {
                foreach (ColumnConfiguration config in configs)
                {
                    if (sysField.systemField.ToString().Equals(config.name))
                    {
                        sysField.configuration = config;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same as normal MatchColum... but for SystemDBData
        /// </summary>
        /// <param name="configs">List of <see cref="ColumnConfiguration"/> to be matched.</param>
        /// <param name="systemFields">List of <see cref="SystemDBData"/> fields to be matched with the given configs.</param>
        public static void MatchSystemColumnConfigs(List<ColumnConfiguration> configs, ref List<SystemDBData> systemFields)
        {
            // Uses the same first-match rule, but stores the configuration on each entry's column.
            foreach (SystemDBData sysField in systemFields)
            {
                foreach (ColumnConfiguration config in configs)
                {
                    if (sysField.column.systemField.ToString().Equals(config.name))
                    {
                        sysField.column.configuration = config;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same as normal MatchColum... but for Listof SystemDBData
        /// </summary>
        /// <param name="configs">List of <see cref="ColumnConfiguration"/> to be matched.</param>
        /// <param name="fields">List of <see cref="SystemField"/> fields to be matched with the given configs.</param>
        public static void MatchSystemColConfigNeutral(List<ColumnConfiguration> configs, ref List<SystemField> fields)
        {
            // Identical to the system-field half of MatchColumnConfigs.
            foreach (SystemField sysField in fields)
            {
                foreach (ColumnConfiguration config in configs)
                {
                    if (sysField.systemField.ToString().Equals(config.name))
                    {
                        sysField.configuration = config;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the given system values to customer values via the connected mapping.
        /// </summary>
        /// <param name="data">an instance of <see cref="CustomerRecord"/> to map the data for.</param>
        public static void MapSystemValuesToCustomer(ref CustomerRecord data)
        {
            // Copies each system value into the customer column named by its configuration's
            // mapToColumn. Every entry needs a non-null configuration, so one of the Match methods
            // must run first, and entries with an empty mapToColumn are skipped. Only the first
            // customer column with that name is written.
            foreach (SystemDBData sys in data.systemDataList)
            {
                if (string.IsNullOrEmpty(sys.column.configuration.mapToColumn))
                    continue;
                // For each field, a customer column of the matching native type receives sys.value
                // as it is, and other columns receive a text form.
                switch (sys.column.systemField)
                {
                    case ESystemField.sys_onlinePicture:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                // An INT column receives the raw number; any other column receives
                                // the display text.
                                if (customerData.column.type == DB_DataType.INT)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.displayValue;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_cardId:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                try
                                {
                                    // A card id of 12345 goes into an INT or DECIMAL column as the
                                    // value itself and into a text column as the string 12345.
                                    // Null stays null.
                                    if (customerData.column.type == DB_DataType.INT || customerData.column.type == DB_DataType.DECIMAL)
                                    {
                                        customerData.value = sys.value;
                                    }
                                    else
                                    {
                                        customerData.value = sys.value == null ? null : sys.value.ToString();
                                    }
                                    break;
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        break;
                    case ESystemField.sys_cardType:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                // Numeric columns receive the record-level cardtype rather than
                                // sys.value. Text columns receive the card type name from
                                // displayValue, or null when cardtype is 0.
                                if (customerData.column.type == DB_DataType.INT || customerData.column.type == DB_DataType.DECIMAL ||
                                    customerData.column.type == DB_DataType.TINYINT)
                                {
                                    customerData.value = data.cardtype;
                                }
                                else
                                {
                                    customerData.value = (data.cardtype == 0) ? null : sys.displayValue;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_createdByUser:
                        foreach (CustomerDBData cData in data.customerDataList)
                        {
                            if (cData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                // INT columns receive the user id. Other columns receive the
                                // display name, or null when there is no id.
                                if (cData.column.type == DB_DataType.INT)
                                {
                                    cData.value = sys.value;
                                }
                                else
                                {
                                    cData.value = sys.value == null ? null : sys.displayValue;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_createdDate:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                // DATETIME columns keep the DateTime; other columns receive its
                                // current-culture text.
                                if (customerData.column.type == DB_DataType.DATETIME)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value != null ? sys.value.ToString() : null;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_updatedByUser:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.INT)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value == null ? null : sys.displayValue;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_updatedDate:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.DATETIME)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value != null ? sys.value.ToString() : null;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_thumbnail:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                // BLOB columns take the bytes; other columns take base64 text of
                                // them.
                                if (customerData.column.type == DB_DataType.BLOB)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value != null ? Convert.ToBase64String(sys.value as byte[]) : null;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_deletedby:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.INT)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value == null ? null : sys.displayValue;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_deletedTime:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.DATETIME)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value != null ? sys.value.ToString() : null;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_addinfo:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                // addinfo, validfrom and validto always go in as text, whatever
                                // the column type.
                                customerData.value = sys.value != null ? sys.value.ToString() : null;
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_validfrom:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                customerData.value = sys.value != null ? sys.value.ToString() : null;
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_validto:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                customerData.value = sys.value != null ? sys.value.ToString() : null;
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_printedDate:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.DATETIME)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value != null ? sys.value.ToString() : null;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_printedByUser:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.INT)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value == null ? null : sys.displayValue;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_PhotoTakenDate:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.DATETIME)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value != null ? sys.value.ToString() : null;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_picture:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.BLOB)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value != null ? Convert.ToBase64String(sys.value as byte[]) : null;
                                }
                                break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the mapping between system and customer table back for updates.
        /// </summary>
        /// <param name="data">an instance of <see cref="CustomerRecord"/> to map the data for.</param>
        public static void MapCustomerToSystemAtUpdate(ref CustomerRecord data)
        {
            // Reverses the direction for onlinePicture, addinfo, validfrom and validto, which are
            // read from the customer column into the system entry. All other fields still flow
            // from system to customer as in MapSystemValuesToCustomer, except that text columns
            // receive displayValue instead of a fresh ToString. The preconditions are the same:
            // configurations must be attached, and an empty mapToColumn is skipped.
            foreach (SystemDBData sys in data.systemDataList)
            {
                if (string.IsNullOrEmpty(sys.column.configuration.mapToColumn))
                    continue;
                switch (sys.column.systemField)
                {
                    case ESystemField.sys_onlinePicture:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                try
                                {
                                    // A null customer value reads as 0. The text is then parsed: 3
                                    // gives 3, an empty string gives 0, and text that is not an
                                    // integer also gives 0 through the inner catch.
                                    if (customerData.value == null)
                                    {
                                        sys.displayValue = "0";
                                    }
                                    else
                                    {
                                        sys.displayValue = customerData.value.ToString();
                                    }
                                    try
                                    {
                                        if (string.IsNullOrEmpty(sys.displayValue))
                                        {
                                            sys.value = 0;
                                        }
                                        else
                                        {
                                            sys.value = Convert.ToInt32(sys.displayValue);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        sys.value = 0;
                                    }
                                    break;
                                }
                                catch (Exception)
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    case ESystemField.sys_cardId:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                try
                                {
                                    // The card id still flows from system to customer, as in the
                                    // forward mapping.
                                    if (customerData.column.type == DB_DataType.INT || customerData.column.type == DB_DataType.DECIMAL)
                                    {
                                        customerData.value = sys.value;
                                    }
                                    else
                                    {
                                        customerData.value = sys.value == null ? null : sys.value.ToString();
                                    }
                                    break;
                                }
                                catch (Exception)
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    case ESystemField.sys_cardType:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                // The card type also flows from system to customer, using the same
                                // rules as the forward mapping.
                                if (customerData.column.type == DB_DataType.INT || customerData.column.type == DB_DataType.DECIMAL ||
                                    customerData.column.type == DB_DataType.TINYINT)
                                {
                                    customerData.value = data.cardtype;
                                }
                                else
                                {
                                    customerData.value = (data.cardtype == 0) ? null : sys.displayValue;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_createdByUser:
                        foreach (CustomerDBData cData in data.customerDataList)
                        {
                            if (cData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                // Unlike the forward mapping, a non-INT column receives
                                // displayValue even when sys.value is null.
                                if (cData.column.type == DB_DataType.INT)
                                {
                                    cData.value = sys.value;
                                }
                                else
                                {
                                    cData.value = sys.displayValue;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_createdDate:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.DATETIME)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    // Text columns receive displayValue rather than a ToString of
                                    // the DateTime.
                                    customerData.value = sys.value != null ? sys.displayValue : null;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_updatedByUser:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.INT)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.displayValue;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_updatedDate:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.DATETIME)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value != null ? sys.displayValue : null;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_thumbnail:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.BLOB)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    // Non-BLOB columns receive displayValue, which holds base64
                                    // text when GetSystemEntryData or SetPicture set it.
                                    customerData.value = sys.value != null ? sys.displayValue : null;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_deletedby:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.INT)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.displayValue;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_deletedTime:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.DATETIME)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value != null ? sys.displayValue : null;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_addinfo:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                try
                                {
                                    // Only string values are read. A non-string customer value,
                                    // such as a DateTime from a date column, counts as empty,
                                    // which leaves displayValue empty and value null.
                                    sys.displayValue = string.IsNullOrEmpty(customerData.value as string) ? "" : customerData.value as string;
                                    try
                                    {
                                        sys.value = string.IsNullOrEmpty(sys.displayValue) ? null : sys.displayValue;
                                    }
                                    catch (Exception)
                                    {
                                        sys.value = null;
                                    }
                                    break;
                                }
                                catch (Exception)
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    case ESystemField.sys_validfrom:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                try
                                {
                                    // Same rule as addinfo: validfrom is taken as text, and empty
                                    // means null.
                                    sys.displayValue = string.IsNullOrEmpty(customerData.value as string)
                                        ? "" : customerData.value as string;
                                    try
                                    {
                                        sys.value = string.IsNullOrEmpty(sys.displayValue) ? null : sys.displayValue;
                                    }
                                    catch (Exception)
                                    {
                                        sys.value = null;
                                    }
                                    break;
                                }
                                catch (Exception)
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    case ESystemField.sys_validto:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                try
                                {
                                    // Same text rule again, applied to validto.
                                    sys.displayValue = string.IsNullOrEmpty(customerData.value as string)
                                        ? "" : customerData.value as string;
                                    try
                                    {
                                        sys.value = string.IsNullOrEmpty(sys.displayValue) ? null : sys.displayValue;
                                    }
                                    catch (Exception)
                                    {
                                        sys.value = null;
                                    }
                                    break;
                                }
                                catch (Exception)
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    case ESystemField.sys_printedDate:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.DATETIME)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value != null ? sys.displayValue : null;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_printedByUser:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.INT)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.displayValue;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_PhotoTakenDate:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.DATETIME)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value != null ? sys.displayValue : null;
                                }
                                break;
                            }
                        }
                        break;
                    case ESystemField.sys_picture:
                        foreach (CustomerDBData customerData in data.customerDataList)
                        {
                            if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                            {
                                if (customerData.column.type == DB_DataType.BLOB)
                                {
                                    customerData.value = sys.value;
                                }
                                else
                                {
                                    customerData.value = sys.value != null ? sys.displayValue : null;
                                }
                                break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the system card type to the customer card type instance.
        /// </summary>
        /// <param name="data">an instance of <see cref="CustomerRecord"/> to undergo the mapping.</param>
        /// <returns>true, if the customer table card type then contains a non default value.</returns>
        public static bool MapCardtypeToCustomer(ref CustomerRecord data)
        {
            // Writes only the card type mapping. The result becomes true as soon as a mapped
            // customer column is found and written, whatever value it receives. It stays false
            // when no sys_cardType entry has a mapping or no customer column has the mapped name.
            bool hasCardType = false;
            foreach (SystemDBData sys in data.systemDataList)
            {
                if (string.IsNullOrEmpty(sys.column.configuration.mapToColumn))
                    continue;
                if (sys.column.systemField == ESystemField.sys_cardType)
                {

                    foreach (CustomerDBData customerData in data.customerDataList)
                    {
                        if (customerData.column.name.Equals(sys.column.configuration.mapToColumn))
                        {
                            // Only INT columns receive sys.value here; DECIMAL and TINYINT columns
                            // receive displayValue. The Map methods above, by contrast, write the
                            // record-level cardtype into all three numeric types.
                            if (customerData.column.type == DB_DataType.INT)
                            {
                                customerData.value = sys.value;
                            }
                            else
                            {
                                customerData.value = sys.displayValue;
                            }
                            hasCardType = true;
                            break;
                        }
                    }
                }
            }
            return hasCardType;
        }

        /// <summary>
        /// Deletes a an entry in the auto export table, by its id.
        /// (Using only the master connection)
        /// </summary>
        /// <param name="id">unique export id</param>
        public void DeleteExportEntry(System.Numerics.BigInteger id)
        {
            // Deletes one auto-export row by its id, with the conditional open and close. Errors
            // are not caught.
            string query = string.Format("delete from {0}{1} where {2}={3};",
                dBConfiguration.schema, AutoExportLibrary.autoExportTable, AutoExportTable.autoExportID, id);

            bool openedConnection = false;
            if (!database.isConnected())
            {
                openedConnection = true;
                database.Connect();
            }
            database.ExecuteSQLQuery(query);
            if (openedConnection)
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Gets all entries in the auto export table.
        /// (Using only the master connection)
        /// </summary>
        /// <returns>A list of <see cref="ExportEntry"/> with all entries in the auto export table</returns>
        public List<ExportEntry> GetExportEntries()
        {
            List<ExportEntry> exportEntries = new List<ExportEntry>();
            // Reads every auto-export row. The column order fixes the indices used below.
            string query = "SELECT " +
                string.Format("{0},", AutoExportTable.autoExportID) +
                string.Format("{0},", AutoExportTable.exportEvent) +
                string.Format("{0},", AutoExportTable.cardtypeID) +
                string.Format("{0},", AutoExportTable.mappingID) +
                string.Format("{0},", AutoExportTable.oldDataJSON) +
                string.Format("{0},", AutoExportTable.newDataJSON) +
                string.Format("{0} ", AutoExportTable.exportStatus) +
                "FROM " + dBConfiguration.schema + AutoExportLibrary.autoExportTable + ";";

            bool openedConnection = false;
            if (!database.isConnected())
            {
                openedConnection = true;
                database.Connect();
            }
            var results = database.Select(query);
            if (openedConnection)
            {
                database.Disconnect();
            }

            foreach (List<object> result in results)
            {
                ExportEntry entry = new ExportEntry();
                // The id is read through its text form, so any numeric column type can become a
                // BigInteger.
                entry.id = System.Numerics.BigInteger.Parse(result[0].ToString());
                // Event, card type and mapping id are unboxed as int, so those columns must come
                // back as int.
                entry.action = (ExportAction)((int)result[1]);
                entry.cardtype = (int)result[2];
                entry.mappingID = (int)result[3];
                // Old and new values are the JSON arrays that InsertAutoExportEntry writes. For a
                // creation, the old values are stored as an empty array.
                entry.oldValues = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ExportColumn>>(result[4] as string);
                entry.newValues = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ExportColumn>>(result[5] as string);

                // A missing or unreadable status is replaced by a status with three lists, each
                // holding five false flags.
                if (result[6] != null)
                {
                    try
                    {
                        entry.exportStatus = Newtonsoft.Json.JsonConvert.DeserializeObject<ExportStatus>(result[6].ToString());
                    }
                    catch (Exception)
                    {
                        entry.exportStatus = new ExportStatus();
                        entry.exportStatus.FileExports = new List<bool>() { false, false, false, false, false };
                        entry.exportStatus.ImgExports = new List<bool>() { false, false, false, false, false };
                        entry.exportStatus.MailExports = new List<bool>() { false, false, false, false, false };
                    }
                }
                else
                {
                    entry.exportStatus = new ExportStatus();
                    entry.exportStatus.FileExports = new List<bool>() { false, false, false, false, false };
                    entry.exportStatus.ImgExports = new List<bool>() { false, false, false, false, false };
                    entry.exportStatus.MailExports = new List<bool>() { false, false, false, false, false };
                }

                exportEntries.Add(entry);
            }
            return exportEntries;
        }

        /// <summary>
        /// Exports a new entry to an external database. Needs the name of the table and the values to export.
        /// </summary>
        /// <param name="databaseExportSettings">an instance of <see cref="DatabaseExportSettings"/> with connection and table infos.</param>
        /// <param name="columns">List of <see cref="ExportColumn"/> to insert.</param>
        /// <param name="IdentifierValue">the unique key value of the imported entry.</param>
        /// <param name="CanCreateEntries">true, if the entry may be created/imported, if its not already included.
        /// false, if not new entries may be included.</param>
        public void ExportToDatabase(DatabaseExportSettings databaseExportSettings, List<ExportColumn> columns, string IdentifierValue, bool CanCreateEntries)
        {
            // Passes the call to the backend between a connect and a disconnect; errors are not
            // caught.
            database.Connect();
            database.ExportToDatabase(databaseExportSettings, columns, IdentifierValue, CanCreateEntries);
            database.Disconnect();
        }

        /// <summary>
        /// Inserts a new entry into the auto export table.
        /// (Using only the master connection)
        /// </summary>
        /// <param name="dataNew">new cardholder data</param>
        /// <param name="action">action the updated the database</param>
        /// <param name="dataOld">old cardholder data (Only at updates)</param>
        public void InsertAutoExportEntry(CustomerRecord dataNew, ExportAction action, CustomerRecord dataOld = null)
        {
            // Uses the conditional open and close, so a caller's connection stays open afterwards.
            bool openedConnection = false;
            if (!database.isConnected())
            {
                openedConnection = true;
                database.Connect();
            }

            // Nothing is queued when the auto-export table does not exist.
            if (database.TableExists(AutoExportLibrary.autoExportTable))
            {
                List<ExportColumn> newValues = new List<ExportColumn>();
                List<ExportColumn> oldValues = new List<ExportColumn>();

                // Customer columns keep their table names, and system fields use the full enum
                // name, such as sys_cardId. The stored values are the raw values, not display
                // text.
                foreach (CustomerDBData data in dataNew.customerDataList)
                {
                    ExportColumn export = new ExportColumn();
                    export.columnName = data.column.name;
                    export.value = data.value;
                    newValues.Add(export);
                }
                foreach (SystemDBData sys in dataNew.systemDataList)
                {
                    ExportColumn export = new ExportColumn();
                    export.columnName = sys.column.systemField.ToString();
                    export.value = sys.value;
                    newValues.Add(export);
                }

                // Without dataOld, oldValues stays empty and is stored as [].
                if (dataOld != null)
                {
                    foreach (CustomerDBData data in dataOld.customerDataList)
                    {
                        ExportColumn export = new ExportColumn();
                        export.columnName = data.column.name;
                        export.value = data.value;
                        oldValues.Add(export);
                    }
                    foreach (SystemDBData sys in dataOld.systemDataList)
                    {
                        ExportColumn export = new ExportColumn();
                        export.columnName = sys.column.systemField.ToString();
                        export.value = sys.value;
                        oldValues.Add(export);
                    }
                }

                string newValuesJson = Newtonsoft.Json.JsonConvert.SerializeObject(newValues);
                string oldValuesJson = Newtonsoft.Json.JsonConvert.SerializeObject(oldValues);

                // The card type and mapping id come from the new record.
                database.InsertAutoExportValues(action, dataNew.cardtype, dataNew.mappingID, oldValuesJson, newValuesJson);
            }

            if (openedConnection)
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Gets all users from the IDO360 system database.
        /// </summary>
        /// <returns>list of <see cref="IDO360_User"/></returns>
        public List<IDO360_User> GetUsers()
        {
            List<IDO360_User> users = new List<IDO360_User>();

            // Reads every user, active or not. The indices below follow this column order.
            string query = "SELECT " +
                string.Format("{0},", DB_ColumnNames.userId) +
                string.Format("{0},", DB_ColumnNames.loginName) +
                string.Format("{0},", DB_ColumnNames.loginPassword) +
                string.Format("{0},", DB_ColumnNames.roleId) +
                string.Format("{0},", DB_ColumnNames.blocked) +
                string.Format("{0},", DB_ColumnNames.uidLoginActive) +
                string.Format("{0},", DB_ColumnNames.uidLoginData) +
                string.Format("{0},", DB_ColumnNames.name) +
                string.Format("{0} ", DB_ColumnNames.active) +
                "FROM " + string.Format("{0}{1}", dBConfiguration.schema, DB_Tables.IDO360_User);

            bool openedConnection = false;
            if (!database.isConnected())
            {
                openedConnection = true;
                database.Connect();
            }
            var results = database.Select(query);
            if (openedConnection)
            {
                database.Disconnect();
            }

            foreach (List<object> result in results)
            {
                IDO360_User user = new IDO360_User();
                user.userId = (int)result[0];
                user.userName = result[1] as string;
                // The stored password is decrypted with Decrypt.
                user.pw = (result[2] as string).Decrypt();
                user.roleId = (int)result[3];
                // blocked, uidLoginActive and active are byte flags where only 1 means true.
                user.blocked = (byte)result[4] == 1 ? true : false;
                user.uidLoginActive = (byte)result[5] == 1 ? true : false;
                user.uidLoginVal = result[6] == null ? "" : result[6] as string;
                user.displayedName = result[7] as string;
                user.active = (byte)result[8] == 1 ? true : false;

                // Inactive users have their login name wrapped in brackets, so admin becomes
                // [admin].
                if (!user.active)
                {
                    user.userName = "[" + user.userName + "]";
                }

                // userRole is a blank group object; it is not loaded from the database.
                user.userRole = new IDO360_UserGroup();

                users.Add(user);
            }
            return users;
        }

        /// <summary>
        /// Stores a new picture value in the given customer data object
        /// </summary>
        /// <param name="base64">new picture as base 64</param>
        /// <param name="customerData">an instance of <see cref="CustomerRecord"/></param>
        public static void SetPicture(string base64, ref CustomerRecord customerData)
        {
            // Only the first sys_picture entry changes. displayValue always takes the given text.
            // value becomes null for null or empty input and the decoded bytes otherwise, and
            // invalid base64 throws FormatException.
            foreach (SystemDBData sys in customerData.systemDataList)
            {
                if (sys.column.systemField == ESystemField.sys_picture)
                {
                    sys.displayValue = base64;
                    if (string.IsNullOrEmpty(base64))
                    {
                        sys.value = null;
                        break;
                    }
                    else
                    {
                        sys.value = Convert.FromBase64String(base64);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets a new user and a new update time in the given customer data object
        /// </summary>
        /// <param name="username">user displayed name</param>
        /// <param name="userid">user id</param>
        /// <param name="date">update time</param>
        /// <param name="customerData">an instance of <see cref="CustomerRecord"/></param>
        public static void SetUpdated(string username, int userid, DateTime date, ref CustomerRecord customerData)
        {
            // Each of the two loops changes only the first matching entry. If the record lacks a
            // field, that field is simply not set.
            foreach (SystemDBData sys in customerData.systemDataList)
            {
                if (sys.column.systemField == ESystemField.sys_updatedByUser)
                {
                    sys.value = userid;
                    sys.displayValue = username;
                    break;
                }
            }

            foreach (SystemDBData sys in customerData.systemDataList)
            {
                if (sys.column.systemField == ESystemField.sys_updatedDate)
                {
                    // displayValue uses the date text of the current culture.
                    sys.value = date;
                    sys.displayValue = date.ToString();
                    break;
                }
            }
        }
        /// <summary>
        /// Sets a new user and a new update time in the given customer data object
        /// </summary>
        /// <param name="user">user</param>
        /// <param name="date">update time</param>
        /// <param name="customerData">an instance of <see cref="CustomerRecord"/></param>
        public static void SetUpdated(IDO360_User user, DateTime date, ref CustomerRecord customerData)
        {
            // Same as the other overload, but the id and login name come from user. For inactive
            // users read by GetUsers, that name includes the brackets.
            foreach (SystemDBData sys in customerData.systemDataList)
            {
                if (sys.column.systemField == ESystemField.sys_updatedByUser)
                {
                    sys.value = user.userId;
                    sys.displayValue = user.userName;
                    break;
                }
            }

            foreach (SystemDBData sys in customerData.systemDataList)
            {
                if (sys.column.systemField == ESystemField.sys_updatedDate)
                {
                    sys.value = date;
                    sys.displayValue = date.ToString();
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the cardId in the given CustomerData object
        /// </summary>
        /// <param name="cardId">cardId to set</param>
        /// <param name="customerData">an instance of <see cref="CustomerRecord"/> to update</param>
        public static void SetCardId(System.Numerics.BigInteger cardId, ref CustomerRecord customerData)
        {
            foreach (SystemDBData sys in customerData.systemDataList)
            {
                if (sys.column.systemField == ESystemField.sys_cardId)
                {
                    // A card id of 0 clears the value to null; any other id is stored as a boxed
                    // BigInteger. displayValue is not changed.
                    if (cardId == 0)
                    {
                        sys.value = null;
                        break;
                    }
                    else
                    {
                        sys.value = cardId;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the photo taken time in the given CustomerData object
        /// </summary>
        /// <param name="date">Time to be set</param>
        /// <param name="customerData">an instance of <see cref="CustomerRecord"/> to update</param>
        public static void SetPhotoTaken(DateTime date, ref CustomerRecord customerData)
        {
            // Sets the value and its current-culture text on the first sys_PhotoTakenDate entry.
            // Records built for a system database below version 43 have no such entry and stay
            // unchanged.
            foreach (SystemDBData sys in customerData.systemDataList)
            {
                if (sys.column.systemField == ESystemField.sys_PhotoTakenDate)
                {
                    sys.value = date;
                    sys.displayValue = date.ToString();
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the mapping mapToColumn of a given column.
        /// </summary>
        /// <param name="data">an instance of <see cref="CustomerRecord"/> to read the mapping from</param>
        /// <param name="field">field to read the mapping from</param>
        /// <returns>mapping if possible</returns>
        public static string GetMappingColumnName(CustomerRecord data, ESystemField field)
        {
            // Returns an empty string when the record has no entry for field; otherwise it returns
            // the first entry's mapToColumn, which needs a non-null configuration.
            string value = "";
            foreach (SystemDBData sys in data.systemDataList)
            {
                if (sys.column.systemField == field)
                {
                    value = sys.column.configuration.mapToColumn;
                    break;
                }
            }
            return value;
        }
    }
}

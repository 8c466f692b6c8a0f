/*
 * Drives DBWrapper end to end against real connections from a shared collection fixture, then
 * checks each result with direct SQL. Most tests build a ServiceConfiguration and create two
 * wrappers over it: a system-side one, whose constructor gets true as its second argument, and a
 * customer-side one. Seeding of card types, layout versions and users happens once, guarded by a
 * static flag. Customer creates a fresh table with its mapping and column configuration rows under
 * a mapping id no other test uses. Theories repeat the same steps for MS_SQL and ORACLE customer
 * databases, and the Oracle side is reached through a data directory under the fixture's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using DBServiceSKY_Lib;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Extensions;
using DRAROTIA.Core.Models;
using Oracle.ManagedDataAccess.Client;
using SydaNix;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// DBWrapper's jobs as the service and the configuration program call them: the system
    /// database on the SQL Server stand-in, the customer database there too (MS_SQL) or in the
    /// Oracle client replacement (ORACLE, owner CUST).
    /// </summary>
    [Collection(SqlStandInFixture.Collection)]
    public class DBWrapperTests
    {
        /// <summary>
        /// Expected column order of every table Customer creates; GetCustomerFields must return the
        /// names in this definition order for both database types.
        /// </summary>
        private static readonly string[] columns = { "ID", "NAME", "BORN", "PHOTO", "PHOTOTXT", "CARDTYPE", "NOTE", "PICNAME" };
        /// <summary>
        /// Static so it outlives a single test: xUnit builds a new DBWrapperTests for every test,
        /// and without this flag the seed INSERTs would run again and duplicate the rows.
        /// </summary>
        private static bool seeded;
        private readonly SqlStandInFixture db;
        /// <summary>
        /// Folder the Oracle client takes as its Data Source; the Oracle helpers and OracleDatabase
        /// all point at this same path.
        /// </summary>
        private readonly string oracleDir;

        public DBWrapperTests(SqlStandInFixture db)
        {
            this.db = db;
            oracleDir = Path.Combine(db.DataDir, "oracle");
            if (seeded)
                return;
            seeded = true;
            // Created on the first run only, before Customer or OracleDatabase can hand this path
            // to an Oracle connection.
            Directory.CreateDirectory(oracleDir);
            // Card type 3 has no autoNum setting, while card type 4 numbers itself in the range
            // 500 to 599. The settings and card number tests rely on this difference.
            db.Sql("INSERT INTO dbo.IDO360_CardType (cardTypeId, name, settingsJSON, catId) VALUES (3, 'Staff', '{\"printFront\":true}', 1), (4, 'Visitor', '{\"autoNum\":true,\"numFrom\":500,\"numTo\":599}', 1)");
            // Card type 3 gets two layout versions, so the layout read can be shown to pick
            // version 2 (f2/b2) over version 1.
            db.Sql("INSERT INTO dbo.IDO360_CardTypeVersion (cardTypeId, versionNumber, layoutFront, layoutBack) VALUES (3, 1, 'f1', 'b1'), (3, 2, 'f2', 'b2'), (4, 1, 'v', 'w')");
            // Passwords are stored through Encrypt, and GetUsers is expected to hand them back
            // decrypted. User 2 is blocked and inactive and is expected back with the bracketed
            // name [old].
            db.Sql("INSERT INTO dbo.IDO360_User (userId, loginName, loginPassword, roleId, blocked, uidLoginActive, uidLoginData, name, active) VALUES (1, 'admin', @p0, 1, 0, 0, NULL, 'Admin', 1), (2, 'old', @p1, 2, 1, 0, NULL, 'Old', 0)",
                "secret".Encrypt(), "x".Encrypt());
        }

        /// <summary>
        /// Points both the system and the customer connection at the fixture's default database;
        /// the mapping id stays 0 for tests that need no mapping rows of their own.
        /// </summary>
        private ServiceConfiguration Service(int mapping = 0)
        {
            return new ServiceConfiguration { systemDatabase = db.Database(), customerDatabase = db.Database(), mappingID = mapping };
        }

        /// <summary>
        /// A service configuration for a new customer table (columns above) with its mapping
        /// (read-only, extra config) and column configurations: sys_cardType to CARDTYPE,
        /// sys_addinfo to NOTE, PICNAME blocked.
        /// </summary>
        private ServiceConfiguration Customer(DB_TYPE type, string table, int mapping)
        {
            var conf = Service(mapping);
            conf.customerPrimaryKey = "ID";
            if (type == DB_TYPE.MS_SQL)
            {
                conf.customerTableName = table;
                // ID is an identity column here, so AddPerson lets the database assign keys. The
                // Oracle table has no identity, so AddPerson supplies the key itself there.
                db.Sql($"CREATE TABLE dbo.{table} (ID INT IDENTITY(1,1) PRIMARY KEY, NAME NVARCHAR(100), BORN DATETIME, PHOTO VARBINARY(MAX), PHOTOTXT NVARCHAR(MAX), CARDTYPE INT, NOTE NVARCHAR(100), PICNAME NVARCHAR(100))");
            }
            else
            {
                // For ORACLE the table name carries the CUST owner prefix, and only the customer
                // connection moves to the Oracle directory. The system database stays on SQL
                // Server.
                conf.customerTableName = "CUST." + table;
                conf.customerDatabase = OracleDatabase();
                Oracle($"CREATE TABLE CUST.{table} (ID NUMBER(9) PRIMARY KEY, NAME VARCHAR2(100), BORN TIMESTAMP(6), PHOTO BLOB, PHOTOTXT CLOB, CARDTYPE NUMBER(9), NOTE VARCHAR2(100), PICNAME VARCHAR2(100))");
            }
            // The mapping row stores the full table name, owner prefix included, so the lookup by
            // conf.customerTableName in CustomerTableAndItsSettingsAreRead matches it.
            db.Sql("INSERT INTO dbo.IDO360_CustomerTableMapping (mappingID, customerTableName, customerPrimaryKey, isReadOnly, extraConfigJSON) VALUES (@p0, @p1, 'ID', 1, '{\"isBcom\":true}')",
                mapping, conf.customerTableName);
            // @p0 appears three times and binds the same mapping id each time; the three rows are
            // what the MatchColumnConfigs checks later read back.
            db.Sql("INSERT INTO dbo.IDO_ColumnConfiguration (columnName, columnJSON, mappingID) VALUES ('sys_cardType', '{\"mapToColumn\":\"CARDTYPE\"}', @p0), " +
                "('sys_addinfo', '{\"mapToColumn\":\"NOTE\"}', @p0), ('PICNAME', '{\"isBlocked\":true}', @p0)", mapping);
            return conf;
        }

        /// <summary>
        /// Adds a customer row and returns its key.
        /// </summary>
        private string AddPerson(ServiceConfiguration conf, string name, string note = null)
        {
            if (conf.customerDatabase.dbType == DB_TYPE.MS_SQL)
            {
                // On SQL Server the table is addressed as dbo.<name>, while on Oracle
                // customerTableName already holds CUST.<name>.
                db.Sql($"INSERT INTO dbo.{conf.customerTableName} (NAME, NOTE) VALUES (@p0, @p1)", name, note);
                // MAX(ID) right after the insert is the new row's identity because each test works
                // on a table of its own.
                return db.Sql($"SELECT MAX(ID) FROM dbo.{conf.customerTableName}")[0][0].ToString();
            }
            // The fixed key 7 works because every Oracle table Customer makes is new and each test
            // calls AddPerson once per table.
            Oracle($"INSERT INTO {conf.customerTableName} (ID, NAME, NOTE) VALUES (7, :p0, :p1)", name, note);
            return "7";
        }

        /// <summary>
        /// The Oracle connection data the configuration program stores (no database name, schema "dbo.").
        /// </summary>
        private DBConfiguration OracleDatabase()
        {
            // server holds the data directory, the same value the Oracle helpers put after Data
            // Source in their connection string.
            return new DBConfiguration { dbType = DB_TYPE.ORACLE, server = oracleDir, dbUserName = "cust", dbUserPassword = "x", databaseName = "", schema = "dbo." };
        }

        private void Oracle(string sql, params object[] values)
        {
            using (var connection = new OracleConnection("User Id=cust;Password=x;Data Source=" + oracleDir))
            {
                connection.Open();
                var command = new OracleCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.Add(":p" + i, OracleDbType.Varchar2).Value = values[i];
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A record read as the service reads one: system fields with their configurations, then
        /// the customer row and the reference row.
        /// </summary>
        private static CustomerRecord Read(DBWrapper customer, DBWrapper system, ServiceConfiguration conf, string id)
        {
            // The version read first decides which system fields exist, since GetSystemFields
            // leaves out more of them for older versions, as the 42 and 43 checks below show.
            var record = system.InitCustomerDataObject(conf, system.GetSystemFields(system.GetDBVersion()));
            DBWrapper.MatchSystemColumnConfigs(system.GetColumnConfigurations(), ref record.systemDataList);
            // Set before the two entry reads, which receive the record by ref and find its rows
            // through this key.
            record.primaryKeyValue = id;
            // Customer slots start with only their column and no value; GetCustomerEntryData fills
            // the values in.
            foreach (var field in customer.GetCustomerFields())
                record.customerDataList.Add(new CustomerDBData { column = field });
            customer.GetCustomerEntryData(ref record);
            system.GetSystemEntryData(ref record);
            return record;
        }

        /// <summary>
        /// Single throws when the column is missing or appears twice, so each lookup also checks
        /// that the record holds exactly one such entry.
        /// </summary>
        private static CustomerDBData Field(CustomerRecord record, string name) => record.customerDataList.Single(d => d.column.name == name);

        private static SystemDBData Field(CustomerRecord record, ESystemField field) => record.systemDataList.Single(d => d.column.systemField == field);

        /// <summary>
        /// Runs create, init and update of the service configuration tables.
        /// ServiceConfigurationIsCreatedSeededAndSaved calls it twice to show the three steps can
        /// run again on existing tables.
        /// </summary>
        private static void ServiceTables(DBWrapper system)
        {
            system.CreateServiceConfiguration();
            system.InitServiceConfiguration();
            system.UpdateServiceConfiguration();
        }

        [Fact]
        public void SystemDatabaseIsReachedAndListed()
        {
            var system = new DBWrapper(Service(), true);
            Assert.True(system.TestConnection());
            Assert.Contains(SqlStandInFixture.SystemDb, system.GetAvailableDatabases());
            Assert.True(system.DatabaseExists(SqlStandInFixture.SystemDb));
            Assert.Contains("IDO360_CustomerTableReference", system.GetAvailableTables());
            // GetDBVersion is compared with the same IDO360_DBVersion row read by plain SQL.
            Assert.Equal(db.Sql("SELECT versionNumber FROM dbo.IDO360_DBVersion")[0][0], system.GetDBVersion());
        }

        [Fact]
        public void WrongPasswordOrUnknownDatabaseFails()
        {
            var conf = Service();
            // A wrong password must make TestConnection return false and the database list come
            // back empty, not throw.
            conf.systemDatabase.dbUserPassword = "wrong";
            var system = new DBWrapper(conf, true);
            Assert.False(system.TestConnection());
            Assert.Empty(system.GetAvailableDatabases());

            conf = Service();
            conf.systemDatabase.databaseName = "Missing";
            system = new DBWrapper(conf, true);
            Assert.False(system.DatabaseExists("Missing"));
            Assert.Empty(system.GetAvailableTables());
            // Against a missing database the table list is empty and the version read falls back
            // to 0.
            Assert.Equal(0, system.GetDBVersion());
        }

        [Fact]
        public void ServiceConfigurationIsCreatedSeededAndSaved()
        {
            var system = new DBWrapper(Service(), true);
            ServiceTables(system);
            ServiceTables(system);

            // After two setups the service version reads 8 and the config table holds exactly
            // these six tags. They are compared in ordinal order, so any duplicate added by the
            // repeated setup would fail the check.
            Assert.Equal("8", system.GetServiceConfiguration(DBServiceConfig.serviceVersion).value);
            var tags = db.Sql("SELECT configTag FROM dbo.DorleLor_Config").Select(r => (string)r[0]);
            Assert.Equal(new[] { "autoDelete", "autoExport", "autoImport", "onlinePicture", "serviceVersion", "wallet" }, tags.OrderBy(t => t, StringComparer.Ordinal));
            // The same setup leaves the cloud request table ID_CloudService in place, with these
            // columns in this order.
            Assert.Equal(new[] { "requestId", "customerId", "requestStatus", "cloudServiceId", "imgObj", "imgSig", "requestType", "requestDate", "deleteDate" },
                system.GetCustomerFields("ID_CloudService", "dbo"));

            var stored = system.GetServiceConfiguration(DBServiceConfig.autoImport);
            stored.value = "{\"imports\":[]}";
            system.SaveServiceConfig(stored);
            Assert.Equal(stored.value, system.GetServiceConfiguration(DBServiceConfig.autoImport).value);
            // Values are stored encrypted: the raw configValue equals Encrypt of the plain text,
            // while GetServiceConfiguration returns the plain text.
            Assert.Equal(stored.value.Encrypt(), db.Sql("SELECT configValue FROM dbo.DorleLor_Config WHERE configTag = 'autoImport'")[0][0]);
        }

        [Theory]
        [InlineData(DB_TYPE.MS_SQL)]
        [InlineData(DB_TYPE.ORACLE)]
        public void CustomerTableAndItsSettingsAreRead(DB_TYPE type)
        {
            // Adding the DB_TYPE value to the base keeps the two theory runs on separate tables
            // and mapping ids.
            var conf = Customer(type, "FIELDS" + type, 10 + (int)type);
            var customer = new DBWrapper(conf);
            var system = new DBWrapper(conf, true);

            Assert.True(customer.TestConnection());
            Assert.Contains(conf.customerTableName, customer.GetAvailableTables());
            var fields = customer.GetCustomerFields();
            Assert.Equal(columns, fields.Select(f => f.name));
            // Only ID, BORN and PHOTO are type-checked. On Oracle, NUMBER(9), TIMESTAMP(6) and
            // BLOB must map to the same INT, DATETIME and BLOB as the SQL Server types.
            Assert.Equal(new[] { DB_DataType.INT, DB_DataType.DATETIME, DB_DataType.BLOB }, new[] { fields[0].type, fields[2].type, fields[3].type });
            // This overload returns names only. Its schema argument is dbo even for the Oracle
            // table, whose name already carries CUST.
            Assert.Equal(columns, customer.GetCustomerFields(conf.customerTableName, "dbo"));
            Assert.Equal(DB_DataType.BLOB, customer.GetCustomerField(conf.customerTableName, "PHOTO").type);

            var mapped = new ServiceConfiguration();
            system.GetMappingForSysCon(conf.customerTableName, ref mapped);
            // All four values come from the row Customer inserted: the mapping id, the key column
            // ID, isReadOnly 1 read as true, and isBcom taken from extraConfigJSON.
            Assert.Equal(new object[] { conf.mappingID, "ID", true, true }, new object[] { mapped.mappingID, mapped.customerPrimaryKey, mapped.isCustomerReadOnly, mapped.extraTableConfig.isBcom });

            int version = system.GetDBVersion();
            var systemFields = system.GetSystemFields(version);
            // GetSystemFields leaves out one ESystemField member from version 43 on and four below
            // 43, with sys_printedDate among those missing at 42. For example, with 30 members
            // version 43 gives 29 fields and version 42 gives 26.
            Assert.Equal(Enum.GetValues(typeof(ESystemField)).Length - (version < 43 ? 4 : 1), systemFields.Count);
            Assert.DoesNotContain(system.GetSystemFields(42), f => f.systemField == ESystemField.sys_printedDate);
            var configs = system.GetColumnConfigurations();
            // MatchColumnConfigs attaches configurations to both lists by ref: PICNAME gets
            // isBlocked, and sys_cardType gets CARDTYPE as its target column.
            DBWrapper.MatchColumnConfigs(configs, ref fields, ref systemFields);
            Assert.True(fields.Single(f => f.name == "PICNAME").configuration.isBlocked);
            Assert.Equal("CARDTYPE", systemFields.Single(f => f.systemField == ESystemField.sys_cardType).configuration.mapToColumn);
            // Fresh system fields are fetched so MatchSystemColConfigNeutral is seen attaching
            // sys_addinfo's NOTE mapping on its own, without the earlier match.
            systemFields = system.GetSystemFields(version);
            DBWrapper.MatchSystemColConfigNeutral(configs, ref systemFields);
            Assert.Equal("NOTE", systemFields.Single(f => f.systemField == ESystemField.sys_addinfo).configuration.mapToColumn);

            var cardTypes = system.GetCardTypeList();
            // Expected as card type 3 then 4, with only 4 flagged autoNum from its settingsJSON.
            Assert.Equal(new[] { false, true }, cardTypes.Select(c => c.autoNum));
            Assert.Equal(599, system.GetCardtype(4).numTo);
            string front = "", back = "";
            // Both strings are filled by ref with the highest version's layouts, so card type 3
            // yields f2 and b2, not version 1's.
            system.GetCardLayouts(ref front, ref back, 3);
            Assert.Equal("f2/b2", front + "/" + back);

            var users = system.GetUsers();
            Assert.Equal("secret", users.Single(u => u.userId == 1).pw);
            Assert.Equal("[old]", users.Single(u => u.userId == 2).userName);
        }

        [Theory]
        [InlineData(DB_TYPE.MS_SQL)]
        [InlineData(DB_TYPE.ORACLE)]
        public void CustomerRecordIsReadMappedAndUpdated(DB_TYPE type)
        {
            var conf = Customer(type, "RECORDS" + type, 20 + (int)type);
            var customer = new DBWrapper(conf);
            var system = new DBWrapper(conf, true);
            string id = AddPerson(conf, "Anna", "vip");
            // The reference row links customer key and mapping to card type 3 and creator user 1;
            // Read then turns these ids into the display texts Staff and admin.
            db.Sql("INSERT INTO dbo.IDO360_CustomerTableReference (customerID, mappingID, cardType, createdByUser) VALUES (@p0, @p1, 3, 1)", id, conf.mappingID);

            var record = Read(customer, system, conf, id);
            Assert.Equal("Anna", Field(record, "NAME").value);
            Assert.Equal(3, record.cardtype);
            Assert.Equal("Staff/admin", Field(record, ESystemField.sys_cardType).displayValue + "/" + Field(record, ESystemField.sys_createdByUser).displayValue);

            // Customer columns are copied into the system fields that map to them, so sys_addinfo
            // takes NOTE's value vip through its mapToColumn configuration.
            DBWrapper.MapCustomerToSystemAtUpdate(ref record);
            Assert.Equal("vip", Field(record, ESystemField.sys_addinfo).value);
            record.cardtype = 4;
            Field(record, ESystemField.sys_addinfo).value = "guest";
            Field(record, ESystemField.IO_Order).value = "2024-05-17";
            // MapSystemValuesToCustomer goes the other way: card type 4 and note guest land in
            // CARDTYPE and NOTE, which the SelectValues check reads back. NAME is changed directly
            // on the customer field afterwards.
            DBWrapper.MapSystemValuesToCustomer(ref record);
            Field(record, "NAME").value = "Anne";
            // The customer row is written first. InsertSystemData is then used on an existing
            // reference row, which afterwards reads card type 4.
            customer.UpdateCustomerData(record);
            system.InsertSystemData(record);

            // Values come back as strings in the order the columns were asked for, so card type 4
            // appears as "4".
            Assert.Equal(new List<string> { "Anne", "guest", "4" }, customer.SelectValues(new List<string> { "NAME", "NOTE", "CARDTYPE" }, id, true));
            Assert.Equal(new List<string> { "4" }, system.SelectValues(new List<string> { "sys_cardType" }, id, false));
            Assert.Equal(id, customer.GetKeyValueEntry("Anne", "ID", "NAME", conf.customerTableName));
            // Both lookups return the key from a column value; the system one also passes the
            // mapping id.
            Assert.Equal(id, system.GetKeyValueEntry("4", "customerID", "cardType", "IDO360_CustomerTableReference", conf.mappingID));
        }

        [Fact]
        public void NewCustomerRecordGetsItsKeyAndReferenceRow()
        {
            var conf = Customer(DB_TYPE.MS_SQL, "NEWRECORDS", 30);
            var customer = new DBWrapper(conf);
            var system = new DBWrapper(conf, true);
            // No key is set before InsertCustomerData; the insert is expected to fill
            // primaryKeyValue by ref.
            var record = system.InitCustomerDataObject(conf, system.GetSystemFields(system.GetDBVersion()));
            var born = new DateTime(1990, 5, 17);
            foreach (var field in customer.GetCustomerFields())
                record.customerDataList.Add(new CustomerDBData { column = field, value = field.name == "NAME" ? "Ben" : field.name == "BORN" ? (object)born : null });
            record.cardtype = 3;

            customer.InsertCustomerData(ref record);
            Assert.False(string.IsNullOrEmpty(record.primaryKeyValue));
            // SetPicture keeps the Base64 text of bytes 1, 2, 3 on the record, and
            // InsertSystemData with true creates the reference row. Convert.ToBase64String of
            // those bytes is AQID, the value expected back.
            DBWrapper.SetPicture(Convert.ToBase64String(new byte[] { 1, 2, 3 }), ref record);
            system.InsertSystemData(record, true);

            var read = Read(customer, system, conf, record.primaryKeyValue);
            // BORN must come back as an equal DateTime and cardtype as 3, so values keep their
            // types through the insert and the read.
            Assert.Equal(new object[] { "Ben", born, 3 }, new[] { Field(read, "NAME").value, Field(read, "BORN").value, read.cardtype });
            Assert.Equal("AQID", Field(read, ESystemField.sys_picture).displayValue);
        }

        [Fact]
        public void CardNumbersAreTheNextInRange()
        {
            var system = new DBWrapper(Service(40), true);
            // Card type 3 has number 100 and two rows without one, B and D; card type 4 has 550.
            db.Sql("INSERT INTO dbo.IDO360_CustomerTableReference (customerID, mappingID, cardType, cardId) VALUES ('A', 40, 3, 100), ('B', 40, 3, NULL), ('C', 40, 4, 550), ('D', 40, 3, NULL)");
            var record = system.InitCustomerDataObject(Service(40), system.GetSystemFields(system.GetDBVersion()));
            record.primaryKeyValue = "B";

            // The next type 3 number is the highest used plus one: 100 gives 101, written to row
            // B. With an upper bound of 101 the next would be 102, outside the range, so the
            // second call returns false.
            Assert.True(system.GetMaxCardnumberCard(3, ref record, 1, 200));
            Assert.Equal(new BigInteger(101), Field(record, ESystemField.sys_cardId).value);
            Assert.False(system.GetMaxCardnumberCard(3, ref record, 1, 101));

            // card type 4 numbers itself, so its 550 does not count
            record.primaryKeyValue = "D";
            // After B took 101, D gets 102 within 1 to 1000. With a bound of 50 the next number,
            // 103, is out of range and the call fails.
            Assert.True(system.GetGlobalMaxNumber(system.GetCardTypeList(), ref record, 1, 1000));
            Assert.False(system.GetGlobalMaxNumber(system.GetCardTypeList(), ref record, 1, 50));
            // Both numbers were written to the reference rows and read back as long values.
            Assert.Equal(new object[] { 101L, 102L }, db.Sql("SELECT cardId FROM dbo.IDO360_CustomerTableReference WHERE mappingID = 40 AND customerID IN ('B', 'D') ORDER BY customerID").Select(r => r[0]));
        }

        [Fact]
        public void ProtocolRowsAreWritten()
        {
            var system = new DBWrapper(Service(50), true);
            var record = new CustomerRecord { primaryKeyValue = "P1", mappingID = 50, cardtype = 3 };
            record.customerDataList.Add(new CustomerDBData { column = new CustomerField { name = "NAME" }, value = "Anna" });

            // Two protocol rows for P1: a manual update by user 2, then a wallet delete that is
            // recorded as user 1. Both take the card type name Staff from card type 3.
            system.InsertProtocol(record, true, 2);
            system.InsertWalletProtocol(record, UserAction.DELETE);

            var rows = db.Sql("SELECT userAction, userId, description, cardtypeName, mappingID, dataJSON FROM dbo.IDO360_Protocol WHERE customerId = 'P1' ORDER BY protocolId");
            Assert.Equal(new object[] { 31, 2, "manualUpdateRecord", "Staff", 50 }, rows[0].Take(5));
            Assert.Equal(new object[] { (int)UserAction.DELETE, 1, "walletDelete", "Staff", 50 }, rows[1].Take(5));
            // The wallet row's dataJSON carries the record's column values, here NAME as Anna.
            Assert.Contains("\"columnValue\":\"Anna\"", (string)rows[1][5]);
        }

        [Fact]
        public void AutoExportQueueRoundTrip()
        {
            var system = new DBWrapper(Service(), true);
            // The queue table must exist before entries are added; the end of the test shows that
            // inserting without it does not bring the table back.
            system.CreateAutoExportTable();
            var before = new CustomerRecord { mappingID = 60, cardtype = 3 };
            before.customerDataList.Add(new CustomerDBData { column = new CustomerField { name = "NAME" }, value = "Anna" });
            var after = new CustomerRecord { mappingID = 60, cardtype = 3 };
            after.customerDataList.Add(new CustomerDBData { column = new CustomerField { name = "NAME" }, value = "Anne" });

            // An UPDATE entry keeps the old record's values next to the new ones, so oldValues
            // holds Anna and newValues holds Anne.
            system.InsertAutoExportEntry(after, ExportAction.UPDATE, before);
            var entry = Assert.Single(system.GetExportEntries());
            Assert.Equal(new object[] { ExportAction.UPDATE, 3, 60, "Anna", "Anne" },
                new object[] { entry.action, entry.cardtype, entry.mappingID, entry.oldValues[0].value, entry.newValues[0].value });
            // A new entry's status already lists five file exports.
            Assert.Equal(5, entry.exportStatus.FileExports.Count);

            // SetExportStatus replaces the status by entry id, and the flag survives the round
            // trip through the table.
            system.SetExportStatus(new ExportStatus { DatabaseExport = true }, entry.id);
            Assert.True(system.GetExportEntries()[0].exportStatus.DatabaseExport);
            system.DeleteExportEntry(entry.id);
            Assert.Empty(system.GetExportEntries());

            system.DeleteAutoExportTable();
            // With the queue table dropped, this insert must not throw and must not create the
            // table again.
            system.InsertAutoExportEntry(after, ExportAction.INSERT);
            Assert.DoesNotContain(AutoExportLibrary.autoExportTable, system.GetAvailableTables());
        }

        [Theory]
        [InlineData(DB_TYPE.MS_SQL)]
        [InlineData(DB_TYPE.ORACLE)]
        public void ExportToDatabaseWritesTheTargetRow(DB_TYPE type)
        {
            // ExportIdentifier names the column whose value E1, also passed to ExportToDatabase,
            // decides between inserting a new row and updating the existing one.
            var settings = new DatabaseExportSettings { ExportIdentifier = "EXTID" };
            var photo = Convert.ToBase64String(new byte[] { 9, 8 });
            var seen = new DateTime(2024, 5, 17, 10, 30, 0);
            // A local function, so the two exports differ only in NAME. PHOTO goes in as Base64
            // text and is expected to land as the raw bytes 9, 8, and SEEN as a DateTime.
            List<ExportColumn> Row(string name) => new List<ExportColumn>
            {
                new ExportColumn { columnName = "EXTID", value = "E1" }, new ExportColumn { columnName = "NAME", value = name }, new ExportColumn { columnName = "PHOTO", value = photo },
                new ExportColumn { columnName = "SEEN", value = seen },
            };
            Func<List<object[]>> stored;
            if (type == DB_TYPE.MS_SQL)
            {
                settings.ExportConnection = db.Database();
                // The SQL Server export connection has no schema, whereas the Oracle one keeps
                // dbo. and names its table with the CUST owner.
                settings.ExportConnection.schema = null;
                settings.ExportTable = "EXPORTTARGET";
                db.Sql("CREATE TABLE dbo.EXPORTTARGET (EXTID NVARCHAR(20), NAME NVARCHAR(100), PHOTO VARBINARY(MAX), SEEN DATETIME)");
                // stored defers the read, so each assertion sees the table after the export just
                // made.
                stored = () => db.Sql("SELECT NAME, PHOTO, SEEN FROM dbo.EXPORTTARGET");
            }
            else
            {
                settings.ExportConnection = OracleDatabase();
                settings.ExportTable = "CUST.EXPORTTARGET";
                Oracle("CREATE TABLE CUST.EXPORTTARGET (EXTID VARCHAR2(20), NAME VARCHAR2(100), PHOTO BLOB, SEEN TIMESTAMP(6))");
                stored = () => OracleRows("SELECT NAME, PHOTO, SEEN FROM CUST.EXPORTTARGET");
            }

            // the first export creates the row, the second updates it
            new DBWrapper(settings.ExportConnection).ExportToDatabase(settings, Row("Anna"), "E1", true);
            Assert.Equal("Anna", Assert.Single(stored())[0]);

            new DBWrapper(settings.ExportConnection).ExportToDatabase(settings, Row("Anne"), "E1", true);
            var row = Assert.Single(stored());
            Assert.Equal("Anne", row[0]);
            Assert.Equal(new byte[] { 9, 8 }, row[1]);
            Assert.Equal(seen, row[2]);
        }

        /// <summary>
        /// Reads every row as an array of its column values, the Oracle counterpart of the selects
        /// done through db.Sql.
        /// </summary>
        private List<object[]> OracleRows(string sql)
        {
            var rows = new List<object[]>();
            using (var connection = new OracleConnection("User Id=cust;Password=x;Data Source=" + oracleDir))
            {
                connection.Open();
                using (var reader = new OracleCommand(sql, connection).ExecuteReader())
                {
                    while (reader.Read())
                        rows.Add(Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue).ToArray());
                }
            }
            return rows;
        }

        [Fact]
        public void CloudRequestsGoThroughTheirStates()
        {
            var system = new DBWrapper(Service(), true);
            ServiceTables(system);
            // C1 has no cloudServiceId yet, which keeps it in the ExtImg request list until
            // SetExtImgRequestID gives it 9001.
            db.Sql("INSERT INTO dbo.ID_CloudService (customerId, imgObj, imgSig, requestType) VALUES ('C1', 'front', 'sig', 0)");
            // old and new differ only in deleteDate, one in the past and one in the future, so
            // ClearOldRequests must remove only old.
            db.Sql("INSERT INTO dbo.ID_CloudService (customerId, cloudServiceId, requestType, deleteDate) VALUES ('old', 8001, 0, '2000-01-01'), ('new', 8002, 0, '2999-01-01')");

            var request = system.GetRequests(RequestType.ExtImg).Single(r => r.customerId == "C1");
            Assert.Equal("front/sig", request.imgObj + "/" + request.sigObj);
            // Once the request has cloud id 9001 it leaves the pending list, and its type can then
            // be found by that id.
            system.SetExtImgRequestID(9001, request.id, 7, false);
            Assert.DoesNotContain(system.GetRequests(RequestType.ExtImg), r => r.customerId == "C1");
            Assert.Equal(RequestType.ExtImg, system.GetRequestType(9001));

            // The image stored under cloud id 9001 puts the request in the completed list, and
            // GetImgRequestValue loads that image into the request by ref.
            Assert.True(system.SetExtImage(9001, "aW1n"));
            var done = system.GetCompletedRequests().Single(r => r.cloudServiceId == 9001);
            system.GetImgRequestValue(ref done);
            Assert.Equal("aW1n", done.imgObj);
            // Marking the request finished drops it from the completed list, and
            // ClearFinishedRequests then deletes it.
            system.SetRequestFinished(done.id);
            Assert.DoesNotContain(system.GetCompletedRequests(), r => r.cloudServiceId == 9001);

            system.ClearFinishedRequests();
            system.ClearOldRequests();
            // Only new remains: C1 went as finished and old as past its delete date.
            Assert.Equal(new object[] { "new" }, db.Sql("SELECT customerId FROM dbo.ID_CloudService WHERE customerId IN ('C1', 'old', 'new')").Select(r => r[0]));
        }

        [Theory]
        [InlineData(DB_TYPE.MS_SQL)]
        [InlineData(DB_TYPE.ORACLE)]
        public void PicturesAreWrittenToCustomerAndSystemTables(DB_TYPE type)
        {
            var conf = Customer(type, "PICTURES" + type, 80 + (int)type);
            var customer = new DBWrapper(conf);
            var system = new DBWrapper(conf, true);
            string id = AddPerson(conf, "Anna");
            var image = Convert.ToBase64String(new byte[] { 4, 5, 6 });

            // PHOTO gets the decoded bytes, while PHOTOTXT, with the last flag true, gets the
            // Base64 text itself. The system wrapper's call fills sys_picture, and exactly one
            // EXT_IMG_INSERT protocol row results from the three calls.
            customer.InsertExtImg(id, conf.mappingID, image, true, "PHOTO", false);
            customer.InsertExtImg(id, conf.mappingID, image, true, "PHOTOTXT", true);
            system.InsertExtImg(id, conf.mappingID, image, false, "", false, 2);
            var record = Read(customer, system, conf, id);
            Assert.Equal(new byte[] { 4, 5, 6 }, Field(record, "PHOTO").value);
            Assert.Equal(image, Field(record, "PHOTOTXT").value);
            Assert.Equal(image, Field(record, ESystemField.sys_picture).displayValue);
            Assert.Equal((int)UserAction.EXT_IMG_INSERT, Assert.Single(db.Sql("SELECT userAction FROM dbo.IDO360_Protocol WHERE customerId = @p0 AND mappingID = @p1", id, conf.mappingID))[0]);

            var pictureConfig = new PictureConfiguration { pictureField = "PICNAME" };
            // The picture name goes into PICNAME and is read back through a PictureConfiguration
            // that names that field.
            customer.UpdatePictureNameInCustomerTable(id, "PICNAME", "anna.jpg");
            Assert.Equal("anna.jpg", customer.GetPictureNameFromCustomerTable(id, pictureConfig));

            // Pictures kept in files: the file's bytes and their text form replace the stored picture.
            string imageDir = Path.Combine(db.DataDir, "images" + type);
            Directory.CreateDirectory(imageDir);
            File.WriteAllBytes(Path.Combine(imageDir, "anna.jpg"), new byte[] { 7, 8 });
            // With picturesInFile set, the picture comes from imageDir plus the stored name.
            // sys_picture then shows Bwg=, the Base64 of the file's bytes 7, 8, not of the stored
            // 4, 5, 6.
            db.Sql("INSERT INTO dbo.IDO360_Configuration (config_tag, config_value) VALUES ('imageDir', @p0), ('pictureConfig', '{\"picturesInFile\":true,\"pictureField\":\"PICNAME\"}')", imageDir);
            try
            {
                Assert.Equal("Bwg=", Field(Read(customer, system, conf, id), ESystemField.sys_picture).displayValue);
            }
            finally
            {
                // Removed in finally because these configuration rows sit in the shared system
                // database and would change picture reads in other tests.
                db.Sql("DELETE FROM dbo.IDO360_Configuration WHERE config_tag IN ('imageDir', 'pictureConfig')");
            }
        }

        [Fact]
        public void PictureTheSystemTableRefusesFailsWithoutAProtocolEntry()
        {
            // A separate system database keeps the altered column away from the shared one.
            db.CreateSystemDatabase("PICTUREREFUSED");
            var refusing = db.Database("PICTUREREFUSED");
            // Once the picture column is NOT NULL, the reference table refuses the empty picture.
            // The call must throw and leave no protocol row.
            db.Sql(refusing, "ALTER TABLE dbo.IDO360_CustomerTableReference ALTER COLUMN picture VARBINARY(MAX) NOT NULL");
            var system = new DBWrapper(new ServiceConfiguration { systemDatabase = refusing, customerDatabase = refusing, mappingID = 90 }, true);

            Assert.ThrowsAny<Exception>(() => system.InsertExtImg("P1", 90, ""));
            Assert.Empty(db.Sql(refusing, "SELECT protocolId FROM dbo.IDO360_Protocol"));
        }

        [Fact]
        public void LicenceWithoutAValidKeyIsRefusedAndItsRowUpdated()
        {
            // Clearing the table leaves exactly one licence row, so GetLicense and the final
            // select both read the row inserted here.
            db.Sql("DELETE FROM dbo.IDO360_License");
            db.Sql("INSERT INTO dbo.IDO360_License (licenseId, hardwareid, license, licenseSNR, commissionName) VALUES (1, 'AA', @p0, 'SN1', 'Test')", "no licence key".Encrypt());
            var conf = Service();
            var system = new DBWrapper(conf, true);

            var licence = system.GetLicense();
            // The stored licence text is not a valid key, so both checks are false.
            Assert.False(FunctionsWrapper.License_IsLicensed(licence, conf));
            Assert.False(FunctionsWrapper.License_DBServiceActive(licence));

            licence.serialNumber = "SN2";
            licence.commissionName = "Other";
            // UpdateLicense writes the new serial number and commission name, keeps the encrypted
            // licence unchanged and sets date_update.
            system.UpdateLicense(licence);
            var row = db.Sql("SELECT licenseSNR, commissionName, license, date_update FROM dbo.IDO360_License")[0];
            Assert.Equal(new object[] { "SN2", "Other", "no licence key".Encrypt() }, row.Take(3));
            Assert.IsType<DateTime>(row[3]);
            Assert.Equal("SN2", system.GetLicense().serialNumber);
        }
    }
}

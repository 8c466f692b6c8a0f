/*
 * Runs the auto-delete job and the core library's database helpers against two databases from
 * SqlStandInFixture. The system database holds the reference, protocol, user, card type, column
 * configuration and export tables. The customer database holds one Customers table. The
 * constructor builds both schemas once per test run and empties the per-customer tables before
 * each test, so every test starts with no customers, protocol rows or export rows. Tests seed rows
 * with AddCustomer, run JSON rules through Run, then read single cells back with Sys and Cust.
 * Later tests call the loaders, the protocol and export writers and SystemFieldUtility directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DBServiceSKY_Lib;
using DRAROTIA.Core.AutoDelete.Controllers;
using DRAROTIA.Core.AutoDelete.Interfaces;
using DRAROTIA.Core.AutoDelete.Models;
using DRAROTIA.Core.Common.Models;
using DRAROTIA.Core.Database.Controllers;
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Models;
using DRAROTIA.Core.Transponders;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The auto-delete job and the core library's database helpers against the shared SQL Server
    /// stand-in: a system database (AutoDelete) and a customer database (AutoDeleteCustomers)
    /// holding the tables the auto-delete job reads and writes.
    /// </summary>
    [Collection(SqlStandInFixture.Collection)]
    public class AutoDeleteTests
    {
        /// <summary>
        /// These bytes serve as both the reference picture and Customers.Photo, so an assertion
        /// against Photo shows whether a picture survived a rule.
        /// </summary>
        private static readonly byte[] Photo = { 1, 2, 3 };
        /// <summary>
        /// Names the customer table and its key column for every service call. The reference rows
        /// that AddCustomer writes and the seeded column configurations all use mappingID 1.
        /// </summary>
        private static readonly SystemConfiguration SysConfig = new SystemConfiguration { activeTableID = 1, customerTable = "Customers", customerPrimaryKey = "ID" };
        /// <summary>
        /// This flag is static because xUnit builds a new instance for each test. Without it, every
        /// constructor would rerun CREATE DATABASE on a name that already exists, which SQL Server
        /// rejects.
        /// </summary>
        private static bool created;
        private readonly SqlStandInFixture db;
        private readonly DBConfiguration SystemDb, CustomerDb;
        /// <summary>
        /// Providers for the tests that call helpers directly. Run passes the DBConfiguration
        /// values instead.
        /// </summary>
        private readonly IDbProvider sysDb, custDb;

        public AutoDeleteTests(SqlStandInFixture db)
        {
            this.db = db;
            SystemDb = db.Database("AutoDelete");
            CustomerDb = db.Database("AutoDeleteCustomers");
            sysDb = DbProviderFactory.Create(SystemDb);
            custDb = DbProviderFactory.Create(CustomerDb);
            // Only the first instance creates the schema and seed rows. The cleanup below runs for
            // every instance.
            if (!created)
            {
                created = true;
                db.CreateSystemDatabase(SystemDb.databaseName);
                // The service creates the export table itself (as MS_SQL does); the customer table is
                // the customer's.
                db.Sql(SystemDb, "CREATE TABLE dbo.ID_AutoExport (autoExportID BIGINT IDENTITY(1,1) PRIMARY KEY, exportEvent INT, cardtypeID INT, mappingID INT, customerID INT, oldDataJSON NVARCHAR(MAX), newDataJSON NVARCHAR(MAX), exportStatus NVARCHAR(255))");
                // User 2 is the AutoDeleteUserId of the ClearImage rule, and its loginName
                // 'service' is what lands in ChangedBy. User 1 is the updatedByUser of every
                // seeded reference row.
                db.Sql(SystemDb, "INSERT INTO dbo.IDO360_User (userId, loginName, loginPassword, roleId, name) VALUES (1, 'admin', '', 1, 'Admin'), (2, 'service', '', 1, 'Service')");
                db.Sql(SystemDb, "INSERT INTO dbo.IDO360_CardType (cardTypeId, name, settingsJSON) VALUES (1, 'Staff', '{}')");
                // Card type 1 has two versions. The protocol test expects version 3, the higher
                // one.
                db.Sql(SystemDb, "INSERT INTO dbo.IDO360_CardTypeVersion (cardTypeId, versionNumber) VALUES (1, 2), (1, 3)");
                // Maps sys_picture, sys_updatedDate and sys_updatedByUser onto Customers.Photo,
                // ChangedAt and ChangedBy. Because of this mapping, clearing an image also nulls
                // the customer's Photo and rewrites ChangedAt and ChangedBy.
                db.Sql(SystemDb, "INSERT INTO dbo.IDO_ColumnConfiguration (mappingID, columnName, columnJSON) VALUES (1, 'sys_picture', '{\"mapToColumn\":\"Photo\"}'), " +
                    "(1, 'sys_updatedDate', '{\"mapToColumn\":\"ChangedAt\"}'), (1, 'sys_updatedByUser', '{\"mapToColumn\":\"ChangedBy\"}')");
                db.Sql("CREATE DATABASE " + CustomerDb.databaseName);
                db.Sql(CustomerDb, "CREATE TABLE dbo.Customers (ID INT PRIMARY KEY, Name NVARCHAR(100), Photo VARBINARY(MAX), ChangedAt DATETIME, ChangedBy NVARCHAR(50), Created DATETIME)");
            }
            // Seed tables such as users and card types are kept. Only per-customer data is wiped,
            // so assertions like COUNT(*) = 1 count rows from the current test alone.
            foreach (string table in new[] { "IDO360_CustomerTableReference", "IDO360_Protocol", "ID_AutoExport" })
                db.Sql(SystemDb, "DELETE FROM dbo." + table);
            db.Sql(CustomerDb, "DELETE FROM dbo.Customers");
        }

        // A customer row and its reference row, with photo, dates and card type 1; ageDays dates them.
        private void AddCustomer(int id, int ageDays)
        {
            // One date stamps PhotoTakenDate, updatedDate, ChangedAt and Created alike. For
            // example, ageDays 40 makes the customer 40 days old, whichever date column a rule
            // checks.
            DateTime date = DateTime.Now.AddDays(-ageDays);
            db.Sql(CustomerDb, "INSERT INTO Customers (ID, Name, Photo, ChangedAt, ChangedBy, Created) VALUES (@p0, @p1, @p2, @p3, 'anna', @p3)", id, "Name" + id, Photo, date);
            // customerID is written as text, which is why the queries compare it with quoted
            // values such as '1'.
            db.Sql(SystemDb, "INSERT INTO IDO360_CustomerTableReference (mappingID, customerID, cardType, picture, PhotoTakenDate, updatedDate, updatedByUser) VALUES (1, @p0, 1, @p1, @p2, @p2, 1)", id.ToString(), Photo, date);
        }

        // Runs the rules as the service's autoDelete tag stores them (JSON).
        private OperationResult Run(params string[] rules)
        {
            // Wraps the rules in a Rules array. For example, Run(a, b) passes "{'Rules':[a,b]}" to
            // FromJson.
            return new AutoDeleteService().Run(AutoDeleteConfigUtility.FromJson("{'Rules':[" + string.Join(",", rules) + "]}"), SysConfig, SystemDb, CustomerDb);
        }

        /// <summary>
        /// Both return the first cell of the first row, which suits the COUNT and single-column
        /// queries used here.
        /// </summary>
        private object Sys(string sql, params object[] args) { return db.Sql(SystemDb, sql, args)[0][0]; }
        private object Cust(string sql, params object[] args) { return db.Sql(CustomerDb, sql, args)[0][0]; }

        private static JToken Column(object json, string name)
        {
            // Parses an array of column entries, takes the single entry whose columnName equals
            // name, and returns its value. Single throws if no entry or several entries match.
            return JArray.Parse((string)json).Single(c => (string)c["columnName"] == name)["value"];
        }

        [Fact]
        public void ClearImageRuleClearsOldPicturesInBothTablesAndLogsThem()
        {
            // Customer 1 is 40 days old, past the 30-day limit. Customer 2, at 5 days, must stay
            // untouched.
            AddCustomer(1, 40);
            AddCustomer(2, 5);
            OperationResult result = Run("{'Enabled':true,'ActionType':'ClearImage','DateColumn':'sys_PhotoTakenDate','DeleteAfterDays':30,'AutoDeleteUserId':2}");

            Assert.True(result.Success, string.Join("\n", result.Errors));
            Assert.Equal(DBNull.Value, Sys("SELECT picture FROM IDO360_CustomerTableReference WHERE customerID = '1'"));
            // The cleared reference row is attributed to the rule's AutoDeleteUserId, 2.
            Assert.Equal(2, Sys("SELECT updatedByUser FROM IDO360_CustomerTableReference WHERE customerID = '1'"));
            Assert.Equal(DBNull.Value, Cust("SELECT Photo FROM Customers WHERE ID = 1"));
            Assert.Equal("service", Cust("SELECT ChangedBy FROM Customers WHERE ID = 1"));
            // ChangedAt is refreshed to the run time, so it lies within the last day.
            Assert.True((DateTime)Cust("SELECT ChangedAt FROM Customers WHERE ID = 1") > DateTime.Now.AddDays(-1));
            Assert.Equal(Photo, Sys("SELECT picture FROM IDO360_CustomerTableReference WHERE customerID = '2'"));
            Assert.Equal(Photo, Cust("SELECT Photo FROM Customers WHERE ID = 2"));

            // One protocol row and one export row show that the untouched customer 2 produced
            // neither.
            Assert.Equal(1, Sys("SELECT COUNT(*) FROM IDO360_Protocol"));
            Assert.Equal((int)UserAction.AUTODELETE_IMG, Sys("SELECT userAction FROM IDO360_Protocol WHERE customerId = '1' AND userId = 2"));
            Assert.Equal(1, Sys("SELECT COUNT(*) FROM ID_AutoExport"));
            Assert.Equal((int)ExportAction.UPDATE, Sys("SELECT exportEvent FROM ID_AutoExport WHERE cardtypeID = 1 AND mappingID = 1"));
            // The export keeps the picture as Base64 in oldDataJSON. newDataJSON has Photo as JSON
            // null and ChangedBy set to the service user.
            Assert.Equal(Convert.ToBase64String(Photo), (string)Column(Sys("SELECT oldDataJSON FROM ID_AutoExport"), "Photo"));
            Assert.Equal(JTokenType.Null, Column(Sys("SELECT newDataJSON FROM ID_AutoExport"), "Photo").Type);
            Assert.Equal("service", (string)Column(Sys("SELECT newDataJSON FROM ID_AutoExport"), "ChangedBy"));
        }

        [Fact]
        public void DeleteRecordRuleOnACustomerDateDeletesInBothTablesAndLogsIt()
        {
            // Customer 3 is 400 days old, past 365. Customer 4 is 5 days old. The rule's
            // DateColumn here is a plain customer column rather than a sys_ field.
            AddCustomer(3, 400);
            AddCustomer(4, 5);
            OperationResult result = Run("{'Enabled':true,'ActionType':'DeleteRecord','DateColumn':'Created','DeleteAfterDays':365}");

            Assert.True(result.Success, string.Join("\n", result.Errors));
            Assert.Equal(0, Sys("SELECT COUNT(*) FROM IDO360_CustomerTableReference WHERE customerID = '3'"));
            Assert.Equal(0, Cust("SELECT COUNT(*) FROM Customers WHERE ID = 3"));
            Assert.Equal(1, Sys("SELECT COUNT(*) FROM IDO360_CustomerTableReference WHERE customerID = '4'"));
            Assert.Equal(1, Cust("SELECT COUNT(*) FROM Customers WHERE ID = 4"));
            Assert.Equal((int)UserAction.AUTODELETE_RECORD, Sys("SELECT userAction FROM IDO360_Protocol WHERE customerId = '3'"));
            Assert.Equal(1, Sys("SELECT COUNT(*) FROM IDO360_Protocol"));
            Assert.Equal((int)ExportAction.DELETE, Sys("SELECT exportEvent FROM ID_AutoExport"));
            Assert.Equal("Name3", (string)Column(Sys("SELECT newDataJSON FROM ID_AutoExport"), "Name"));
            // For a deleted record, the record's data goes into newDataJSON while oldDataJSON is
            // an empty array.
            Assert.Equal("[]", Sys("SELECT oldDataJSON FROM ID_AutoExport"));
        }

        [Fact]
        public void DisabledRulesOfTheDefaultConfigDoNothing()
        {
            AddCustomer(5, 400);
            // An empty string yields the default configuration. Setting a valid DateColumn on each
            // rule leaves Enabled as the only thing stopping them from touching the 400-day-old
            // customer 5.
            AutoDeleteConfig config = AutoDeleteConfigUtility.FromJson("");
            config.Rules.ForEach(r => r.DateColumn = "sys_PhotoTakenDate");
            OperationResult result = new AutoDeleteService().Run(config, SysConfig, SystemDb, CustomerDb);

            Assert.True(result.Success);
            Assert.Empty(result.Errors);
            Assert.Equal(Photo, Sys("SELECT picture FROM IDO360_CustomerTableReference WHERE customerID = '5'"));
            Assert.Equal(1, Cust("SELECT COUNT(*) FROM Customers WHERE ID = 5"));
            Assert.Equal(0, Sys("SELECT COUNT(*) FROM IDO360_Protocol"));
        }

        [Fact]
        public void FailingRuleShowsInErrors()
        {
            // The unknown date column makes the rule fail. Success turns false and exactly one
            // error carries the rule's name in the German prefix.
            OperationResult result = Run("{'Enabled':true,'ActionType':'DeleteRecord','DateColumn':'NoSuchColumn','DeleteAfterDays':1}");

            Assert.False(result.Success);
            Assert.StartsWith("[AutoDeleteService] Regel 'DeleteRecord' fehlgeschlagen: ", Assert.Single(result.Errors));
        }

        [Fact]
        public void FieldValuesComeFromTheReferenceOrTheMappedCustomerColumn()
        {
            AddCustomer(6, 1);
            // Mapped to Name, IO_Status is read from the customer row. The unmapped sys_cardType
            // below comes from the reference row.
            SystemField mapped = SystemFieldUtility.CreateFromEnum(ESystemField.IO_Status);
            mapped.configuration.mapToColumn = "Name";

            Assert.Equal(1, FieldValueService.GetFieldValue("6", SystemFieldUtility.CreateFromEnum(ESystemField.sys_cardType), SysConfig, sysDb, custDb));
            Assert.Equal("Name6", FieldValueService.GetFieldValue("6", mapped, SysConfig, sysDb, custDb));
        }

        [Fact]
        public void CustomerRecordLoadsBothTablesWithDisplayNames()
        {
            AddCustomer(7, 1);
            // Loads with every system field and every column of Customers.
            CustomerRecord record = CustomerRecordLoader.LoadCustomerRecord("7", SysConfig, sysDb, custDb, SystemFieldUtility.GetAllSystemFields(), custDb.GetCustomerFields("Customers"));

            Assert.Equal("Name7", record.customerDataList.Single(d => d.column.name == "Name").value);
            SystemDBData cardType = record.systemDataList.Single(d => d.column.systemField == ESystemField.sys_cardType);
            Assert.Equal(1, cardType.value);
            // Display values are resolved through the seed tables: card type 1 shows as 'Staff',
            // and updatedByUser 1 shows as its loginName 'admin'.
            Assert.Equal("Staff", cardType.displayValue);
            Assert.Equal("admin", record.systemDataList.Single(d => d.column.systemField == ESystemField.sys_updatedByUser).displayValue);
            Assert.Equal(Photo, record.systemDataList.Single(d => d.column.systemField == ESystemField.sys_picture).value);
            Assert.Equal(1, record.cardtype);
            Assert.Equal("ID", record.primaryKeyColumn);
            // the bulk load reads the key column even when it is not among the customer fields
            CustomerRecord bulk = Assert.Single(CustomerRecordLoader.LoadBulk(new List<string> { "7" }, SysConfig, sysDb, custDb, null, custDb.GetCustomerFields("Customers").Where(f => f.name != "ID").ToList()));
            Assert.Equal("Name7", bulk.customerDataList.Single(d => d.column.name == "Name").value);
        }

        // A record of card type 1 with a customer name and a picture.
        private static CustomerRecord Record(string name)
        {
            // Key "8" has no rows in either table. The protocol and export writers only need the
            // record itself.
            var record = new CustomerRecord { primaryKeyValue = "8", mappingID = 1, cardtype = 1 };
            record.customerDataList.Add(new CustomerDBData { column = new CustomerField { name = "Name", type = DB_DataType.NVARCHAR }, value = name });
            record.systemDataList.Add(new SystemDBData { column = SystemFieldUtility.CreateFromEnum(ESystemField.sys_picture), value = Photo });
            return record;
        }

        [Fact]
        public void ProtocolEntryCarriesCardTypeVersionDbVersionAndData()
        {
            // The card types loaded from the system database supply the name and version written
            // to the protocol.
            ProtocolService.InsertProtocolEntry(Record("Anna"), sysDb, SysConfig, CardTypeLoader.LoadCardTypes(sysDb));

            // With no user on the record, the entry is expected under userId 1 as
            // UPDATE_VIA_SERVICE with result 1.
            Assert.Equal((int)UserAction.UPDATE_VIA_SERVICE, Sys("SELECT userAction FROM IDO360_Protocol WHERE customerId = '8' AND userId = 1 AND result = 1 AND mappingID = 1"));
            Assert.Equal(3, Sys("SELECT cardtypeVer FROM IDO360_Protocol WHERE cardtypeId = 1 AND cardtypeName = 'Staff' AND description = ''"));
            Assert.Equal(43, Sys("SELECT dbVer FROM IDO360_Protocol"));
            JArray data = JArray.Parse((string)Sys("SELECT dataJSON FROM IDO360_Protocol"));
            Assert.Equal("Anna", (string)data.Single(d => (string)d["columnName"] == "Name")["columnValue"]);
            // BLOB columns are logged as the placeholder [BLOB] rather than as their bytes.
            Assert.Equal("[BLOB]", (string)data.Single(d => (string)d["columnName"] == "sys_picture")["columnValue"]);
        }

        [Fact]
        public void AutoExportEntryHoldsOldAndNewDataAndIsSkippedWithoutItsTable()
        {
            AutoExportService.InsertAutoExportEntry(Record("New"), ExportAction.INSERT, sysDb, Record("Old"));
            // The customer database has no ID_AutoExport table. The call must not throw, and the
            // count of 1 proves it wrote nothing anywhere.
            AutoExportService.InsertAutoExportEntry(Record("Elsewhere"), ExportAction.INSERT, custDb);

            Assert.Equal(1, Sys("SELECT COUNT(*) FROM ID_AutoExport"));
            Assert.Equal((int)ExportAction.INSERT, Sys("SELECT exportEvent FROM ID_AutoExport WHERE cardtypeID = 1 AND mappingID = 1"));
            Assert.Equal("New", (string)Column(Sys("SELECT newDataJSON FROM ID_AutoExport"), "Name"));
            Assert.Equal("Old", (string)Column(Sys("SELECT oldDataJSON FROM ID_AutoExport"), "Name"));
        }

        [Fact]
        public void SystemFieldLookupsAndSetters()
        {
            List<SystemField> fields = SystemFieldUtility.GetAllSystemFields();
            // Looking up "PICTURE" by name must yield the same instance that GetByEnum returns for
            // sys_picture.
            SystemField picture = SystemFieldUtility.GetByName(fields, "PICTURE");
            Assert.Equal(Enum.GetValues(typeof(ESystemField)).Length, fields.Count);
            Assert.Same(picture, SystemFieldUtility.GetByEnum(fields, ESystemField.sys_picture));
            SystemFieldUtility.AssignConfigurations(fields, new List<ColumnConfiguration> { new ColumnConfiguration { name = "sys_picture", mapToColumn = "Photo", isVisible = true } });
            Assert.Equal("Photo", picture.configuration.mapToColumn);
            // Only the field configured with isVisible is returned.
            Assert.Equal(new[] { picture }, SystemFieldUtility.GetVisible(fields));
            // Exactly two BLOB fields exist, in this order.
            Assert.Equal(new List<ESystemField> { ESystemField.sys_picture, ESystemField.sys_signature }, SystemFieldUtility.FilterByType(fields, DB_DataType.BLOB).Select(f => f.systemField).ToList());
            Assert.Contains(ESystemField.sys_updatedDate, SystemFieldUtility.GetDateColumns(fields).Select(f => f.systemField));

            var record = new CustomerRecord();
            record.systemDataList.AddRange(fields.Select(f => new SystemDBData { column = f }));
            Func<ESystemField, SystemDBData> data = f => record.systemDataList.Single(d => d.column.systemField == f);
            DateTime date = new DateTime(2024, 5, 6);
            SystemFieldUtility.SetImageField(record, ESystemField.sys_picture, Photo);
            SystemFieldUtility.SetDateField(record, ESystemField.sys_updatedDate, date);
            SystemFieldUtility.SetUserField(record, ESystemField.sys_updatedByUser, new IDO360_User { userId = 2, userName = "service" });
            SystemFieldUtility.SetFieldValue(record, ESystemField.sys_uid1, "04A1");
            Assert.Equal("AQID", data(ESystemField.sys_picture).displayValue);
            Assert.Equal(date, data(ESystemField.sys_updatedDate).value);
            Assert.Equal(2, data(ESystemField.sys_updatedByUser).value);
            Assert.Equal("service", data(ESystemField.sys_updatedByUser).displayValue);
            Assert.Equal("04A1", data(ESystemField.sys_uid1).displayValue);
            // A record without system data rows has no entry to set, so SetFieldValue throws.
            Assert.Throws<InvalidOperationException>(() => SystemFieldUtility.SetFieldValue(new CustomerRecord(), ESystemField.sys_uid1, "x"));
        }

        [Fact]
        public void AvailableDeleteActionsAreListedWithTheirNames()
        {
            IDeleteAction[] actions = DeleteActionFactory.GetAvailable();
            // The order of GetAvailable is ClearImage first, then DeleteRecord.
            Assert.Equal(new[] { "Bild löschen", "Datensatz löschen" }, actions.Select(a => a.DisplayName));
            Assert.Equal(new List<DeleteActionType> { DeleteActionType.ClearImage, DeleteActionType.DeleteRecord }, actions.Select(a => a.ActionType).ToList());
        }

        [Fact]
        public void TransponderColoursDefaultToBlackOnWhite()
        {
            Assert.Equal(ColorTranslator.FromHtml("#7bbe00").ToArgb(), TranspondersLib.GetTransponderBackColor((int)TranspondersRoot.Transponder_LEGIC_PRIME).ToArgb());
            Assert.Equal(Color.White.ToArgb(), TranspondersLib.GetTransponderForeColor((int)TranspondersRoot.Transponder_LEGIC_PRIME).ToArgb());
            Assert.Equal(ColorTranslator.FromHtml("#c42626").ToArgb(), TranspondersLib.GetTransponderForeColor((int)TranspondersRoot.Transponder_MIFARE_1K).ToArgb());
            // Transponder type 0 falls back to black text on white. These two checks compare Color
            // values directly rather than through ToArgb.
            Assert.Equal(Color.Black, TranspondersLib.GetTransponderForeColor(0));
            Assert.Equal(Color.White, TranspondersLib.GetTransponderBackColor(0));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using DBServiceSKY_Lib;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using DRAROTIA.Core.Services;
using GarleVik;
using GarleVik.Controllers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SydaNix;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The service and the jobs its thread runs: system and customer tables in a database of their
    /// own (ServiceTests) on the shared SQL Server stand-in, the cloud stand-in at
    /// BACKEND_CLOUD_URL, and the event log kept in files of a temporary folder.
    /// </summary>
    [Collection(SqlStandInFixture.Collection)]
    public class ServiceTests
    {
        /// <summary>
        /// One database name serves both the system and the customer connection, so the system
        /// tables and PEOPLE live side by side.
        /// </summary>
        private const string Db = "ServiceTests";
        /// <summary>
        /// A folder name unique to each test run, used for the event log files and the service
        /// configuration file.
        /// </summary>
        private static readonly string tempDir = Path.Combine(Path.GetTempPath(), "service-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Fixed folder under the shared documents folder from which the tests read and delete the
        /// service's daily log files; unlike tempDir it is the same in every run.
        /// </summary>
        private static readonly string logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "ID.DBService");
        private static readonly AdvancedSettings adv = new AdvancedSettings();
        /// <summary>
        /// The trailing slash is trimmed and added back once, so relative paths such as test/mails
        /// are appended to the base path instead of replacing its last segment. BACKEND_CLOUD_URL
        /// must be set, or this initializer fails on the null string.
        /// </summary>
        private static readonly HttpClient cloud = new HttpClient { BaseAddress = new Uri(Environment.GetEnvironmentVariable("BACKEND_CLOUD_URL").TrimEnd('/') + "/") };
        /// <summary>
        /// Static so that the schema and seed rows are made once per run, even though xUnit builds
        /// a new instance for each test.
        /// </summary>
        private static bool created;
        private readonly SqlStandInFixture db;
        private readonly ServiceConfiguration conf;

        static ServiceTests()
        {
            // Read when the service's logger opens its event log, which happens in these tests only.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + tempDir);
        }

        public ServiceTests(SqlStandInFixture db)
        {
            this.db = db;
            // The customer table PEOPLE, keyed by ID under mapping 1, matches the mapping row
            // seeded below.
            conf = new ServiceConfiguration { systemDatabase = db.Database(Db), customerDatabase = db.Database(Db), customerTableName = "PEOPLE", customerPrimaryKey = "ID", mappingID = 1 };
            // Only the first instance builds the tables; the fixture is shared across the
            // collection, so the database persists between tests.
            if (created)
                return;
            created = true;
            db.CreateSystemDatabase(Db);
            var system = new DBWrapper(conf, true);
            system.CreateServiceConfiguration();
            system.InitServiceConfiguration();
            system.UpdateServiceConfiguration();
            system.CreateAutoExportTable();
            // Seeds one customer row, which gets ID 1 because the identity starts at 1. It also
            // seeds the mapping of mapping 1 to PEOPLE.ID, one card type and one user. The column
            // settings map the card type and picture to CARDTYPE and PHOTO, which is where the
            // fetch test later looks for the picture.
            Sql("CREATE TABLE dbo.PEOPLE (ID INT IDENTITY(1,1) PRIMARY KEY, NAME NVARCHAR(100), EMAIL NVARCHAR(100), CARDTYPE INT, PHOTO VARBINARY(MAX));" +
                "INSERT INTO dbo.PEOPLE (NAME, EMAIL, CARDTYPE) VALUES ('Anna', 'anna@example.org', 1);" +
                "INSERT INTO dbo.IDO360_CustomerTableMapping (mappingID, customerTableName, customerPrimaryKey) VALUES (1, 'PEOPLE', 'ID');" +
                "INSERT INTO dbo.IDO_ColumnConfiguration (columnName, columnJSON, mappingID) VALUES ('sys_cardType', '{\"mapToColumn\":\"CARDTYPE\"}', 1), ('sys_picture', '{\"mapToColumn\":\"PHOTO\"}', 1);" +
                "INSERT INTO dbo.IDO360_CardType (cardTypeId, name, settingsJSON) VALUES (1, 'Staff', '{}');" +
                "INSERT INTO dbo.IDO360_User (userId, loginName, loginPassword, roleId, name) VALUES (1, 'admin', '', 1, 'Admin')");
        }

        /// <summary>
        /// Runs against conf.systemDatabase, that is the ServiceTests database, not the fixture's
        /// default system database.
        /// </summary>
        private List<object[]> Sql(string sql, params object[] values)
        {
            return db.Sql(conf.systemDatabase, sql, values);
        }

        /// <summary>
        /// Stores the online picture settings of a new cloud client, as the configuration program does.
        /// </summary>
        private async Task<string> UseCloudClient()
        {
            // A GUID in the client name makes each call register a distinct client.
            string token = await IDCloudServices.GetClientToken("Service " + Guid.NewGuid(), adv);
            var system = new DBWrapper(conf, true);
            // The existing onlinePicture record is loaded and only its value is replaced before it
            // is saved back.
            var stored = system.GetServiceConfiguration(DBServiceConfig.onlinePicture);
            // EMAIL is named as the mail column, and the request test expects the seeded address
            // from that column as the mail recipient.
            stored.value = JsonConvert.SerializeObject(new OnlinePictureConfiguration { token = token, mailColumn = "EMAIL", linkValidDays = 7 });
            system.SaveServiceConfig(stored);
            return token;
        }

        private Task Fetch()
        {
            // Both fetch tests build the job the same way: 43, a default system configuration and
            // a licence carrying only a serial number.
            return new ExternalImagesFetch(conf, 43, new SystemConfiguration(), new IDOLicense { serialNumber = "SN1" }).RunExternalImagesFetch();
        }

        [Fact]
        public void ServiceStartsAndStopsAndRunsNoTaskWithoutLicence()
        {
            // The configuration file is placed in the per-run tempDir before conf is saved to it.
            ConfigWrapper.ConfigFile = Path.Combine(tempDir, "service.cfg");
            ConfigWrapper.SaveConfiguration(conf);
            // Entries are filtered by this time, so events left in the same log by earlier runs
            // are ignored.
            DateTime start = DateTime.Now;
            // End of input in place of Enter: OnStart, then OnStop at once.
            Console.SetIn(new StringReader(""));
            // The non-public TestStartupAndStop is invoked by reflection with an empty argument
            // array.
            typeof(DorleLor).GetMethod("TestStartupAndStop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new DorleLor(), new object[] { new string[0] });

            // The log is read from the files MONO_EVENTLOG_TYPE points to, which the static
            // constructor set to tempDir.
            var messages = new EventLog("DorleLor (Log)").Entries.Cast<EventLogEntry>().Where(e => e.TimeGenerated >= start).Select(e => e.Message);
            // The order is checked as well: the licence refusal must come between the start and
            // stop messages.
            Assert.Equal(new[] { "Service start", "No valid licence for the DB service, no task runs.", "Service thread stopped.", "Service stopped" }, messages);
        }

        [Fact]
        public async Task RequestJobSendsOpenRequestAndStoresItsId()
        {
            await UseCloudClient();
            // Exactly one open request row for customer 1 is left, so the single cloudServiceId
            // read below belongs to this job's request.
            Sql("DELETE FROM dbo.ID_CloudService; INSERT INTO dbo.ID_CloudService (customerId, requestStatus, requestType) VALUES (1, 0, 0)");

            await new ExternalImagesRequest(conf, 43).RunExternalImagesRequest();

            // The mail type is expected to carry the same id that ended up in the row.
            var serviceId = Sql("SELECT cloudServiceId FROM dbo.ID_CloudService")[0][0];
            var mails = JArray.Parse(await cloud.GetStringAsync("test/mails"));
            Assert.Contains(mails, m => (string)m["to"] == "anna@example.org" && (string)m["type"] == "Request " + serviceId);
        }

        [Fact]
        public async Task FetchStopsWhenTheLicenceServerRefusesCredits()
        {
            string token = await UseCloudClient();
            // The request is made directly against the cloud rather than by the job, so its id is
            // known before the fetch.
            int serviceId = Convert.ToInt32(await IDCloudServices.RequestExtImage(token, new CustomerRecord { primaryKeyValue = "1" }, "", "", "anna@example.org", new CloudServiceOption(), adv));
            (await cloud.PutAsync("test/image/" + serviceId, new StringContent("AQID"))).EnsureSuccessStatusCode();
            Sql("DELETE FROM dbo.ID_CloudService; INSERT INTO dbo.ID_CloudService (customerId, requestStatus, requestType, cloudServiceId) VALUES (1, 0, 0, @p0)", serviceId);
            // The file log creates its folder when it is missing.
            if (Directory.Exists(logDir))
                Directory.Delete(logDir, true);

            await Fetch();

            // The log file name carries the current day as yyyy-MM-dd, so the fetch and this read
            // must fall on the same day.
            Assert.Contains($"Not enough credits for service-ID {serviceId}.", File.ReadAllText(Path.Combine(logDir, $"DBService_{DateTime.Now:yyyy-MM-dd}.log")));
            // No image was written to the row, and the cloud still offers the request, so nothing
            // was taken.
            Assert.Equal(DBNull.Value, Sql("SELECT imgObj FROM dbo.ID_CloudService")[0][0]);
            Assert.Equal(new List<int> { serviceId }, await FunctionsWrapper.RequestImagesAsync(token, adv));
        }

        [Fact]
        public async Task FetchWorksCompletedRequestIntoCustomerAndSystemRecord()
        {
            await UseCloudClient();
            // Both tables are emptied, so the single export event and the empty request table
            // checked later come from this fetch alone.
            Sql("DELETE FROM dbo.ID_CloudService; DELETE FROM dbo.ID_AutoExport;" +
                "INSERT INTO dbo.ID_CloudService (customerId, requestStatus, requestType, cloudServiceId, imgObj, deleteDate) VALUES (1, 0, 0, 4711, 'AQID', '2999-01-01')");

            await Fetch();

            // The same bytes must appear in the customer's PHOTO column and in the system
            // reference record for customer '1' under mapping 1. They must also come with exactly
            // one PictureUpdate export event.
            var picture = new byte[] { 1, 2, 3 };
            Assert.Equal(picture, Sql("SELECT PHOTO FROM dbo.PEOPLE WHERE ID = 1")[0][0]);
            Assert.Equal(picture, Sql("SELECT picture FROM dbo.IDO360_CustomerTableReference WHERE customerID = '1' AND mappingID = 1")[0][0]);
            Assert.Equal((int)ExportAction.PictureUpdate, Assert.Single(Sql("SELECT exportEvent FROM dbo.ID_AutoExport WHERE mappingID = 1"))[0]);
            // The worked request row is removed.
            Assert.Empty(Sql("SELECT requestId FROM dbo.ID_CloudService"));
        }

        [Fact]
        public void CleanupDeletesLogFilesOlderThanSevenDays()
        {
            Directory.CreateDirectory(logDir);
            // Both names carry long-past days, so only the write times, set 8 and 6 days back on
            // either side of the seven-day limit, tell the files apart.
            string old = Path.Combine(logDir, "DBService_2000-01-01.log"), recent = Path.Combine(logDir, "DBService_2000-01-02.log");
            File.WriteAllText(old, "");
            File.WriteAllText(recent, "");
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-8));
            File.SetLastWriteTime(recent, DateTime.Now.AddDays(-6));

            new LogFileCleanup().CleanOldLogFiles();

            Assert.False(File.Exists(old));
            Assert.True(File.Exists(recent));
            // The kept file is deleted by hand, so no test file stays in the shared log folder.
            File.Delete(recent);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DBServiceSKY_Lib;
using Newtonsoft.Json.Linq;
using SydaNix;
using SyvoRa;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The configuration program's main window, driven through its controls on a UI thread of
    /// its own (needs a display; the test run uses xvfb-run). Its database is a system database
    /// of its own on the SQL Server stand-in, holding the customer table Kunden; the cloud is the
    /// stand-in at BACKEND_CLOUD_URL. The service never runs on it: the program prepares the
    /// service's tables itself. Message boxes are closed as they open and their texts
    /// collected; a file dialog is answered with the file in pick.
    /// </summary>
    [Collection(SqlStandInFixture.Collection)]
    public class ConfigProgramTests
    {
        private const string Database = "ConfigProgram";
        private static bool created;
        private static readonly List<string> messages = new List<string>();
        private static readonly HashSet<Form> boxes = new HashSet<Form>();
        private static string pick;
        private static readonly Control ui = StartUi();
        private readonly SqlStandInFixture db;
        private readonly ServiceConfiguration config;

        public ConfigProgramTests(SqlStandInFixture db)
        {
            this.db = db;
            config = new ServiceConfiguration { systemDatabase = db.Database(Database), customerDatabase = db.Database(Database), customerTableName = "Kunden" };
            // A file that does not exist yet: the program starts as for a new user.
            ConfigWrapper.ConfigFile = Path.Combine(db.DataDir, Guid.NewGuid().ToString("N") + ".cfg");
            if (created)
                return;
            created = true;
            db.CreateSystemDatabase(Database);
            db.Sql(config.systemDatabase, "CREATE TABLE dbo.Kunden (id INT NOT NULL PRIMARY KEY, Name NVARCHAR(100), Email NVARCHAR(100))");
            // The program only reads the commission name of the licence row (for the cloud token).
            db.Sql(config.systemDatabase, "INSERT INTO dbo.IDO360_License (licenseId, license, commissionName) VALUES (1, '', @p0)", "Kommission Konfiguration");
        }

        [Fact]
        public void ConnectionTestListsDatabasesAndTablesAndSaveStoresTheConfiguration()
        {
            // A system database on which the service never ran: saving prepares its tables.
            const string fresh = Database + "Neu";
            db.CreateSystemDatabase(fresh);
            db.Sql(db.Database(fresh), "CREATE TABLE dbo.Kunden (id INT NOT NULL PRIMARY KEY, Name NVARCHAR(100))");
            OnUi((form, messages) =>
            {
                Control panel = Login(form, db.Database().dbUserPassword);
                Assert.Equal(new[] { "OK!" }, messages);
                ComboBox databases = Find<ComboBox>(panel, "cbDbCust");
                Assert.Contains(fresh, databases.Items.Cast<string>());
                databases.SelectedItem = fresh;
                ComboBox tables = Find<ComboBox>(panel, "cbTableCust");
                Assert.Contains("Kunden", tables.Items.Cast<string>());
                tables.SelectedItem = "Kunden";
                Find<Button>(form, "btnSave").PerformClick();
            });

            ServiceConfiguration saved = ConfigWrapper.LoadConfiguration();
            Assert.Equal(fresh, saved.customerDatabase.databaseName);
            Assert.Equal("Kunden", saved.customerTableName);
            Assert.Equal(fresh, saved.systemDatabase.databaseName);
            Assert.Equal(new[] { "autoDelete", "autoExport", "autoImport", "onlinePicture", "serviceVersion", "wallet" },
                db.Sql(saved.systemDatabase, "SELECT configTag FROM dbo.DorleLor_Config ORDER BY configTag").Select(r => r[0]));
        }

        [Fact]
        public void ConnectionTestWithWrongPasswordReportsFailure()
        {
            OnUi((form, messages) =>
            {
                Control panel = Login(form, "falsch");
                Assert.Equal(new[] { "FAIL" }, messages);
                Assert.Empty(Find<ComboBox>(panel, "cbDbCust").Items);
            });
        }

        [Fact]
        public void TabSettingsLoadChangeAndSaveBackIntoTheConfigurationTable()
        {
            ConfigWrapper.SaveConfiguration(config);
            OnUi((form, messages) =>
            {
                Loaded(form);
                Find<CheckBox>(Find<Control>(form, "ucImportSettings1"), "chbActive").Checked = true;
                Find<TextBox>(Find<Control>(form, "ucImportSettings1"), "tbImportFile").Text = "/daten/kunden.csv";
                Find<CheckBox>(Find<Control>(form, "ucFileExport1"), "chbActive").Checked = true;
                Find<TextBox>(Find<Control>(form, "ucOnlinePicture"), "tbSubject").Text = "Ihr Foto";
                Find<TextBox>(Find<Control>(form, "ucWallet"), "tbWalletName").Text = "Mitgliedskarte";
                Button save = Find<Button>(form, "btnSave");
                save.PerformClick();
                Until(() => save.Enabled);
                Assert.Empty(messages);
            });

            DBWrapper system = new DBWrapper(config, true);
            Import import = FunctionsWrapper.GetImportSettings(system.GetServiceConfiguration(DBServiceConfig.autoImport)).imports[0];
            Assert.True(import.active);
            Assert.Equal("/daten/kunden.csv", import.importFile);
            Assert.True(((ExportSettings)FunctionsWrapper.GetExportSettings(system.GetServiceConfiguration(DBServiceConfig.autoExport))[0]).active);
            OnlinePictureConfiguration picture = FunctionsWrapper.GetOnlinePictureConfiguration(system.GetServiceConfiguration(DBServiceConfig.onlinePicture));
            Assert.Equal("Ihr Foto", picture.mailSubject);
            Assert.NotEmpty(picture.token);
            Assert.Equal("Mitgliedskarte", FunctionsWrapper.GetWalletConfiguration(system.GetServiceConfiguration(DBServiceConfig.wallet)).walletName);
            Assert.Empty(db.Sql(config.systemDatabase, "SELECT configId FROM dbo.DorleLor_Config WHERE configTag = ''"));

            // Opened again, the tabs show what was saved.
            OnUi((form, messages) =>
            {
                Loaded(form);
                Assert.True(Find<CheckBox>(Find<Control>(form, "ucImportSettings1"), "chbActive").Checked);
                Assert.True(Find<CheckBox>(Find<Control>(form, "ucFileExport1"), "chbActive").Checked);
                Assert.Equal("Ihr Foto", Find<TextBox>(Find<Control>(form, "ucOnlinePicture"), "tbSubject").Text);
                Assert.Equal("Mitgliedskarte", Find<TextBox>(Find<Control>(form, "ucWallet"), "tbWalletName").Text);
            });
        }

        [Fact]
        public void OnlinePictureTestMailReachesTheCloud()
        {
            ConfigWrapper.SaveConfiguration(config);
            OnUi((form, messages) =>
            {
                Loaded(form);
                Control picture = Find<Control>(form, "ucOnlinePicture");
                Find<TabControl>(form, "tabMain").SelectedIndex = 3;
                Find<TextBox>(picture, "tbSubject").Text = "Testbetreff";
                Find<TextBox>(picture, "tbTestMailAddr").Text = "pruefung@example.org";
                Find<Button>(picture, "btnTestMail").PerformClick();
                Until(() => messages.Count > 0);
                Assert.Equal(new[] { "Testmail verschickt. Bitte Posteingang prüfen" }, messages);
            });

            using (HttpClient cloud = new HttpClient())
            {
                JArray mails = JArray.Parse(cloud.GetStringAsync(Environment.GetEnvironmentVariable("BACKEND_CLOUD_URL").TrimEnd('/') + "/test/mails").Result);
                Assert.Contains(mails, m => (string)m["to"] == "pruefung@example.org" && (string)m["mailSubject"] == "Testbetreff");
            }
        }

        [Fact]
        public void ConnectionSaveStoresTheSystemDatabaseChoiceAlone()
        {
            // The system data on a database of their own: the panel loads with that option ticked.
            const string own = Database + "System";
            db.CreateSystemDatabase(own);
            ConfigWrapper.SaveConfiguration(new ServiceConfiguration { systemDatabase = db.Database(own), customerDatabase = db.Database(Database), customerTableName = "Kunden" });
            OnUi((form, messages) =>
            {
                Loaded(form);
                Find<CheckBox>(form, "chbSystemDBSeparate").Checked = false;
                Save(form);
            });

            Assert.Equal(Database, ConfigWrapper.LoadConfiguration().systemDatabase.databaseName);
        }

        [Fact]
        public void TabsReportALoadThatFails()
        {
            // A semicolon in the password breaks the customer connection string, so the load of
            // each of the four tabs throws; each tab shows that error.
            ServiceConfiguration broken = new ServiceConfiguration { systemDatabase = config.systemDatabase, customerDatabase = db.Database(Database), customerTableName = "Kunden" };
            broken.customerDatabase.dbUserPassword = "geheim;1";
            ConfigWrapper.SaveConfiguration(broken);
            OnUi((form, messages) =>
            {
                Until(() => messages.Count == 4);
                Assert.Single(messages.Distinct());
            });
        }

        [Fact]
        public void OnlinePictureMailServerChangeAloneGoesOnline()
        {
            // A token the cloud does not know: the online update shows as a failed save.
            StoreRow(DBServiceConfig.onlinePicture, "{\"token\":\"unbekannt\",\"linkValidDays\":7}");
            List<string> shown = null;
            OnUi((form, messages) =>
            {
                Loaded(form);
                Control picture = Find<Control>(form, "ucOnlinePicture");
                Find<CheckBox>(picture, "chbCustomerMailServer").Checked = true;
                Find<TextBox>(picture, "tbHost").Text = "smtp.example.org";
                Save(form);
                shown = messages.ToList();
            });
            StoreRow(DBServiceConfig.onlinePicture, "");

            Assert.Equal(new[] { "Online-Bild oder Wallet wurde nicht gespeichert." }, shown);
        }

        [Fact]
        public void WalletLogoPickedBeforeAnyWalletConfigurationIsSaved()
        {
            StoreRow(DBServiceConfig.wallet, "");
            string logo = Path.Combine(db.DataDir, "logo.png");
            using (Bitmap bitmap = new Bitmap(8, 8))
                bitmap.Save(logo, ImageFormat.Png);
            OnUi((form, messages) =>
            {
                Loaded(form);
                Find<TabControl>(form, "tabMain").SelectedIndex = 4;
                pick = logo;
                Find<Button>(Find<Control>(form, "ucWallet"), "btnLogo").PerformClick();
                Save(form);
                Assert.Empty(messages);
            });

            Assert.NotEmpty(FunctionsWrapper.GetWalletConfiguration(new DBWrapper(config, true).GetServiceConfiguration(DBServiceConfig.wallet)).logoBase64);
        }

        [Fact]
        public void WalletWithoutLogoShowsItsSettings()
        {
            StoreRow(DBServiceConfig.wallet, "{\"walletName\":\"Ohne Logo\",\"logoBase64\":null}");
            OnUi((form, messages) =>
            {
                Loaded(form);
                Assert.Equal("Ohne Logo", Find<TextBox>(Find<Control>(form, "ucWallet"), "tbWalletName").Text);
            });
        }

        /// <summary>
        /// Saves the test's configuration, prepares the service's tables as the program does and
        /// stores value in the configuration row tag.
        /// </summary>
        private void StoreRow(DBServiceConfig tag, string value)
        {
            ConfigWrapper.SaveConfiguration(config);
            DBWrapper system = new DBWrapper(config, true);
            system.CreateServiceConfiguration();
            system.InitServiceConfiguration();
            system.UpdateServiceConfiguration();
            C_DBServiceConfig row = system.GetServiceConfiguration(tag);
            row.value = value;
            system.SaveServiceConfig(row);
        }

        /// <summary>
        /// Presses Save and waits until the save has finished.
        /// </summary>
        private static void Save(ConfigGui form)
        {
            Button save = Find<Button>(form, "btnSave");
            save.PerformClick();
            Until(() => save.Enabled);
        }

        /// <summary>
        /// Enters the stand-in's address and login on the customer MS SQL panel and presses Test.
        /// </summary>
        private Control Login(ConfigGui form, string password)
        {
            Control panel = Find<Control>(form, "ucMSSQLConnection");
            Find<TextBox>(panel, "tbServerCust").Text = db.Database().server;
            Find<TextBox>(panel, "tbPortCust").Text = db.Database().port;
            Find<TextBox>(panel, "tbUserCust").Text = db.Database().dbUserName;
            Find<TextBox>(panel, "tbPassCust").Text = password;
            Find<Button>(panel, "btnTest").PerformClick();
            return panel;
        }

        /// <summary>
        /// Waits until every tab has filled its field lists, i.e. its load has finished.
        /// </summary>
        private static void Loaded(ConfigGui form)
        {
            Until(() => Find<DataGridView>(Find<Control>(form, "ucImportSettings1"), "dgvFields").Rows.Count > 0
                && Find<DataGridView>(Find<Control>(form, "ucFileExport1"), "dgvFields").Rows.Count > 0
                && Find<ComboBox>(Find<Control>(form, "ucOnlinePicture"), "cbMailField").Items.Count > 0
                && Find<ListView>(Find<Control>(form, "ucWallet"), "listColumns").Items.Count > 0);
        }

        /// <summary>
        /// Runs body with the main window shown, on the UI thread, and hands it the texts of the
        /// message boxes shown meanwhile.
        /// </summary>
        private static void OnUi(Action<ConfigGui, List<string>> body)
        {
            Exception error = null;
            ui.Invoke((Action)(() =>
            {
                messages.Clear();
                try
                {
                    using (ConfigGui form = new ConfigGui())
                    {
                        form.Show();
                        body(form, messages);
                        form.Close();
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }));
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// One UI thread for the whole run: Mono ties WinForms' posting back to the UI
        /// (WindowsFormsSynchronizationContext) to the first thread that uses it. A timer there
        /// closes message boxes (Mono's MessageBoxForm, text in msgbox_text) as they open, and
        /// opens pick in a file dialog (Mono's DialogForm of a FileDialog; pressing Open hangs it
        /// while it still makes thumbnails of PNG files in the folder it shows, which here is the
        /// test's output folder). A box under another one closes only after it, so each box's
        /// text is taken once.
        /// </summary>
        private static Control StartUi()
        {
            Control control = null;
            ManualResetEventSlim ready = new ManualResetEventSlim();
            Thread thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                control = new Control();
                control.CreateControl();
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 };
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        if (boxes.Add(box))
                            messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.Close();
                    }
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm" && pick != null).ToList())
                    {
                        FileDialog owner = (FileDialog)dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner)).Text = pick;
                        pick = null;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner)).PerformClick();
                    }
                };
                closer.Start();
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return control;
        }

        private static void Until(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}

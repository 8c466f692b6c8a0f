/*
 * Loads five auto-import definitions from the system database on a background thread, then hands
 * each one to one of the five settings panels along with the customer field, system field, card
 * type and user lists. Saving reads the five panels back in the same order and writes them as JSON
 * into the configuration record that was loaded. SetServiceConfig must run before LoadData, and
 * LoadData must have completed before SaveImports.
 */
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyvoRa
{
    public partial class ucImport : UserControl
    {
        DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration;

        List<CustomerField> customerFields = new List<CustomerField>();
        List<SystemField> systemFields = new List<SystemField>();
        List<IDO360_CardType> cardtypes = new List<IDO360_CardType>();
        List<IDO360_User> users = new List<IDO360_User>();

        SydaNix.ImportSettings importSettings;
        SydaNix.C_DBServiceConfig import;
        string loadedImport = "";
        public ucImport()
        {
            InitializeComponent();
        }

        public void SetServiceConfig(DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration)
        {
            this.serviceConfiguration = serviceConfiguration;
        }

        /// <summary>
        /// The database reads run on the worker thread; the panels are filled only in the
        /// completion handler.
        /// </summary>
        public void LoadData()
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(this.BgWorker_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BgWorker_RunWorkerCompleted);
            bw.RunWorkerAsync();
        }

        private void BgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The false wrapper supplies customer fields; the true wrapper supplies everything
            // else.
            SydaNix.DBWrapper customerDb = new SydaNix.DBWrapper(serviceConfiguration, false);
            SydaNix.DBWrapper systemDb = new SydaNix.DBWrapper(serviceConfiguration, true);
            // The version is read first because GetSystemFields takes it.
            int dbVersion = systemDb.GetDBVersion();

            systemFields = systemDb.GetSystemFields(dbVersion);
            customerFields = customerDb.GetCustomerFields();
            cardtypes = systemDb.GetCardTypeList();
            users = systemDb.GetUsers();

            import = systemDb.GetServiceConfiguration(SydaNix.DBServiceConfig.autoImport);
            importSettings = SydaNix.FunctionsWrapper.GetImportSettings(import);

            loadedImport = Newtonsoft.Json.JsonConvert.SerializeObject(importSettings);
        }

        public void SaveImports()
        {
            // The panels are added in tab order, so list index 0 to 4 matches imports[0] to
            // imports[4] on the next load.
            SydaNix.ImportSettings settings = new SydaNix.ImportSettings();
            settings.imports = new List<SydaNix.Import>();
            settings.imports.Add(ucImportSettings1.SaveImportSettings());
            settings.imports.Add(ucImportSettings2.SaveImportSettings());
            settings.imports.Add(ucImportSettings3.SaveImportSettings());
            settings.imports.Add(ucImportSettings4.SaveImportSettings());
            settings.imports.Add(ucImportSettings5.SaveImportSettings());

            // The import record must already be set by BgWorker_DoWork; only its value is replaced
            // before it is saved back.
            SydaNix.DBWrapper wrapper = new SydaNix.DBWrapper(serviceConfiguration, true);
            import.value = Newtonsoft.Json.JsonConvert.SerializeObject(settings);
            wrapper.SaveServiceConfig(import);
        }

        private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On failure, only the message is shown and the panels keep their previous content.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The loaded settings need at least five imports, because indexes 0 to 4 are read
            // directly.
            ucImportSettings1.LoadImportSettings(importSettings.imports[0], customerFields, systemFields, cardtypes, users);
            ucImportSettings2.LoadImportSettings(importSettings.imports[1], customerFields, systemFields, cardtypes, users);
            ucImportSettings3.LoadImportSettings(importSettings.imports[2], customerFields, systemFields, cardtypes, users);
            ucImportSettings4.LoadImportSettings(importSettings.imports[3], customerFields, systemFields, cardtypes, users);
            ucImportSettings5.LoadImportSettings(importSettings.imports[4], customerFields, systemFields, cardtypes, users);
        }
    }
}

/*
 * Loads field lists, card types and the stored export configuration on a background thread, then
 * hands them to five file-export controls and one database-export control. Saving reverses the
 * path: each control's settings are collected in tab order into a six-item list, serialized as
 * JSON into the same configuration record and written back. SetServiceConfig must be called first,
 * and SaveExports relies on a finished LoadData, because it reuses the record that the load stored
 * in export.
 */
using SydaNix;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyvoRa
{
    public partial class ucExport : UserControl
    {
        /// <summary>
        /// Set only by SetServiceConfig; every DBWrapper built here is created from it, and its
        /// customer database details feed the database export connection.
        /// </summary>
        DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration = null;
        List<ExportSettings> exportSettings = null;
        DatabaseExportSettings databaseExportSettings = null;
        List<DRAROTIA.Core.Database.Models.CustomerField> customerFields = new List<DRAROTIA.Core.Database.Models.CustomerField>();
        List<DRAROTIA.Core.Database.Models.SystemField> systemFields = new List<DRAROTIA.Core.Database.Models.SystemField>();
        List<DRAROTIA.Core.Models.IDO360_CardType> cardtypes = new List<DRAROTIA.Core.Models.IDO360_CardType>();

        /// <summary>
        /// Configuration record read during loading; SaveExports overwrites its value and saves
        /// this same record, so the result lands in the entry it was read from.
        /// </summary>
        C_DBServiceConfig export = null;

        public ucExport()
        {
            InitializeComponent();
        }

        public void SetServiceConfig(DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration)
        {
            this.serviceConfiguration = serviceConfiguration;

        }

        /// <summary>
        /// Returns at once; the database reads run in DoWork, and the child controls are filled in
        /// RunWorkerCompleted, which BackgroundWorker raises on the UI thread when started from it.
        /// </summary>
        public void LoadData()
        {

            BackgroundWorker bg = new BackgroundWorker();

            bg.DoWork += BgWorker_DoWork;
            bg.RunWorkerCompleted += BgWorker_RunWorkerCompleted;
            bg.RunWorkerAsync();

        }

        private void BgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            DBWrapper DBCust = new DBWrapper(serviceConfiguration, false);
            DBWrapper DBsys = new DBWrapper(serviceConfiguration, true);
            // The version read here decides which system fields GetSystemFields returns.
            int dbVersion = DBsys.GetDBVersion();
            systemFields = DBsys.GetSystemFields(dbVersion);
            customerFields = DBCust.GetCustomerFields();
            cardtypes = DBsys.GetCardTypeList();

            export = DBsys.GetServiceConfiguration(DBServiceConfig.autoExport);
            // The list is read by position: entries 0 to 4 become the file export tabs and entry 5
            // the database export tab, so it needs at least six items; an entry of the wrong type
            // becomes null through the as casts.
            var exportObjects = FunctionsWrapper.GetExportSettings(export);
            this.exportSettings = new List<ExportSettings>();
            for (int i = 0; i < 5; i++)
            {
                exportSettings.Add(exportObjects[i] as ExportSettings);
            }

            databaseExportSettings = exportObjects[5] as DatabaseExportSettings;
            // When set, the connection details are replaced by the customer database's. The
            // database name is copied only if empty, so a stored name such as "ExportDb" is kept
            // while server, port and credentials still follow the customer database.
            if (databaseExportSettings.UseCustomerServerConnection)
            {
                databaseExportSettings.ExportConnection.dbType = serviceConfiguration.customerDatabase.dbType;
                databaseExportSettings.ExportConnection.server = serviceConfiguration.customerDatabase.server;
                databaseExportSettings.ExportConnection.port = serviceConfiguration.customerDatabase.port;
                databaseExportSettings.ExportConnection.dbUserName = serviceConfiguration.customerDatabase.dbUserName;
                databaseExportSettings.ExportConnection.dbUserPassword = serviceConfiguration.customerDatabase.dbUserPassword;
                databaseExportSettings.ExportConnection.useEncryptedConnection = serviceConfiguration.customerDatabase.useEncryptedConnection;
                databaseExportSettings.ExportConnection.useWindowsAuth = serviceConfiguration.customerDatabase.useWindowsAuth; 
                if (String.IsNullOrEmpty(databaseExportSettings.ExportConnection.databaseName))
                {
                    databaseExportSettings.ExportConnection.databaseName = serviceConfiguration.customerDatabase.databaseName;
                }



            }

        }

        private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception from DoWork arrives here as e.Error; the method returns before
            // configuring any child control, so the tabs keep whatever they showed before.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Each control gets the service configuration before SetConfig, and all six receive
            // the same field and card type list instances.
            ucFileExport1.SetServiceConfig(serviceConfiguration);
            ucFileExport1.SetConfig(customerFields, systemFields,cardtypes, exportSettings[0]);

            ucFileExport2.SetServiceConfig(serviceConfiguration);
            ucFileExport2.SetConfig(customerFields, systemFields, cardtypes,exportSettings[1]);

            ucFileExport3.SetServiceConfig(serviceConfiguration);
            ucFileExport3.SetConfig(customerFields, systemFields, cardtypes, exportSettings[2]);

            ucFileExport4.SetServiceConfig(serviceConfiguration);
            ucFileExport4.SetConfig(customerFields, systemFields, cardtypes,exportSettings[3]);

            ucFileExport5.SetServiceConfig(serviceConfiguration);
            ucFileExport5.SetConfig(customerFields, systemFields, cardtypes, exportSettings[4]);
            
            ucDBExport1.SetServiceConfig(serviceConfiguration);
            ucDBExport1.SetConfig(customerFields, systemFields, cardtypes, databaseExportSettings);


        }

        /// <summary>
        /// Runs synchronously on the caller's thread, unlike LoadData.
        /// </summary>
        public void SaveExports()
        {
            DBWrapper DBsys = new DBWrapper(serviceConfiguration, true);

            ExportSettings exportObject1 = ucFileExport1.SaveSettings();
            ExportSettings exportObject2 = ucFileExport2.SaveSettings();
            ExportSettings exportObject3 = ucFileExport3.SaveSettings();
            ExportSettings exportObject4 = ucFileExport4.SaveSettings();
            ExportSettings exportObject5 = ucFileExport5.SaveSettings();

            DatabaseExportSettings exportObject6 = ucDBExport1.SaveSettings();

            // The order must match the indices read in BgWorker_DoWork, five file exports then the
            // database export, so the next load gives each tab its own settings back.
            List<object> exports = new List<object>();
            exports.Add(exportObject1);
            exports.Add(exportObject2);
            exports.Add(exportObject3);
            exports.Add(exportObject4);
            exports.Add(exportObject5);

            exports.Add(exportObject6);

            export.value = JsonConvert.SerializeObject(exports);

            DBsys.SaveServiceConfig(export);


        }
    }
}

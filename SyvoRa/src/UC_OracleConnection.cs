/*
 * Edits an Oracle customer-database connection, made of a user, a password and a data source,
 * while the system database always comes from the paired UC_SystemMSSQL control.
 * InsertConnectionData fills the fields, stores the customer part as a JSON snapshot and loads the
 * table list. GetCurrentConfig rebuilds a configuration from the fields, SettingsChanged compares
 * it with the snapshots, and SaveSettings persists it. The Connect button checks the connection
 * before table selection is enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SyvoRa
{
    public partial class UC_OracleConnection : UserControl
    {
        internal UC_SystemMSSQL UC_SystemMSSQL;

        public UC_OracleConnection()
        {
            InitializeComponent();
        }

        string newConfigString = "";
        string loadedConfig = "";
        string loadedTableName = "";

        public void InsertConnectionData(DBServiceSKY_Lib.ServiceConfiguration config, UC_SystemMSSQL system)
        {
            this.UC_SystemMSSQL = system;
            // Always enabled here, since an Oracle setup takes its system database only from
            // UC_SystemMSSQL.
            this.UC_SystemMSSQL.Enabled = true;

            //Oracle
            if (config.customerDatabase.dbType != DRAROTIA.Core.Enums.DB_TYPE.ORACLE)
                return;

            loadedTableName = config.customerTableName;
            loadedConfig = Newtonsoft.Json.JsonConvert.SerializeObject(config.customerDatabase);
            tbUserCust.Text = config.customerDatabase.dbUserName;
            tbPassCust.Text = config.customerDatabase.dbUserPassword;
            tbServerCust.Text = config.customerDatabase.server;
            // Loaded after the credentials are set, because LoadTableNames builds its connection
            // from the text boxes; the saved table name is then set as text and need not appear in
            // the list.
            LoadTableNames();
            cbTableCust.Text = config.customerTableName;

            pnTableSelection.Enabled = true;
            this.UC_SystemMSSQL.InsertConnectionData(config);
        }

        private void LoadTableNames()
        {
            // Cleared first, so a failed lookup leaves an empty list rather than stale names; any
            // exception while adding the names is swallowed.
            cbTableCust.Items.Clear();
            var wrapper = new SydaNix.DBWrapper(GetCurrentConfig(), false);
            var tableList = wrapper.GetAvailableTables();
            if (tableList.Count > 0)
            {
                tableList.Sort();
            }
            try
            {
                cbTableCust.Items.AddRange(tableList.ToArray());
            }
            catch (Exception)
            {

            }
        }

        private DBServiceSKY_Lib.ServiceConfiguration GetCurrentConfig()
        {
            DBServiceSKY_Lib.ServiceConfiguration config = new DBServiceSKY_Lib.ServiceConfiguration();

            config.customerDatabase.dbType = DRAROTIA.Core.Enums.DB_TYPE.ORACLE;
            config.customerDatabase.server = tbServerCust.Text;
            config.customerDatabase.dbUserName = tbUserCust.Text;
            config.customerDatabase.dbUserPassword = tbPassCust.Text;
            // Only the user, password and data source come from the form; the database name is
            // empty, the schema is fixed to "dbo.", and port, encryption and Windows auth are left
            // unset.
            config.customerDatabase.databaseName = "";
            config.customerTableName = cbTableCust.Text;
            config.customerDatabase.schema = "dbo.";

            newConfigString = Newtonsoft.Json.JsonConvert.SerializeObject(config.customerDatabase);
            // Dereferences UC_SystemMSSQL, so InsertConnectionData must have run first.
            config.systemDatabase = UC_SystemMSSQL.GetCurrentConfig().systemDatabase;

            return config;
        }

        internal bool SettingsChanged()
        {
            GetCurrentConfig();
            // Unlike the MS SQL control, the system control is always consulted, since it is the
            // only source of system settings here.
            if (UC_SystemMSSQL.SettingsChanged())
                return true;
            if (!loadedTableName.Equals(cbTableCust.Text))
                return true;
            if (!loadedConfig.Equals(newConfigString))
                return true;
            return false;
        }
        public void SaveSettings()
        {
            DBServiceSKY_Lib.ConfigWrapper.SaveConfiguration(GetCurrentConfig());
        }

        private void btnTestConnection_Click(object sender, EventArgs e)
        {
            var wrapper = new SydaNix.DBWrapper(GetCurrentConfig(), false);
            // On failure the table panel is disabled so no table can be picked; on success
            // LoadTableNames opens its own wrapper to list the tables.
            wrapper.Connect();
            if(!wrapper.isConnected())
            {
                MessageBox.Show("FAIL");
                pnTableSelection.Enabled = false;
                return;
            }
            wrapper.Disconnect();

            LoadTableNames();
            pnTableSelection.Enabled = true;
        }
    }
}

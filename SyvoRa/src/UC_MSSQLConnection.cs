/*
 * Edits the MS SQL customer-database connection and decides whether the paired UC_SystemMSSQL
 * control supplies a separate system database. InsertConnectionData fills the fields from a loaded
 * ServiceConfiguration and keeps snapshots of the customer database as JSON, of the table name and
 * of the separate flag. SettingsChanged rebuilds the configuration from the fields through
 * GetCurrentConfig and compares it with those snapshots, and SaveSettings persists the rebuilt
 * configuration. The Test button lists the server's databases, and choosing a database lists its
 * tables.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace SyvoRa
{
    public partial class UC_MSSQLConnection : UserControl
    {
        /// <summary>
        /// Set by InsertConnectionData; the separate-server checkbox handler dereferences it, so
        /// InsertConnectionData must run before the user works with the control.
        /// </summary>
        internal UC_SystemMSSQL UC_SystemMSSQL;

        public UC_MSSQLConnection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Refreshed as a side effect of every GetCurrentConfig call; SettingsChanged compares it
        /// with loadedConfig.
        /// </summary>
        string newConfigString = "";
        /// <summary>
        /// JSON of the customer database as loaded; it stays empty when the loaded configuration is
        /// not MS SQL, because of the early return.
        /// </summary>
        string loadedConfig = "";
        string loadedTablename = "";
        bool loadedSystemDBSeparate;

        public void InsertConnectionData(DBServiceSKY_Lib.ServiceConfiguration config, UC_SystemMSSQL system)
        {
            this.UC_SystemMSSQL = system;
            // Disabled until the separate-server option turns it on; when the configuration is not
            // MS SQL it also stays disabled and unfilled.
            this.UC_SystemMSSQL.Enabled = false;

            //MSSQL
            if (config.customerDatabase.dbType != DRAROTIA.Core.Enums.DB_TYPE.MS_SQL)
                return;

            loadedConfig = Newtonsoft.Json.JsonConvert.SerializeObject(config.customerDatabase);

            // Detached while the combo boxes are filled, so setting cbDbCust.Text does not trigger
            // a table query against the database during loading; it is reattached below.
            cbDbCust.SelectedIndexChanged -= cbDbCust_SelectedIndexChanged_1;
            cbDbCust.Items.Clear();
            cbTableCust.Items.Clear();

            tbServerCust.Text = config.customerDatabase.server;
            tbPortCust.Text = config.customerDatabase.port;
            chbEncCust.Checked = config.customerDatabase.useEncryptedConnection;
            chbWinAuthCust.Checked = config.customerDatabase.useWindowsAuth;
            // Called directly because assigning Checked raises CheckedChanged only when the value
            // actually changes, so an unchanged value would leave the login panel out of sync.
            chbWinAuthCust_CheckedChanged(this, new EventArgs());
            tbUserCust.Text = config.customerDatabase.dbUserName;
            tbPassCust.Text = config.customerDatabase.dbUserPassword;
            cbDbCust.Items.Add(config.customerDatabase.databaseName);
            cbTableCust.Items.Add(config.customerTableName);
            loadedTablename = config.customerTableName;
            cbDbCust.Text = config.customerDatabase.databaseName;
            cbTableCust.Text = config.customerTableName;

            cbDbCust.SelectedIndexChanged += cbDbCust_SelectedIndexChanged_1;

            // The system database counts as separate when its server differs from the customer
            // server, or when the server matches but the database names differ; for example,
            // server A for both with databases X and Y gives a checked box.
            bool sameSystemDBServer = true;
            if (config.customerDatabase.server.Equals(config.systemDatabase.server))
            {
                if(!config.systemDatabase.databaseName.Equals(config.customerDatabase.databaseName))
                {
                    sameSystemDBServer = false;
                }
            }
            else
            {
                sameSystemDBServer = false;
            }
            chbSystemDBSeparate.Checked = !sameSystemDBServer;
            loadedSystemDBSeparate = chbSystemDBSeparate.Checked;
            // Invoked directly for the same reason as the Windows-auth handler, so UC_SystemMSSQL
            // is enabled or disabled to match the flag.
            chbSystemDBSeparate_CheckedChanged(this, new EventArgs());

            // Dots are removed for display, so a stored "dbo." appears as "dbo"; GetCurrentConfig
            // appends the dot again.
            tbCustomerSchema.Text = config.customerDatabase.schema.Replace(".", "");

            this.UC_SystemMSSQL.InsertConnectionData(config);
        }

        internal bool SettingsChanged()
        {
            // Called first for its side effect of refreshing newConfigString from the current
            // fields.
            GetCurrentConfig();

            if (chbSystemDBSeparate.Checked != loadedSystemDBSeparate)
                return true;
            // The system control is consulted only while the separate option is checked; otherwise
            // the system settings mirror the customer fields.
            if (chbSystemDBSeparate.Checked && UC_SystemMSSQL.SettingsChanged())
                return true;
            if (!cbTableCust.Text.Equals(loadedTablename))
                return true;
            if (!loadedConfig.Equals(newConfigString))
                return true;
            return false;
        }

        public void SaveSettings()
        {
            DBServiceSKY_Lib.ConfigWrapper.SaveConfiguration(GetCurrentConfig());
        }

        private DBServiceSKY_Lib.ServiceConfiguration GetCurrentConfig()
        {
            DBServiceSKY_Lib.ServiceConfiguration config = new DBServiceSKY_Lib.ServiceConfiguration();

            config.customerDatabase.dbType = DRAROTIA.Core.Enums.DB_TYPE.MS_SQL;
            config.customerDatabase.server = tbServerCust.Text;
            config.customerDatabase.port = tbPortCust.Text;
            config.customerDatabase.useEncryptedConnection = chbEncCust.Checked;
            config.customerDatabase.useWindowsAuth = chbWinAuthCust.Checked;
            config.customerDatabase.dbUserName = tbUserCust.Text;
            config.customerDatabase.dbUserPassword = tbPassCust.Text;
            config.customerDatabase.databaseName = cbDbCust.Text;
            config.customerTableName = cbTableCust.Text;
            // An empty schema falls back to "dbo."; otherwise a dot is appended, so "sales"
            // becomes "sales.".
            config.customerDatabase.schema = (String.IsNullOrEmpty(tbCustomerSchema.Text)) ? "dbo." : tbCustomerSchema.Text + ".";
            // Serialized before the system part is filled, so the snapshot covers only the
            // customer connection, which is how loadedConfig was built.
            newConfigString = Newtonsoft.Json.JsonConvert.SerializeObject(config.customerDatabase);

            if (chbSystemDBSeparate.Checked)
            {
                //get from settings from system server
                config.systemDatabase = UC_SystemMSSQL.GetCurrentConfig().systemDatabase;
            }
            else
            {
                //copy from customer server
                config.systemDatabase.dbType = DRAROTIA.Core.Enums.DB_TYPE.MS_SQL;
                // Without a separate server, the system database reuses every customer connection
                // field, including the database name and the schema.
                config.systemDatabase.databaseName = cbDbCust.Text;
                config.systemDatabase.server = tbServerCust.Text;
                config.systemDatabase.port = tbPortCust.Text;
                config.systemDatabase.useEncryptedConnection = chbEncCust.Checked;
                config.systemDatabase.useWindowsAuth = chbWinAuthCust.Checked;
                config.systemDatabase.dbUserName = tbUserCust.Text;
                config.systemDatabase.dbUserPassword = tbPassCust.Text;
                config.systemDatabase.schema = (String.IsNullOrEmpty(tbCustomerSchema.Text)) ? "dbo." : tbCustomerSchema.Text + ".";
        }

            return config;
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // Built from the unsaved field values, so the test uses what is typed, not what was
            // saved.
            var wrapper = new SydaNix.DBWrapper(GetCurrentConfig(), false);

            if (!wrapper.TestConnection())
            {
                MessageBox.Show("FAIL");
                return;
            }
            MessageBox.Show("OK!");
            wrapper.Disconnect();

            // The fetched names replace any previous entries in the database list.
            var databaseNames = wrapper.GetAvailableDatabases();
            if (databaseNames.Count > 0)
            {
                databaseNames.Sort();
            }
            cbDbCust.Items.Clear();
            foreach (var item in databaseNames)
            {
                cbDbCust.Items.Add(item);
            }
            if (databaseNames.Count > 0)
            {
                // Selecting the first entry raises SelectedIndexChanged, which then loads that
                // database's tables.
                cbDbCust.SelectedIndex = 0;
            }

        }

        private void cbDbCust_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // GetCurrentConfig reads the newly selected database name from cbDbCust.Text, so the
            // table list belongs to that database.
            var config = GetCurrentConfig();
            var wrapper = new SydaNix.DBWrapper(config, false);
            var tableList = wrapper.GetAvailableTables();
            cbTableCust.Items.Clear();
            foreach (var item in tableList)
            {
                cbTableCust.Items.Add(item);
            }

            if(tableList.Count > 0)
            {
                cbTableCust.SelectedIndex = 0;
            }
        }

        private void chbSystemDBSeparate_CheckedChanged(object sender, EventArgs e)
        {
            UC_SystemMSSQL.Enabled = chbSystemDBSeparate.Checked;
        }

        private void chbWinAuthCust_CheckedChanged(object sender, EventArgs e)
        {
            // Windows authentication needs no user name or password, so the login panel is
            // disabled while the box is checked.
            pnUserLogin.Enabled = !chbWinAuthCust.Checked;
        }
    }
}

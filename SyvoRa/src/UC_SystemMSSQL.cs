/*
 * Edits the connection to the system database. InsertConnectionData fills the controls from a
 * configuration and records a JSON snapshot of what they then hold. GetCurrentConfig builds a new
 * configuration from the controls alone, and SettingsChanged compares a fresh snapshot with the
 * recorded one. The Test button checks the typed connection and, on success, fills the database
 * list from the server.
 */
using System;
using System.Windows.Forms;

namespace SyvoRa
{
    /// <summary>
    /// Connection of the system database, which is always MS SQL. The customer panels fill it,
    /// enable it and read it back through GetCurrentConfig.
    /// </summary>
    public partial class UC_SystemMSSQL : UserControl
    {
        /// <summary>
        /// Stays empty until InsertConnectionData runs, so SettingsChanged reports a change before
        /// the first fill, because no serialized object equals an empty string.
        /// </summary>
        string loadedConfig = "";

        public UC_SystemMSSQL()
        {
            InitializeComponent();
        }

        internal void InsertConnectionData(DBServiceSKY_Lib.ServiceConfiguration config)
        {
            tbServerSys.Text = config.systemDatabase.server;
            tbPortSys.Text = config.systemDatabase.port;
            chbEncSys.Checked = config.systemDatabase.useEncryptedConnection;
            chbWinAuthSys.Checked = config.systemDatabase.useWindowsAuth;
            // Called directly because setting Checked to the value it already has raises no
            // CheckedChanged, which would leave the login panel enabled or disabled from before.
            chbWinAuthSys_CheckedChanged(this, new EventArgs());
            tbUserSys.Text = config.systemDatabase.dbUserName;
            tbPassSys.Text = config.systemDatabase.dbUserPassword;
            cbDbSys.Text = config.systemDatabase.databaseName;
            // The stored schema carries the trailing dot that GetCurrentConfig appends, so
            // removing every dot shows "dbo." as "dbo".
            tbSystemSchema.Text = (config.systemDatabase.schema ?? "").Replace(".", "");
            // Taken from the filled controls, so values the controls normalise (null, schema
            // dot) do not count as changes.
            loadedConfig = Newtonsoft.Json.JsonConvert.SerializeObject(GetCurrentConfig().systemDatabase);
        }

        internal bool SettingsChanged()
        {
            return !loadedConfig.Equals(Newtonsoft.Json.JsonConvert.SerializeObject(GetCurrentConfig().systemDatabase));
        }

        internal DBServiceSKY_Lib.ServiceConfiguration GetCurrentConfig()
        {
            DBServiceSKY_Lib.ServiceConfiguration config = new DBServiceSKY_Lib.ServiceConfiguration();

            config.systemDatabase.dbType = DRAROTIA.Core.Enums.DB_TYPE.MS_SQL;
            config.systemDatabase.server = tbServerSys.Text;
            config.systemDatabase.port = tbPortSys.Text;
            config.systemDatabase.useEncryptedConnection = chbEncSys.Checked;
            config.systemDatabase.useWindowsAuth = chbWinAuthSys.Checked;
            config.systemDatabase.dbUserName = tbUserSys.Text;
            config.systemDatabase.dbUserPassword = tbPassSys.Text;
            config.systemDatabase.databaseName = cbDbSys.Text;
            // An empty box gives "dbo."; otherwise a dot is appended, so "sales" becomes "sales.".
            config.systemDatabase.schema = (String.IsNullOrEmpty(tbSystemSchema.Text)) ? "dbo." : tbSystemSchema.Text + ".";
            return config;
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            var wrapper = new SydaNix.DBWrapper(GetCurrentConfig(), true);

            if (!wrapper.TestConnection())
            {
                MessageBox.Show("FAIL");
                return;
            }
            MessageBox.Show("OK!");

            var databaseNames = wrapper.GetAvailableDatabases();
            databaseNames.Sort();
            // The typed name is put back after the list is replaced, even when the server does not
            // list it.
            string selected = cbDbSys.Text;
            cbDbSys.Items.Clear();
            cbDbSys.Items.AddRange(databaseNames.ToArray());
            cbDbSys.Text = selected;
        }

        private void chbWinAuthSys_CheckedChanged(object sender, EventArgs e)
        {
            pnUserLogin.Enabled = !chbWinAuthSys.Checked;
        }
    }
}

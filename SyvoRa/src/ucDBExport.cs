/*
 * Binds a stored database-export settings object to this control's inputs and builds a fresh
 * settings object from them again. The host calls SetServiceConfig first, because the
 * same-connection handler and GetCurrentDBConfiguration read the customer database from that
 * configuration, then SetConfig to fill every input, and later SaveSettings to read them back.
 * SetConfig and the test and init buttons query the export server through DBWrapper for database,
 * table and column names. GetDatabaseNames, GetTableNames and GetFieldNames each put an empty
 * entry at index 0, which the selection logic relies on. The database type combo maps to DB_TYPE
 * by an offset of one, and its change event enables or disables the inputs that apply to that
 * type.
 */
using DBServiceSKY_Lib;
using SydaNix;
using DRAROTIA.Core;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace SyvoRa
{
    public partial class ucDBExport : UserControl
    {
        /// <summary>
        /// Stays null until SetServiceConfig runs; the same-connection path dereferences its
        /// customerDatabase.
        /// </summary>
        ServiceConfiguration serviceConfiguration;
        /// <summary>
        /// Settings passed to SetConfig; btnInitExportFields reads its ExportFields again to
        /// restore target column choices.
        /// </summary>
        DatabaseExportSettings DatabaseExportSettings;
        List<CustomerField> customerFields = new List<CustomerField>();
        List<SystemField> systemFields = new List<SystemField>();
        List<IDO360_CardType> cardtypes = new List<IDO360_CardType>();
        public ucDBExport()
        {
            InitializeComponent();
        }

        public void SetServiceConfig(ServiceConfiguration serviceConfiguration)
        {
            this.serviceConfiguration = serviceConfiguration;
        }

        /// <summary>
        /// Loads all inputs from the given settings, connecting to the export server along the way
        /// to fill the name combos. Combo items are appended without clearing, so a second call
        /// adds every name again.
        /// </summary>
        public void SetConfig(List<CustomerField> customerFields, List<SystemField> systemFields, List<IDO360_CardType> cardTypes, DatabaseExportSettings DatabaseExportSettings)
        {
            this.customerFields = customerFields;
            this.systemFields = systemFields;
            this.cardtypes = cardTypes;
            this.DatabaseExportSettings = DatabaseExportSettings;
            chbActive.Checked = DatabaseExportSettings.Active;
            chbSameConnection.Checked = DatabaseExportSettings.UseCustomerServerConnection;
            // Setting Checked raises CheckedChanged only when the value changes, so the handler is
            // called directly to bring the connection group and type combo into line with the
            // loaded value.
            chbSameConnection_CheckedChanged(this, new EventArgs());
            // Candidate key fields are the customer field names followed by the system field
            // names, in the same order the field grid uses below.
            List<string> allFields = new List<string>();
            foreach (CustomerField custField in customerFields)
            {
                allFields.Add(custField.name);
            }
            foreach (SystemField systemField in systemFields)
            {
                allFields.Add(systemField.systemField.ToString());
            }
            cbCustomerIdentifier.Items.AddRange(allFields.ToArray());
            try
            {
                // Falls back in three steps: the stored identifier, then the customer primary key
                // from the service configuration, then the first item. With an empty list, setting
                // index 0 throws and the catch leaves nothing selected.
                cbCustomerIdentifier.SelectedIndex = cbCustomerIdentifier.FindStringExact(DatabaseExportSettings.CustomerIdentifier);
                if (cbCustomerIdentifier.SelectedIndex == -1)
                {
                    cbCustomerIdentifier.SelectedIndex = cbCustomerIdentifier.FindStringExact(serviceConfiguration.customerPrimaryKey);
                }
                if (cbCustomerIdentifier.SelectedIndex == -1)
                {
                    cbCustomerIdentifier.SelectedIndex = 0;
                }
            }
            catch (Exception) { }

            tbServerCust.Text = DatabaseExportSettings.ExportConnection.server;
            tbPortCust.Text = DatabaseExportSettings.ExportConnection.port;
            chbEncCust.Checked = DatabaseExportSettings.ExportConnection.useEncryptedConnection;
            chbWinAuth.Checked = DatabaseExportSettings.ExportConnection.useWindowsAuth;
            // Called directly for the same reason as the same-connection handler: an unchanged
            // Checked value raises no event, and the login panel must match it.
            chbWinAuth_CheckedChanged(this, new EventArgs());
            tbUserCust.Text = DatabaseExportSettings.ExportConnection.dbUserName;
            tbPassCust.Text = DatabaseExportSettings.ExportConnection.dbUserPassword;


            // Connects with the stored export connection, not the customer connection, even when
            // the same-connection box is checked.
            DBWrapper dbWrapper = new DBWrapper(DatabaseExportSettings.ExportConnection, "","");
            // Index 0 is the empty entry added by GetDatabaseNames, so the fallback to index 0
            // below selects a blank database name.
            cbExportDatabase.Items.AddRange(GetDatabaseNames(dbWrapper).ToArray());
            try
            {
                cbExportDatabase.SelectedIndex = cbExportDatabase.FindStringExact(DatabaseExportSettings.ExportConnection.databaseName);
                if (cbExportDatabase.SelectedIndex == -1)
                {
                    cbExportDatabase.SelectedIndex = 0;
                }
            }
            catch (Exception) { }

            tbExportSchema.Text = DatabaseExportSettings.ExportConnection.schema;
            // Removes every dot from the stored schema, so "dbo." becomes "dbo" before it is used
            // to look up columns.
            tbExportSchema.Text = tbExportSchema.Text.Replace(".", "");
            cbExportTable.Items.AddRange(GetTableNames(dbWrapper).ToArray());
            try
            {
                cbExportTable.SelectedIndex = cbExportTable.FindStringExact(DatabaseExportSettings.ExportTable);
                if (cbExportTable.SelectedIndex == -1)
                {
                    cbExportTable.SelectedIndex = 0;
                }
            }
            catch (Exception) { }

            chbCanCreateEntries.Checked = DatabaseExportSettings.CanCreateEntries;

            // Stays empty when no export table is stored; the field grid below then offers no
            // target columns.
            List<string> dbFieldNames = new List<string>();
            if (!string.IsNullOrEmpty(DatabaseExportSettings.ExportTable))
            {
                // Looks up the stored table name, not the combo selection, together with the
                // cleaned schema text.
                dbFieldNames = GetFieldNames(dbWrapper, DatabaseExportSettings.ExportTable, tbExportSchema.Text);
                cbExportIdentifier.Items.AddRange(dbFieldNames.ToArray());
                try
                {
                    cbExportIdentifier.SelectedIndex = cbExportIdentifier.FindStringExact(DatabaseExportSettings.ExportIdentifier);
                    if (cbExportIdentifier.SelectedIndex == -1)
                    {
                        cbExportIdentifier.SelectedIndex = 0;
                    }
                }
                catch (Exception) { }
            }

            // This runs after the connection handler above, so the stored export type wins over
            // the customer database type in the combo. The combo items (0 MS SQL, 1 Oracle) are
            // DB_TYPE minus one (MS_SQL=1, ORACLE=2), here and in GetCurrentDBConfiguration. A
            // changed index raises SelectedIndexChanged and so runs InitDatabaseType.
            cbDbType.SelectedIndex = (int)DatabaseExportSettings.ExportConnection.dbType - 1;


            chbOnInsert.Checked = DatabaseExportSettings.OnInsert;
            chbOnUpdate.Checked = DatabaseExportSettings.OnUpdate;
            chbOnDelete.Checked = DatabaseExportSettings.OnDelete;

            #region setup Cardtypes grid
            // Row 0 is a placeholder tagged with card type id 0; checking it stores 0 in the
            // Cardtypes list when saving.
            dgvCardtypes.SuspendLayout();
            dgvCardtypes.Rows.Clear();
            dgvCardtypes.Rows.Add(new object[] { "-- Ohne Ausweistyp --", false });
            dgvCardtypes.Rows[0].Tag = new IDO360_CardType() { cardTypeId = 0 };
            foreach (IDO360_CardType cardType in cardTypes)
            {
                dgvCardtypes.Rows.Add(new object[] { cardType.name, false });
                // Each row keeps its card type in Tag, which SaveSettings casts back to read
                // cardTypeId.
                dgvCardtypes.Rows[dgvCardtypes.Rows.Count - 1].Tag = cardType;
            }
            foreach (DataGridViewRow dataRow in dgvCardtypes.Rows)
            {
                IDO360_CardType cardtype = (IDO360_CardType)dataRow.Tag;
                // A row is marked active when its id appears in the stored list; duplicates in
                // that list have no further effect because of the break.
                foreach (int id in DatabaseExportSettings.Cardtypes)
                {
                    if (cardtype.cardTypeId == id)
                    {
                        dataRow.Cells["colIsActive"].Value = true;
                        break;
                    }
                }
            }
            dgvCardtypes.ResumeLayout(false);
            dgvCardtypes.PerformLayout();
            #endregion

            #region setup export field assignment
            // Builds one row per source field in the same order as the key combo; Tag holds the
            // field name used to match stored export fields.
            dgvFields.SuspendLayout();
            dgvFields.Rows.Clear();
            foreach (CustomerField custField in customerFields)
            {
                // Cells are OnUpdate false, Export false, MinLen "0" and an empty filler, which
                // stay in place for fields without a stored entry.
                dgvFields.Rows.Add(new object[] { custField.name, null, false, false, "0", "" });
                dgvFields.Rows[dgvFields.Rows.Count - 1].Tag = custField.name;
            }
            foreach (SystemField systemField in systemFields)
            {
                dgvFields.Rows.Add(new object[] { systemField.systemField.ToString(), null, false, false, "0", "" });
                dgvFields.Rows[dgvFields.Rows.Count - 1].Tag = systemField.systemField.ToString();
            }
            foreach (DataGridViewRow dataRow in dgvFields.Rows)
            {
                string fieldName = (string)dataRow.Tag;
                // Each row's combo cell gets its own copy of the target column list.
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dataRow.Cells["ExportField"];
                cell.Items.AddRange(dbFieldNames.ToArray());
                // The empty entry that GetFieldNames puts first makes "" a valid value for the
                // combo cell.
                cell.Value = "";
                foreach (ExportField exportField in DatabaseExportSettings.ExportFields)
                {
                    if (fieldName.Equals(exportField.FieldName))
                    {
                        if (!string.IsNullOrEmpty(exportField.ExportDBFieldName))
                        {
                            // A stored target column no longer present on the table is shown as
                            // empty, so saving then writes an empty target for that field.
                            if (cell.Items.Contains(exportField.ExportDBFieldName))
                            {
                                cell.Value = exportField.ExportDBFieldName;
                            }
                            else
                            {
                                cell.Value = "";
                            }
                        }
                        // The flags, length and filler are restored even when the stored target
                        // column is empty.
                        dataRow.Cells["OnUpdate"].Value = exportField.IsOnUpdateField;
                        dataRow.Cells["Export"].Value = exportField.ExportFieldValue;
                        dataRow.Cells["MinLen"].Value = exportField.MinLength.ToString();
                        dataRow.Cells["FillerCharacter"].Value = exportField.FillerCharacter;
                        break;
                    }
                }
            }
            dgvFields.ResumeLayout(false);
            dgvFields.PerformLayout();
            #endregion
        }

        /// <summary>
        /// Login fields are only editable without Windows authentication.
        /// </summary>
        private void chbWinAuth_CheckedChanged(object sender, EventArgs e)
        {
            pnUserLogin.Enabled = !chbWinAuth.Checked;
        }

        private void chbSameConnection_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box disables the whole export connection group and the type combo,
            // because GetCurrentDBConfiguration then copies those values from the customer
            // database.
            gbDatabaseConnection.Enabled = cbDbType.Enabled = !chbSameConnection.Checked;
            if (chbSameConnection.Checked)
            {
                // Subtracts one to turn DB_TYPE into a combo index (MS_SQL 1 to 0, ORACLE 2 to 1);
                // a changed index runs InitDatabaseType through SelectedIndexChanged.
                cbDbType.SelectedIndex = (int)serviceConfiguration.customerDatabase.dbType - 1;
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Spalte der aktuellen Kundentabelle, die einen Datensatz eindeutig identifiziert." + Environment.NewLine +
                "Default: wie in Verbindung hinterlegt." + Environment.NewLine + "Es kann auch eine andere Auswahl getroffen werden." + Environment.NewLine + Environment.NewLine +
                "Zweck: Zuordnung, ob in Exporttabelle ein Eintrag aktualisiert oder neu eingefügt werden muss. Daher bitte Schlüsselfelder einstellen." + Environment.NewLine + Environment.NewLine +
                "Wenn der Schlüsselwert eines Datensatzes leer ist und es ist ein Export Schlüsselwert angegeben, wird ein neuer Eintrag in die Export Tabelle eingefügt.");
        }

        private void btnCardtypesHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Datensatz, der dem Ausweistyp zugeordnet ist (kein Ausweistyp = auch Zuordnung), wird exportiert" + Environment.NewLine + "Wenn kein einziger Wert hier auf aktiv gesetzt wird, findet kein Export statt.");
        }

        private void btnFieldsHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Feldname: Feld der aktiven Verbinung" + Environment.NewLine +
                "Exporieren nach: Feld der Zieltabelle" + Environment.NewLine +
                "Export auslösen: Wenn Auslöser -Datensatz ändern-, kann zusätzlich als Bedingung gesetzt werden" + Environment.NewLine +
                "Wert exportieren: Wert tatsächlich exportieren?" + Environment.NewLine +
                "Min. Länge: Mindestlänge für exportierten Wert (z.B. 8)" + Environment.NewLine +
                "Füllzeichen: Wenn Mindestlänge nicht erreicht, nach links auffüllen (z.B. 0)" + Environment.NewLine + Environment.NewLine +
                "Beispiel: Wert=1234 --> exportierter Wert=00001234. Wenn kein Füllzeichen angegeben, wird Originalwert exportiert.");
        }

        /// <summary>
        /// Builds a new settings object from the current inputs and leaves the one passed to
        /// SetConfig unchanged.
        /// </summary>
        public DatabaseExportSettings SaveSettings()
        {
            DatabaseExportSettings exportSettings = new DatabaseExportSettings();
            exportSettings.Active = chbActive.Checked;
            exportSettings.UseCustomerServerConnection = chbSameConnection.Checked;
            // Text of a drop-down list combo, so it is empty when nothing is selected.
            exportSettings.CustomerIdentifier = cbCustomerIdentifier.Text;
            exportSettings.ExportConnection = GetCurrentDBConfiguration();
            exportSettings.ExportTable = cbExportTable.Text;
            exportSettings.ExportIdentifier = cbExportIdentifier.Text;
            exportSettings.OnInsert = chbOnInsert.Checked;
            exportSettings.OnUpdate = chbOnUpdate.Checked;
            exportSettings.OnDelete = chbOnDelete.Checked;
            exportSettings.CanCreateEntries = chbCanCreateEntries.Checked;
            #region Cardtypes switch
            foreach (DataGridViewRow dataRow in dgvCardtypes.Rows)
            {
                int id = ((IDO360_CardType)dataRow.Tag).cardTypeId;
                // Casts the checkbox value to bool; every row got an initial false in SetConfig.
                if ((bool)dataRow.Cells["colIsActive"].Value)
                {
                    exportSettings.Cardtypes.Add(id);
                }
            }
            #endregion

            #region export field assignment
            foreach (DataGridViewRow dataRow in dgvFields.Rows)
            {
                string fieldName = (string)dataRow.Tag;
                ExportField exportField = new ExportField();
                exportField.FieldName = fieldName;
                // Null cell values become null rather than an empty string.
                exportField.ExportDBFieldName = dataRow.Cells["ExportField"].Value?.ToString();
                exportField.IsOnUpdateField = (bool)dataRow.Cells["OnUpdate"].Value;
                exportField.ExportFieldValue = (bool)dataRow.Cells["Export"].Value;
                // Unparseable or empty lengths fall back to 0; for example "8" gives 8 and "abc"
                // gives 0.
                if (!Int32.TryParse(dataRow.Cells["MinLen"].Value?.ToString(), out int minLen))
                {
                    exportField.MinLength = 0;
                }
                else
                {
                    exportField.MinLength = minLen;
                }
                exportField.FillerCharacter = dataRow.Cells["FillerCharacter"].Value?.ToString();
                exportSettings.ExportFields.Add(exportField);
            }
            #endregion

            return exportSettings;
        }

        /// <summary>
        /// Refreshes the name combos from the current connection inputs in three stages: database,
        /// table, then key column. Earlier text is kept where it is still found in the new lists.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            DBConfiguration exportConnection = GetCurrentDBConfiguration();
            DBWrapper dbWrapper = new DBWrapper(exportConnection, "", "");
            // Only when no database is chosen and the type is not Oracle, the database list is
            // reloaded and its first real name chosen; with fewer than two items only the blank
            // entry exists and the method stops.
            if (string.IsNullOrEmpty(exportConnection.databaseName) && exportConnection.dbType != DB_TYPE.ORACLE)
            {
                List<string> dbNames = GetDatabaseNames(dbWrapper);
                cbExportDatabase.Items.Clear();
                cbExportDatabase.Items.AddRange(dbNames.ToArray());
                if (cbExportDatabase.Items.Count >= 2)
                {
                    // Index 1 is the first real name, since index 0 is the blank entry; for a
                    // server returning "b" and "a" the list becomes "", "a", "b" and "a" is
                    // picked.
                    cbExportDatabase.SelectedIndex = 1;
                }
                else
                {
                    return;
                }
            }
            // Rebuilt so the database name just selected is part of the connection used to list
            // tables.
            exportConnection = GetCurrentDBConfiguration();
            dbWrapper = new DBWrapper(exportConnection, "", "");
            List<string> tableNames = GetTableNames(dbWrapper);
            // Saved before Clear, which drops the current selection.
            string dbTable = cbExportTable.Text;
            cbExportTable.Items.Clear();
            cbExportTable.Items.AddRange(tableNames.ToArray());
            if (string.IsNullOrEmpty(dbTable))
            {
                // With no previous table, the first real table after the blank entry is chosen.
                if (cbExportTable.Items.Count >= 2)
                {
                    cbExportTable.SelectedIndex = 1;
                }
            }
            else
            {
                // If the previous table is not in the new list, no index is set here.
                int index = cbExportTable.FindStringExact(dbTable);
                if (index != -1)
                {
                    cbExportTable.SelectedIndex = index;
                }
            }
            string dbIdentifier = cbExportIdentifier.Text;
            if (!string.IsNullOrEmpty(cbExportTable.Text))
            {
                // Columns are looked up with the schema text as typed, without the dot removal
                // done in SetConfig.
                List<string> dbFieldNames = GetFieldNames(dbWrapper, cbExportTable.Text, tbExportSchema.Text);
                cbExportIdentifier.Items.Clear();
                cbExportIdentifier.Items.AddRange(dbFieldNames.ToArray());
                if (string.IsNullOrEmpty(dbIdentifier))
                {
                    if (cbExportIdentifier.Items.Count >= 2)
                    {
                        // Same rule as for tables: index 1 is the first real column name.
                        cbExportIdentifier.SelectedIndex = 1;
                        return;
                    }
                }
                else
                {
                    int index = cbExportIdentifier.FindStringExact(dbIdentifier);
                    if (index != -1)
                    {
                        cbExportIdentifier.SelectedIndex = index;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the server's database names sorted, with an empty string added in front as entry
        /// 0.
        /// </summary>
        private List<string> GetDatabaseNames(DBWrapper dbWrapper)
        {
            List<string> dbNames = new List<string>() { "" };
            List<string> dbWrapperNames = dbWrapper.GetAvailableDatabases();
            dbWrapperNames.Sort();
            foreach (string dbName in dbWrapperNames)
            {
                dbNames.Add(dbName);
            }
            return dbNames;
        }
        /// <summary>
        /// Same shape as GetDatabaseNames: empty entry first, then the table names sorted.
        /// </summary>
        private List<string> GetTableNames(DBWrapper dbWrapper)
        {
            List<string> tableNames = new List<string>() { "" };
            List<string> dbWrapperNames = dbWrapper.GetAvailableTables();
            dbWrapperNames.Sort();
            foreach (string tableName in dbWrapperNames)
            {
                tableNames.Add(tableName);
            }
            return tableNames;
        }
        /// <summary>
        /// Keeps the order the wrapper returns the columns in, unsorted, after a leading empty
        /// entry.
        /// </summary>
        private List<string> GetFieldNames(DBWrapper dbWrapper, string TableName, string Schema)
        {
            List<string> dbFieldNames = new List<string>() { "" };
            foreach (string fieldName in dbWrapper.GetCustomerFields(TableName, Schema))
            {
                dbFieldNames.Add(fieldName);
            }
            return dbFieldNames;
        }
        /// <summary>
        /// Assembles a connection from either the customer database or the form fields, chosen by
        /// the same-connection box.
        /// </summary>
        private DBConfiguration GetCurrentDBConfiguration()
        {
            DBConfiguration exportConnection = new DBConfiguration();
            if (chbSameConnection.Checked)
            {
                // Copies type, server, port, credentials and flags from the customer database
                // configuration.
                exportConnection.dbType = serviceConfiguration.customerDatabase.dbType;
                exportConnection.server = serviceConfiguration.customerDatabase.server;
                exportConnection.port = serviceConfiguration.customerDatabase.port;
                exportConnection.dbUserName = serviceConfiguration.customerDatabase.dbUserName;
                exportConnection.dbUserPassword = serviceConfiguration.customerDatabase.dbUserPassword;
                exportConnection.useEncryptedConnection = serviceConfiguration.customerDatabase.useEncryptedConnection;
                exportConnection.useWindowsAuth = serviceConfiguration.customerDatabase.useWindowsAuth;
            }
            else
            {
                // Adds one to the combo index to get DB_TYPE, the reverse of the mapping in
                // SetConfig and the same-connection handler.
                exportConnection.dbType = (DB_TYPE)(cbDbType.SelectedIndex + 1);
                exportConnection.server = tbServerCust.Text;
                exportConnection.port = string.IsNullOrEmpty(tbPortCust.Text) ? "" : tbPortCust.Text;
                exportConnection.dbUserName = tbUserCust.Text;
                exportConnection.dbUserPassword = tbPassCust.Text;
                exportConnection.useEncryptedConnection = chbEncCust.Checked;
                exportConnection.useWindowsAuth = chbWinAuth.Checked;
            }
            // Database name and schema always come from this control, even when the rest is copied
            // from the customer connection.
            exportConnection.databaseName = cbExportDatabase.Text;
            exportConnection.schema = tbExportSchema.Text;


            return exportConnection;
        }

        /// <summary>
        /// Reloads the target columns of the selected table into every field row's combo cell and
        /// reapplies the stored target names.
        /// </summary>
        private void btnInitExportFields_Click(object sender, EventArgs e)
        {
            try
            {
                DBConfiguration exportConnection = GetCurrentDBConfiguration();
                DBWrapper dbWrapper = new DBWrapper(exportConnection, "", "");
                List<string> dbFieldNames = GetFieldNames(dbWrapper, cbExportTable.Text, tbExportSchema.Text);
                foreach (DataGridViewRow dataRow in dgvFields.Rows)
                {
                    string fieldName = (string)dataRow.Tag;
                    DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dataRow.Cells["ExportField"];
                    cell.Items.Clear();
                    cell.Items.AddRange(dbFieldNames.ToArray());
                    cell.Value = "";
                    // Matches against the settings given to SetConfig, not the grid's current
                    // values, so unsaved target choices are reset while the other columns are
                    // kept.
                    foreach (ExportField exportField in DatabaseExportSettings.ExportFields)
                    {
                        if (fieldName.Equals(exportField.FieldName))
                        {
                            // An empty stored target leaves the cell at "" and ends the search for
                            // this row.
                            if (string.IsNullOrEmpty(exportField.ExportDBFieldName))
                            {
                                break;
                            }
                            if (cell.Items.Contains(exportField.ExportDBFieldName))
                            {
                                cell.Value = exportField.ExportDBFieldName;
                            }
                            else
                            {
                                cell.Value = "";
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Index 0 (MS SQL) enables port, encryption, Windows auth, database and schema, and sets
        /// the login panel from the Windows auth box. Index 1 (Oracle) disables those and forces
        /// the login panel on. The Windows auth box keeps its checked state and is still
        /// read when saving.
        /// </summary>
        private void InitDatabaseType()
        {
            switch (cbDbType.SelectedIndex)
            {
                case 0:
                    lbPort.Enabled = tbPortCust.Enabled = chbEncCust.Enabled = chbWinAuth.Enabled = true;
                    pnUserLogin.Enabled = !chbWinAuth.Checked;
                    lbDb.Enabled = cbExportDatabase.Enabled = true;
                    lbSchema.Enabled = tbExportSchema.Enabled = true;
                    break;
                case 1:
                    lbPort.Enabled = tbPortCust.Enabled = chbEncCust.Enabled = chbWinAuth.Enabled = false;
                    pnUserLogin.Enabled = true;
                    lbDb.Enabled = cbExportDatabase.Enabled = false;
                    lbSchema.Enabled = tbExportSchema.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Also raised when code sets SelectedIndex, as SetConfig and the same-connection handler
        /// do.
        /// </summary>
        private void cbDbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitDatabaseType();
        }
    }
}

/*
 * Moves one SydaNix.Import between the import objects and a form of labelled controls beside a
 * field-to-column grid. LoadImportSettings stores the user and card type lists in the same order
 * as the combo box items, and SaveImportSettings maps the selected indexes back through those
 * stored lists. Load fills every control from the import. Save builds a new Import from the
 * controls only, so nothing the form does not show is carried over from the loaded import.
 * InitializeComponent builds the controls once, and AddRow places each one in the next row of the
 * settings table.
 */
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SyvoRa
{
    /// <summary>
    /// One import job, a tab of ucImport: the fields of SydaNix.Import. The user and the default
    /// card type are chosen from the loaded lists; the grid lists every customer and system field
    /// with the file column it is read from.
    /// </summary>
    public class ucImportSettings : UserControl
    {
        /// <summary>
        /// Same order as the items of cbDefaultCardtype, so a combo box index is also an index into
        /// this list; it is replaced on each load.
        /// </summary>
        private List<IDO360_CardType> cardtypes = new List<IDO360_CardType>();
        /// <summary>
        /// Same order as the items of cbUser, so SaveImportSettings can turn the selected index
        /// straight into a user.
        /// </summary>
        private List<IDO360_User> users = new List<IDO360_User>();

        private TableLayoutPanel tlpSettings;
        private DataGridView dgvFields;
        private CheckBox chbActive;
        private ComboBox cbImportInterval;
        private NumericUpDown numIntervalMinutes;
        private CheckBox chbUseIntervalTimerange;
        private TextBox tbIntervalFrom;
        private TextBox tbIntervalTo;
        private TextBox tbTimeStamp;
        private ComboBox cbUser;
        private TextBox tbImportFile;
        private CheckBox chbDeleteAfterImport;
        private CheckBox chbFirstLineHeader;
        private TextBox tbSeparator;
        private ComboBox cbEncoding;
        private CheckBox chbArchiveAfterImport;
        private TextBox tbArchiveFileName;
        private ComboBox cbKeyValueColumn;
        private ComboBox cbDefaultCardtype;
        private TextBox tbImageDir;
        private ComboBox cbImageFormat;
        private CheckBox chbUseImageFormatHelper;
        private TextBox tbDatetimeFormat;

        public ucImportSettings()
        {
            InitializeComponent();
        }

        public void LoadImportSettings(SydaNix.Import import, List<CustomerField> customerFields, List<SystemField> systemFields, List<IDO360_CardType> cardtypes, List<IDO360_User> users)
        {
            this.cardtypes = cardtypes;
            this.users = users;

            cbUser.Items.Clear();
            foreach (IDO360_User user in users)
            {
                cbUser.Items.Add(user.userName);
            }
            // FindIndex gives -1 when the stored user is not in the loaded list, which leaves
            // nothing selected, exactly as a null user does; Save then writes null.
            cbUser.SelectedIndex = import.user == null ? -1 : users.FindIndex(u => u.userId == import.user.userId);

            cbDefaultCardtype.Items.Clear();
            foreach (IDO360_CardType cardtype in cardtypes)
            {
                cbDefaultCardtype.Items.Add(cardtype.name);
            }
            // A stored id that matches no loaded card type gives -1 and no selection, which
            // SaveImportSettings writes back as 0.
            cbDefaultCardtype.SelectedIndex = cardtypes.FindIndex(c => c.cardTypeId == import.defaultCardtype);

            // Customer fields by name, then system fields by their enum text, as in the export
            // tabs.
            List<string> fieldNames = new List<string>();
            foreach (CustomerField field in customerFields)
            {
                fieldNames.Add(field.name);
            }
            foreach (SystemField field in systemFields)
            {
                fieldNames.Add(field.systemField.ToString());
            }
            cbKeyValueColumn.Items.Clear();
            dgvFields.Rows.Clear();
            foreach (string name in fieldNames)
            {
                cbKeyValueColumn.Items.Add(name);
                // The stored mapping is matched on the exact field name, so a mapping whose field
                // is no longer listed gets no row, and the next save drops it; two fields with the
                // same name would both show the same column.
                SydaNix.DBFileField fileField = import.dBFileFields.Find(f => f.dbFieldName == name);
                dgvFields.Rows.Add(name, fileField == null ? "" : fileField.fileField);
            }
            // A null or unknown key column gives -1 and no selection; on save the DropDownList's
            // Text is then empty.
            cbKeyValueColumn.SelectedIndex = fieldNames.IndexOf(import.keyValueColumn);

            chbActive.Checked = import.active;
            cbImportInterval.SelectedItem = import.importInterval;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside 1..100000, so a
            // stored intervalMinutes of 0 makes the load fail here.
            numIntervalMinutes.Value = import.intervalMinutes;
            chbUseIntervalTimerange.Checked = import.useIntervalTimerange;
            tbIntervalFrom.Text = import.intervalFrom;
            tbIntervalTo.Text = import.intervalTo;
            tbTimeStamp.Text = import.timeStamp;
            tbImportFile.Text = import.importFile;
            chbDeleteAfterImport.Checked = import.deleteAfterImport;
            chbFirstLineHeader.Checked = import.firstLineHeader;
            tbSeparator.Text = import.separator;
            // fileEncoder is the index into UTF-8, ANSI and ISO-8859-1 in that order; -1 clears
            // the selection, and any value below -1 or above 2 throws.
            cbEncoding.SelectedIndex = import.fileEncoder;
            chbArchiveAfterImport.Checked = import.archiveAfterImport;
            tbArchiveFileName.Text = import.archiveFileName;
            tbImageDir.Text = import.imageDir;
            // cbImageFormat keeps the default editable style, so any ending can be typed, not only
            // the two listed ones.
            cbImageFormat.Text = import.imageFormatEnding;
            chbUseImageFormatHelper.Checked = import.useImageFormatHelper;
            tbDatetimeFormat.Text = import.datetimeFormat;
        }

        /// <summary>
        /// Returns a new object rather than changing the loaded one; the interval cast expects a
        /// selected item, and no code here clears the selection that InitializeComponent sets to
        /// index 0.
        /// </summary>
        public SydaNix.Import SaveImportSettings()
        {
            SydaNix.Import import = new SydaNix.Import();
            import.active = chbActive.Checked;
            import.importInterval = (SydaNix.ImportInterval)cbImportInterval.SelectedItem;
            import.intervalMinutes = (int)numIntervalMinutes.Value;
            import.useIntervalTimerange = chbUseIntervalTimerange.Checked;
            import.intervalFrom = tbIntervalFrom.Text;
            import.intervalTo = tbIntervalTo.Text;
            import.timeStamp = tbTimeStamp.Text;
            import.user = cbUser.SelectedIndex == -1 ? null : users[cbUser.SelectedIndex];
            import.importFile = tbImportFile.Text;
            import.deleteAfterImport = chbDeleteAfterImport.Checked;
            import.firstLineHeader = chbFirstLineHeader.Checked;
            import.separator = tbSeparator.Text;
            import.fileEncoder = cbEncoding.SelectedIndex;
            import.archiveAfterImport = chbArchiveAfterImport.Checked;
            import.archiveFileName = tbArchiveFileName.Text;
            import.keyValueColumn = cbKeyValueColumn.Text;
            import.defaultCardtype = cbDefaultCardtype.SelectedIndex == -1 ? 0 : cardtypes[cbDefaultCardtype.SelectedIndex].cardTypeId;
            import.imageDir = tbImageDir.Text;
            import.imageFormatEnding = cbImageFormat.Text;
            import.useImageFormatHelper = chbUseImageFormatHelper.Checked;
            import.datetimeFormat = tbDatetimeFormat.Text;
            // Only fields that are given a file column are stored.
            foreach (DataGridViewRow row in dgvFields.Rows)
            {
                string fileField = (string)row.Cells["FileField"].Value;
                // Empty and null cells are both skipped, so with Name mapped to A and City left
                // blank, only the pair Name/A is stored.
                if (!string.IsNullOrEmpty(fileField))
                {
                    import.dBFileFields.Add(new SydaNix.DBFileField { dbFieldName = (string)row.Cells["DBField"].Value, fileField = fileField });
                }
            }
            return import;
        }

        /// <summary>
        /// Starts the dialog at the current path and writes back only on OK, so cancelling keeps
        /// the typed text.
        /// </summary>
        private void btnImportFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.FileName = tbImportFile.Text;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    tbImportFile.Text = dialog.FileName;
                }
            }
        }

        private void btnImageDir_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = tbImageDir.Text;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    tbImageDir.Text = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// The grid column names DBField and FileField are the keys SaveImportSettings reads the
        /// cells by, so renaming them breaks saving.
        /// </summary>
        private void InitializeComponent()
        {
            tlpSettings = new TableLayoutPanel();
            dgvFields = new DataGridView();
            chbActive = new CheckBox();
            cbImportInterval = new ComboBox();
            numIntervalMinutes = new NumericUpDown();
            chbUseIntervalTimerange = new CheckBox();
            tbIntervalFrom = new TextBox();
            tbIntervalTo = new TextBox();
            tbTimeStamp = new TextBox();
            cbUser = new ComboBox();
            tbImportFile = new TextBox();
            chbDeleteAfterImport = new CheckBox();
            chbFirstLineHeader = new CheckBox();
            tbSeparator = new TextBox();
            cbEncoding = new ComboBox();
            chbArchiveAfterImport = new CheckBox();
            tbArchiveFileName = new TextBox();
            cbKeyValueColumn = new ComboBox();
            cbDefaultCardtype = new ComboBox();
            tbImageDir = new TextBox();
            cbImageFormat = new ComboBox();
            chbUseImageFormatHelper = new CheckBox();
            tbDatetimeFormat = new TextBox();
            ((System.ComponentModel.ISupportInitialize)dgvFields).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numIntervalMinutes).BeginInit();
            SuspendLayout();

            tlpSettings.Dock = DockStyle.Left;
            tlpSettings.Width = 560;
            tlpSettings.ColumnCount = 3;
            tlpSettings.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170F));
            tlpSettings.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 330F));
            tlpSettings.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
            tlpSettings.Name = "tlpSettings";

            cbImportInterval.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (object interval in Enum.GetValues(typeof(SydaNix.ImportInterval)))
            {
                cbImportInterval.Items.Add(interval);
            }
            cbImportInterval.SelectedIndex = 0;
            numIntervalMinutes.Minimum = 1;
            numIntervalMinutes.Maximum = 100000;
            cbUser.DropDownStyle = ComboBoxStyle.DropDownList;
            tbSeparator.MaxLength = 1;
            cbEncoding.DropDownStyle = ComboBoxStyle.DropDownList;
            cbEncoding.Items.AddRange(new object[] { "UTF-8", "ANSI", "ISO-8859-1" });
            cbEncoding.SelectedIndex = 0;
            cbKeyValueColumn.DropDownStyle = ComboBoxStyle.DropDownList;
            cbDefaultCardtype.DropDownStyle = ComboBoxStyle.DropDownList;
            cbImageFormat.Items.AddRange(new object[] { ".jpeg", ".png" });

            Button btnImportFile = new Button { Text = "...", Width = 30 };
            btnImportFile.Click += btnImportFile_Click;
            Button btnImageDir = new Button { Text = "...", Width = 30 };
            btnImageDir.Click += btnImageDir_Click;

            AddRow("Aktiv", chbActive, "chbActive");
            AddRow("Intervall", cbImportInterval, "cbImportInterval");
            AddRow("Intervall (Minuten)", numIntervalMinutes, "numIntervalMinutes");
            AddRow("Zeitraum verwenden", chbUseIntervalTimerange, "chbUseIntervalTimerange");
            AddRow("Von (HH:mm)", tbIntervalFrom, "tbIntervalFrom");
            AddRow("Bis (HH:mm)", tbIntervalTo, "tbIntervalTo");
            AddRow("Uhrzeit (HH:mm)", tbTimeStamp, "tbTimeStamp");
            AddRow("SW Benutzer", cbUser, "cbUser");
            AddRow("Importdatei", tbImportFile, "tbImportFile", btnImportFile);
            AddRow("Datei nach Import löschen", chbDeleteAfterImport, "chbDeleteAfterImport");
            AddRow("Erste Zeile ist Kopfzeile", chbFirstLineHeader, "chbFirstLineHeader");
            AddRow("Trennzeichen", tbSeparator, "tbSeparator");
            AddRow("Kodierung", cbEncoding, "cbEncoding");
            AddRow("Datei archivieren", chbArchiveAfterImport, "chbArchiveAfterImport");
            AddRow("Archivdatei", tbArchiveFileName, "tbArchiveFileName");
            AddRow("Schlüsselspalte", cbKeyValueColumn, "cbKeyValueColumn");
            AddRow("Standard-Kartentyp", cbDefaultCardtype, "cbDefaultCardtype");
            AddRow("Bildverzeichnis", tbImageDir, "tbImageDir", btnImageDir);
            AddRow("Bildformat", cbImageFormat, "cbImageFormat");
            AddRow("Bildformat-Hilfe verwenden", chbUseImageFormatHelper, "chbUseImageFormatHelper");
            AddRow("Datumsformat", tbDatetimeFormat, "tbDatetimeFormat");
            // An empty last row takes the height left over, so the rows above keep theirs.
            tlpSettings.RowCount++;
            tlpSettings.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

            dgvFields.Dock = DockStyle.Fill;
            dgvFields.Name = "dgvFields";
            dgvFields.AllowUserToAddRows = false;
            dgvFields.AllowUserToDeleteRows = false;
            dgvFields.RowHeadersVisible = false;
            dgvFields.BackgroundColor = System.Drawing.Color.White;
            dgvFields.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvFields.Columns.Add(new DataGridViewTextBoxColumn { Name = "DBField", HeaderText = "Feld", ReadOnly = true });
            dgvFields.Columns.Add(new DataGridViewTextBoxColumn { Name = "FileField", HeaderText = "Spalte in der Datei" });

            BackColor = System.Drawing.Color.White;
            Name = "ucImportSettings";
            Size = new System.Drawing.Size(1199, 683);
            // The docked grid is added first, so it fills what the settings column leaves.
            Controls.Add(dgvFields);
            Controls.Add(tlpSettings);
            ((System.ComponentModel.ISupportInitialize)dgvFields).EndInit();
            ((System.ComponentModel.ISupportInitialize)numIntervalMinutes).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Adds one fixed 28-pixel row: the label goes in column 0, the control fills column 1 and
        /// an optional button goes in column 2. RowCount++ yields the old count, so the first call
        /// fills row 0 and the twenty-first call fills row 20, before the filler row is added.
        /// </summary>
        private void AddRow(string label, Control control, string name, Button button = null)
        {
            int row = tlpSettings.RowCount++;
            tlpSettings.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            tlpSettings.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            control.Name = name;
            control.Dock = DockStyle.Fill;
            tlpSettings.Controls.Add(control, 1, row);
            if (button != null)
            {
                tlpSettings.Controls.Add(button, 2, row);
            }
        }
    }
}

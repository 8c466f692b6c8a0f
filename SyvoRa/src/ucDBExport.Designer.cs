namespace SyvoRa
{
    partial class ucDBExport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbCustomerIdentifier = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chbSameConnection = new System.Windows.Forms.CheckBox();
            this.chbActive = new System.Windows.Forms.CheckBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.gbDatabaseConnection = new System.Windows.Forms.GroupBox();
            this.chbEncCust = new System.Windows.Forms.CheckBox();
            this.chbWinAuth = new System.Windows.Forms.CheckBox();
            this.pnUserLogin = new System.Windows.Forms.Panel();
            this.tbUserCust = new System.Windows.Forms.TextBox();
            this.lbUser = new System.Windows.Forms.Label();
            this.tbPassCust = new System.Windows.Forms.TextBox();
            this.lbPassword = new System.Windows.Forms.Label();
            this.lbPort = new System.Windows.Forms.Label();
            this.tbPortCust = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbServerCust = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.cbExportDatabase = new System.Windows.Forms.ComboBox();
            this.lbDb = new System.Windows.Forms.Label();
            this.dbDataDestination = new System.Windows.Forms.GroupBox();
            this.lbSchema = new System.Windows.Forms.Label();
            this.tbExportSchema = new System.Windows.Forms.TextBox();
            this.btnInitExportFields = new System.Windows.Forms.Button();
            this.cbExportIdentifier = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbExportTable = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chbOnDelete = new System.Windows.Forms.CheckBox();
            this.chbOnInsert = new System.Windows.Forms.CheckBox();
            this.chbOnUpdate = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnCardtypesHelp = new System.Windows.Forms.Button();
            this.dgvCardtypes = new System.Windows.Forms.DataGridView();
            this.colCardtypeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIsActive = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnFieldsHelp = new System.Windows.Forms.Button();
            this.dgvFields = new System.Windows.Forms.DataGridView();
            this.colFileField = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ExportField = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.OnUpdate = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Export = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.MinLen = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FillerCharacter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cbDbType = new System.Windows.Forms.ComboBox();
            this.chbCanCreateEntries = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.gbDatabaseConnection.SuspendLayout();
            this.pnUserLogin.SuspendLayout();
            this.dbDataDestination.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCardtypes)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFields)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbCustomerIdentifier);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.chbSameConnection);
            this.groupBox1.Controls.Add(this.chbActive);
            this.groupBox1.Controls.Add(this.btnHelp);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(344, 123);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Allgemein";
            // 
            // cbCustomerIdentifier
            // 
            this.cbCustomerIdentifier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCustomerIdentifier.FormattingEnabled = true;
            this.cbCustomerIdentifier.Location = new System.Drawing.Point(10, 89);
            this.cbCustomerIdentifier.Name = "cbCustomerIdentifier";
            this.cbCustomerIdentifier.Size = new System.Drawing.Size(321, 21);
            this.cbCustomerIdentifier.TabIndex = 36;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 74);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(165, 13);
            this.label6.TabIndex = 35;
            this.label6.Text = "Schlüsselwert Kundenverbindung";
            // 
            // chbSameConnection
            // 
            this.chbSameConnection.AutoSize = true;
            this.chbSameConnection.Location = new System.Drawing.Point(9, 47);
            this.chbSameConnection.Name = "chbSameConnection";
            this.chbSameConnection.Size = new System.Drawing.Size(190, 17);
            this.chbSameConnection.TabIndex = 34;
            this.chbSameConnection.Text = "Gleiche Kundenverbindung nutzen";
            this.chbSameConnection.UseVisualStyleBackColor = true;
            this.chbSameConnection.CheckedChanged += new System.EventHandler(this.chbSameConnection_CheckedChanged);
            // 
            // chbActive
            // 
            this.chbActive.AutoSize = true;
            this.chbActive.Location = new System.Drawing.Point(9, 23);
            this.chbActive.Name = "chbActive";
            this.chbActive.Size = new System.Drawing.Size(123, 17);
            this.chbActive.TabIndex = 20;
            this.chbActive.Text = "Funktion verwenden";
            this.chbActive.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            this.btnHelp.BackgroundImage = global::SyvoRa.Properties.Resources.live_help_24dp_000000_FILL0_wght400_GRAD0_opsz24;
            this.btnHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnHelp.Location = new System.Drawing.Point(311, 66);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(22, 22);
            this.btnHelp.TabIndex = 23;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // gbDatabaseConnection
            // 
            this.gbDatabaseConnection.Controls.Add(this.chbEncCust);
            this.gbDatabaseConnection.Controls.Add(this.chbWinAuth);
            this.gbDatabaseConnection.Controls.Add(this.pnUserLogin);
            this.gbDatabaseConnection.Controls.Add(this.lbPort);
            this.gbDatabaseConnection.Controls.Add(this.tbPortCust);
            this.gbDatabaseConnection.Controls.Add(this.label3);
            this.gbDatabaseConnection.Controls.Add(this.tbServerCust);
            this.gbDatabaseConnection.Location = new System.Drawing.Point(3, 135);
            this.gbDatabaseConnection.Name = "gbDatabaseConnection";
            this.gbDatabaseConnection.Size = new System.Drawing.Size(344, 181);
            this.gbDatabaseConnection.TabIndex = 34;
            this.gbDatabaseConnection.TabStop = false;
            this.gbDatabaseConnection.Text = "Verbindung zum Export-Server";
            // 
            // chbEncCust
            // 
            this.chbEncCust.AutoSize = true;
            this.chbEncCust.Location = new System.Drawing.Point(9, 73);
            this.chbEncCust.Name = "chbEncCust";
            this.chbEncCust.Size = new System.Drawing.Size(207, 17);
            this.chbEncCust.TabIndex = 21;
            this.chbEncCust.Text = "Verschlüsselte Verbindung verwenden";
            this.chbEncCust.UseVisualStyleBackColor = true;
            // 
            // chbWinAuth
            // 
            this.chbWinAuth.AutoSize = true;
            this.chbWinAuth.Location = new System.Drawing.Point(10, 99);
            this.chbWinAuth.Name = "chbWinAuth";
            this.chbWinAuth.Size = new System.Drawing.Size(207, 17);
            this.chbWinAuth.TabIndex = 19;
            this.chbWinAuth.Text = "Windows Authentifizierung verwenden";
            this.chbWinAuth.UseVisualStyleBackColor = true;
            this.chbWinAuth.CheckedChanged += new System.EventHandler(this.chbWinAuth_CheckedChanged);
            // 
            // pnUserLogin
            // 
            this.pnUserLogin.Controls.Add(this.tbUserCust);
            this.pnUserLogin.Controls.Add(this.lbUser);
            this.pnUserLogin.Controls.Add(this.tbPassCust);
            this.pnUserLogin.Controls.Add(this.lbPassword);
            this.pnUserLogin.Location = new System.Drawing.Point(9, 120);
            this.pnUserLogin.Name = "pnUserLogin";
            this.pnUserLogin.Size = new System.Drawing.Size(329, 49);
            this.pnUserLogin.TabIndex = 24;
            // 
            // tbUserCust
            // 
            this.tbUserCust.Location = new System.Drawing.Point(6, 20);
            this.tbUserCust.Name = "tbUserCust";
            this.tbUserCust.Size = new System.Drawing.Size(150, 20);
            this.tbUserCust.TabIndex = 5;
            // 
            // lbUser
            // 
            this.lbUser.AutoSize = true;
            this.lbUser.Location = new System.Drawing.Point(4, 4);
            this.lbUser.Name = "lbUser";
            this.lbUser.Size = new System.Drawing.Size(49, 13);
            this.lbUser.TabIndex = 7;
            this.lbUser.Text = "Benutzer";
            // 
            // tbPassCust
            // 
            this.tbPassCust.Location = new System.Drawing.Point(171, 20);
            this.tbPassCust.Name = "tbPassCust";
            this.tbPassCust.Size = new System.Drawing.Size(150, 20);
            this.tbPassCust.TabIndex = 6;
            this.tbPassCust.UseSystemPasswordChar = true;
            // 
            // lbPassword
            // 
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new System.Drawing.Point(170, 4);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Size = new System.Drawing.Size(50, 13);
            this.lbPassword.TabIndex = 9;
            this.lbPassword.Text = "Passwort";
            // 
            // lbPort
            // 
            this.lbPort.AutoSize = true;
            this.lbPort.Location = new System.Drawing.Point(275, 27);
            this.lbPort.Name = "lbPort";
            this.lbPort.Size = new System.Drawing.Size(26, 13);
            this.lbPort.TabIndex = 20;
            this.lbPort.Text = "Port";
            // 
            // tbPortCust
            // 
            this.tbPortCust.Location = new System.Drawing.Point(277, 43);
            this.tbPortCust.Name = "tbPortCust";
            this.tbPortCust.Size = new System.Drawing.Size(53, 20);
            this.tbPortCust.TabIndex = 16;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 27);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "Server";
            // 
            // tbServerCust
            // 
            this.tbServerCust.Location = new System.Drawing.Point(9, 43);
            this.tbServerCust.Name = "tbServerCust";
            this.tbServerCust.Size = new System.Drawing.Size(262, 20);
            this.tbServerCust.TabIndex = 15;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(9, 23);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(321, 23);
            this.btnTest.TabIndex = 18;
            this.btnTest.Text = "Verbindung testen && Namen laden";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // cbExportDatabase
            // 
            this.cbExportDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExportDatabase.FormattingEnabled = true;
            this.cbExportDatabase.Location = new System.Drawing.Point(9, 69);
            this.cbExportDatabase.Name = "cbExportDatabase";
            this.cbExportDatabase.Size = new System.Drawing.Size(321, 21);
            this.cbExportDatabase.TabIndex = 23;
            // 
            // lbDb
            // 
            this.lbDb.AutoSize = true;
            this.lbDb.Location = new System.Drawing.Point(6, 54);
            this.lbDb.Name = "lbDb";
            this.lbDb.Size = new System.Drawing.Size(60, 13);
            this.lbDb.TabIndex = 22;
            this.lbDb.Text = "Datenbank";
            // 
            // dbDataDestination
            // 
            this.dbDataDestination.Controls.Add(this.chbCanCreateEntries);
            this.dbDataDestination.Controls.Add(this.lbSchema);
            this.dbDataDestination.Controls.Add(this.tbExportSchema);
            this.dbDataDestination.Controls.Add(this.btnInitExportFields);
            this.dbDataDestination.Controls.Add(this.cbExportIdentifier);
            this.dbDataDestination.Controls.Add(this.label5);
            this.dbDataDestination.Controls.Add(this.cbExportTable);
            this.dbDataDestination.Controls.Add(this.label4);
            this.dbDataDestination.Controls.Add(this.btnTest);
            this.dbDataDestination.Controls.Add(this.cbExportDatabase);
            this.dbDataDestination.Controls.Add(this.lbDb);
            this.dbDataDestination.Location = new System.Drawing.Point(3, 322);
            this.dbDataDestination.Name = "dbDataDestination";
            this.dbDataDestination.Size = new System.Drawing.Size(344, 286);
            this.dbDataDestination.TabIndex = 35;
            this.dbDataDestination.TabStop = false;
            this.dbDataDestination.Text = "Export Ziel";
            // 
            // lbSchema
            // 
            this.lbSchema.AutoSize = true;
            this.lbSchema.Location = new System.Drawing.Point(7, 93);
            this.lbSchema.Name = "lbSchema";
            this.lbSchema.Size = new System.Drawing.Size(46, 13);
            this.lbSchema.TabIndex = 30;
            this.lbSchema.Text = "Schema";
            // 
            // tbExportSchema
            // 
            this.tbExportSchema.Location = new System.Drawing.Point(9, 109);
            this.tbExportSchema.Name = "tbExportSchema";
            this.tbExportSchema.Size = new System.Drawing.Size(321, 20);
            this.tbExportSchema.TabIndex = 29;
            // 
            // btnInitExportFields
            // 
            this.btnInitExportFields.Location = new System.Drawing.Point(9, 227);
            this.btnInitExportFields.Name = "btnInitExportFields";
            this.btnInitExportFields.Size = new System.Drawing.Size(321, 23);
            this.btnInitExportFields.TabIndex = 28;
            this.btnInitExportFields.Text = "Exportfelder initiieren";
            this.btnInitExportFields.UseVisualStyleBackColor = true;
            this.btnInitExportFields.Click += new System.EventHandler(this.btnInitExportFields_Click);
            // 
            // cbExportIdentifier
            // 
            this.cbExportIdentifier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExportIdentifier.FormattingEnabled = true;
            this.cbExportIdentifier.Location = new System.Drawing.Point(10, 192);
            this.cbExportIdentifier.Name = "cbExportIdentifier";
            this.cbExportIdentifier.Size = new System.Drawing.Size(321, 21);
            this.cbExportIdentifier.TabIndex = 27;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 177);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(141, 13);
            this.label5.TabIndex = 26;
            this.label5.Text = "Schlüsselwert der Zieltabelle";
            // 
            // cbExportTable
            // 
            this.cbExportTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExportTable.FormattingEnabled = true;
            this.cbExportTable.Location = new System.Drawing.Point(10, 148);
            this.cbExportTable.Name = "cbExportTable";
            this.cbExportTable.Size = new System.Drawing.Size(321, 21);
            this.cbExportTable.TabIndex = 25;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 133);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(42, 13);
            this.label4.TabIndex = 24;
            this.label4.Text = "Tabelle";
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.White;
            this.groupBox2.Controls.Add(this.chbOnDelete);
            this.groupBox2.Controls.Add(this.chbOnInsert);
            this.groupBox2.Controls.Add(this.chbOnUpdate);
            this.groupBox2.Location = new System.Drawing.Point(3, 613);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(344, 87);
            this.groupBox2.TabIndex = 36;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Auslöser für Export";
            // 
            // chbOnDelete
            // 
            this.chbOnDelete.AutoSize = true;
            this.chbOnDelete.Location = new System.Drawing.Point(9, 66);
            this.chbOnDelete.Name = "chbOnDelete";
            this.chbOnDelete.Size = new System.Drawing.Size(114, 17);
            this.chbOnDelete.TabIndex = 26;
            this.chbOnDelete.Text = "Datensatz löschen";
            this.chbOnDelete.UseVisualStyleBackColor = true;
            // 
            // chbOnInsert
            // 
            this.chbOnInsert.AutoSize = true;
            this.chbOnInsert.Location = new System.Drawing.Point(9, 20);
            this.chbOnInsert.Name = "chbOnInsert";
            this.chbOnInsert.Size = new System.Drawing.Size(118, 17);
            this.chbOnInsert.TabIndex = 25;
            this.chbOnInsert.Text = "Datensatz einfügen";
            this.chbOnInsert.UseVisualStyleBackColor = true;
            // 
            // chbOnUpdate
            // 
            this.chbOnUpdate.AutoSize = true;
            this.chbOnUpdate.Location = new System.Drawing.Point(9, 43);
            this.chbOnUpdate.Name = "chbOnUpdate";
            this.chbOnUpdate.Size = new System.Drawing.Size(110, 17);
            this.chbOnUpdate.TabIndex = 24;
            this.chbOnUpdate.Text = "Datensatz ändern";
            this.chbOnUpdate.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnCardtypesHelp);
            this.groupBox3.Controls.Add(this.dgvCardtypes);
            this.groupBox3.Location = new System.Drawing.Point(363, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(15, 25, 15, 10);
            this.groupBox3.Size = new System.Drawing.Size(281, 697);
            this.groupBox3.TabIndex = 37;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Ausweistypen";
            // 
            // btnCardtypesHelp
            // 
            this.btnCardtypesHelp.BackgroundImage = global::SyvoRa.Properties.Resources.live_help_24dp_000000_FILL0_wght400_GRAD0_opsz24;
            this.btnCardtypesHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnCardtypesHelp.Location = new System.Drawing.Point(244, 10);
            this.btnCardtypesHelp.Name = "btnCardtypesHelp";
            this.btnCardtypesHelp.Size = new System.Drawing.Size(22, 22);
            this.btnCardtypesHelp.TabIndex = 24;
            this.btnCardtypesHelp.UseVisualStyleBackColor = true;
            this.btnCardtypesHelp.Click += new System.EventHandler(this.btnCardtypesHelp_Click);
            // 
            // dgvCardtypes
            // 
            this.dgvCardtypes.AllowUserToAddRows = false;
            this.dgvCardtypes.AllowUserToDeleteRows = false;
            this.dgvCardtypes.AllowUserToResizeRows = false;
            this.dgvCardtypes.BackgroundColor = System.Drawing.Color.White;
            this.dgvCardtypes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvCardtypes.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgvCardtypes.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.DimGray;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.DimGray;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvCardtypes.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvCardtypes.ColumnHeadersHeight = 30;
            this.dgvCardtypes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvCardtypes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCardtypeName,
            this.colIsActive});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvCardtypes.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvCardtypes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCardtypes.EnableHeadersVisualStyles = false;
            this.dgvCardtypes.Location = new System.Drawing.Point(15, 38);
            this.dgvCardtypes.MultiSelect = false;
            this.dgvCardtypes.Name = "dgvCardtypes";
            this.dgvCardtypes.RowHeadersVisible = false;
            this.dgvCardtypes.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.dgvCardtypes.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.dgvCardtypes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvCardtypes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvCardtypes.Size = new System.Drawing.Size(251, 649);
            this.dgvCardtypes.TabIndex = 2;
            // 
            // colCardtypeName
            // 
            this.colCardtypeName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colCardtypeName.HeaderText = "Name";
            this.colCardtypeName.Name = "colCardtypeName";
            this.colCardtypeName.ReadOnly = true;
            this.colCardtypeName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colIsActive
            // 
            this.colIsActive.HeaderText = "Aktiv";
            this.colIsActive.Name = "colIsActive";
            this.colIsActive.Width = 60;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnFieldsHelp);
            this.groupBox4.Controls.Add(this.dgvFields);
            this.groupBox4.Location = new System.Drawing.Point(659, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(15, 25, 15, 10);
            this.groupBox4.Size = new System.Drawing.Size(528, 697);
            this.groupBox4.TabIndex = 38;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Export Einstellungen";
            // 
            // btnFieldsHelp
            // 
            this.btnFieldsHelp.BackgroundImage = global::SyvoRa.Properties.Resources.live_help_24dp_000000_FILL0_wght400_GRAD0_opsz24;
            this.btnFieldsHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnFieldsHelp.Location = new System.Drawing.Point(491, 10);
            this.btnFieldsHelp.Name = "btnFieldsHelp";
            this.btnFieldsHelp.Size = new System.Drawing.Size(22, 22);
            this.btnFieldsHelp.TabIndex = 25;
            this.btnFieldsHelp.UseVisualStyleBackColor = true;
            this.btnFieldsHelp.Click += new System.EventHandler(this.btnFieldsHelp_Click);
            // 
            // dgvFields
            // 
            this.dgvFields.AllowUserToAddRows = false;
            this.dgvFields.AllowUserToDeleteRows = false;
            this.dgvFields.AllowUserToResizeRows = false;
            this.dgvFields.BackgroundColor = System.Drawing.Color.White;
            this.dgvFields.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvFields.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgvFields.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.DimGray;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.DimGray;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvFields.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvFields.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFields.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFileField,
            this.ExportField,
            this.OnUpdate,
            this.Export,
            this.MinLen,
            this.FillerCharacter});
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvFields.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgvFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFields.EnableHeadersVisualStyles = false;
            this.dgvFields.Location = new System.Drawing.Point(15, 38);
            this.dgvFields.MultiSelect = false;
            this.dgvFields.Name = "dgvFields";
            this.dgvFields.RowHeadersVisible = false;
            this.dgvFields.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.dgvFields.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.dgvFields.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvFields.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFields.Size = new System.Drawing.Size(498, 649);
            this.dgvFields.TabIndex = 2;
            // 
            // colFileField
            // 
            this.colFileField.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colFileField.HeaderText = "Feldname";
            this.colFileField.Name = "colFileField";
            this.colFileField.ReadOnly = true;
            this.colFileField.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ExportField
            // 
            this.ExportField.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ExportField.HeaderText = "Exportieren nach";
            this.ExportField.Name = "ExportField";
            this.ExportField.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // OnUpdate
            // 
            this.OnUpdate.HeaderText = "Export auslösen";
            this.OnUpdate.Name = "OnUpdate";
            this.OnUpdate.Width = 60;
            // 
            // Export
            // 
            this.Export.HeaderText = "Wert exportieren";
            this.Export.Name = "Export";
            this.Export.Width = 60;
            // 
            // MinLen
            // 
            this.MinLen.HeaderText = "Min. Länge";
            this.MinLen.Name = "MinLen";
            this.MinLen.Width = 60;
            // 
            // FillerCharacter
            // 
            this.FillerCharacter.HeaderText = "Füllzeichen";
            this.FillerCharacter.MaxInputLength = 1;
            this.FillerCharacter.Name = "FillerCharacter";
            this.FillerCharacter.Width = 60;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.DimGray;
            this.panel1.Location = new System.Drawing.Point(3, 124);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(344, 2);
            this.panel1.TabIndex = 39;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.DimGray;
            this.panel2.Location = new System.Drawing.Point(3, 314);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(344, 2);
            this.panel2.TabIndex = 40;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.DimGray;
            this.panel3.Location = new System.Drawing.Point(3, 606);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(344, 2);
            this.panel3.TabIndex = 41;
            // 
            // cbDbType
            // 
            this.cbDbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDbType.FormattingEnabled = true;
            this.cbDbType.Items.AddRange(new object[] {
            "MS SQL",
            "Oracle"});
            this.cbDbType.Location = new System.Drawing.Point(251, 132);
            this.cbDbType.Name = "cbDbType";
            this.cbDbType.Size = new System.Drawing.Size(82, 21);
            this.cbDbType.TabIndex = 25;
            this.cbDbType.SelectedIndexChanged += new System.EventHandler(this.cbDbType_SelectedIndexChanged);
            // 
            // chbCanCreateEntries
            // 
            this.chbCanCreateEntries.AutoSize = true;
            this.chbCanCreateEntries.Location = new System.Drawing.Point(9, 260);
            this.chbCanCreateEntries.Name = "chbCanCreateEntries";
            this.chbCanCreateEntries.Size = new System.Drawing.Size(249, 17);
            this.chbCanCreateEntries.TabIndex = 26;
            this.chbCanCreateEntries.Text = "Darf neue Datensätze in Exporttabelle einfügen";
            this.chbCanCreateEntries.UseVisualStyleBackColor = true;
            // 
            // ucDBExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.cbDbType);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.dbDataDestination);
            this.Controls.Add(this.gbDatabaseConnection);
            this.Controls.Add(this.groupBox1);
            this.Name = "ucDBExport";
            this.Size = new System.Drawing.Size(1199, 707);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbDatabaseConnection.ResumeLayout(false);
            this.gbDatabaseConnection.PerformLayout();
            this.pnUserLogin.ResumeLayout(false);
            this.pnUserLogin.PerformLayout();
            this.dbDataDestination.ResumeLayout(false);
            this.dbDataDestination.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCardtypes)).EndInit();
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFields)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.CheckBox chbActive;
        private System.Windows.Forms.CheckBox chbSameConnection;
        private System.Windows.Forms.GroupBox gbDatabaseConnection;
        private System.Windows.Forms.CheckBox chbEncCust;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.CheckBox chbWinAuth;
        private System.Windows.Forms.Panel pnUserLogin;
        private System.Windows.Forms.TextBox tbUserCust;
        private System.Windows.Forms.Label lbUser;
        private System.Windows.Forms.TextBox tbPassCust;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.ComboBox cbExportDatabase;
        private System.Windows.Forms.Label lbDb;
        private System.Windows.Forms.Label lbPort;
        private System.Windows.Forms.TextBox tbPortCust;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbServerCust;
        private System.Windows.Forms.GroupBox dbDataDestination;
        private System.Windows.Forms.ComboBox cbExportTable;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbExportIdentifier;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbCustomerIdentifier;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chbOnDelete;
        private System.Windows.Forms.CheckBox chbOnInsert;
        private System.Windows.Forms.CheckBox chbOnUpdate;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.DataGridView dgvCardtypes;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnCardtypesHelp;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCardtypeName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colIsActive;
        private System.Windows.Forms.DataGridView dgvFields;
        private System.Windows.Forms.Button btnFieldsHelp;
        private System.Windows.Forms.Button btnInitExportFields;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lbSchema;
        private System.Windows.Forms.TextBox tbExportSchema;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFileField;
        private System.Windows.Forms.DataGridViewComboBoxColumn ExportField;
        private System.Windows.Forms.DataGridViewCheckBoxColumn OnUpdate;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Export;
        private System.Windows.Forms.DataGridViewTextBoxColumn MinLen;
        private System.Windows.Forms.DataGridViewTextBoxColumn FillerCharacter;
        private System.Windows.Forms.ComboBox cbDbType;
        private System.Windows.Forms.CheckBox chbCanCreateEntries;
    }
}

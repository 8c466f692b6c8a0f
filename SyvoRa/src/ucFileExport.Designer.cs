namespace SyvoRa
{
  partial class ucFileExport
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

    private void InitializeComponent()
    {
      System.Windows.Forms.DataGridViewCellStyle fieldsHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle fieldsCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle cardtypesHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle cardtypesCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.dgvFields = new System.Windows.Forms.DataGridView();
      this.btnFieldsHelp = new System.Windows.Forms.Button();
      this.chbOnDelete = new System.Windows.Forms.CheckBox();
      this.chbOnInsert = new System.Windows.Forms.CheckBox();
      this.chbOnUpdate = new System.Windows.Forms.CheckBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.tbSeparator = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.cbEncoder = new System.Windows.Forms.ComboBox();
      this.label9 = new System.Windows.Forms.Label();
      this.chbAddHeader = new System.Windows.Forms.CheckBox();
      this.btnBrowseDir = new System.Windows.Forms.Button();
      this.label11 = new System.Windows.Forms.Label();
      this.tbExportFile = new System.Windows.Forms.TextBox();
      this.chbActive = new System.Windows.Forms.CheckBox();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.btnCardtypesHelp = new System.Windows.Forms.Button();
      this.dgvCardtypes = new System.Windows.Forms.DataGridView();
      this.colCardtypeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colIsActive = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.groupBox5 = new System.Windows.Forms.GroupBox();
      this.btnImageNameHelp = new System.Windows.Forms.Button();
      this.label5 = new System.Windows.Forms.Label();
      this.tbImageName = new System.Windows.Forms.TextBox();
      this.cbImgFormat = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.btnBrowseImageDir = new System.Windows.Forms.Button();
      this.label3 = new System.Windows.Forms.Label();
      this.tbImageDir = new System.Windows.Forms.TextBox();
      this.chbExportmage = new System.Windows.Forms.CheckBox();
      this.panel3 = new System.Windows.Forms.Panel();
      this.groupBox6 = new System.Windows.Forms.GroupBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.colFileField = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.OnUpdate = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.Export = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.groupBox3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgvFields)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.groupBox4.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgvCardtypes)).BeginInit();
      this.groupBox5.SuspendLayout();
      this.groupBox6.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.dgvFields);
      this.groupBox3.Controls.Add(this.btnFieldsHelp);
      this.groupBox3.Location = new System.Drawing.Point(715, 3);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Padding = new System.Windows.Forms.Padding(15, 25, 15, 10);
      this.groupBox3.Size = new System.Drawing.Size(340, 671);
      this.groupBox3.TabIndex = 5;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "Export Einstellungen";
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
      fieldsHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      fieldsHeaderStyle.BackColor = System.Drawing.Color.DimGray;
      fieldsHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      fieldsHeaderStyle.ForeColor = System.Drawing.Color.White;
      fieldsHeaderStyle.SelectionBackColor = System.Drawing.Color.DimGray;
      fieldsHeaderStyle.SelectionForeColor = System.Drawing.Color.White;
      fieldsHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgvFields.ColumnHeadersDefaultCellStyle = fieldsHeaderStyle;
      this.dgvFields.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvFields.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFileField,
            this.OnUpdate,
            this.Export});
      fieldsCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      fieldsCellStyle.BackColor = System.Drawing.SystemColors.Window;
      fieldsCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      fieldsCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
      fieldsCellStyle.SelectionBackColor = System.Drawing.Color.White;
      fieldsCellStyle.SelectionForeColor = System.Drawing.Color.Black;
      fieldsCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dgvFields.DefaultCellStyle = fieldsCellStyle;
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
      this.dgvFields.Size = new System.Drawing.Size(310, 623);
      this.dgvFields.TabIndex = 29;
      // 
      // btnFieldsHelp
      // 
      this.btnFieldsHelp.BackgroundImage = global::SyvoRa.Properties.Resources.live_help_24dp_000000_FILL0_wght400_GRAD0_opsz24;
      this.btnFieldsHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.btnFieldsHelp.Location = new System.Drawing.Point(307, 10);
      this.btnFieldsHelp.Name = "btnFieldsHelp";
      this.btnFieldsHelp.Size = new System.Drawing.Size(22, 22);
      this.btnFieldsHelp.TabIndex = 28;
      this.btnFieldsHelp.UseVisualStyleBackColor = true;
      this.btnFieldsHelp.Click += new System.EventHandler(this.btnFieldsHelp_Click);
      // 
      // chbOnDelete
      // 
      this.chbOnDelete.AutoSize = true;
      this.chbOnDelete.Location = new System.Drawing.Point(9, 68);
      this.chbOnDelete.Name = "chbOnDelete";
      this.chbOnDelete.Size = new System.Drawing.Size(114, 17);
      this.chbOnDelete.TabIndex = 23;
      this.chbOnDelete.Text = "Datensatz löschen";
      this.chbOnDelete.UseVisualStyleBackColor = true;
      // 
      // chbOnInsert
      // 
      this.chbOnInsert.AutoSize = true;
      this.chbOnInsert.Location = new System.Drawing.Point(9, 22);
      this.chbOnInsert.Name = "chbOnInsert";
      this.chbOnInsert.Size = new System.Drawing.Size(118, 17);
      this.chbOnInsert.TabIndex = 22;
      this.chbOnInsert.Text = "Datensatz einfügen";
      this.chbOnInsert.UseVisualStyleBackColor = true;
      // 
      // chbOnUpdate
      // 
      this.chbOnUpdate.AutoSize = true;
      this.chbOnUpdate.Location = new System.Drawing.Point(9, 45);
      this.chbOnUpdate.Name = "chbOnUpdate";
      this.chbOnUpdate.Size = new System.Drawing.Size(110, 17);
      this.chbOnUpdate.TabIndex = 21;
      this.chbOnUpdate.Text = "Datensatz ändern";
      this.chbOnUpdate.UseVisualStyleBackColor = true;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.tbSeparator);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.cbEncoder);
      this.groupBox1.Controls.Add(this.label9);
      this.groupBox1.Controls.Add(this.chbAddHeader);
      this.groupBox1.Controls.Add(this.btnBrowseDir);
      this.groupBox1.Controls.Add(this.label11);
      this.groupBox1.Controls.Add(this.tbExportFile);
      this.groupBox1.Controls.Add(this.chbActive);
      this.groupBox1.Location = new System.Drawing.Point(3, 3);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(405, 184);
      this.groupBox1.TabIndex = 3;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Allgemein";
      // 
      // tbSeparator
      // 
      this.tbSeparator.Location = new System.Drawing.Point(113, 150);
      this.tbSeparator.MaxLength = 1;
      this.tbSeparator.Name = "tbSeparator";
      this.tbSeparator.Size = new System.Drawing.Size(86, 20);
      this.tbSeparator.TabIndex = 33;
      this.tbSeparator.Text = ";";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(110, 133);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(75, 13);
      this.label2.TabIndex = 32;
      this.label2.Text = "Trennzeichen:";
      // 
      // cbEncoder
      // 
      this.cbEncoder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbEncoder.FormattingEnabled = true;
      this.cbEncoder.Items.AddRange(new object[] {
            "UTF-8",
            "ANSI",
            "ISO-8859-1"});
      this.cbEncoder.Location = new System.Drawing.Point(10, 150);
      this.cbEncoder.Name = "cbEncoder";
      this.cbEncoder.Size = new System.Drawing.Size(86, 21);
      this.cbEncoder.TabIndex = 31;
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(7, 134);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(60, 13);
      this.label9.TabIndex = 30;
      this.label9.Text = "Textformat:";
      // 
      // chbAddHeader
      // 
      this.chbAddHeader.AutoSize = true;
      this.chbAddHeader.Location = new System.Drawing.Point(9, 46);
      this.chbAddHeader.Name = "chbAddHeader";
      this.chbAddHeader.Size = new System.Drawing.Size(131, 17);
      this.chbAddHeader.TabIndex = 24;
      this.chbAddHeader.Text = "Headerzeile schreiben";
      this.chbAddHeader.UseVisualStyleBackColor = true;
      // 
      // btnBrowseDir
      // 
      this.btnBrowseDir.BackgroundImage = global::SyvoRa.Properties.Resources.search_FILL0_wght400_GRAD0_opsz48;
      this.btnBrowseDir.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.btnBrowseDir.Location = new System.Drawing.Point(376, 85);
      this.btnBrowseDir.Name = "btnBrowseDir";
      this.btnBrowseDir.Size = new System.Drawing.Size(24, 23);
      this.btnBrowseDir.TabIndex = 23;
      this.btnBrowseDir.UseVisualStyleBackColor = true;
      this.btnBrowseDir.Click += new System.EventHandler(this.btnBrowseDir_Click);
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(8, 71);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(52, 13);
      this.label11.TabIndex = 22;
      this.label11.Text = "Ziel Datei";
      // 
      // tbExportFile
      // 
      this.tbExportFile.Location = new System.Drawing.Point(9, 87);
      this.tbExportFile.Multiline = true;
      this.tbExportFile.Name = "tbExportFile";
      this.tbExportFile.Size = new System.Drawing.Size(361, 37);
      this.tbExportFile.TabIndex = 21;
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
      // groupBox4
      // 
      this.groupBox4.Controls.Add(this.btnCardtypesHelp);
      this.groupBox4.Controls.Add(this.dgvCardtypes);
      this.groupBox4.Location = new System.Drawing.Point(420, 3);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.Padding = new System.Windows.Forms.Padding(15, 25, 15, 10);
      this.groupBox4.Size = new System.Drawing.Size(281, 671);
      this.groupBox4.TabIndex = 6;
      this.groupBox4.TabStop = false;
      this.groupBox4.Text = "Ausweistypen";
      // 
      // btnCardtypesHelp
      // 
      this.btnCardtypesHelp.BackgroundImage = global::SyvoRa.Properties.Resources.live_help_24dp_000000_FILL0_wght400_GRAD0_opsz24;
      this.btnCardtypesHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.btnCardtypesHelp.Location = new System.Drawing.Point(244, 10);
      this.btnCardtypesHelp.Name = "btnCardtypesHelp";
      this.btnCardtypesHelp.Size = new System.Drawing.Size(22, 22);
      this.btnCardtypesHelp.TabIndex = 26;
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
      cardtypesHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      cardtypesHeaderStyle.BackColor = System.Drawing.Color.DimGray;
      cardtypesHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      cardtypesHeaderStyle.ForeColor = System.Drawing.Color.White;
      cardtypesHeaderStyle.SelectionBackColor = System.Drawing.Color.DimGray;
      cardtypesHeaderStyle.SelectionForeColor = System.Drawing.Color.White;
      cardtypesHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgvCardtypes.ColumnHeadersDefaultCellStyle = cardtypesHeaderStyle;
      this.dgvCardtypes.ColumnHeadersHeight = 30;
      this.dgvCardtypes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.dgvCardtypes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCardtypeName,
            this.colIsActive});
      cardtypesCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      cardtypesCellStyle.BackColor = System.Drawing.SystemColors.Window;
      cardtypesCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      cardtypesCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
      cardtypesCellStyle.SelectionBackColor = System.Drawing.Color.White;
      cardtypesCellStyle.SelectionForeColor = System.Drawing.Color.Black;
      cardtypesCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dgvCardtypes.DefaultCellStyle = cardtypesCellStyle;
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
      this.dgvCardtypes.Size = new System.Drawing.Size(251, 623);
      this.dgvCardtypes.TabIndex = 25;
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
      // groupBox5
      // 
      this.groupBox5.Controls.Add(this.btnImageNameHelp);
      this.groupBox5.Controls.Add(this.label5);
      this.groupBox5.Controls.Add(this.tbImageName);
      this.groupBox5.Controls.Add(this.cbImgFormat);
      this.groupBox5.Controls.Add(this.label4);
      this.groupBox5.Controls.Add(this.btnBrowseImageDir);
      this.groupBox5.Controls.Add(this.label3);
      this.groupBox5.Controls.Add(this.tbImageDir);
      this.groupBox5.Controls.Add(this.chbExportmage);
      this.groupBox5.Location = new System.Drawing.Point(3, 301);
      this.groupBox5.Name = "groupBox5";
      this.groupBox5.Size = new System.Drawing.Size(405, 164);
      this.groupBox5.TabIndex = 7;
      this.groupBox5.TabStop = false;
      this.groupBox5.Text = "Bild Export";
      // 
      // btnImageNameHelp
      // 
      this.btnImageNameHelp.BackgroundImage = global::SyvoRa.Properties.Resources.live_help_24dp_000000_FILL0_wght400_GRAD0_opsz24;
      this.btnImageNameHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.btnImageNameHelp.Location = new System.Drawing.Point(376, 11);
      this.btnImageNameHelp.Name = "btnImageNameHelp";
      this.btnImageNameHelp.Size = new System.Drawing.Size(22, 22);
      this.btnImageNameHelp.TabIndex = 36;
      this.btnImageNameHelp.UseVisualStyleBackColor = true;
      this.btnImageNameHelp.Click += new System.EventHandler(this.btnImageNameHelp_Click);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(8, 115);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(35, 13);
      this.label5.TabIndex = 35;
      this.label5.Text = "Name";
      // 
      // tbImageName
      // 
      this.tbImageName.Location = new System.Drawing.Point(10, 131);
      this.tbImageName.Name = "tbImageName";
      this.tbImageName.Size = new System.Drawing.Size(287, 20);
      this.tbImageName.TabIndex = 34;
      // 
      // cbImgFormat
      // 
      this.cbImgFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbImgFormat.FormattingEnabled = true;
      this.cbImgFormat.Items.AddRange(new object[] {
            ".jpeg",
            ".png"});
      this.cbImgFormat.Location = new System.Drawing.Point(313, 131);
      this.cbImgFormat.Name = "cbImgFormat";
      this.cbImgFormat.Size = new System.Drawing.Size(86, 21);
      this.cbImgFormat.TabIndex = 33;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(310, 116);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(39, 13);
      this.label4.TabIndex = 32;
      this.label4.Text = "Format";
      // 
      // btnBrowseImageDir
      // 
      this.btnBrowseImageDir.BackgroundImage = global::SyvoRa.Properties.Resources.search_FILL0_wght400_GRAD0_opsz48;
      this.btnBrowseImageDir.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.btnBrowseImageDir.Location = new System.Drawing.Point(375, 64);
      this.btnBrowseImageDir.Name = "btnBrowseImageDir";
      this.btnBrowseImageDir.Size = new System.Drawing.Size(24, 23);
      this.btnBrowseImageDir.TabIndex = 26;
      this.btnBrowseImageDir.UseVisualStyleBackColor = true;
      this.btnBrowseImageDir.Click += new System.EventHandler(this.btnBrowseImageDir_Click);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(8, 50);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(61, 13);
      this.label3.TabIndex = 25;
      this.label3.Text = "Verzeichnis";
      // 
      // tbImageDir
      // 
      this.tbImageDir.Location = new System.Drawing.Point(10, 66);
      this.tbImageDir.Multiline = true;
      this.tbImageDir.Name = "tbImageDir";
      this.tbImageDir.Size = new System.Drawing.Size(359, 40);
      this.tbImageDir.TabIndex = 24;
      // 
      // chbExportmage
      // 
      this.chbExportmage.AutoSize = true;
      this.chbExportmage.Location = new System.Drawing.Point(10, 24);
      this.chbExportmage.Name = "chbExportmage";
      this.chbExportmage.Size = new System.Drawing.Size(123, 17);
      this.chbExportmage.TabIndex = 21;
      this.chbExportmage.Text = "Funktion verwenden";
      this.chbExportmage.UseVisualStyleBackColor = true;
      // 
      // panel3
      // 
      this.panel3.BackColor = System.Drawing.Color.DimGray;
      this.panel3.Location = new System.Drawing.Point(3, 184);
      this.panel3.Name = "panel3";
      this.panel3.Size = new System.Drawing.Size(405, 2);
      this.panel3.TabIndex = 42;
      // 
      // groupBox6
      // 
      this.groupBox6.Controls.Add(this.chbOnInsert);
      this.groupBox6.Controls.Add(this.chbOnUpdate);
      this.groupBox6.Controls.Add(this.chbOnDelete);
      this.groupBox6.Location = new System.Drawing.Point(3, 193);
      this.groupBox6.Name = "groupBox6";
      this.groupBox6.Size = new System.Drawing.Size(405, 100);
      this.groupBox6.TabIndex = 43;
      this.groupBox6.TabStop = false;
      this.groupBox6.Text = "Auslöser für Export";
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.Color.DimGray;
      this.panel1.Location = new System.Drawing.Point(3, 291);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(405, 2);
      this.panel1.TabIndex = 44;
      // 
      // colFileField
      // 
      this.colFileField.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.colFileField.HeaderText = "Feldname";
      this.colFileField.Name = "colFileField";
      this.colFileField.ReadOnly = true;
      this.colFileField.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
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
      // ucFileExport
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.groupBox6);
      this.Controls.Add(this.panel3);
      this.Controls.Add(this.groupBox5);
      this.Controls.Add(this.groupBox4);
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.groupBox1);
      this.Name = "ucFileExport";
      this.Size = new System.Drawing.Size(1199, 683);
      this.groupBox3.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dgvFields)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.groupBox4.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dgvCardtypes)).EndInit();
      this.groupBox5.ResumeLayout(false);
      this.groupBox5.PerformLayout();
      this.groupBox6.ResumeLayout(false);
      this.groupBox6.PerformLayout();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.CheckBox chbOnDelete;
    private System.Windows.Forms.CheckBox chbOnInsert;
    private System.Windows.Forms.CheckBox chbOnUpdate;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.ComboBox cbEncoder;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.CheckBox chbAddHeader;
    private System.Windows.Forms.Button btnBrowseDir;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.TextBox tbExportFile;
    private System.Windows.Forms.CheckBox chbActive;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox tbSeparator;
    private System.Windows.Forms.GroupBox groupBox5;
    private System.Windows.Forms.CheckBox chbExportmage;
    private System.Windows.Forms.Button btnBrowseImageDir;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbImageDir;
    private System.Windows.Forms.ComboBox cbImgFormat;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox tbImageName;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.GroupBox groupBox6;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button btnCardtypesHelp;
    private System.Windows.Forms.DataGridView dgvCardtypes;
    private System.Windows.Forms.DataGridViewTextBoxColumn colCardtypeName;
    private System.Windows.Forms.DataGridViewCheckBoxColumn colIsActive;
    private System.Windows.Forms.Button btnFieldsHelp;
    private System.Windows.Forms.Button btnImageNameHelp;
    private System.Windows.Forms.DataGridView dgvFields;
    private System.Windows.Forms.DataGridViewTextBoxColumn colFileField;
    private System.Windows.Forms.DataGridViewCheckBoxColumn OnUpdate;
    private System.Windows.Forms.DataGridViewCheckBoxColumn Export;
  }
}

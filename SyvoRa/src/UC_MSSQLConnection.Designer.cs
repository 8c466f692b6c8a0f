namespace SyvoRa
{
    partial class UC_MSSQLConnection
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
            this.gbCustomerConnection = new System.Windows.Forms.GroupBox();
            this.chbSystemDBSeparate = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbCustomerSchema = new System.Windows.Forms.TextBox();
            this.btnMatch = new System.Windows.Forms.Button();
            this.chbEncCust = new System.Windows.Forms.CheckBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.chbWinAuthCust = new System.Windows.Forms.CheckBox();
            this.cbTableCust = new System.Windows.Forms.ComboBox();
            this.pnUserLogin = new System.Windows.Forms.Panel();
            this.tbUserCust = new System.Windows.Forms.TextBox();
            this.lbUser = new System.Windows.Forms.Label();
            this.tbPassCust = new System.Windows.Forms.TextBox();
            this.lbPassword = new System.Windows.Forms.Label();
            this.cbDbCust = new System.Windows.Forms.ComboBox();
            this.lbTableMsSql = new System.Windows.Forms.Label();
            this.lbDb = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPortCust = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbServerCust = new System.Windows.Forms.TextBox();
            this.gbCustomerConnection.SuspendLayout();
            this.pnUserLogin.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCustomerConnection
            // 
            this.gbCustomerConnection.Controls.Add(this.chbSystemDBSeparate);
            this.gbCustomerConnection.Controls.Add(this.label5);
            this.gbCustomerConnection.Controls.Add(this.tbCustomerSchema);
            this.gbCustomerConnection.Controls.Add(this.btnMatch);
            this.gbCustomerConnection.Controls.Add(this.chbEncCust);
            this.gbCustomerConnection.Controls.Add(this.btnTest);
            this.gbCustomerConnection.Controls.Add(this.chbWinAuthCust);
            this.gbCustomerConnection.Controls.Add(this.cbTableCust);
            this.gbCustomerConnection.Controls.Add(this.pnUserLogin);
            this.gbCustomerConnection.Controls.Add(this.cbDbCust);
            this.gbCustomerConnection.Controls.Add(this.lbTableMsSql);
            this.gbCustomerConnection.Controls.Add(this.lbDb);
            this.gbCustomerConnection.Controls.Add(this.label2);
            this.gbCustomerConnection.Controls.Add(this.tbPortCust);
            this.gbCustomerConnection.Controls.Add(this.label1);
            this.gbCustomerConnection.Controls.Add(this.tbServerCust);
            this.gbCustomerConnection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbCustomerConnection.Location = new System.Drawing.Point(7, 5);
            this.gbCustomerConnection.Name = "gbCustomerConnection";
            this.gbCustomerConnection.Size = new System.Drawing.Size(339, 355);
            this.gbCustomerConnection.TabIndex = 5;
            this.gbCustomerConnection.TabStop = false;
            this.gbCustomerConnection.Text = "Kundendatenbank";
            // 
            // chbSystemDBSeparate
            // 
            this.chbSystemDBSeparate.AutoSize = true;
            this.chbSystemDBSeparate.Location = new System.Drawing.Point(12, 272);
            this.chbSystemDBSeparate.Name = "chbSystemDBSeparate";
            this.chbSystemDBSeparate.Size = new System.Drawing.Size(183, 17);
            this.chbSystemDBSeparate.TabIndex = 32;
            this.chbSystemDBSeparate.Text = "Systemdaten auf anderem Server";
            this.chbSystemDBSeparate.UseVisualStyleBackColor = true;
            this.chbSystemDBSeparate.CheckedChanged += new System.EventHandler(this.chbSystemDBSeparate_CheckedChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 228);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(46, 13);
            this.label5.TabIndex = 30;
            this.label5.Text = "Schema";
            // 
            // tbCustomerSchema
            // 
            this.tbCustomerSchema.Location = new System.Drawing.Point(11, 244);
            this.tbCustomerSchema.Name = "tbCustomerSchema";
            this.tbCustomerSchema.Size = new System.Drawing.Size(282, 20);
            this.tbCustomerSchema.TabIndex = 31;
            this.tbCustomerSchema.Text = "dbo";
            // 
            // btnMatch
            // 
            this.btnMatch.Location = new System.Drawing.Point(465, 77);
            this.btnMatch.Name = "btnMatch";
            this.btnMatch.Size = new System.Drawing.Size(80, 23);
            this.btnMatch.TabIndex = 12;
            this.btnMatch.Text = "Zuordnen";
            this.btnMatch.UseVisualStyleBackColor = true;
            this.btnMatch.Visible = false;
            // 
            // chbEncCust
            // 
            this.chbEncCust.AutoSize = true;
            this.chbEncCust.Location = new System.Drawing.Point(141, 69);
            this.chbEncCust.Name = "chbEncCust";
            this.chbEncCust.Size = new System.Drawing.Size(91, 17);
            this.chbEncCust.TabIndex = 4;
            this.chbEncCust.Text = "Verschlüsseln";
            this.chbEncCust.UseVisualStyleBackColor = true;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(239, 69);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(53, 23);
            this.btnTest.TabIndex = 2;
            this.btnTest.Text = "Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // chbWinAuthCust
            // 
            this.chbWinAuthCust.AutoSize = true;
            this.chbWinAuthCust.Location = new System.Drawing.Point(10, 69);
            this.chbWinAuthCust.Name = "chbWinAuthCust";
            this.chbWinAuthCust.Size = new System.Drawing.Size(95, 17);
            this.chbWinAuthCust.TabIndex = 3;
            this.chbWinAuthCust.Text = "Windows Auth";
            this.chbWinAuthCust.UseVisualStyleBackColor = true;
            this.chbWinAuthCust.CheckedChanged += new System.EventHandler(this.chbWinAuthCust_CheckedChanged);
            // 
            // cbTableCust
            // 
            this.cbTableCust.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTableCust.FormattingEnabled = true;
            this.cbTableCust.Location = new System.Drawing.Point(9, 203);
            this.cbTableCust.Name = "cbTableCust";
            this.cbTableCust.Size = new System.Drawing.Size(282, 21);
            this.cbTableCust.TabIndex = 10;
            // 
            // pnUserLogin
            // 
            this.pnUserLogin.Controls.Add(this.tbUserCust);
            this.pnUserLogin.Controls.Add(this.lbUser);
            this.pnUserLogin.Controls.Add(this.tbPassCust);
            this.pnUserLogin.Controls.Add(this.lbPassword);
            this.pnUserLogin.Location = new System.Drawing.Point(4, 90);
            this.pnUserLogin.Name = "pnUserLogin";
            this.pnUserLogin.Size = new System.Drawing.Size(300, 54);
            this.pnUserLogin.TabIndex = 14;
            // 
            // tbUserCust
            // 
            this.tbUserCust.Location = new System.Drawing.Point(6, 27);
            this.tbUserCust.Name = "tbUserCust";
            this.tbUserCust.Size = new System.Drawing.Size(131, 20);
            this.tbUserCust.TabIndex = 5;
            // 
            // lbUser
            // 
            this.lbUser.AutoSize = true;
            this.lbUser.Location = new System.Drawing.Point(4, 11);
            this.lbUser.Name = "lbUser";
            this.lbUser.Size = new System.Drawing.Size(49, 13);
            this.lbUser.TabIndex = 7;
            this.lbUser.Text = "Benutzer";
            // 
            // tbPassCust
            // 
            this.tbPassCust.Location = new System.Drawing.Point(153, 27);
            this.tbPassCust.Name = "tbPassCust";
            this.tbPassCust.Size = new System.Drawing.Size(131, 20);
            this.tbPassCust.TabIndex = 6;
            this.tbPassCust.UseSystemPasswordChar = true;
            // 
            // lbPassword
            // 
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new System.Drawing.Point(151, 11);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Size = new System.Drawing.Size(50, 13);
            this.lbPassword.TabIndex = 9;
            this.lbPassword.Text = "Passwort";
            // 
            // cbDbCust
            // 
            this.cbDbCust.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDbCust.FormattingEnabled = true;
            this.cbDbCust.Location = new System.Drawing.Point(9, 163);
            this.cbDbCust.Name = "cbDbCust";
            this.cbDbCust.Size = new System.Drawing.Size(282, 21);
            this.cbDbCust.TabIndex = 8;
            this.cbDbCust.SelectedIndexChanged += new System.EventHandler(this.cbDbCust_SelectedIndexChanged_1);
            // 
            // lbTableMsSql
            // 
            this.lbTableMsSql.AutoSize = true;
            this.lbTableMsSql.Location = new System.Drawing.Point(6, 188);
            this.lbTableMsSql.Name = "lbTableMsSql";
            this.lbTableMsSql.Size = new System.Drawing.Size(42, 13);
            this.lbTableMsSql.TabIndex = 13;
            this.lbTableMsSql.Text = "Tabelle";
            // 
            // lbDb
            // 
            this.lbDb.AutoSize = true;
            this.lbDb.Location = new System.Drawing.Point(6, 148);
            this.lbDb.Name = "lbDb";
            this.lbDb.Size = new System.Drawing.Size(60, 13);
            this.lbDb.TabIndex = 5;
            this.lbDb.Text = "Datenbank";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(236, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Port";
            // 
            // tbPortCust
            // 
            this.tbPortCust.Location = new System.Drawing.Point(238, 43);
            this.tbPortCust.Name = "tbPortCust";
            this.tbPortCust.Size = new System.Drawing.Size(53, 20);
            this.tbPortCust.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Server";
            // 
            // tbServerCust
            // 
            this.tbServerCust.Location = new System.Drawing.Point(8, 43);
            this.tbServerCust.Name = "tbServerCust";
            this.tbServerCust.Size = new System.Drawing.Size(224, 20);
            this.tbServerCust.TabIndex = 0;
            // 
            // UC_MSSQLConnection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbCustomerConnection);
            this.Name = "UC_MSSQLConnection";
            this.Padding = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.Size = new System.Drawing.Size(353, 365);
            this.gbCustomerConnection.ResumeLayout(false);
            this.gbCustomerConnection.PerformLayout();
            this.pnUserLogin.ResumeLayout(false);
            this.pnUserLogin.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbCustomerConnection;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbCustomerSchema;
        private System.Windows.Forms.Button btnMatch;
        private System.Windows.Forms.CheckBox chbEncCust;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.CheckBox chbWinAuthCust;
        private System.Windows.Forms.ComboBox cbTableCust;
        private System.Windows.Forms.Panel pnUserLogin;
        private System.Windows.Forms.TextBox tbUserCust;
        private System.Windows.Forms.Label lbUser;
        private System.Windows.Forms.TextBox tbPassCust;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.ComboBox cbDbCust;
        private System.Windows.Forms.Label lbTableMsSql;
        private System.Windows.Forms.Label lbDb;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbPortCust;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbServerCust;
        private System.Windows.Forms.CheckBox chbSystemDBSeparate;
    }
}

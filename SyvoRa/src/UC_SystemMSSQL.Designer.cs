namespace SyvoRa
{
    partial class UC_SystemMSSQL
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
            this.gbSystemConnection = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbSystemSchema = new System.Windows.Forms.TextBox();
            this.chbEncSys = new System.Windows.Forms.CheckBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.chbWinAuthSys = new System.Windows.Forms.CheckBox();
            this.pnUserLogin = new System.Windows.Forms.Panel();
            this.tbUserSys = new System.Windows.Forms.TextBox();
            this.lbUser = new System.Windows.Forms.Label();
            this.tbPassSys = new System.Windows.Forms.TextBox();
            this.lbPassword = new System.Windows.Forms.Label();
            this.cbDbSys = new System.Windows.Forms.ComboBox();
            this.lbDb = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPortSys = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbServerSys = new System.Windows.Forms.TextBox();
            this.gbSystemConnection.SuspendLayout();
            this.pnUserLogin.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSystemConnection
            // 
            this.gbSystemConnection.Controls.Add(this.label5);
            this.gbSystemConnection.Controls.Add(this.tbSystemSchema);
            this.gbSystemConnection.Controls.Add(this.chbEncSys);
            this.gbSystemConnection.Controls.Add(this.btnTest);
            this.gbSystemConnection.Controls.Add(this.chbWinAuthSys);
            this.gbSystemConnection.Controls.Add(this.pnUserLogin);
            this.gbSystemConnection.Controls.Add(this.cbDbSys);
            this.gbSystemConnection.Controls.Add(this.lbDb);
            this.gbSystemConnection.Controls.Add(this.label2);
            this.gbSystemConnection.Controls.Add(this.tbPortSys);
            this.gbSystemConnection.Controls.Add(this.label1);
            this.gbSystemConnection.Controls.Add(this.tbServerSys);
            this.gbSystemConnection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbSystemConnection.Name = "gbSystemConnection";
            this.gbSystemConnection.TabStop = false;
            this.gbSystemConnection.Text = "Systemdatenbank";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 27);
            this.label1.Name = "label1";
            this.label1.Text = "Server";
            // 
            // tbServerSys
            // 
            this.tbServerSys.Location = new System.Drawing.Point(8, 43);
            this.tbServerSys.Name = "tbServerSys";
            this.tbServerSys.Size = new System.Drawing.Size(224, 20);
            this.tbServerSys.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(236, 27);
            this.label2.Name = "label2";
            this.label2.Text = "Port";
            // 
            // tbPortSys
            // 
            this.tbPortSys.Location = new System.Drawing.Point(238, 43);
            this.tbPortSys.Name = "tbPortSys";
            this.tbPortSys.Size = new System.Drawing.Size(53, 20);
            this.tbPortSys.TabIndex = 1;
            // 
            // chbWinAuthSys
            // 
            this.chbWinAuthSys.AutoSize = true;
            this.chbWinAuthSys.Location = new System.Drawing.Point(10, 69);
            this.chbWinAuthSys.Name = "chbWinAuthSys";
            this.chbWinAuthSys.TabIndex = 2;
            this.chbWinAuthSys.Text = "Windows Auth";
            this.chbWinAuthSys.UseVisualStyleBackColor = true;
            this.chbWinAuthSys.CheckedChanged += new System.EventHandler(this.chbWinAuthSys_CheckedChanged);
            // 
            // chbEncSys
            // 
            this.chbEncSys.AutoSize = true;
            this.chbEncSys.Location = new System.Drawing.Point(141, 69);
            this.chbEncSys.Name = "chbEncSys";
            this.chbEncSys.TabIndex = 3;
            this.chbEncSys.Text = "Verschlüsseln";
            this.chbEncSys.UseVisualStyleBackColor = true;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(239, 69);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(53, 23);
            this.btnTest.TabIndex = 4;
            this.btnTest.Text = "Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // pnUserLogin
            // 
            this.pnUserLogin.Controls.Add(this.tbUserSys);
            this.pnUserLogin.Controls.Add(this.lbUser);
            this.pnUserLogin.Controls.Add(this.tbPassSys);
            this.pnUserLogin.Controls.Add(this.lbPassword);
            this.pnUserLogin.Location = new System.Drawing.Point(4, 90);
            this.pnUserLogin.Name = "pnUserLogin";
            this.pnUserLogin.Size = new System.Drawing.Size(300, 54);
            // 
            // lbUser
            // 
            this.lbUser.AutoSize = true;
            this.lbUser.Location = new System.Drawing.Point(4, 11);
            this.lbUser.Name = "lbUser";
            this.lbUser.Text = "Benutzer";
            // 
            // tbUserSys
            // 
            this.tbUserSys.Location = new System.Drawing.Point(6, 27);
            this.tbUserSys.Name = "tbUserSys";
            this.tbUserSys.Size = new System.Drawing.Size(131, 20);
            this.tbUserSys.TabIndex = 5;
            // 
            // lbPassword
            // 
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new System.Drawing.Point(151, 11);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Text = "Passwort";
            // 
            // tbPassSys
            // 
            this.tbPassSys.Location = new System.Drawing.Point(153, 27);
            this.tbPassSys.Name = "tbPassSys";
            this.tbPassSys.Size = new System.Drawing.Size(131, 20);
            this.tbPassSys.TabIndex = 6;
            this.tbPassSys.UseSystemPasswordChar = true;
            // 
            // lbDb
            // 
            this.lbDb.AutoSize = true;
            this.lbDb.Location = new System.Drawing.Point(6, 148);
            this.lbDb.Name = "lbDb";
            this.lbDb.Text = "Datenbank";
            // 
            // cbDbSys
            // 
            this.cbDbSys.Location = new System.Drawing.Point(9, 163);
            this.cbDbSys.Name = "cbDbSys";
            this.cbDbSys.Size = new System.Drawing.Size(282, 21);
            this.cbDbSys.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 188);
            this.label5.Name = "label5";
            this.label5.Text = "Schema";
            // 
            // tbSystemSchema
            // 
            this.tbSystemSchema.Location = new System.Drawing.Point(9, 203);
            this.tbSystemSchema.Name = "tbSystemSchema";
            this.tbSystemSchema.Size = new System.Drawing.Size(282, 20);
            this.tbSystemSchema.TabIndex = 8;
            this.tbSystemSchema.Text = "dbo";
            // 
            // UC_SystemMSSQL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbSystemConnection);
            this.Name = "UC_SystemMSSQL";
            this.Padding = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.Size = new System.Drawing.Size(353, 365);
            this.gbSystemConnection.ResumeLayout(false);
            this.gbSystemConnection.PerformLayout();
            this.pnUserLogin.ResumeLayout(false);
            this.pnUserLogin.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbSystemConnection;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbSystemSchema;
        private System.Windows.Forms.CheckBox chbEncSys;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.CheckBox chbWinAuthSys;
        private System.Windows.Forms.Panel pnUserLogin;
        private System.Windows.Forms.TextBox tbUserSys;
        private System.Windows.Forms.Label lbUser;
        private System.Windows.Forms.TextBox tbPassSys;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.ComboBox cbDbSys;
        private System.Windows.Forms.Label lbDb;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbPortSys;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbServerSys;
    }
}

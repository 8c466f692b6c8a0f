namespace SyvoRa
{
    partial class ucExport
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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.ucFileExport1 = new SyvoRa.ucFileExport();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ucFileExport2 = new SyvoRa.ucFileExport();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.ucFileExport3 = new SyvoRa.ucFileExport();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.ucFileExport4 = new SyvoRa.ucFileExport();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.ucFileExport5 = new SyvoRa.ucFileExport();
            this.tabDbExport = new System.Windows.Forms.TabPage();
            this.ucDBExport1 = new SyvoRa.ucDBExport();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabDbExport.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabDbExport);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(10, 10);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1213, 715);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.Controls.Add(this.ucFileExport1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1205, 689);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "File Export 1";
            // 
            // ucFileExport1
            // 
            this.ucFileExport1.BackColor = System.Drawing.Color.White;
            this.ucFileExport1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucFileExport1.Location = new System.Drawing.Point(3, 3);
            this.ucFileExport1.Name = "ucFileExport1";
            this.ucFileExport1.Size = new System.Drawing.Size(1199, 683);
            this.ucFileExport1.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.White;
            this.tabPage2.Controls.Add(this.ucFileExport2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1205, 689);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "File Export 2";
            // 
            // ucFileExport2
            // 
            this.ucFileExport2.BackColor = System.Drawing.Color.White;
            this.ucFileExport2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucFileExport2.Location = new System.Drawing.Point(3, 3);
            this.ucFileExport2.Name = "ucFileExport2";
            this.ucFileExport2.Size = new System.Drawing.Size(1199, 683);
            this.ucFileExport2.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.White;
            this.tabPage3.Controls.Add(this.ucFileExport3);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(1205, 689);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "File Export 3";
            // 
            // ucFileExport3
            // 
            this.ucFileExport3.BackColor = System.Drawing.Color.White;
            this.ucFileExport3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucFileExport3.Location = new System.Drawing.Point(3, 3);
            this.ucFileExport3.Name = "ucFileExport3";
            this.ucFileExport3.Size = new System.Drawing.Size(1199, 683);
            this.ucFileExport3.TabIndex = 0;
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.Color.White;
            this.tabPage4.Controls.Add(this.ucFileExport4);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(1205, 689);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "File Export 4";
            // 
            // ucFileExport4
            // 
            this.ucFileExport4.BackColor = System.Drawing.Color.White;
            this.ucFileExport4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucFileExport4.Location = new System.Drawing.Point(3, 3);
            this.ucFileExport4.Name = "ucFileExport4";
            this.ucFileExport4.Size = new System.Drawing.Size(1199, 683);
            this.ucFileExport4.TabIndex = 0;
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.Color.White;
            this.tabPage5.Controls.Add(this.ucFileExport5);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(1205, 689);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "File Export 5";
            // 
            // ucFileExport5
            // 
            this.ucFileExport5.BackColor = System.Drawing.Color.White;
            this.ucFileExport5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucFileExport5.Location = new System.Drawing.Point(3, 3);
            this.ucFileExport5.Name = "ucFileExport5";
            this.ucFileExport5.Size = new System.Drawing.Size(1199, 683);
            this.ucFileExport5.TabIndex = 0;
            // 
            // tabDbExport
            // 
            this.tabDbExport.BackColor = System.Drawing.Color.White;
            this.tabDbExport.Controls.Add(this.ucDBExport1);
            this.tabDbExport.Location = new System.Drawing.Point(4, 22);
            this.tabDbExport.Name = "tabDbExport";
            this.tabDbExport.Padding = new System.Windows.Forms.Padding(3);
            this.tabDbExport.Size = new System.Drawing.Size(1205, 689);
            this.tabDbExport.TabIndex = 5;
            this.tabDbExport.Text = "Export in Datenbank";
            // 
            // ucDBExport1
            // 
            this.ucDBExport1.BackColor = System.Drawing.Color.White;
            this.ucDBExport1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDBExport1.Location = new System.Drawing.Point(3, 3);
            this.ucDBExport1.Name = "ucDBExport1";
            this.ucDBExport1.Size = new System.Drawing.Size(1199, 683);
            this.ucDBExport1.TabIndex = 0;
            // 
            // ucExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tabControl1);
            this.Name = "ucExport";
            this.Padding = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.Size = new System.Drawing.Size(1233, 730);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabDbExport.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private ucFileExport ucFileExport1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private ucFileExport ucFileExport2;
        private ucFileExport ucFileExport3;
        private ucFileExport ucFileExport4;
        private ucFileExport ucFileExport5;
        private System.Windows.Forms.TabPage tabDbExport;
        private ucDBExport ucDBExport1;
    }
}

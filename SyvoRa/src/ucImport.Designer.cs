namespace SyvoRa
{
    partial class ucImport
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
            this.tabImports = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.ucImportSettings1 = new SyvoRa.ucImportSettings();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ucImportSettings2 = new SyvoRa.ucImportSettings();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.ucImportSettings3 = new SyvoRa.ucImportSettings();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.ucImportSettings4 = new SyvoRa.ucImportSettings();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.ucImportSettings5 = new SyvoRa.ucImportSettings();
            this.tabImports.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabImports
            // 
            this.tabImports.Controls.Add(this.tabPage1);
            this.tabImports.Controls.Add(this.tabPage2);
            this.tabImports.Controls.Add(this.tabPage3);
            this.tabImports.Controls.Add(this.tabPage4);
            this.tabImports.Controls.Add(this.tabPage5);
            this.tabImports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabImports.Location = new System.Drawing.Point(10, 10);
            this.tabImports.Name = "tabImports";
            this.tabImports.SelectedIndex = 0;
            this.tabImports.Size = new System.Drawing.Size(1213, 715);
            this.tabImports.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.Controls.Add(this.ucImportSettings1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1205, 689);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Import 1";
            // 
            // ucImportSettings1
            // 
            this.ucImportSettings1.BackColor = System.Drawing.Color.White;
            this.ucImportSettings1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucImportSettings1.Location = new System.Drawing.Point(3, 3);
            this.ucImportSettings1.Name = "ucImportSettings1";
            this.ucImportSettings1.Size = new System.Drawing.Size(1199, 683);
            this.ucImportSettings1.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.White;
            this.tabPage2.Controls.Add(this.ucImportSettings2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1205, 689);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Import 2";
            // 
            // ucImportSettings2
            // 
            this.ucImportSettings2.BackColor = System.Drawing.Color.White;
            this.ucImportSettings2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucImportSettings2.Location = new System.Drawing.Point(3, 3);
            this.ucImportSettings2.Name = "ucImportSettings2";
            this.ucImportSettings2.Size = new System.Drawing.Size(1199, 683);
            this.ucImportSettings2.TabIndex = 1;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.White;
            this.tabPage3.Controls.Add(this.ucImportSettings3);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(1205, 689);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Import 3";
            // 
            // ucImportSettings3
            // 
            this.ucImportSettings3.BackColor = System.Drawing.Color.White;
            this.ucImportSettings3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucImportSettings3.Location = new System.Drawing.Point(3, 3);
            this.ucImportSettings3.Name = "ucImportSettings3";
            this.ucImportSettings3.Size = new System.Drawing.Size(1199, 683);
            this.ucImportSettings3.TabIndex = 1;
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.Color.White;
            this.tabPage4.Controls.Add(this.ucImportSettings4);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(1205, 689);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Import 4";
            // 
            // ucImportSettings4
            // 
            this.ucImportSettings4.BackColor = System.Drawing.Color.White;
            this.ucImportSettings4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucImportSettings4.Location = new System.Drawing.Point(3, 3);
            this.ucImportSettings4.Name = "ucImportSettings4";
            this.ucImportSettings4.Size = new System.Drawing.Size(1199, 683);
            this.ucImportSettings4.TabIndex = 1;
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.Color.White;
            this.tabPage5.Controls.Add(this.ucImportSettings5);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(1205, 689);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Import 5";
            // 
            // ucImportSettings5
            // 
            this.ucImportSettings5.BackColor = System.Drawing.Color.White;
            this.ucImportSettings5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucImportSettings5.Location = new System.Drawing.Point(3, 3);
            this.ucImportSettings5.Name = "ucImportSettings5";
            this.ucImportSettings5.Size = new System.Drawing.Size(1199, 683);
            this.ucImportSettings5.TabIndex = 1;
            // 
            // ucImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tabImports);
            this.Name = "ucImport";
            this.Padding = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.Size = new System.Drawing.Size(1233, 730);
            this.tabImports.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabImports;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private ucImportSettings ucImportSettings1;
        private ucImportSettings ucImportSettings2;
        private System.Windows.Forms.TabPage tabPage3;
        private ucImportSettings ucImportSettings3;
        private System.Windows.Forms.TabPage tabPage4;
        private ucImportSettings ucImportSettings4;
        private System.Windows.Forms.TabPage tabPage5;
        private ucImportSettings ucImportSettings5;
    }
}

using DBServiceSKY_Lib;
using DRAROTIA.Core.Enums;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SyvoRa
{
    /// <summary>
    /// Main window: the connection page (customer database MS SQL or Oracle, and the system
    /// database), the import, export, online picture and wallet tabs, a Save button and the
    /// status of the service.
    /// </summary>
    public class ConfigGui : Form
    {
        ServiceConfiguration serviceConfiguration;
        ServiceStatusThread serviceStatus;
        bool configurationSaved;

        TabControl tabMain;
        ComboBox cbDbType;
        UC_MSSQLConnection ucMSSQLConnection;
        UC_OracleConnection ucOracleConnection;
        UC_SystemMSSQL ucSystemMSSQL;
        ucImport ucImport;
        ucExport ucExport;
        ucOnlinePicture ucOnlinePicture;
        ucWallet ucWallet;
        Button btnSave;
        Label lbStatus;

        public ConfigGui()
        {
            InitializeComponent();
        }

        private void ConfigGui_Load(object sender, EventArgs e)
        {
            ScrollPages(tabMain);
            LoadConfiguration();
            serviceStatus = new ServiceStatusThread(SynchronizationContext.Current, status => lbStatus.Text = "Dienst: " + status, error => lbStatus.Text = "Dienst: " + error);
            serviceStatus.Start();
        }

        private void ConfigGui_FormClosing(object sender, FormClosingEventArgs e)
        {
            serviceStatus.Stop();
        }

        /// <summary>
        /// Fills every page from the saved configuration. Without one, only the connection page
        /// can be used, until its settings are saved.
        /// </summary>
        private void LoadConfiguration()
        {
            serviceConfiguration = ConfigWrapper.LoadConfiguration();
            configurationSaved = serviceConfiguration != null;
            if (!configurationSaved)
            {
                serviceConfiguration = new ServiceConfiguration();
            }

            // Both panels need the system panel. The panel of the saved type goes last, because
            // the last call decides whether the system panel is enabled.
            int type = serviceConfiguration.customerDatabase.dbType == DB_TYPE.ORACLE ? 1 : 0;
            InsertConnectionData(1 - type);
            cbDbType.SelectedIndexChanged -= cbDbType_SelectedIndexChanged;
            cbDbType.SelectedIndex = type;
            cbDbType.SelectedIndexChanged += cbDbType_SelectedIndexChanged;
            cbDbType_SelectedIndexChanged(this, new EventArgs());

            if (configurationSaved)
            {
                LoadTabs();
            }
        }

        private void InsertConnectionData(int type)
        {
            if (type == 1)
                ucOracleConnection.InsertConnectionData(serviceConfiguration, ucSystemMSSQL);
            else
                ucMSSQLConnection.InsertConnectionData(serviceConfiguration, ucSystemMSSQL);
        }

        /// <summary>
        /// The service's tables are prepared first, as the service does on its start, so that the
        /// tabs load and save their tagged rows before the service has ever run. SetServiceConfig
        /// comes next, because the controls' loads read it. The commission name (from the licence
        /// row of the system database) is set before the online picture and wallet loads, which
        /// pass it on.
        /// </summary>
        private async void LoadTabs()
        {
            SydaNix.DBWrapper system = new SydaNix.DBWrapper(serviceConfiguration, true);
            system.CreateServiceConfiguration();
            system.InitServiceConfiguration();
            system.UpdateServiceConfiguration();
            ucImport.SetServiceConfig(serviceConfiguration);
            ucExport.SetServiceConfig(serviceConfiguration);
            ucOnlinePicture.SetServiceConfig(serviceConfiguration);
            ucWallet.SetServiceConfig(serviceConfiguration);
            ucImport.LoadData();
            ucExport.LoadData();

            ServiceConfiguration config = serviceConfiguration;
            string commissionName = await Task.Run(() =>
            {
                try
                {
                    var license = new SydaNix.DBWrapper(config, true).GetLicense();
                    return license == null ? "" : license.commissionName;
                }
                catch (Exception)
                {
                    return "";
                }
            });
            ucOnlinePicture.SetCommissionName(commissionName);
            ucWallet.SetCommissionName(commissionName);
            ucOnlinePicture.LoadData();
            ucWallet.LoadData();
        }

        private async Task SaveTabs()
        {
            try
            {
                ucImport.SaveImports();
                ucExport.SaveExports();
                bool saved = await ucOnlinePicture.SaveConfigAsync();
                if (ucWallet.ConfigChanged() && !await ucWallet.SaveConfigAsync())
                    saved = false;
                if (!saved)
                    MessageBox.Show("Online-Bild oder Wallet wurde nicht gespeichert.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (NullReferenceException)
            {
                // Each control saves into the configuration row its load read, and none of them
                // tells when that load has finished or that it failed.
                MessageBox.Show("Die Einstellungen sind noch nicht geladen.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cbDbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ucOracleConnection.Visible = cbDbType.SelectedIndex == 1;
            ucMSSQLConnection.Visible = cbDbType.SelectedIndex != 1;
            InsertConnectionData(cbDbType.SelectedIndex);
        }

        /// <summary>
        /// The tabs save first, into the system database they were loaded from; then changed
        /// connection settings are saved and every page is loaded again from them.
        /// </summary>
        private async void btnSave_Click(object sender, EventArgs e)
        {
            btnSave.Enabled = false;
            try
            {
                if (configurationSaved)
                {
                    await SaveTabs();
                }
                bool oracle = cbDbType.SelectedIndex == 1;
                if (oracle ? ucOracleConnection.SettingsChanged() : ucMSSQLConnection.SettingsChanged())
                {
                    if (oracle)
                        ucOracleConnection.SaveSettings();
                    else
                        ucMSSQLConnection.SaveSettings();
                    LoadConfiguration();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            btnSave.Enabled = true;
        }

        private void InitializeComponent()
        {
            tabMain = new TabControl();
            cbDbType = new ComboBox();
            ucMSSQLConnection = new UC_MSSQLConnection();
            ucOracleConnection = new UC_OracleConnection();
            ucSystemMSSQL = new UC_SystemMSSQL();
            ucImport = new ucImport();
            ucExport = new ucExport();
            ucOnlinePicture = new ucOnlinePicture();
            ucWallet = new ucWallet();
            btnSave = new Button();
            lbStatus = new Label();
            SuspendLayout();

            cbDbType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbDbType.Items.AddRange(new object[] { "MS SQL", "Oracle" });
            cbDbType.Location = new Point(120, 8);
            cbDbType.Name = "cbDbType";
            Panel pnDbType = new Panel { Dock = DockStyle.Top, Height = 36 };
            pnDbType.Controls.Add(new Label { Text = "Kundendatenbank", Location = new Point(10, 11), AutoSize = true });
            pnDbType.Controls.Add(cbDbType);
            ucMSSQLConnection.Name = "ucMSSQLConnection";
            ucOracleConnection.Name = "ucOracleConnection";
            ucSystemMSSQL.Name = "ucSystemMSSQL";
            // Only the panel of the chosen type is visible; the system panel follows it.
            FlowLayoutPanel flpConnection = new FlowLayoutPanel { Dock = DockStyle.Fill };
            flpConnection.Controls.Add(ucMSSQLConnection);
            flpConnection.Controls.Add(ucOracleConnection);
            flpConnection.Controls.Add(ucSystemMSSQL);
            TabPage tpConnection = new TabPage("Verbindung") { BackColor = Color.White };
            tpConnection.Controls.Add(flpConnection);
            tpConnection.Controls.Add(pnDbType);

            tabMain.Dock = DockStyle.Fill;
            tabMain.Name = "tabMain";
            tabMain.TabPages.Add(tpConnection);
            AddTab("Import", ucImport, "ucImport");
            AddTab("Export", ucExport, "ucExport");
            AddTab("Online-Bild", ucOnlinePicture, "ucOnlinePicture");
            AddTab("Wallet", ucWallet, "ucWallet");

            btnSave.Dock = DockStyle.Right;
            btnSave.Name = "btnSave";
            btnSave.Text = "Speichern";
            btnSave.Width = 100;
            btnSave.Click += btnSave_Click;
            lbStatus.Dock = DockStyle.Fill;
            lbStatus.Name = "lbStatus";
            lbStatus.TextAlign = ContentAlignment.MiddleLeft;
            Panel pnBottom = new Panel { Dock = DockStyle.Bottom, Height = 34, Padding = new Padding(5) };
            pnBottom.Controls.Add(lbStatus);
            pnBottom.Controls.Add(btnSave);

            ClientSize = new Size(1260, 800);
            Controls.Add(tabMain);
            Controls.Add(pnBottom);
            Name = "ConfigGui";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "SyvoRa - Konfiguration";
            Load += ConfigGui_Load;
            FormClosing += ConfigGui_FormClosing;
            ResumeLayout(false);
        }

        /// <summary>
        /// Every page that holds a user control, also the pages inside the tabs' controls, scrolls
        /// when what that control holds (at its size for the current font) reaches beyond it.
        /// </summary>
        private static void ScrollPages(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                ScrollPages(child);
                if (!(parent is TabPage page && child is UserControl && child.Dock == DockStyle.Fill))
                    continue;
                Rectangle extent = Rectangle.Empty;
                foreach (Control inner in child.Controls)
                    if (inner.Dock == DockStyle.None)
                        extent = Rectangle.Union(extent, inner.Bounds);
                if (!extent.IsEmpty)
                {
                    page.AutoScroll = true;
                    page.AutoScrollMinSize = new Size(extent.Right + child.Padding.Right + page.Padding.Horizontal, extent.Bottom + child.Padding.Bottom + page.Padding.Vertical);
                }
            }
        }

        private void AddTab(string text, Control control, string name)
        {
            control.Dock = DockStyle.Fill;
            control.Name = name;
            TabPage page = new TabPage(text) { BackColor = Color.White };
            page.Controls.Add(control);
            tabMain.TabPages.Add(page);
        }
    }
}

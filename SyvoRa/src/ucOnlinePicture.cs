/*
 * Settings control for an online picture mail feature. It loads field lists, users and a stored
 * JSON configuration from two databases, lets the user edit the mail text, link validity and mail
 * server, and saves changes to the database and to a cloud service. SetServiceConfig and
 * SetCommissionName must be called before LoadData and before saving, since the database wrappers
 * and the token request use them. LoadData fills shared fields on a background thread and copies
 * them into the controls once it completes. SaveConfigAsync compares the configuration's JSON with
 * the snapshot taken at load to decide what to write.
 */
using DBServiceSKY_Lib;
using SydaNix;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SyvoRa;

public class ucOnlinePicture : UserControl
{
    private IContainer components;

    /// <summary>
    /// Last of the three mail text boxes to receive focus, where a double-click in the field grid
    /// inserts its placeholder. It is reset to null when the link-days or mail-field control takes
    /// focus.
    /// </summary>
    private TextBox focusedTextbox;

    private ServiceConfiguration serviceConfiguration;

    /// <summary>
    /// Raw service configuration record read from the system database. Its value property receives
    /// the serialized configuration on save, so saving requires LoadData to have completed.
    /// </summary>
    private C_DBServiceConfig pictureConfig;

    /// <summary>
    /// Working configuration, null until loaded or when none is stored. In that case
    /// SetCurrentConfig creates a new one.
    /// </summary>
    private OnlinePictureConfiguration pictureConfiguration;

    /// <summary>
    /// Passed to the cloud service to request a client token. Null or empty makes token retrieval
    /// fail.
    /// </summary>
    private string commissionName;

    private AdvancedSettings advancedSettings;

    private Label label1;

    private TextBox tbSubject;

    private TextBox tbMailFrom;

    private Label label2;

    private TextBox tbMailBody;

    private Label label3;

    private Label label4;

    private NumericUpDown numLinkValid;

    private Label label5;

    private ComboBox cbMailField;

    private Label label6;

    private Panel panel1;

    private TextBox tbTestMailAddr;

    private Label label7;

    private Button btnTestMail;

    /// <summary>
    /// Filled by the background worker and read on the UI thread after completion. The lists are
    /// replaced, not modified.
    /// </summary>
    private List<CustomerField> customerFields = new List<CustomerField>();

    private List<SystemField> systemFields = new List<SystemField>();

    private List<IDO360_User> users = new List<IDO360_User>();

    private TextBox tbAddress;

    /// <summary>
    /// JSON snapshot of the configuration as last loaded or saved, compared with newConfig to
    /// detect changes. When no configuration exists it holds the JSON text null.
    /// </summary>
    private string loadedConfig = "";

    /// <summary>
    /// JSON of the configuration as built from the controls by SetCurrentConfig and, after a new
    /// token, by GetClientToken.
    /// </summary>
    private string newConfig = "";

    private CheckBox chbOnlinePictureActive;

    private ComboBox cbUser;

    private Label label8;

    private GroupBox groupBox1;

    private GroupBox groupBox2;

    private GroupBox groupBox3;

    private GroupBox groupBox4;

    private DataGridView dgvFields;

    private DataGridViewTextBoxColumn FieldName;

    private GroupBox groupBox5;

    private Panel pnMailServerContainer;

    private TextBox tbPassword;

    private TextBox tbHost;

    private Label label9;

    private Label label10;

    private TextBox tbUser;

    private Label label11;

    private Label label12;

    private TextBox tbPort;

    private CheckBox chbCustomerMailServer;

    private Label lbAt;

    private TextBox tbMailFromName;

    private Label label13;

    public ucOnlinePicture()
    {
        InitializeComponent();
    }

    public void SetServiceConfig(ServiceConfiguration serviceConfiguration)
    {
        this.serviceConfiguration = serviceConfiguration;
    }

    public void SetCommissionName(string commissionName)
    {
        this.commissionName = commissionName;
    }

    /// <summary>
    /// Runs the database reads on a worker thread so the UI stays responsive. The completed handler
    /// runs on the thread that started the worker when that thread has a synchronization context,
    /// as a UI thread does, which is why it may touch the controls.
    /// </summary>
    public void LoadData()
    {
        BackgroundWorker backgroundWorker = new BackgroundWorker();
        backgroundWorker.DoWork += BgWorker_DoWork;
        backgroundWorker.RunWorkerCompleted += BgWorker_RunWorkerCompleted;
        backgroundWorker.RunWorkerAsync();
    }

    private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // On a load error nothing is filled in, and the controls keep their previous contents.
        if (e.Error != null)
        {
            MessageBox.Show(e.Error.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }
        cbMailField.Items.Clear();
        cbUser.Items.Clear();
        foreach (IDO360_User user in users)
        {
            cbUser.Items.Add(user.userName);
        }
        if (cbUser.Items.Count > 0)
        {
            try
            {
                if (pictureConfiguration != null)
                {
                    // Selects the stored user by exact name, falling back to the first user when
                    // the name is not in the list.
                    cbUser.SelectedIndex = ((cbUser.FindStringExact(pictureConfiguration.userName) == -1) ? 0 : cbUser.FindStringExact(pictureConfiguration.userName));
                }
                else
                {
                    cbUser.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
                cbUser.SelectedIndex = 0;
            }
        }
        dgvFields.SuspendLayout();
        dgvFields.Rows.Clear();
        // Customer fields come first, then system fields, in both the mail-field list and the
        // placeholder grid, so both show the same order.
        foreach (CustomerField customerField in customerFields)
        {
            cbMailField.Items.Add(customerField.name);
            dgvFields.Rows.Add(customerField.name);
        }
        foreach (SystemField systemField in systemFields)
        {
            cbMailField.Items.Add(systemField.systemField.ToString());
            dgvFields.Rows.Add(systemField.systemField.ToString());
        }
        dgvFields.ResumeLayout(performLayout: false);
        dgvFields.PerformLayout();
        if (pictureConfiguration != null)
        {
            tbMailFrom.Text = pictureConfiguration.mailFrom;
            tbSubject.Text = pictureConfiguration.mailSubject;
            tbMailBody.Text = pictureConfiguration.mailBody;
            // The stored day count must lie within the control's 1 to 365 range, since
            // NumericUpDown throws for values outside it.
            numLinkValid.Value = pictureConfiguration.linkValidDays;
            cbMailField.SelectedIndex = ((cbMailField.FindStringExact(pictureConfiguration.mailColumn) == -1) ? 0 : cbMailField.FindStringExact(pictureConfiguration.mailColumn));
            tbTestMailAddr.Text = pictureConfiguration.testMailAddr;
            chbOnlinePictureActive.Checked = pictureConfiguration.useFeature;
            chbCustomerMailServer.Checked = pictureConfiguration.serverConfiguration.useCustomerMailServer;
            tbHost.Text = pictureConfiguration.serverConfiguration.server;
            tbPort.Text = pictureConfiguration.serverConfiguration.port;
            tbUser.Text = pictureConfiguration.serverConfiguration.user;
            tbPassword.Text = pictureConfiguration.serverConfiguration.password;
            tbAddress.Text = pictureConfiguration.serverConfiguration.fromDomain;
            tbMailFromName.Text = pictureConfiguration.serverConfiguration.fromName;
        }
        // Called directly because assigning Checked the value it already has raises no
        // CheckedChanged event. Without this call the enabled state of the server inputs would
        // stay at its designer default.
        chbCustomerMailServer_CheckedChanged(chbCustomerMailServer, new EventArgs());
    }

    private void BgWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        DBWrapper customerDb = new DBWrapper(serviceConfiguration, isSystem: false);
        DBWrapper systemDb = new DBWrapper(serviceConfiguration, isSystem: true);
        // The system field list depends on the database version, so the version is read first.
        int dBVersion = systemDb.GetDBVersion();
        systemFields = systemDb.GetSystemFields(dBVersion);
        customerFields = customerDb.GetCustomerFields();
        users = systemDb.GetUsers();
        pictureConfig = systemDb.GetServiceConfiguration(DBServiceConfig.onlinePicture);
        pictureConfiguration = FunctionsWrapper.GetOnlinePictureConfiguration(pictureConfig);
        // Taken right after loading, so a save without edits finds newConfig equal to this
        // snapshot and writes nothing.
        loadedConfig = JsonConvert.SerializeObject(pictureConfiguration);
        advancedSettings = systemDb.GetSystemConfiguration().advancedSettings;
    }

    public async Task<bool> SaveConfigAsync()
    {
        SetCurrentConfig();
        // A token is requested only when none is stored. GetClientToken puts the new token into
        // newConfig, so the following comparison sees a change and the token is written to the
        // database.
        if (string.IsNullOrEmpty(pictureConfiguration.token) && !(await GetClientToken()))
        {
            return false;
        }
        if (ConfigModified())
        {
            SaveConfigToDB();
        }
        // Only the subject, sender, body, link validity and server settings go to the online
        // service, so changes to the user or mail field are saved locally but do not trigger an
        // online update.
        if (OnlineConfigModified() && !(await UpdateClientSettingsOnline()))
        {
            return false;
        }
        // Only reached when every step succeeded. After a failed online update the snapshot stays
        // old, so the next save compares against it again and retries.
        loadedConfig = newConfig;
        return true;
    }

    private void SetCurrentConfig()
    {
        if (pictureConfiguration == null)
        {
            pictureConfiguration = new OnlinePictureConfiguration();
        }
        pictureConfiguration.mailFrom = tbMailFrom.Text;
        pictureConfiguration.mailSubject = tbSubject.Text;
        pictureConfiguration.mailBody = tbMailBody.Text;
        pictureConfiguration.linkValidDays = (int)numLinkValid.Value;
        pictureConfiguration.mailColumn = (string.IsNullOrEmpty(cbMailField.Text) ? "" : cbMailField.Text);
        pictureConfiguration.testMailAddr = tbTestMailAddr.Text;
        pictureConfiguration.useFeature = chbOnlinePictureActive.Checked;
        pictureConfiguration.serverConfiguration.useCustomerMailServer = chbCustomerMailServer.Checked;
        pictureConfiguration.serverConfiguration.server = tbHost.Text;
        pictureConfiguration.serverConfiguration.port = tbPort.Text;
        pictureConfiguration.serverConfiguration.user = tbUser.Text;
        pictureConfiguration.serverConfiguration.password = tbPassword.Text;
        pictureConfiguration.serverConfiguration.fromDomain = tbAddress.Text;
        pictureConfiguration.serverConfiguration.fromName = tbMailFromName.Text;
        // Matches the selected user by exact name; if nothing matches, the previous userName and
        // userId stay in place.
        foreach (IDO360_User user in users)
        {
            if (user.userName.Equals(cbUser.Text))
            {
                pictureConfiguration.userName = user.userName;
                pictureConfiguration.userId = user.userId;
                break;
            }
        }
        newConfig = JsonConvert.SerializeObject(pictureConfiguration);
    }

    private async Task<bool> GetClientToken()
    {
        try
        {
            // Returns true whenever no exception occurs, even if the service gives back an empty
            // token. In that case the token and newConfig are left as they were.
            string commissionName = this.commissionName;
            if (commissionName == null || commissionName == "")
            {
                return false;
            }
            string token = await IDCloudServices.GetClientToken(commissionName, advancedSettings);
            if (!string.IsNullOrEmpty(token))
            {
                pictureConfiguration.token = token;
                newConfig = JsonConvert.SerializeObject(pictureConfiguration);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }
        return true;
    }

    private void SaveConfigToDB()
    {
        DBWrapper dBWrapper = new DBWrapper(serviceConfiguration, isSystem: true);
        // Writes into the record fetched during loading, so its other properties are kept and only
        // the JSON value changes.
        pictureConfig.value = JsonConvert.SerializeObject(pictureConfiguration);
        dBWrapper.SaveServiceConfig(pictureConfig);
    }

    private bool ConfigModified()
    {
        // Plain string comparison of the two JSON snapshots, both produced by the same serializer
        // from the same type.
        return !loadedConfig.Equals(newConfig);
    }

    private bool OnlineConfigModified()
    {
        // Example: with no stored configuration, loadedConfig is the text null, which deserializes
        // to null. The method then returns true, so the first save sends everything online.
        OnlinePictureConfiguration loadedConfiguration = (OnlinePictureConfiguration)JsonConvert.DeserializeObject(loadedConfig, typeof(OnlinePictureConfiguration));
        OnlinePictureConfiguration newConfiguration = (OnlinePictureConfiguration)JsonConvert.DeserializeObject(newConfig, typeof(OnlinePictureConfiguration));
        if (loadedConfiguration == null)
        {
            return true;
        }
        if (!loadedConfiguration.mailSubject.Equals(newConfiguration.mailSubject))
        {
            return true;
        }
        if (!loadedConfiguration.mailFrom.Equals(newConfiguration.mailFrom))
        {
            return true;
        }
        if (!loadedConfiguration.mailBody.Equals(newConfiguration.mailBody))
        {
            return true;
        }
        if (loadedConfiguration.linkValidDays != newConfiguration.linkValidDays)
        {
            return true;
        }
        // The server settings are compared through their JSON, so every property is checked
        // without listing them.
        if (!JsonConvert.SerializeObject(loadedConfiguration.serverConfiguration).Equals(JsonConvert.SerializeObject(newConfiguration.serverConfiguration)))
        {
            return true;
        }
        return false;
    }

    private async Task<bool> UpdateClientSettingsOnline()
    {
        try
        {
            // A false result from the service returns false without a message; only exceptions are
            // shown to the user.
            if (!(await IDCloudServices.UpdateClientSettings(pictureConfiguration.token, pictureConfiguration.mailSubject, pictureConfiguration.mailFrom, pictureConfiguration.mailBody, pictureConfiguration.linkValidDays, advancedSettings, pictureConfiguration.serverConfiguration)))
            {
                return false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Shared Enter handler for the subject, sender and body boxes and also for the link-days and
    /// mail-field controls. Only the three text boxes set a target, and any non-TextBox sender
    /// clears it.
    /// </summary>
    private void tbMailFrom_Enter(object sender, EventArgs e)
    {
        if (sender is TextBox)
        {
            switch ((sender as TextBox).Name)
            {
                case "tbMailFrom":
                    focusedTextbox = tbMailFrom;
                    break;
                case "tbSubject":
                    focusedTextbox = tbSubject;
                    break;
                case "tbMailBody":
                    focusedTextbox = tbMailBody;
                    break;
            }
            return;
        }
        focusedTextbox = null;
    }

    private async void btnTestMail_Click(object sender, EventArgs e)
    {
        string testMailAddr = tbTestMailAddr.Text;
        if (string.IsNullOrEmpty(testMailAddr))
        {
            MessageBox.Show("Test-Mailadresse eintragen!");
            tbTestMailAddr.Focus();
        }
        else
        {
            // Saves first, so the cloud service sends the test mail with the current settings and
            // a token exists.
            if (!await SaveConfigAsync())
            {
                MessageBox.Show("Fehler beim Speichern der Konfiguration. Keine Testmail möglich.");
                return;
            }
            try
            {
                await IDCloudServices.SendTestEMailImg(pictureConfiguration.token, testMailAddr, "Image", advancedSettings);
                MessageBox.Show("Testmail verschickt. Bitte Posteingang prüfen");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }

    private void dgvFields_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (dgvFields.SelectedRows.Count != 0)
            {
                // Example: with field Email and the caret at 6 in "Hello ,", the text becomes
                // "Hello %Email%," and the caret moves to 13, just after the placeholder.
                string placeholder = $"%{dgvFields.CurrentRow.Cells["FieldName"].Value}%";
                if (focusedTextbox != null)
                {
                    // The position is captured before Text is replaced, because assigning Text
                    // moves the caret.
                    int selectionStart = focusedTextbox.SelectionStart;
                    focusedTextbox.Text = focusedTextbox.Text.Insert(focusedTextbox.SelectionStart, placeholder);
                    focusedTextbox.SelectionStart = selectionStart + placeholder.Length;
                    focusedTextbox.Focus();
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Enables the host, port, user and password panel, together with the sender domain and name
    /// boxes, only when a custom mail server is chosen. The designer starts them disabled.
    /// </summary>
    private void chbCustomerMailServer_CheckedChanged(object sender, EventArgs e)
    {
        pnMailServerContainer.Enabled = chbCustomerMailServer.Checked;
        tbAddress.Enabled = chbCustomerMailServer.Checked;
        tbMailFromName.Enabled = chbCustomerMailServer.Checked;
        Update();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout of five group boxes, one holding the field grid. It also sets the 1 to 365
    /// day range, disables the server inputs at start and wires the shared Enter, grid
    /// double-click, test button and checkbox handlers.
    /// </summary>
    private void InitializeComponent()
    {
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        label1 = new System.Windows.Forms.Label();
        tbSubject = new System.Windows.Forms.TextBox();
        tbMailFrom = new System.Windows.Forms.TextBox();
        label2 = new System.Windows.Forms.Label();
        tbMailBody = new System.Windows.Forms.TextBox();
        label3 = new System.Windows.Forms.Label();
        label4 = new System.Windows.Forms.Label();
        numLinkValid = new System.Windows.Forms.NumericUpDown();
        label5 = new System.Windows.Forms.Label();
        cbMailField = new System.Windows.Forms.ComboBox();
        label6 = new System.Windows.Forms.Label();
        panel1 = new System.Windows.Forms.Panel();
        dgvFields = new System.Windows.Forms.DataGridView();
        FieldName = new System.Windows.Forms.DataGridViewTextBoxColumn();
        tbTestMailAddr = new System.Windows.Forms.TextBox();
        label7 = new System.Windows.Forms.Label();
        btnTestMail = new System.Windows.Forms.Button();
        tbAddress = new System.Windows.Forms.TextBox();
        chbOnlinePictureActive = new System.Windows.Forms.CheckBox();
        cbUser = new System.Windows.Forms.ComboBox();
        label8 = new System.Windows.Forms.Label();
        groupBox1 = new System.Windows.Forms.GroupBox();
        groupBox2 = new System.Windows.Forms.GroupBox();
        groupBox3 = new System.Windows.Forms.GroupBox();
        groupBox4 = new System.Windows.Forms.GroupBox();
        groupBox5 = new System.Windows.Forms.GroupBox();
        pnMailServerContainer = new System.Windows.Forms.Panel();
        tbPassword = new System.Windows.Forms.TextBox();
        tbHost = new System.Windows.Forms.TextBox();
        label9 = new System.Windows.Forms.Label();
        label10 = new System.Windows.Forms.Label();
        tbUser = new System.Windows.Forms.TextBox();
        label11 = new System.Windows.Forms.Label();
        label12 = new System.Windows.Forms.Label();
        tbPort = new System.Windows.Forms.TextBox();
        chbCustomerMailServer = new System.Windows.Forms.CheckBox();
        lbAt = new System.Windows.Forms.Label();
        tbMailFromName = new System.Windows.Forms.TextBox();
        label13 = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)numLinkValid).BeginInit();
        panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dgvFields).BeginInit();
        groupBox1.SuspendLayout();
        groupBox2.SuspendLayout();
        groupBox3.SuspendLayout();
        groupBox4.SuspendLayout();
        groupBox5.SuspendLayout();
        pnMailServerContainer.SuspendLayout();
        SuspendLayout();
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(6, 118);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(41, 13);
        label1.TabIndex = 0;
        label1.Text = "Betreff:";
        tbSubject.Location = new System.Drawing.Point(9, 134);
        tbSubject.Multiline = true;
        tbSubject.Name = "tbSubject";
        tbSubject.Size = new System.Drawing.Size(342, 49);
        tbSubject.TabIndex = 1;
        tbSubject.Enter += new System.EventHandler(tbMailFrom_Enter);
        tbMailFrom.Location = new System.Drawing.Point(9, 41);
        tbMailFrom.Name = "tbMailFrom";
        tbMailFrom.Size = new System.Drawing.Size(209, 20);
        tbMailFrom.TabIndex = 3;
        tbMailFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        tbMailFrom.Enter += new System.EventHandler(tbMailFrom_Enter);
        label2.AutoSize = true;
        label2.Location = new System.Drawing.Point(6, 25);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(55, 13);
        label2.TabIndex = 2;
        label2.Text = "Absender:";
        tbMailBody.Location = new System.Drawing.Point(9, 212);
        tbMailBody.Multiline = true;
        tbMailBody.Name = "tbMailBody";
        tbMailBody.Size = new System.Drawing.Size(342, 268);
        tbMailBody.TabIndex = 5;
        tbMailBody.Enter += new System.EventHandler(tbMailFrom_Enter);
        label3.AutoSize = true;
        label3.Location = new System.Drawing.Point(6, 196);
        label3.Name = "label3";
        label3.Size = new System.Drawing.Size(36, 13);
        label3.TabIndex = 4;
        label3.Text = "Inhalt:";
        label4.AutoSize = true;
        label4.Location = new System.Drawing.Point(6, 49);
        label4.Name = "label4";
        label4.Size = new System.Drawing.Size(109, 13);
        label4.TabIndex = 6;
        label4.Text = "Link gültig (in Tagen):";
        numLinkValid.Location = new System.Drawing.Point(9, 65);
        numLinkValid.Maximum = new decimal(new int[4] { 365, 0, 0, 0 });
        numLinkValid.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
        numLinkValid.Name = "numLinkValid";
        numLinkValid.Size = new System.Drawing.Size(234, 20);
        numLinkValid.TabIndex = 7;
        numLinkValid.Value = new decimal(new int[4] { 1, 0, 0, 0 });
        numLinkValid.Enter += new System.EventHandler(tbMailFrom_Enter);
        label5.AutoSize = true;
        label5.Location = new System.Drawing.Point(6, 94);
        label5.Name = "label5";
        label5.Size = new System.Drawing.Size(89, 13);
        label5.TabIndex = 8;
        label5.Text = "Feld Mailadresse:";
        cbMailField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cbMailField.FormattingEnabled = true;
        cbMailField.Location = new System.Drawing.Point(9, 109);
        cbMailField.Name = "cbMailField";
        cbMailField.Size = new System.Drawing.Size(234, 21);
        cbMailField.TabIndex = 9;
        cbMailField.Enter += new System.EventHandler(tbMailFrom_Enter);
        label6.Dock = System.Windows.Forms.DockStyle.Top;
        label6.Location = new System.Drawing.Point(10, 10);
        label6.Name = "label6";
        label6.Size = new System.Drawing.Size(310, 20);
        label6.TabIndex = 10;
        label6.Text = "Doppelklick auf Feld: Einfügen in aktive Mail Einstellung";
        label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
        panel1.Controls.Add(dgvFields);
        panel1.Controls.Add(label6);
        panel1.Dock = System.Windows.Forms.DockStyle.Fill;
        panel1.Location = new System.Drawing.Point(10, 18);
        panel1.Name = "panel1";
        panel1.Padding = new System.Windows.Forms.Padding(10);
        panel1.Size = new System.Drawing.Size(330, 532);
        panel1.TabIndex = 12;
        dgvFields.AllowUserToAddRows = false;
        dgvFields.AllowUserToDeleteRows = false;
        dgvFields.AllowUserToResizeRows = false;
        dgvFields.BackgroundColor = System.Drawing.Color.White;
        dgvFields.BorderStyle = System.Windows.Forms.BorderStyle.None;
        dgvFields.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
        dgvFields.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
        dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle.BackColor = System.Drawing.Color.DimGray;
        dataGridViewCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        dataGridViewCellStyle.ForeColor = System.Drawing.Color.White;
        dataGridViewCellStyle.SelectionBackColor = System.Drawing.Color.DimGray;
        dataGridViewCellStyle.SelectionForeColor = System.Drawing.Color.White;
        dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        dgvFields.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
        dgvFields.ColumnHeadersHeight = 30;
        dgvFields.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dgvFields.Columns.AddRange(FieldName);
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        dgvFields.DefaultCellStyle = dataGridViewCellStyle2;
        dgvFields.Dock = System.Windows.Forms.DockStyle.Fill;
        dgvFields.EnableHeadersVisualStyles = false;
        dgvFields.Location = new System.Drawing.Point(10, 30);
        dgvFields.MultiSelect = false;
        dgvFields.Name = "dgvFields";
        dgvFields.RowHeadersVisible = false;
        dgvFields.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
        dgvFields.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
        dgvFields.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        dgvFields.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        dgvFields.Size = new System.Drawing.Size(310, 492);
        dgvFields.TabIndex = 47;
        dgvFields.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(dgvFields_CellDoubleClick);
        FieldName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        FieldName.HeaderText = "Datenfelder";
        FieldName.Name = "FieldName";
        FieldName.ReadOnly = true;
        FieldName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        tbTestMailAddr.Location = new System.Drawing.Point(9, 39);
        tbTestMailAddr.Name = "tbTestMailAddr";
        tbTestMailAddr.Size = new System.Drawing.Size(234, 20);
        tbTestMailAddr.TabIndex = 14;
        label7.AutoSize = true;
        label7.Location = new System.Drawing.Point(6, 23);
        label7.Name = "label7";
        label7.Size = new System.Drawing.Size(90, 13);
        label7.TabIndex = 13;
        label7.Text = "Test-Mailadresse:";
        btnTestMail.Location = new System.Drawing.Point(112, 70);
        btnTestMail.Name = "btnTestMail";
        btnTestMail.Size = new System.Drawing.Size(131, 23);
        btnTestMail.TabIndex = 15;
        btnTestMail.Text = "Test Mail";
        btnTestMail.UseVisualStyleBackColor = true;
        btnTestMail.Click += new System.EventHandler(btnTestMail_Click);
        tbAddress.Enabled = false;
        tbAddress.Location = new System.Drawing.Point(233, 41);
        tbAddress.Name = "tbAddress";
        tbAddress.Size = new System.Drawing.Size(118, 20);
        tbAddress.TabIndex = 16;
        tbAddress.Text = "photo-mailer.example";
        chbOnlinePictureActive.AutoSize = true;
        chbOnlinePictureActive.Location = new System.Drawing.Point(9, 23);
        chbOnlinePictureActive.Name = "chbOnlinePictureActive";
        chbOnlinePictureActive.Size = new System.Drawing.Size(123, 17);
        chbOnlinePictureActive.TabIndex = 17;
        chbOnlinePictureActive.Text = "Funktion verwenden";
        chbOnlinePictureActive.UseVisualStyleBackColor = true;
        cbUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cbUser.FormattingEnabled = true;
        cbUser.Location = new System.Drawing.Point(9, 153);
        cbUser.Name = "cbUser";
        cbUser.Size = new System.Drawing.Size(234, 21);
        cbUser.TabIndex = 19;
        label8.AutoSize = true;
        label8.Location = new System.Drawing.Point(6, 138);
        label8.Name = "label8";
        label8.Size = new System.Drawing.Size(73, 13);
        label8.TabIndex = 18;
        label8.Text = "SW Benutzer:";
        groupBox1.Controls.Add(chbOnlinePictureActive);
        groupBox1.Controls.Add(cbUser);
        groupBox1.Controls.Add(label8);
        groupBox1.Controls.Add(label5);
        groupBox1.Controls.Add(cbMailField);
        groupBox1.Controls.Add(numLinkValid);
        groupBox1.Controls.Add(label4);
        groupBox1.Location = new System.Drawing.Point(3, 3);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new System.Drawing.Size(255, 187);
        groupBox1.TabIndex = 20;
        groupBox1.TabStop = false;
        groupBox1.Text = "Allgemein";
        groupBox2.Controls.Add(tbMailFromName);
        groupBox2.Controls.Add(label13);
        groupBox2.Controls.Add(label2);
        groupBox2.Controls.Add(label1);
        groupBox2.Controls.Add(tbAddress);
        groupBox2.Controls.Add(tbSubject);
        groupBox2.Controls.Add(tbMailFrom);
        groupBox2.Controls.Add(label3);
        groupBox2.Controls.Add(tbMailBody);
        groupBox2.Controls.Add(lbAt);
        groupBox2.Location = new System.Drawing.Point(275, 3);
        groupBox2.Name = "groupBox2";
        groupBox2.Size = new System.Drawing.Size(363, 560);
        groupBox2.TabIndex = 21;
        groupBox2.TabStop = false;
        groupBox2.Text = "Mail";
        groupBox3.Controls.Add(tbTestMailAddr);
        groupBox3.Controls.Add(label7);
        groupBox3.Controls.Add(btnTestMail);
        groupBox3.Location = new System.Drawing.Point(3, 202);
        groupBox3.Name = "groupBox3";
        groupBox3.Size = new System.Drawing.Size(255, 107);
        groupBox3.TabIndex = 22;
        groupBox3.TabStop = false;
        groupBox3.Text = "Testfunktion";
        groupBox4.Controls.Add(panel1);
        groupBox4.Location = new System.Drawing.Point(656, 3);
        groupBox4.Name = "groupBox4";
        groupBox4.Padding = new System.Windows.Forms.Padding(10, 5, 10, 10);
        groupBox4.Size = new System.Drawing.Size(350, 560);
        groupBox4.TabIndex = 46;
        groupBox4.TabStop = false;
        groupBox4.Text = "Variable Mail Felder";
        groupBox5.Controls.Add(pnMailServerContainer);
        groupBox5.Controls.Add(chbCustomerMailServer);
        groupBox5.Location = new System.Drawing.Point(3, 322);
        groupBox5.Name = "groupBox5";
        groupBox5.Size = new System.Drawing.Size(255, 241);
        groupBox5.TabIndex = 47;
        groupBox5.TabStop = false;
        groupBox5.Text = "Mailserver";
        pnMailServerContainer.Controls.Add(tbPassword);
        pnMailServerContainer.Controls.Add(tbHost);
        pnMailServerContainer.Controls.Add(label9);
        pnMailServerContainer.Controls.Add(label10);
        pnMailServerContainer.Controls.Add(tbUser);
        pnMailServerContainer.Controls.Add(label11);
        pnMailServerContainer.Controls.Add(label12);
        pnMailServerContainer.Controls.Add(tbPort);
        pnMailServerContainer.Enabled = false;
        pnMailServerContainer.Location = new System.Drawing.Point(6, 51);
        pnMailServerContainer.Name = "pnMailServerContainer";
        pnMailServerContainer.Size = new System.Drawing.Size(243, 170);
        pnMailServerContainer.TabIndex = 47;
        tbPassword.Location = new System.Drawing.Point(2, 134);
        tbPassword.Name = "tbPassword";
        tbPassword.Size = new System.Drawing.Size(235, 20);
        tbPassword.TabIndex = 35;
        tbPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        tbPassword.UseSystemPasswordChar = true;
        tbHost.Location = new System.Drawing.Point(2, 22);
        tbHost.Name = "tbHost";
        tbHost.Size = new System.Drawing.Size(235, 20);
        tbHost.TabIndex = 29;
        tbHost.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        label9.AutoSize = true;
        label9.Location = new System.Drawing.Point(4, 119);
        label9.Name = "label9";
        label9.Size = new System.Drawing.Size(53, 13);
        label9.TabIndex = 34;
        label9.Text = "Password";
        label10.AutoSize = true;
        label10.Location = new System.Drawing.Point(4, 7);
        label10.Name = "label10";
        label10.Size = new System.Drawing.Size(29, 13);
        label10.TabIndex = 28;
        label10.Text = "Host";
        tbUser.Location = new System.Drawing.Point(2, 98);
        tbUser.Name = "tbUser";
        tbUser.Size = new System.Drawing.Size(235, 20);
        tbUser.TabIndex = 33;
        tbUser.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        label11.AutoSize = true;
        label11.Location = new System.Drawing.Point(4, 45);
        label11.Name = "label11";
        label11.Size = new System.Drawing.Size(26, 13);
        label11.TabIndex = 30;
        label11.Text = "Port";
        label12.AutoSize = true;
        label12.Location = new System.Drawing.Point(4, 83);
        label12.Name = "label12";
        label12.Size = new System.Drawing.Size(29, 13);
        label12.TabIndex = 32;
        label12.Text = "User";
        tbPort.Location = new System.Drawing.Point(2, 60);
        tbPort.Name = "tbPort";
        tbPort.Size = new System.Drawing.Size(235, 20);
        tbPort.TabIndex = 31;
        tbPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        chbCustomerMailServer.AutoSize = true;
        chbCustomerMailServer.Location = new System.Drawing.Point(9, 22);
        chbCustomerMailServer.Name = "chbCustomerMailServer";
        chbCustomerMailServer.Size = new System.Drawing.Size(113, 17);
        chbCustomerMailServer.TabIndex = 48;
        chbCustomerMailServer.Text = "Eigener Mailserver";
        chbCustomerMailServer.UseVisualStyleBackColor = true;
        chbCustomerMailServer.CheckedChanged += new System.EventHandler(chbCustomerMailServer_CheckedChanged);
        lbAt.AutoSize = true;
        lbAt.Location = new System.Drawing.Point(217, 45);
        lbAt.Name = "lbAt";
        lbAt.Size = new System.Drawing.Size(18, 13);
        lbAt.TabIndex = 46;
        lbAt.Text = "@";
        tbMailFromName.Location = new System.Drawing.Point(9, 86);
        tbMailFromName.Name = "tbMailFromName";
        tbMailFromName.Size = new System.Drawing.Size(209, 20);
        tbMailFromName.TabIndex = 48;
        tbMailFromName.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        label13.AutoSize = true;
        label13.Location = new System.Drawing.Point(6, 71);
        label13.Name = "label13";
        label13.Size = new System.Drawing.Size(81, 13);
        label13.TabIndex = 47;
        label13.Text = "Absendername:";
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = System.Drawing.Color.White;
        Controls.Add(groupBox5);
        Controls.Add(groupBox4);
        Controls.Add(groupBox3);
        Controls.Add(groupBox2);
        Controls.Add(groupBox1);
        Name = "ucOnlinePicture";
        Size = new System.Drawing.Size(1199, 683);
        ((System.ComponentModel.ISupportInitialize)numLinkValid).EndInit();
        panel1.ResumeLayout(performLayout: false);
        ((System.ComponentModel.ISupportInitialize)dgvFields).EndInit();
        groupBox1.ResumeLayout(performLayout: false);
        groupBox1.PerformLayout();
        groupBox2.ResumeLayout(performLayout: false);
        groupBox2.PerformLayout();
        groupBox3.ResumeLayout(performLayout: false);
        groupBox3.PerformLayout();
        groupBox4.ResumeLayout(performLayout: false);
        groupBox5.ResumeLayout(performLayout: false);
        groupBox5.PerformLayout();
        pnMailServerContainer.ResumeLayout(performLayout: false);
        pnMailServerContainer.PerformLayout();
        ResumeLayout(performLayout: false);
    }
}

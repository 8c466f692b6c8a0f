/*
 * Edits a wallet configuration (mail sender, subject, body, mail column, test address, colors,
 * logo, back text, headline, four info fields and default validity) and stores it as JSON in a
 * service configuration record. LoadData reads fields and the stored record through DBWrapper on a
 * BackgroundWorker, then on completion builds the column names and calls InitUserControl, which
 * fills the controls and keeps a JSON snapshot of the loaded configuration. ConfigChanged and
 * SaveConfigAsync both copy the controls back into walletConfig first; the save also fetches a
 * client token when none is stored. SetServiceConfig must be called before LoadData, and LoadData
 * must have completed before SaveConfigAsync, which writes into the record it loaded.
 */
using SydaNix;
using SyvoRa.Properties;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Image = System.Drawing.Image;

namespace SyvoRa
{
    public partial class ucWallet : UserControl
    {
        #region public vars
       /// <summary>
       /// Null until loaded; replaced by BgWorker_DoWork, InitUserControl and SetOldConfig, and
       /// created on demand by SetCurrentConfig and btnLogo_Click.
       /// </summary>
       public SydaNix.WalletConfiguration walletConfig;
        #endregion
        #region private vars
        /// <summary>
        /// Record read in BgWorker_DoWork; SaveConfigAsync overwrites its value with the serialized
        /// walletConfig and saves it back.
        /// </summary>
        private SydaNix.C_DBServiceConfig walletConfigGeneral;
        /// <summary>
        /// Last entered placeholder target, set by tbMailFrom_Enter and used by
        /// listColumns_DoubleClick; null until one of those text boxes is entered.
        /// </summary>
        private TextBox focusedTextbox;
        /// <summary>
        /// Written on the worker thread in BgWorker_DoWork and read afterwards in the completed
        /// handler.
        /// </summary>
        private List<CustomerField> customerFields = new List<CustomerField>();
        private List<SystemField> systemFields = new List<SystemField>() ;
        /// <summary>
        /// Names shown in listColumns and offered in cbMailField, as given to InitUserControl.
        /// </summary>
        private List<string> columnNames = new List<string>();
        /// <summary>
        /// Set only by BgWorker_DoWork and passed to every IDCloudServices call.
        /// </summary>
        AdvancedSettings advancedSettings;
        /// <summary>
        /// An empty name makes GetClientToken return false, so a save without a stored token fails.
        /// </summary>
        private string commissionName = "";
        /// <summary>
        /// JSON of the configuration as loaded; base for ConfigChanged and source for SetOldConfig.
        /// </summary>
        private string loadedConfig = "";
        private string editedConfig = "";
        /// <summary>
        /// Set by InitUserControl; holds the enum default until then.
        /// </summary>
        private Lang lang;

        #endregion

        /// <summary>
        /// Passed to every DBWrapper created here; must be set through SetServiceConfig before
        /// loading or saving.
        /// </summary>
        private DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration;

        public ucWallet()
        {
            InitializeComponent();
        }
        public void SetServiceConfig(DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration)
        {
            this.serviceConfiguration = serviceConfiguration;
        }
        public void SetCommissionName(string commissionName)
        {
            this.commissionName = commissionName;
        }
        #region prepare and load
        public void LoadData()
        {
            // A new worker per call. When LoadData is called from the UI thread,
            // RunWorkerCompleted runs there, so only the completed handler may touch controls.
            BackgroundWorker bgWorker = new BackgroundWorker();
            bgWorker.DoWork += BgWorker_DoWork;
            bgWorker.RunWorkerCompleted += BgWorker_RunWorkerCompleted;
            bgWorker.RunWorkerAsync();
        }
        private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork arrives here; the controls are then left unchanged.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // Customer field names come first, then system fields as their enum names; this order
            // is the order in the list and the combo box.
            List<String> columns = new List<string>();
            foreach (CustomerField c in customerFields)
            {
                columns.Add(c.name);
            }
            foreach (SystemField s in systemFields)
            {
                columns.Add(s.systemField.ToString());
            }
            // Always German here; InitUserControl serializes walletConfig again as the new
            // snapshot.
            InitUserControl(commissionName, columns, walletConfig, Lang.DE);
        }
        private void BgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Customer fields come through the wrapper built with false; version, system fields
            // and both configurations come through the one built with true.
            DBWrapper dbWrapperRead = new DBWrapper(serviceConfiguration, false);
            DBWrapper dbWrapperWrite = new DBWrapper(serviceConfiguration, true);

            int dbVersion = dbWrapperWrite.GetDBVersion();
            systemFields = dbWrapperWrite.GetSystemFields(dbVersion);
            customerFields = dbWrapperRead.GetCustomerFields();
            walletConfigGeneral = dbWrapperWrite.GetServiceConfiguration(SydaNix.DBServiceConfig.wallet);
            walletConfig = FunctionsWrapper.GetWalletConfiguration(walletConfigGeneral);
            // Snapshot taken before any edit, so ConfigChanged can detect changes.
            loadedConfig = JsonConvert.SerializeObject(walletConfig);
            advancedSettings = dbWrapperWrite.GetSystemConfiguration().advancedSettings;
        }

        

        /// <summary>
        /// Shared Paint handler of panel5 and panel4: draws a light gray border with corners of a
        /// 10 pixel arc box. GraphicsPath joins consecutive arcs with straight lines, forming the
        /// top, right and bottom edges. For a 570 by 530 panel the right arcs start at x = 570 - 10
        /// - 2 = 558 and end at 568, so the one pixel pen stays inside the client area.
        /// </summary>
        private void panel5_Paint(object sender, PaintEventArgs e)
        {
            System.Windows.Forms.Control control = sender as System.Windows.Forms.Control;
            const int radius = 10;

            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

            using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
            using (System.Drawing.Pen pen = new System.Drawing.Pen(Color.LightGray, 1))
            {
                gp.AddArc(0, 0, radius, radius, 180, 90);
                gp.AddArc(control.Width - radius - 2, 0, radius, radius, 270, 90);
                gp.AddArc(control.Width - radius - 2, control.Height - radius - 2, radius, radius, 0, 90);
                gp.AddArc(0, control.Height - radius - 2, radius, radius, 90, 90);
                // Left edge, from the bottom-left arc up to (0, 5), where the first arc starts,
                // which closes the outline.
                gp.AddLine(0, control.Height - radius, 0, radius / 2);
                e.Graphics.DrawPath(pen, gp);
            }
        }
        
        /// <summary>
        /// Callers can also supply data directly; the configuration passed here becomes the
        /// snapshot that ConfigChanged compares against.
        /// </summary>
        public void InitUserControl(string commissionName, List<string> columnNames, WalletConfiguration walletConfiguration, Lang language)
        {
            lang = language;
            this.commissionName = commissionName;
            this.columnNames = columnNames;
            this.walletConfig = walletConfiguration;
            loadedConfig = JsonConvert.SerializeObject(walletConfig);
            InitControl();
        }
        private void InitControl()
        {
            #region initcontrol
            // Cleared first, because the main window loads again after the connection changes.
            this.listColumns.Items.Clear();
            // Both lists are rebuilt; the first combo entry is an empty string meaning no mail
            // column.
            cbMailField.Items.Clear();
            foreach (string name in this.columnNames)
            {
                this.listColumns.Items.Add(name);
            }
            cbMailField.Items.Add("");
            if (this.columnNames.Count > 0)
            {
                cbMailField.Items.AddRange(this.columnNames.ToArray());
            }
            

            #region userconfiguration
            if (this.walletConfig != null)
            {
                tbMailFrom.Text = this.walletConfig.mailFrom;
                tbSubject.Text = this.walletConfig.mailSubject;
                tbMailBody.Text = this.walletConfig.mailBody;
                // A stored column not found gives -1 and falls back to index 0, the empty entry.
                // Example: columns Name and Email with stored Email gives index 2, since the empty
                // entry sits at 0.
                cbMailField.SelectedIndex = cbMailField.FindStringExact(this.walletConfig.mailColumn) == -1 ? 0 : cbMailField.FindStringExact(this.walletConfig.mailColumn);
                this.tbTestMailAddr.Text = this.walletConfig.testMailAddr;
                this.pnLabelColor.BackColor = this.walletConfig.labelColor;
                this.pnTextColor.BackColor = this.walletConfig.textColor;
                this.pnBackgroundColor.BackColor = this.walletConfig.backgroundColor;

                try
                {
                    // Convert.FromBase64String throws on null or invalid text; the empty catch
                    // below then leaves the logo panel as it was.
                    byte[] imagebytes = Convert.FromBase64String(this.walletConfig.logoBase64);
                    if (imagebytes != null)
                    {
                        using (MemoryStream stream = new MemoryStream(imagebytes, 0, imagebytes.Length))
                        using (Image img = Image.FromStream(stream, true))
                        {
                            // Image.FromStream needs its stream open for the whole life of the
                            // image. The clone does not depend on the stream, so it outlives the
                            // using block. Decode errors (also of the Base64 text) are swallowed,
                            // and the panel then shows no logo.
                            pnLogo.BackgroundImage = ((Image)img.Clone());
                        }

                    }
                }
                catch (Exception ex)
                {
                }

                tbBackText.Text = this.walletConfig.backText;
                tbWalletName.Text = this.walletConfig.walletName;

                
                // The four info fields are used without null checks, so a loaded configuration
                // must contain all of them.
                cbInfo1.Checked = walletConfig.infoField1.isVisible;
                tbAlias1.Text = walletConfig.infoField1.Alias;
                tbInfo1.Text= walletConfig.infoField1.valueText;
                cbInfo2.Checked= walletConfig.infoField2.isVisible;
                tbAlias2.Text = walletConfig.infoField2.Alias;
                tbInfo2.Text = walletConfig.infoField2.valueText;
                cbInfo3.Checked= walletConfig.infoField3.isVisible;
                tbAlias3.Text = walletConfig.infoField3.Alias;
                tbInfo3.Text = walletConfig.infoField3.valueText;
                cbInfo4.Checked= walletConfig.infoField4.isVisible;
                tbAlias4.Text = walletConfig.infoField4.Alias;
                tbInfo4.Text = walletConfig.infoField4.valueText;

                // Called directly because setting Checked raises CheckedChanged only when the
                // value changes; this aligns each group box with its check box in every case.
                cbInfo1_CheckedChanged(cbInfo1, new EventArgs());
                cbInfo1_CheckedChanged(cbInfo2, new EventArgs());
                cbInfo1_CheckedChanged(cbInfo3, new EventArgs());
                cbInfo1_CheckedChanged(cbInfo4, new EventArgs());

                this.chbUseWallet.Checked = this.walletConfig.useFeature;
                // NumericUpDown.Value throws ArgumentOutOfRangeException outside the designer
                // range of 1 to 10.
                this.nValidYears.Value = this.walletConfig.defaultValidInYears;


            }
            else {
                // Without a configuration only the colors get defaults; texts keep their previous
                // content.
                this.pnLabelColor.BackColor = Color.Blue;
                this.pnTextColor.BackColor = Color.Black;
                this.pnBackgroundColor.BackColor = Color.LightGray;
            }
           
            #endregion
            #endregion
            #region Language
            #region Options
            // Only these captions are localized; info, color, logo, validity and back text labels
            // keep their designer text.
            this.lbOptions.Text = Locale.GetString(Command.Options, lang);
            this.lbMail.Text = Locale.GetString(Command.Mail, lang);
            this.chbUseWallet.Text = Locale.GetString(Command.FeatureActive, lang);
            this.lbMailField.Text = Locale.GetString(Command.FieldMail, lang);
            this.lbTestMailAddr.Text = Locale.GetString(Command.TestMail, lang);
            this.btnTestMail.Text = Locale.GetString(Command.SendTestMail, lang);
            this.lbFrom.Text = Locale.GetString(Command.MailFrom, lang);
            this.lbSubject.Text = Locale.GetString(Command.MailSubject, lang);
            this.lbBody.Text = Locale.GetString(Command.MailBody, lang);
            this.lbDoubleClick.Text = Locale.GetString(Command.DoubleClickPlaceholder, lang);
            this.lbWalletHeadline.Text= Locale.GetString(Command.walletHeader, lang);
            #endregion
            #endregion
        }
        #endregion
        #region save
        /// <summary>
        /// Side effect: walletConfig is overwritten from the controls, or created. Both sides are
        /// serializations of the same type, so a single edited subject already makes the strings
        /// differ.
        /// </summary>
        public bool ConfigChanged()
        {
            SetCurrentConfig();
            editedConfig = JsonConvert.SerializeObject(walletConfig);
            return !loadedConfig.Equals(editedConfig);
        }
        /// <summary>
        /// Leaves token and logoBase64 as they are; the logo is written straight into walletConfig
        /// by btnLogo_Click.
        /// </summary>
        private void SetCurrentConfig()
        {
            if (this.walletConfig == null)
            {
                this.walletConfig = new SydaNix.WalletConfiguration();
            }
            this.walletConfig.mailFrom = tbMailFrom.Text;
            this.walletConfig.mailSubject = tbSubject.Text;
            this.walletConfig.mailBody = tbMailBody.Text;
            // An empty or null combo text is stored as an empty string.
            this.walletConfig.mailColumn = string.IsNullOrEmpty(cbMailField.Text) ? "" : cbMailField.Text;
            this.walletConfig.testMailAddr = tbTestMailAddr.Text;
            this.walletConfig.useFeature = chbUseWallet.Checked;
            // The control limits the value to 1 to 10, so the cast cannot overflow.
            this.walletConfig.defaultValidInYears = (int)this.nValidYears.Value;
            this.walletConfig.walletName = this.tbWalletName.Text;
            this.walletConfig.backText = this.tbBackText.Text;

            this.walletConfig.labelColor = pnLabelColor.BackColor;
            this.walletConfig.textColor = pnTextColor.BackColor;
            this.walletConfig.backgroundColor = pnBackgroundColor.BackColor;

            walletConfig.infoField1.isVisible = cbInfo1.Checked;
            walletConfig.infoField1.Alias = tbAlias1.Text;
            walletConfig.infoField1.valueText = tbInfo1.Text;
            walletConfig.infoField2.isVisible = cbInfo2.Checked;
            walletConfig.infoField2.Alias = tbAlias2.Text;
            walletConfig.infoField2.valueText = tbInfo2.Text;
            walletConfig.infoField3.isVisible = cbInfo3.Checked;
            walletConfig.infoField3.Alias = tbAlias3.Text;
            walletConfig.infoField3.valueText = tbInfo3.Text;
            walletConfig.infoField4.isVisible = cbInfo4.Checked;
            walletConfig.infoField4.Alias = tbAlias4.Text;
            walletConfig.infoField4.valueText = tbInfo4.Text;}
        /// <summary>
        /// With resetToOld the snapshot replaces walletConfig and is still written, without
        /// refreshing the controls. A missing token is fetched first; if that fails nothing is
        /// written and false is returned. loadedConfig is not updated after a save, so
        /// ConfigChanged keeps comparing with the original load.
        /// </summary>
        public async Task<bool> SaveConfigAsync(bool resetToOld = false)
        {
            if (resetToOld)
            {
                SetOldConfig();
            }
            else
            {
                SetCurrentConfig();
            }

            if (string.IsNullOrEmpty(this.walletConfig.token))
            {
                if (!await GetClientToken()) { return false; }
            }

            

            DBWrapper dbWrapperWrite = new DBWrapper(serviceConfiguration, true);
            this.walletConfigGeneral.value = JsonConvert.SerializeObject(this.walletConfig);
            dbWrapperWrite.SaveServiceConfig(this.walletConfigGeneral);
            return true;
        }

        private void SetOldConfig()
        {
            // Produces a new object, so changes made to the previous instance, including a newly
            // chosen logo, are dropped.
            this.walletConfig = (WalletConfiguration)JsonConvert.DeserializeObject(this.loadedConfig, typeof(WalletConfiguration));
        }
        /// <summary>
        /// Sends token, subject, sender and body to IDCloudServices.UpdateClientSettings; any
        /// exception is shown and gives false.
        /// </summary>
        private async Task<bool> UpdateClientSettingsOnline()
        {
            try
            {
                await IDCloudServices.UpdateClientSettings(this.walletConfig.token, this.walletConfig.mailSubject, this.walletConfig.mailFrom, this.walletConfig.mailBody, 0, advancedSettings, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }

        /// <summary>
        /// An empty commission name returns false without a message. An empty token from the
        /// service still returns true, leaving walletConfig.token unchanged.
        /// </summary>
        private async Task<bool> GetClientToken()
        {
            try
            {
                string commissionName = this.commissionName;
                if (commissionName == null || commissionName == "")
                {
                    return false;
                }
                var token = await IDCloudServices.GetClientToken(commissionName, advancedSettings);
                if (!string.IsNullOrEmpty(token))
                {
                    this.walletConfig.token = token;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }
        #endregion

        #region events
        /// <summary>
        /// Saves first, so the stored configuration and its token match what is on screen before
        /// the test mail is sent with walletConfig.token.
        /// </summary>
        private async void btnTestMail_Click(object sender, EventArgs e)
        {
            string testMailAddr = tbTestMailAddr.Text;
            if (string.IsNullOrEmpty(testMailAddr))
            {
                MessageBox.Show(Locale.GetString(Command.AddrMissing, lang));
                this.tbTestMailAddr.Focus();
                return;
            }
            if (!await this.SaveConfigAsync())
            {
                MessageBox.Show(Locale.GetString(Command.ERR_Saving, lang));
                return;
            }
            try
            {
                await SydaNix.IDCloudServices.SendTestEMailImg(this.walletConfig.token, testMailAddr, "Image", advancedSettings);
                MessageBox.Show(Locale.GetString(Command.TestMailSent, lang));
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        

        /// <summary>
        /// Inserts at the caret and does not replace a selection. Example: selected column Name,
        /// text "Hi " with caret at 3 gives "Hi %Name%" with caret at 9. The caret is saved first
        /// because assigning Text resets it.
        /// </summary>
        private void listColumns_DoubleClick(object sender, EventArgs e)
        {
            if (this.listColumns.SelectedItems.Count == 0) { return; }
            string toAdd = '%' + this.listColumns.SelectedItems[0].Text + '%';
            if (this.focusedTextbox != null)
            {
                int selStart = this.focusedTextbox.SelectionStart;
                this.focusedTextbox.Text = this.focusedTextbox.Text.Insert(this.focusedTextbox.SelectionStart, toAdd);
                this.focusedTextbox.SelectionStart = selStart + toAdd.Length;
                this.focusedTextbox.Focus();
            }
        }

        /// <summary>
        /// Shared Enter handler of the mail, info and back text boxes; the alias boxes don't use
        /// it, so entering them keeps the previous target.
        /// </summary>
        private void tbMailFrom_Enter(object sender, EventArgs e)
        {
            if (sender is TextBox)
            {
                switch ((sender as TextBox).Name)
                {
                    case "tbMailFrom": this.focusedTextbox = this.tbMailFrom; break;
                    case "tbSubject": this.focusedTextbox = this.tbSubject; break;
                    case "tbMailBody": this.focusedTextbox = this.tbMailBody; break;
                    case "tbInfo1": this.focusedTextbox = this.tbInfo1; break;
                    case "tbInfo2": this.focusedTextbox = this.tbInfo2; break;
                    case "tbInfo3": this.focusedTextbox = this.tbInfo3; break;
                    case "tbInfo4": this.focusedTextbox = this.tbInfo4; break;
                    case "tbBackText": this.focusedTextbox = this.tbBackText; break;
                    default:
                        break;
                }
            }
            else { this.focusedTextbox = null; }
        }

        /// <summary>
        /// One ColorDialog serves all three buttons, so it opens with the last chosen color; Cancel
        /// keeps the current one.
        /// </summary>
        private void btnLabelColor_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                this.pnLabelColor.BackColor = colorDialog1.Color;
            }
        }

        private void btnTextColor_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                this.pnTextColor.BackColor = colorDialog1.Color;
            }

        }

        private void btnBackgroundColor_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                this.pnBackgroundColor.BackColor = colorDialog1.Color;
            }
        }

        /// <summary>
        /// The chosen file is re-encoded as PNG, Base64 encoded and stored in walletConfig right
        /// away. Its MemoryStream stays open because the image shown still needs it. Unreadable
        /// images throw in Image.FromStream and only show a message.
        /// </summary>
        private void btnLogo_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Image Files (*.png) | *.png";
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        // Read into memory, so the file is not locked while the logo is shown.
                        Image img = Image.FromStream(new MemoryStream(File.ReadAllBytes(dialog.FileName)));
                        if (img != null)
                        {
                            pnLogo.BackgroundImage = img;
                            using (var ms = new MemoryStream())
                            {
                                var pngFormat = System.Drawing.Imaging.ImageFormat.Png;
                                img.Save(ms, pngFormat);
                                var base64String = Convert.ToBase64String(ms.ToArray());
                                if (this.walletConfig == null)
                                {
                                    this.walletConfig = new SydaNix.WalletConfiguration();
                                }
                                this.walletConfig.logoBase64 = base64String;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the four info check boxes; the sender's name selects the group box that
        /// follows its Checked state.
        /// </summary>
        private void cbInfo1_CheckedChanged(object sender, EventArgs e)
        {
            switch ((sender as CheckBox).Name)
            {
                case "cbInfo1":    this.groupBox1.Enabled = (sender as CheckBox).Checked; break;
                case "cbInfo2":    this.groupBox2.Enabled = (sender as CheckBox).Checked; break;
                case "cbInfo3":    this.groupBox3.Enabled = (sender as CheckBox).Checked; break;
                case "cbInfo4":    this.groupBox4.Enabled = (sender as CheckBox).Checked; break;
            }
        }
        #endregion
    }
}

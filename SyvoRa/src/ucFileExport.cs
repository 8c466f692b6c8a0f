/*
 * Edits a file-export configuration in a Windows Forms control. SetConfig loads the field lists
 * and card types into two grids. If settings are given, it then copies them into the checkboxes,
 * text boxes and combo boxes and ticks the grid rows they name. SaveSettings reads the same
 * controls back into a new ExportSettings object, so it can only report rows that SetConfig has
 * added. Each grid row carries its identity in Tag: a field name string in dgvFields and a card
 * type object in dgvCardtypes. Both loading and saving match rows through these tags, not through
 * the displayed text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;

namespace SyvoRa
{
  public partial class ucFileExport : UserControl
  {
    private DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration;
    private List<DRAROTIA.Core.Database.Models.CustomerField> customerFields = new List<DRAROTIA.Core.Database.Models.CustomerField>();
    private List<DRAROTIA.Core.Database.Models.SystemField> systemFields = new List<DRAROTIA.Core.Database.Models.SystemField>();
    private List<DRAROTIA.Core.Models.IDO360_CardType> cardtypes = new List<DRAROTIA.Core.Models.IDO360_CardType>();
    SydaNix.ExportSettings exportSettings = new SydaNix.ExportSettings();

    public ucFileExport()
    {
      InitializeComponent();
    }

    public void SetServiceConfig(DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration)
    {
      this.serviceConfiguration = serviceConfiguration;
    }

    /// <summary>
    /// Replaces the stored lists and settings and rebuilds both grids from scratch, so a second
    /// call drops any unsaved ticks. Customer fields come before system fields. Every new row
    /// starts with both boxes unchecked, which SaveSettings relies on when it casts the cell values
    /// to bool.
    /// </summary>
    public void SetConfig(List<DRAROTIA.Core.Database.Models.CustomerField> customerFields, List<DRAROTIA.Core.Database.Models.SystemField> systemFields, List<DRAROTIA.Core.Models.IDO360_CardType> cardTypes, SydaNix.ExportSettings export)
    {
      this.customerFields = customerFields;
      this.systemFields = systemFields;
      this.cardtypes = cardTypes;
      this.exportSettings = export;

      dgvFields.SuspendLayout();
      dgvFields.Rows.Clear();
      foreach (DRAROTIA.Core.Database.Models.CustomerField field in customerFields)
      {
        dgvFields.Rows.Add(new object[] { field.name, false, false });
        dgvFields.Rows[dgvFields.Rows.Count - 1].Tag = field.name;
      }

      foreach (DRAROTIA.Core.Database.Models.SystemField sField in systemFields)
      {
        dgvFields.Rows.Add(new object[] { sField.systemField.ToString(), false, false });
        dgvFields.Rows[dgvFields.Rows.Count - 1].Tag = sField.systemField.ToString();
      }
      dgvFields.ResumeLayout(false);
      dgvFields.PerformLayout();


      dgvCardtypes.SuspendLayout();
      dgvCardtypes.Rows.Clear();
      // Row 0 stands for records without a card type and is tagged with a card type whose id is 0,
      // so a stored id of 0 ticks it and ticking it saves 0.
      dgvCardtypes.Rows.Add(new object[] { "-- Ohne Ausweistyp --", false });
      dgvCardtypes.Rows[0].Tag = new DRAROTIA.Core.Models.IDO360_CardType() { cardTypeId = 0 };
      foreach (DRAROTIA.Core.Models.IDO360_CardType type in cardtypes)
      {
        dgvCardtypes.Rows.Add(new object[] { type.name, false });
        dgvCardtypes.Rows[dgvCardtypes.Rows.Count - 1].Tag = type;
      }
      dgvCardtypes.ResumeLayout(false);
      dgvCardtypes.PerformLayout();

      if (exportSettings != null)
      {
        chbActive.Checked = exportSettings.active;
        tbExportFile.Text = exportSettings.exportFileName;
        chbAddHeader.Checked = exportSettings.addHeader;
        // textFormat is an index into the encoder list: 0 is UTF-8, 1 is ANSI and 2 is ISO-8859-1.
        cbEncoder.SelectedIndex = exportSettings.textFormat;
        chbOnInsert.Checked = exportSettings.onInsert;
        chbOnUpdate.Checked = exportSettings.onUpdate;
        chbOnDelete.Checked = exportSettings.onDelete;
        tbSeparator.Text = exportSettings.separator;

        chbExportmage.Checked = exportSettings.exportImage;
        tbImageDir.Text = exportSettings.exportImgDir;
        tbImageName.Text = exportSettings.exportImgName;
        // FindStringExact returns -1 when the stored text is neither .jpeg nor .png, and that
        // leaves the format combo with no selection.
        cbImgFormat.SelectedIndex = cbImgFormat.FindStringExact(exportSettings.imgFormat);

        // A row is ticked only when its tag exactly equals a stored name, case included; stored
        // names with no matching row are ignored.
        foreach (DataGridViewRow row in dgvFields.Rows)
        {
          string fName = (string)row.Tag;
          foreach (string name in exportSettings.onUpdateFields)
          {
            if (fName.Equals(name))
            {
              row.Cells["OnUpdate"].Value = true;
              break;
            }
          }
          foreach (string name in exportSettings.exportFields)
          {
            if (fName.Equals(name))
            {
              row.Cells["Export"].Value = true;
              break;
            }
          }
        }

        // Matches rows by card type id; for example, stored ids [0, 5] tick the placeholder row
        // and the row whose type has id 5.
        foreach (DataGridViewRow row in dgvCardtypes.Rows)
        {
          DRAROTIA.Core.Models.IDO360_CardType type = (DRAROTIA.Core.Models.IDO360_CardType)row.Tag;
          foreach (int typeID in exportSettings.cardtypes)
          {
            if (type.cardTypeId == typeID)
            {
              row.Cells["colIsActive"].Value = true;
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds a fresh settings object from the current control state rather than changing the one
    /// passed to SetConfig.
    /// </summary>
    public SydaNix.ExportSettings SaveSettings()
    {
      SydaNix.ExportSettings result = new SydaNix.ExportSettings();

      result.active = chbActive.Checked;
      result.exportFileName = tbExportFile.Text;
      result.addHeader = chbAddHeader.Checked;
      // With nothing selected, SelectedIndex is -1 and cbImgFormat.Text is empty, and these values
      // are saved unchanged.
      result.textFormat = cbEncoder.SelectedIndex;
      result.onInsert = chbOnInsert.Checked;
      result.onUpdate = chbOnUpdate.Checked;
      result.onDelete = chbOnDelete.Checked;

      result.exportImage = chbExportmage.Checked;
      result.exportImgDir = tbImageDir.Text;
      result.exportImgName = tbImageName.Text;
      result.imgFormat = cbImgFormat.Text;

      result.onUpdateFields = new List<string>();
      result.exportFields = new List<string>();
      // Names are collected in grid order, customer fields first, and one row can land in both
      // lists.
      foreach (DataGridViewRow row in dgvFields.Rows)
      {
        string fName = (string)row.Tag;
        bool onUpdate = (bool)row.Cells["OnUpdate"].Value;
        bool export = (bool)row.Cells["Export"].Value;
        if (onUpdate)
        {
          result.onUpdateFields.Add(fName);
        }
        if (export)
        {
          result.exportFields.Add(fName);
        }
      }

      result.cardtypes = new List<int>();
      foreach (DataGridViewRow row in dgvCardtypes.Rows)
      {
        int typeId = ((DRAROTIA.Core.Models.IDO360_CardType)row.Tag).cardTypeId;
        if ((bool)row.Cells["colIsActive"].Value)
        {
          result.cardtypes.Add(typeId);
        }
      }

      result.separator = tbSeparator.Text;

      return result;
    }

    private void btnBrowseDir_Click(object sender, EventArgs e)
    {
      using (FolderBrowserDialog fbd = new FolderBrowserDialog())
      {
        if (fbd.ShowDialog() == DialogResult.OK)
        {
          // Stores the chosen folder path in the export file box, replacing its text; cancelling
          // the dialog leaves the text unchanged.
          tbExportFile.Text = fbd.SelectedPath;
        }
      }
    }

    private void btnBrowseImageDir_Click(object sender, EventArgs e)
    {
      using (FolderBrowserDialog fbd = new FolderBrowserDialog())
      {
        if (fbd.ShowDialog() == DialogResult.OK)
        {
          tbImageDir.Text = fbd.SelectedPath;
        }
      }
    }

    /// <summary>
    /// The message says nothing is exported when no card type row is active; this control itself
    /// only saves the ticked ids.
    /// </summary>
    private void btnCardtypesHelp_Click(object sender, EventArgs e)
    {
      MessageBox.Show("Datensatz, der dem Ausweistyp zugeordnet ist (kein Ausweistyp = auch Zuordnung), wird exportiert" + Environment.NewLine +
        "Wenn kein einziger Wert hier auf aktiv gesetzt wird, findet kein Export statt.");
    }

    private void btnFieldsHelp_Click(object sender, EventArgs e)
    {
      MessageBox.Show("Feldname: Feld der aktiven Verbinung" + Environment.NewLine +
        "Export auslösen: Wenn Auslöser -Datensatz ändern-, kann zusätzlich als Bedingung gesetzt werden" + Environment.NewLine +
        "Wert exportieren: Wert tatsächlich exportieren?" + Environment.NewLine);
    }

    private void btnImageNameHelp_Click(object sender, EventArgs e)
    {
      // tbImageName is saved exactly as typed, including any bracketed field-name placeholders
      // this message describes.
      MessageBox.Show("Name: [Feldname] fügt dynamisch den Wert des Datensatzes ein." + Environment.NewLine +
        "z.B. [Personalnummer]_Foto, Format png. Name der Bilddatei: 1234_Foto.png ");
    }
  }
}

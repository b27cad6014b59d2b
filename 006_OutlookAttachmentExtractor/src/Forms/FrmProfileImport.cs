/*
 * Lets the user map the columns of a CSV file to profile properties and import them. Once the form
 * is shown it asks for a file, and ReadCSVFile builds the grid: row 0 holds one drop-down of
 * property captions per column, and the rows below show the file's lines read-only. Editing the
 * delimiter rereads the file, ticking the caption box maps matching columns, and OK turns every
 * mapped column into a ColumnInfo for an Importer to save.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using OAEShared;
using System.Drawing;

namespace OutlookAttachmentExtractor.Forms
{
    public partial class frmProfileImport : Form
    {
        #region private fields

        private List<string[]> _rows;
        /// <summary>
        /// Starts true so that setting the default delimiter in the constructor does not fire
        /// tbDelimiter_TextChanged into ReadCSVFile before any file has been chosen.
        /// </summary>
        private bool _loading = true;

        #endregion

        #region c'tor

        /// <summary>
        /// Konstruktor
        /// </summary>
        public frmProfileImport()
        {
            InitializeComponent();

            // Schriftart setzen (wg. Windows XP - FormsFont)
            this.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);

            _loading = true;
            tbDelimiter.Text = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            _loading = false;
        }

        #endregion

        private void frmProfileImport_Shown(object sender, EventArgs e)
        {
            if (dlgOpenFile.ShowDialog() != DialogResult.OK)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return;
            }

            ReadCSVFile();
        }

        private void ReadCSVFile()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Only the first character of the delimiter box counts, so "; " splits on ';'. An
                // empty box falls back to the first character of the culture's list separator.
                _rows = Importer.ReadFromCSVFile(new CSVSettings()
                {
                    Delimiter = String.IsNullOrEmpty(tbDelimiter.Text) == true ? CultureInfo.CurrentCulture.TextInfo.ListSeparator[0] : tbDelimiter.Text[0],
                    FirstRowContainsCaptions = this.chkFirstRowContainsCaptions.Checked,
                    FileName = dlgOpenFile.FileName
                });

                this.dgvMain.EditMode = DataGridViewEditMode.EditOnEnter;
                // Clearing the columns also drops the row-0 combo cells, so rereading the file
                // discards any mappings already chosen.
                this.dgvMain.Columns.Clear();
                // Row 0 holds the mapping drop-downs and row i+1 shows _rows[i], so three CSV
                // lines give four grid rows.
                this.dgvMain.RowCount = _rows.Count + 1;

                // Adds one column per field of the widest line. With no lines at all, Max throws
                // and the catch below reports the read error.
                for (int i = 0; i < _rows.Max(r => r.Length); i++)
                {
                    this.dgvMain.Columns.Add(String.Format("column{0}", i + 1), String.Format("{0} {1}", GlobalStrings.Spalte, i + 1));

                    // Items are added in enum order, which btnOk_Click relies on when it turns an
                    // item's index back into a ProfileProperties value.
                    DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
                    cell.DropDownWidth = 500;

                    foreach (ColumnInfo.ProfileProperties prop in Enum.GetValues(typeof(ColumnInfo.ProfileProperties)))
                    {
                        cell.Items.Add(ColumnInfo.GetPropertyCaption(prop));
                    };

                    this.dgvMain.Rows[0].Cells[i] = cell;

                    this.dgvMain.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }
                for (int i = 0; i < _rows.Count; i++)
                {
                    DataGridViewRow row = this.dgvMain.Rows[i + 1];
                    String[] values = _rows[i];
                    row.SetValues(values);
                    this.dgvMain.Rows[i + 1].ReadOnly = true;
                }
                this.dgvMain.Columns.RemoveAt(this.dgvMain.ColumnCount - 1);

            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
                MessageBox.Show(GlobalStrings.FehlerBeimLesenDerCsvDatei + ": " + ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Commits a drop-down that is still being edited, so that its choice is in cell.Value
            // before the loop reads it.
            this.dgvMain.EndEdit();
            try
            {
                List<ColumnInfo> settings = new List<ColumnInfo>();

                for (int col = 0; col < this.dgvMain.ColumnCount; col++)
                {
                    DataGridViewComboBoxCell cell = this.dgvMain.Rows[0].Cells[col] as DataGridViewComboBoxCell;
                    // Columns left unmapped (null, or "" once the combo box editor has visited the cell) are not imported.
                    if (string.IsNullOrEmpty(cell.Value as string)) continue;
                    ColumnInfo colInfo = new ColumnInfo();
                    // The caption's position in the item list is cast to the enum. This matches
                    // only while the ProfileProperties values run from zero without gaps.
                    colInfo.Property = (ColumnInfo.ProfileProperties)cell.Items.IndexOf(cell.Value);
                    // Skips the first parsed line when it holds captions, then takes each line's
                    // field at this column index. A line too short for the index throws and ends
                    // in the save error message.
                    colInfo.Values = _rows.Skip(chkFirstRowContainsCaptions.Checked ? 1 : 0).Select(r => r[col]).ToList();
                    settings.Add(colInfo);
                }

                Importer importer = new Importer(DateTime.Now);
                importer.AddProfiles(settings);
                importer.Save();

                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
                MessageBox.Show(GlobalStrings.FehlerBeimSpeichernDerProfile + ": " + ex.Message);
            }
            finally
            {
                // Closes in every case; only a successful save sets DialogResult.OK beforehand.
                this.Close();
            }
        }

        private void dgvMain_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            Boolean bValidCell = e.RowIndex != -1 && e.ColumnIndex != -1;
            DataGridView dataGridView = sender as DataGridView;
            if (dataGridView.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn && bValidCell)
            {
                dataGridView.BeginEdit(true);
                ((ComboBox)dataGridView.EditingControl).DroppedDown = true;
            }
        }

        /// <summary>
        /// Rereads the file on every edit of the delimiter box once construction has finished.
        /// </summary>
        private void tbDelimiter_TextChanged(object sender, EventArgs e)
        {
            if (_loading != true)
            {
                ReadCSVFile();
            }
        }

        /// <summary>
        /// Grays the first data row when it counts as captions. When the box is ticked, the handler
        /// preselects the mapping for each unmapped column whose first-row text equals a property
        /// caption exactly. Unticking the box only restores the text colour.
        /// </summary>
        private void chkFirstRowContainsCaptions_CheckedChanged(object sender, EventArgs e)
        {
            if (dgvMain.RowCount > 1)
            {
                dgvMain.Rows[1].DefaultCellStyle.ForeColor = this.chkFirstRowContainsCaptions.Checked ? Color.Gray : Color.Black;

                if (this.chkFirstRowContainsCaptions.Checked == true)
                {
                    for (int col = 0; col < this.dgvMain.ColumnCount; col++)
                    {
                        DataGridViewComboBoxCell cell = this.dgvMain.Rows[0].Cells[col] as DataGridViewComboBoxCell;
                        if (!string.IsNullOrEmpty(cell.Value as string)) continue;

                        if (Enum.GetValues(typeof(ColumnInfo.ProfileProperties)).Cast<ColumnInfo.ProfileProperties>().Any(p => Object.Equals(dgvMain.Rows[1].Cells[col].Value, ColumnInfo.GetPropertyCaption(p))))
                        {
                            cell.Value = dgvMain.Rows[1].Cells[col].Value;
                        }
                    }
                }
            }
        }
    }
}

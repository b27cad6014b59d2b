/*
 * Dialog that loads the last saved link-editing settings into its controls, lets the user pick
 * folders, text and size filters, a date period and a task, and then runs or previews that task.
 * On Preview or Execute, GetLinkFileEditingInfo builds a fresh LinkEditingInfo from the controls,
 * Execute saves it, checks the path parts for the path task, and opens frmLinkEditorProgress. The
 * _folders list holds the chosen folder paths and is shown in lvFolders. The caller sets the Task
 * property before showing the form, and it picks the task radio button on load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OAEShared;

namespace OutlookAttachmentExtractor.Forms
{
  public partial class frmLinkEditor : Form
  {
    #region Class methods

    public frmLinkEditor()
    {
      this.InitializeComponent();
    }

    #endregion

  #region Event handlers

    /// <summary>
    /// The remove button starts disabled because no folder is selected yet.
    /// </summary>
    private void FrmLinkEditor_Load(object sender, EventArgs e)
    {
      this.btnRemoveFolder.Enabled = false;

      // The settings of the last run, or the defaults before the first one.
      var leInfo = LinkEditingInfo.Load() ?? new LinkEditingInfo();

      this.rbtnAllFolders.Checked               =  leInfo.FolderSource.Source   ==  FolderSource.Sources.allFolders;
      this.rbtnSomeFolders.Checked              =  leInfo.FolderSource.Source   ==  FolderSource.Sources.someFolders;

      this.chkIncludeEmailSubfolders.Checked    =  leInfo.FolderSource.IncludeSubFolders;
      // The saved folders are copied into _folders and then shown in the list view.
      this._folders.AddRange(leInfo.FolderSource.Folders);
      this.FillFolderList();

      this.vwFilterSenderName.FilterTextC       =  leInfo.Filter.Sender;
      this.vwFilterSenderName.FilterTextDNC     =  leInfo.Filter.SenderNameDNC;
      this.vwFilterSenderAddress.FilterTextC    =  leInfo.Filter.Address;
      this.vwFilterSenderAddress.FilterTextDNC  =  leInfo.Filter.SenderAddressDNC;

      this.vwFilterRecipientName.FilterTextC    =  leInfo.Filter.RecipientName;
      this.vwFilterRecipientName.FilterTextDNC  =  leInfo.Filter.RecipientNameDNC;
      this.vwFilterRecipientAddress.FilterTextC =  leInfo.Filter.RecipientAddress;
      this.vwFilterRecipientAddress.FilterTextDNC= leInfo.Filter.RecipientAddressDNC;

      this.vwFilterSubject.FilterTextC          =  leInfo.Filter.Subject;
      this.vwFilterSubject.FilterTextDNC        =  leInfo.Filter.SubjectDNC;

      this.vwFilterFileName.FilterTextC         =  leInfo.Filter.Filename;
      this.vwFilterFileName.FilterTextDNC       =  leInfo.Filter.FilenameDNC;

      this.vwFilterMessageHeader.FilterTextC    =  leInfo.Filter.MessageHeader;
      this.vwFilterMessageHeader.FilterTextDNC  =  leInfo.Filter.MessageHeaderDNC;

      this.vwFilterBody.FilterTextC             =  leInfo.Filter.Body;
      this.vwFilterBody.FilterTextDNC           =  leInfo.Filter.BodyDNC;

      this.vwFilterFileSize.FileSizeFilter      =  leInfo.Filter.FileSize;

      this.chkEvaluateLeadingAndTrailingSpaces.Checked = leInfo.Filter.EvaluateLeadingAndTrailingSpaces;

      this.chkLimitPeriod.Checked               =  leInfo.Period.LimitPeriod;
      this.dtpFrom.Value                        =  leInfo.Period.DateFrom;
      this.dtpTo.Value                          =  leInfo.Period.DateTo;

      // The task radio buttons follow the Task property set by the caller, not a task read from
      // the saved settings.
      this.rbtnRestore.Checked                  =  this.Task == LinkEditingInfo.Tasks.RestoreAttachments;
      this.rbtnAdjustPath.Checked               =  this.Task == LinkEditingInfo.Tasks.AdjustPath;
      this.tbOldPathPart.Text                   =  leInfo.OldPathPart;
      this.tbNewPathPart.Text                   =  leInfo.NewPathPart;
      this.chkAdjustPathOnlyIfFileExists.Checked=  leInfo.AdjustPathOnlyIfFileExists;
    }

    private void BtnPreview_Click(object sender, EventArgs e)
    {
      this.Execute(true);
    }

    private void BtnExecute_Click(object sender, EventArgs e)
    {
      this.Execute(false);
    }

    /// <summary>
    /// Shared by Preview (preview true) and Execute (preview false). btnExecute has DialogResult
    /// OK, so when the form is shown as a dialog it closes after this returns, while Preview leaves
    /// it open.
    /// </summary>
    private void Execute(bool preview)
    {
      var lei = this.GetLinkFileEditingInfo();

      lei.StatusInfos.Clear();

      lei.Preview = preview;

      // Saving comes before the path check, so the current settings are kept even if the user then
      // stops the run.
      lei.Save();

      // The two path parts must end the same way: both with "/", both with "\", or neither with
      // any slash. For example, "C:\Old\" and "D:\New" fail all three tests.
      if (lei.Task == LinkEditingInfo.Tasks.AdjustPath)
      {
        var okPath1 =  lei.OldPathPart.EndsWith("/")
                      &&
                      lei.NewPathPart.EndsWith("/");
        var okPath2 =  lei.OldPathPart.EndsWith("\\")
                      &&
                      lei.NewPathPart.EndsWith("\\");
        var okPath3 =  !(lei.OldPathPart.EndsWith("/"))
                      &&
                      !(lei.OldPathPart.EndsWith("\\"))
                      &&
                      !(lei.NewPathPart.EndsWith("/"))
                      &&
                      !(lei.NewPathPart.EndsWith("\\"));

        var okPaths = okPath1
                      ||
                      okPath2
                      ||
                      okPath3;

        // A mismatch shows a Yes/No warning. Yes stops without opening the progress dialog, and No
        // continues anyway.
        if (!okPaths && MessageBox.Show(GlobalStrings.DasEndeDesZuErsetzendenPfadteils, GlobalStrings.Hinweis, MessageBoxButtons.YesNo) == DialogResult.Yes)
        {
          return;
        }
      }

      // The progress dialog gets only the preview flag and the task.
      using (var frm = new frmLinkEditorProgress { Preview = preview, Task =  lei.Task})
      {
        frm.ShowDialog();
      }

    }

    /// <summary>
    /// The nested initializers such as FolderSource = { ... } set properties on objects that the
    /// LinkEditingInfo constructor already made; they do not replace those objects. Choosing all
    /// folders forces IncludeSubFolders on. The folder list is a ToList copy, so later changes to
    /// _folders do not reach it. Any task other than Restore becomes AdjustPath.
    /// </summary>
    private LinkEditingInfo GetLinkFileEditingInfo()
      => new LinkEditingInfo
        {
          FolderSource =
          {
            Source             = this.rbtnAllFolders.Checked ? FolderSource.Sources.allFolders : FolderSource.Sources.someFolders,
            IncludeSubFolders  = this.chkIncludeEmailSubfolders.Checked || this.rbtnAllFolders.Checked,
            Folders            = this._folders.ToList()
          },
          Filter =
          {
            Sender                           = this.vwFilterSenderName.FilterTextC,
            SenderNameDNC                    = this.vwFilterSenderName.FilterTextDNC,
            Address                          = this.vwFilterSenderAddress.FilterTextC,
            SenderAddressDNC                 = this.vwFilterSenderAddress.FilterTextDNC,

            RecipientName                    = this.vwFilterRecipientName.FilterTextC,
            RecipientNameDNC                 = this.vwFilterRecipientName.FilterTextDNC,
            RecipientAddress                 = this.vwFilterRecipientAddress.FilterTextC,
            RecipientAddressDNC              = this.vwFilterRecipientAddress.FilterTextDNC,

            Subject                          = this.vwFilterSubject.FilterTextC,
            SubjectDNC                       = this.vwFilterSubject.FilterTextDNC,

            Filename                         = this.vwFilterFileName.FilterTextC,
            FilenameDNC                      = this.vwFilterFileName.FilterTextDNC,

            MessageHeader                    = this.vwFilterMessageHeader.FilterTextC,
            MessageHeaderDNC                 = this.vwFilterMessageHeader.FilterTextDNC,

            Body                             = this.vwFilterBody.FilterTextC,
            BodyDNC                          = this.vwFilterBody.FilterTextDNC,

            FileSize                         =  this.vwFilterFileSize.FileSizeFilter,

            EvaluateLeadingAndTrailingSpaces = this.chkEvaluateLeadingAndTrailingSpaces.Checked,

          },
          Period =
          {
            LimitPeriod  = this.chkLimitPeriod.Checked,
            DateFrom     = this.dtpFrom.Value,
            DateTo       = this.dtpTo.Value
          },
          Task                = this.rbtnRestore.Checked ? LinkEditingInfo.Tasks.RestoreAttachments : LinkEditingInfo.Tasks.AdjustPath,
          OldPathPart         = this.tbOldPathPart.Text,
          NewPathPart         = this.tbNewPathPart.Text,
          AdjustPathOnlyIfFileExists = this.chkAdjustPathOnlyIfFileExists.Checked
        };

    private void BtnSelectFolder_Click(object sender, EventArgs e)
    {
      // The wait cursor is put back in finally, even if the folder dialog throws.
      this.Cursor = Cursors.WaitCursor;

      try
      {
        using (var frm = new frmSelectEmailFolder())
        {
          // A folder is added only when the dialog ends with OK and the path is not already in the
          // list, which is an exact string comparison.
          if (frm.ShowDialog() == DialogResult.OK && !this._folders.Contains(frm.SelectedFolder))
          {
            this._folders.Add(frm.SelectedFolder);

            this.FillFolderList();
          }
        }
      }
      finally
      {
        this.Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Rebuilds the list view from _folders and skips blank or whitespace paths. The display text
    /// goes through ReplaceEntitiesWithSlashes, and the raw path is kept in Tag.
    /// </summary>
    private void FillFolderList()
    {
      this.lvFolders.Items.Clear();

      foreach (var path in this._folders.Where(s => !string.IsNullOrWhiteSpace(s)))
      {
        this.lvFolders.Items.Add(new ListViewItem(path.ReplaceEntitiesWithSlashes()) {Tag = path});
      }

      // Clearing the items drops any selection, so the remove button is disabled again.
      this.btnRemoveFolder.Enabled = false;
    }

    /// <summary>
    /// This runs only while the button is enabled, which means at least one item is selected. The
    /// entry in _folders at the same position as the selected item is removed first, while the item
    /// is still selected. If the item left the list view first, SelectedItems[0] would no longer
    /// point to it.
    /// </summary>
    private void BtnRemoveFolder_Click(object sender, EventArgs e)
    {
      this._folders.RemoveAt(this.lvFolders.SelectedItems[0].Index);
      this.lvFolders.Items.Remove(this.lvFolders.SelectedItems[0]);

      this.btnRemoveFolder.Enabled = this.lvFolders.SelectedItems.Count > 0;
    }

    /// <summary>
    /// Holds the chosen folder paths in the same order as the list view rows.
    /// </summary>
    private readonly List<string> _folders = new List<string>();

    private void LvFolders_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.btnRemoveFolder.Enabled = this.lvFolders.SelectedItems.Count > 0;
    }

    /// <summary>
    /// Both folder radio buttons share this handler. The folder list and its buttons are usable
    /// only when some folders are chosen.
    /// </summary>
    private void RbtnFolderSource_CheckedChanged(object sender, EventArgs e)
    {
      this.tpnlSelectedFolders.Enabled = this.rbtnSomeFolders.Checked;
    }


    /// <summary>
    /// The date pickers are enabled only while the period limit is checked.
    /// </summary>
    private void ChkLimitPeriod_CheckedChanged(object sender, EventArgs e)
    {
      this.tpnlSelectedPeriod.Enabled = this.chkLimitPeriod.Checked;
    }

    /// <summary>
    /// Both task radio buttons share this handler. The old and new path fields are usable only for
    /// the path task.
    /// </summary>
    private void RbtnTask_CheckedChanged(object sender, EventArgs e)
    {
      this.tpnlPaths.Enabled =  this.rbtnAdjustPath.Checked;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The caller sets this before the form loads. It chooses the task radio button shown at start
    /// and is not updated from the radio buttons afterwards.
    /// </summary>
    public LinkEditingInfo.Tasks Task { get; set; }

    #endregion
  }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using OAEShared;
using OAEShared.LinkFiles;
using static OAEShared.LinkFiles.LinkEditingStatusDisplay;

namespace OutlookAttachmentExtractor.Forms
{
    /// <summary>
    /// Hands the saved link editing run to the already running OAEProcessor through IPCInfo, shows
    /// its progress and then the result lists of LinkEditingInfo.json. Preview and Task only set
    /// the caption; the run itself reads them from the JSON file.
    /// </summary>
    public partial class frmLinkEditorProgress : Form
    {
        private bool _started;
        private bool _finished;
        private LinkEditingStatusDisplay _display;

        public bool Preview { get; set; }
        public LinkEditingInfo.Tasks Task { get; set; }

        public frmLinkEditorProgress()
        {
            InitializeComponent();
        }

        private void frmLinkEditorProgress_Load(object sender, EventArgs e)
        {
            var resources = new ComponentResourceManager(typeof(frmLinkEditorProgress));
            Text = resources.GetString("Task" + Task) + (Preview ? " - " + resources.GetString("Preview") : "");
            ShowResults(new List<LinkEditingStatusInfo>());
            // Clears flags left by an earlier run so a stale finished or cancel flag cannot end
            // this one at once.
            frmCatchUpProgress.ResetIPCInfo();
            tmrWait.Enabled = true;
        }

        private void tmrWait_Tick(object sender, EventArgs e)
        {
            // Claims the slot once no other process holds it; OAEProcessor runs the link editor at
            // its next tick.
            if (IPCInfo.CurrentProcess == IPCInfo.Processes.None)
            {
                tmrWait.Enabled = false;
                IPCInfo.CurrentProcess = IPCInfo.Processes.LinkEditor;
                _started = true;
                tmrProgress.Enabled = true;
            }
        }

        private void tmrProgress_Tick(object sender, EventArgs e)
        {
            if (IPCInfo.PostProcessCurrentCount > 0)
            {
                pbProgress.Style = ProgressBarStyle.Blocks;
                lblInfo.Text = GlobalStrings.VerarbeiteEMails;
                try
                {
                    // Maximum is set before Value, because a Value above Maximum throws.
                    pbProgress.Maximum = IPCInfo.PostProcessTotalCount;
                    pbProgress.Value = IPCInfo.PostProcessCurrentCount;
                }
                catch
                {
                }
            }

            if (!IPCInfo.PostProcessingFinished)
                return;

            tmrProgress.Enabled = false;
            _finished = true;
            pbProgress.Style = ProgressBarStyle.Blocks;
            pbProgress.Value = pbProgress.Maximum;
            lblInfo.Text = GlobalStrings.Fertig;
            ShowResults(LinkEditingInfo.Load()?.StatusInfos ?? new List<LinkEditingStatusInfo>());
            btnCancel.Visible = false;
            btnClose.Visible = true;
            CancelButton = btnClose;
        }

        private void ShowResults(List<LinkEditingStatusInfo> statusInfos)
        {
            _display = new LinkEditingStatusDisplay(statusInfos);
            tpgSuccess.Text = _display.GetCountFormatted(Statusses.Success);
            tpgFilesMissing.Text = _display.GetCountFormatted(Statusses.FilesMissing);
            tpgError.Text = _display.GetCountFormatted(Statusses.Error);
            lvSuccess.VirtualListSize = _display.GetCount(Statusses.Success);
            lvFilesMissing.VirtualListSize = _display.GetCount(Statusses.FilesMissing);
            lvError.VirtualListSize = _display.GetCount(Statusses.Error);
        }

        private Statusses GetStatus(ListView lv)
            => lv == lvError ? Statusses.Error : lv == lvFilesMissing ? Statusses.FilesMissing : Statusses.Success;

        /// <summary>
        /// Subitems follow the column order: folder, received, subject, then the missing file or
        /// the error message.
        /// </summary>
        private void lv_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            var status = GetStatus((ListView)sender);
            if (!_display.TryGetStatusInfo(status, e.ItemIndex, out var si))
            {
                e.Item = new ListViewItem("");
                return;
            }
            e.Item = new ListViewItem(new[]
            {
                (si.EmailFolder ?? "").ReplaceEntitiesWithSlashes(),
                si.ReceivedTime.ToString(App.Instance.OriginalCulture),
                si.Subject,
                status == Statusses.Error ? si.ErrorMsg : si.PathOfMissingFile
            });
        }

        /// <summary>
        /// Every click flips the direction, as in the main window's log lists. Columns 0-2 match
        /// the first three sorting criteria; the fourth column is the missing file or the error.
        /// </summary>
        private void lv_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            var lv = (ListView)sender;
            var status = GetStatus(lv);
            _display.SortingDirection = _display.SortingDirection == SortingDirections.Ascending ? SortingDirections.Descending : SortingDirections.Ascending;
            _display.SortingCriterion = e.Column < 3 ? (SortingCriteria)e.Column : status == Statusses.Error ? SortingCriteria.ErrorMsg : SortingCriteria.MissingFiles;
            _display.UpdateSorting(status);
            lv.Invalidate();
        }

        private void frmLinkEditorProgress_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A run that was handed over but has not finished is cancelled and the slot released;
            // a finished run has already released it in OAEProcessor.
            if (_started && !_finished)
            {
                IPCInfo.CancelPostProcessing = true;
                IPCInfo.CurrentProcess = IPCInfo.Processes.None;
            }
        }
    }
}

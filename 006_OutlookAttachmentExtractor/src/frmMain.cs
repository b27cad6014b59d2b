/*
 * Runs the main window: a checkable list of profiles sits above four virtual lists that show
 * LogManager's success, failed, no-match and not-overwritten entries. Profile actions change
 * App.Instance.Profiles and save right away. Every handler maps a list row to a profile by
 * position, so row n must always show Profiles.List[n]; after dialogs that may rewrite profiles,
 * the list is reloaded with LoadProfiles and rebuilt with FillLvProfiles to keep that true. The
 * flags _loading, _mouseWasDown and _disallowCheckedStatusChange decide which checkbox, resize and
 * settings events take effect. _isClosing and _terminate decide whether a close exits or hides to
 * the tray. tmrStatus and LogManager's OnUpdate event refresh the status bar and the log counts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

using OAEShared;

using OutlookAttachmentExtractor.Classes;
using OutlookAttachmentExtractor.Forms;

namespace OutlookAttachmentExtractor
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// While true, lvProfiles_ItemCheck sets NewValue back to CurrentValue, so a check change
        /// raised during that time is dropped. MouseDown sets it; MouseUp and MouseDoubleClick
        /// clear it.
        /// </summary>
        private bool _disallowCheckedStatusChange = false;
        /// <summary>
        /// Set once Enter's KeyUp has opened the edit dialog, and cleared by every KeyDown on the
        /// list. A KeyUp that has no KeyDown on the list before it therefore does not open the
        /// dialog a second time.
        /// </summary>
        private bool _formDisplayed = false;
        /// <summary>
        /// True from construction until Shown and around programmatic rebuilds of the profile list.
        /// While it is set, SaveSettings, the processing-type change, ItemChecked and the tray
        /// branch of Resize do nothing.
        /// </summary>
        private bool _loading = true;
        /// <summary>
        /// True only after a MouseDown on a row's check box, or after Space on a single selected
        /// row. ItemChecked applies a check change to the profile only when it is true, and resets
        /// it on every call.
        /// </summary>
        private bool _mouseWasDown = false;
        /// <summary>
        /// While set, SaveSettings returns without writing. Settings restored or moved on disk are
        /// then not overwritten from memory before exit. A close that only hides to the tray
        /// clears it again.
        /// </summary>
        private bool _isClosing = false;
        /// <summary>
        /// Set by the ShutdownWatcher handler. FormClosing returns at once when it is set, so the
        /// exit is never turned into a hide.
        /// </summary>
        private bool _terminate = false;


        /// <summary>
        /// Time the next-run label last showed a process state or the initialising text.
        /// UpdateStatusBar holds such texts on screen for a while before the countdown may replace
        /// them.
        /// </summary>
        private DateTime _lastDisplayedStatusChanged = DateTime.MinValue;

        /// <summary>
        /// Image positions in imglLog used as sort arrows on column headers: index 5 is keyed
        /// lv_up.png and index 4 is keyed lv_down.png.
        /// </summary>
        private const int cIndexOfAscendingIcon = 5;
        private const int cIndexOfDescendingIcon = 4;

        /// <summary>
        /// Sub-item positions in a profile row, in the order FillLvProfiles builds them: 0 active
        /// text, 1 name, 2 creation time, 3 last application, 4 last catch-up, 5 comment.
        /// </summary>
        private const int cColumnIndexCreated = 2;
        private const int cColumnIndexActive = 0;
        private const int cColumnIndexLastApplication = 3;
        private const int cColumnIndexLastCaughtUp = 4;

        public frmMain()
        {
            InitializeComponent();
            // The designer font is replaced at run time with the system message-box font.
            // lblProfile is given the same font separately.
            this.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);
            lblProfile.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);
            // Stays hidden until the UpdateManager callback in frmMain_Load reports an available
            // update.
            btnUpdate.Visible = false;

            // _terminate is set before Application.Exit so that the FormClosing raised by the exit
            // returns before reaching the tray logic.
            OAEShared.ShutdownWatcher.Instance.OnShuttingDown += delegate (object s, EventArgs e)
            {
                _terminate = true;
                Application.Exit();
            };
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // The designer also runs Load; without this guard it would touch App.Instance and
            // LogManager.
            if (this.DesignMode)
                return;

            _loading = true;
            this.Text = AppData.AppNamePlusVersion;
            // The order button and the info panel show only while LManager2 reports Valid as
            // false. miRegister_Click repeats this test after its dialog closes.
            btnOrder.Visible = pnlInfo.Visible = !((Decryption.Version2.LManager2)App.Instance.LManager).Valid;

            UpdateManager updateManager = new UpdateManager();
            // The callback only makes btnUpdate visible; btnUpdate_Click opens Urls.Download.
            updateManager.OnUpdateAvailable = (s, ea) =>
            {
                btnUpdate.Visible = true;
            };

            // The profile rows are built before SetMenuCtrlsStatus reads the selection and before
            // OnUpdate handlers index into the rows.
            FillLvProfiles();

            // Binding and preselecting the saved LogProcessType raise SelectedIndexChanged. The
            // handler ignores these because _loading is still true, so nothing is saved or
            // reloaded here.
            cbProcessingType.DataSource = ProcessTypeItem.GetValues();
            cbProcessingType.DisplayMember = ProcessTypeItem.DisplayMember;
            cbProcessingType.ValueMember = ProcessTypeItem.ValueMember;
            cbProcessingType.SelectedValue = App.Instance.Settings.LogProcessType;

            SetMenuCtrlsStatus();

            // The handler is attached before CheckForUpdate, so any update that call reports
            // reaches LogManager_OnUpdate.
            LogManager.Instance.OnUpdate += LogManager_OnUpdate;
            LogManager.Instance.CheckForUpdate();

            // Each log list's header shows the arrow for its LogItems' stored sort criterion and
            // direction.
            UpdateSortingIcon(lvSuccess, LogManager.Instance.LogSuccessItems);
            UpdateSortingIcon(lvFailed, LogManager.Instance.LogFailedItems);
            UpdateSortingIcon(lvNoMatch, LogManager.Instance.LogNoMatchItems);
            UpdateSortingIcon(lvNotOverwritten, LogManager.Instance.LogNotOverwrittenItems);

            // Size, profile-area height and column widths are restored only when
            // Settings.SuccessfullyLoaded is true; otherwise the designer layout stays. Resize
            // events raised here do not save, because _loading is set.
            if (App.Instance.Settings.SuccessfullyLoaded)
            {
                this.Width = App.Instance.Settings.MainFormWidth;
                this.Height = App.Instance.Settings.MainFormHeight;
                this.pnlProfiles.Height = App.Instance.Settings.ProfileAreaHeight;
                this.CenterToScreen();

                try
                {
                    Settings settings = App.Instance.Settings;
                    // The keys are the Settings width lists themselves, so each stored list is
                    // paired with the list view it describes. SaveSettings builds the same map.
                    Dictionary<List<int>, ListView> listViews = new Dictionary<List<int>, ListView>
                    {
                        { settings.lvProfiles, this.lvProfiles },
                        { settings.lvSuccess, this.lvSuccess },
                        { settings.lvFailed, this.lvFailed },
                        { settings.lvNoMatch, this.lvNoMatch },
                        { settings.lvNotOverwritten, this.lvNotOverwritten }
                    };

                    foreach (List<int> colWidths in listViews.Keys)
                    {
                        ListView lv = listViews[colWidths];
                        int i = 0;
                        // A stored list is applied only when it has exactly one width per column.
                        // For example, 5 saved widths for lvProfiles' 6 columns are ignored and
                        // the designer widths stay.
                        if (colWidths.Count == lv.Columns.Count)
                        {
                            foreach (int colWidth in colWidths)
                            {
                                lv.Columns[i++].Width = colWidth;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
                }

            }

            // Start-to-tray hides the window and removes it from the taskbar, except in debug
            // mode. RestoreMainForm undoes both.
            if (!App.Instance.IsDebugMode && Options.Instance.StartToTray)
            {
                this.Hide();
                this.WindowState = FormWindowState.Normal;
                this.ShowInTaskbar = false;
            }

            // No Interval is set for tmrStatus, so it ticks at the Timer default of 100 ms and
            // calls UpdateStatusBar each time.
            tmrStatus.Enabled = true;
        }

        /// <summary>
        /// Only from here on do resizes, splitter moves and column changes write settings.
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            _loading = false;
        }

        /// <summary>
        /// Reloads each profile's last-application time and writes it, with the last catch-up time,
        /// into the matching rows. It then refreshes the log lists and the status bar.
        /// </summary>
        private void LogManager_OnUpdate(object sender, EventArgs e)
        {
            try
            {
                App.Instance.Profiles.ImportLastApplicationTime();
                List<Profile> profiles = App.Instance.Profiles.List;


                // If the row count no longer equals the profile count, rows cannot be paired by
                // index. The method returns before updating anything, including the log lists and
                // the status bar.
                if (profiles.Count != lvProfiles.Items.Count)
                    return;

                foreach (ListViewItem item in lvProfiles.Items)
                {
                    // Each row has its own try, so one failing row is logged and the others are
                    // still updated.
                    try
                    {
                        Profile p = profiles[item.Index];
                        item.SubItems[cColumnIndexLastApplication].Text = p.Status.GetLastApplicationTime(App.Instance.OriginalCulture);
                        item.SubItems[cColumnIndexLastCaughtUp].Text = p.Status.GetLastCaughtUpTime(App.Instance.OriginalCulture);
                    }
                    catch (Exception ex)
                    {
                        OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
                    }
                }

                UpdateLogInfo();
                UpdateStatusBar();
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
            }
        }

        private void UpdateLogInfo()
        {
            // In virtual mode VirtualListSize is the row count. Invalidate makes the list request
            // its visible rows again through RetrieveVirtualItem, so rows that were already drawn
            // show current data. The tab caption shows the count formatted by LogItems.
            this.lvSuccess.VirtualListSize = LogManager.Instance.LogSuccessItems.Count;
            this.lvSuccess.Invalidate();
            this.tpgSuccess.Text = LogManager.Instance.LogSuccessItems.GetCountFormatted();
            this.lvFailed.VirtualListSize = LogManager.Instance.LogFailedItems.Count;
            this.lvFailed.Invalidate();
            this.tpgFailed.Text = LogManager.Instance.LogFailedItems.GetCountFormatted();
            this.lvNoMatch.VirtualListSize = LogManager.Instance.LogNoMatchItems.Count;
            this.lvNoMatch.Invalidate();
            this.tpgNoMatch.Text = LogManager.Instance.LogNoMatchItems.GetCountFormatted();
            this.lvNotOverwritten.VirtualListSize = LogManager.Instance.LogNotOverwrittenItems.Count;
            this.lvNotOverwritten.Invalidate();
            this.tpgNotOverwritten.Text = LogManager.Instance.LogNotOverwrittenItems.GetCountFormatted();
        }

        private void UpdateStatusBar()
        {
            // Shows active and total profiles, for example 3 of 5 when two are inactive. These two
            // labels are rewritten on every tick.
            this.lblStatusProfiles.Text = string.Format(GlobalStrings.StatusProfile, App.Instance.Profiles.List.Count(p => p.Active), App.Instance.Profiles.List.Count);
            this.lblStatusLastUse.Text = string.Format(GlobalStrings.StatusLetzteExtrahierung, LogManager.Instance.GetLastExtractionData());
            // Within 678 ms of the last state text, the next-run label is left unchanged.
            if ((DateTime.Now - _lastDisplayedStatusChanged).TotalMilliseconds < 678)
                return;

            switch (IPCInfo.CurrentProcess)
            {
                case IPCInfo.Processes.None:
                    DateTime nextRun = IPCInfo.ProcessorsNextRun;
                    // DateTime.MinValue means no next run is known yet, so the initialising text
                    // is shown and the hold time restarts.
                    if (nextRun == DateTime.MinValue)
                    {
                        lblStatusNextRun.Text = GlobalStrings.StatusInitialisierung;
                        _lastDisplayedStatusChanged = DateTime.Now;
                        return;
                    }
                    // Seconds are rounded up: 4.2 s left shows as 5, and 0.3 s as 1. Zero or less
                    // falls through to the break and leaves the label as it was.
                    int timeUntilNextRun = (int)Math.Ceiling((nextRun - DateTime.Now).TotalSeconds);
                    if (timeUntilNextRun > 0)
                    {
                        // The countdown replaces a state text only once 2000 ms have passed since
                        // that text was set. A state shown at time t therefore stays until at
                        // least t+2 s, even though the 678 ms check lets ticks through earlier.
                        if ((DateTime.Now - _lastDisplayedStatusChanged).TotalMilliseconds > 2000)
                        {
                            lblStatusNextRun.Text = string.Format(GlobalStrings.StatusNächstePrüfungIn, timeUntilNextRun);
                        }
                        return;
                    }
                    break;
                // While a process runs, its text is rewritten and the timestamp renewed on every
                // tick. The 2 s hold therefore counts from the last tick of that process.
                case IPCInfo.Processes.Processor:
                    lblStatusNextRun.Text = GlobalStrings.StatusPrüfeAufVerarbeiteNeueEmails;
                    _lastDisplayedStatusChanged = DateTime.Now;
                    return;
                case IPCInfo.Processes.LinkEditor:
                    lblStatusNextRun.Text = GlobalStrings.StatusLinksBearbeiten;
                    _lastDisplayedStatusChanged = DateTime.Now;
                    return;
                case IPCInfo.Processes.PostProcessor:
                    lblStatusNextRun.Text = GlobalStrings.StatusEmailsWerdenNachträglichVerarbeitet;
                    _lastDisplayedStatusChanged = DateTime.Now;
                    return;
            }
        }
        private void SetMenuCtrlsStatus()
        {
            // Edit and Duplicate need exactly one selected row. Catch up, Activate, Deactivate and
            // Delete need at least one.
            foreach (ToolStripButton toolStripButton in new ToolStripButton[] { btnEdit, btnDuplicate })
                toolStripButton.Enabled = lvProfiles.SelectedItems.Count == 1;
            foreach (ToolStripButton toolStripButton in new ToolStripButton[] { btnCatchUp, btnActivate, btnDeactivate, btnDelete })
                toolStripButton.Enabled = lvProfiles.SelectedItems.Count > 0;
        }

        [HandleProcessCorruptedStateExceptions]
        private Profile GetSelectedProfile()
        {
            Profile selectedProfile = null;
            try
            {
                // Reads the first selected index. With nothing selected, SelectedIndices[0]
                // throws; the exception is logged and null is returned.
                selectedProfile = App.Instance.Profiles.List[this.lvProfiles.SelectedIndices[0]];
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
            }
            return selectedProfile;
        }

        [HandleProcessCorruptedStateExceptions]
        private Profile GetProfile(int index)
        {
            Profile profile = null;
            try
            {
                // An index outside the list is logged and gives null. Callers skip null profiles.
                profile = App.Instance.Profiles.List[index];
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
            }
            return profile;
        }

        /// <summary>
        /// Opens the profile dialog for the selected profile. For New, btnNew has already added the
        /// profile and made its row the only selection, so GetSelectedProfile returns the new one.
        /// </summary>
        private void ShowSettingsForm(ProfileType profileType)
        {
            // Edit with no selected row does nothing.
            if (profileType == ProfileType.Edit && this.lvProfiles.SelectedItems.Count == 0)
                return;

            Profile selectedProfile = GetSelectedProfile();
            using (frmProfileSettings frmProfileSettings = new frmProfileSettings())
            {
                frmProfileSettings.SelectedProfile = selectedProfile;
                frmProfileSettings.ShowDialog();
                // Only a new profile is deleted when its dialog is not confirmed; a cancelled edit
                // keeps the profile as it was.
                if (frmProfileSettings.DialogResult != DialogResult.OK && profileType == ProfileType.New)
                {
                    App.Instance.Profiles.Delete(selectedProfile);
                    App.Instance.SaveProfiles();
                }
            }
            // The dialog may have saved changes, so profiles are reloaded from storage and the
            // rows rebuilt. _loading covers the events that the rebuild raises.
            _loading = true;
            App.Instance.LoadProfiles();
            FillLvProfiles();
            _loading = false;


            // Rebuilding cleared the selection. The row whose profile Id equals the edited
            // profile's Id is selected again.
            foreach (ListViewItem item in lvProfiles.Items)
            {
                if (App.Instance.Profiles.List[item.Index].Id == selectedProfile.Id)
                {
                    lvProfiles.Items[item.Index].Selected = true;
                }
            }

            SetMenuCtrlsStatus();
        }
        private void lvProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetMenuCtrlsStatus();
        }

        /// <summary>
        /// Rebuilds every profile row from Profiles.List in list order, with fresh last-application
        /// times. Any exception is logged.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void FillLvProfiles()
        {
            try
            {
                App.Instance.Profiles.ImportLastApplicationTime();
                // The selection is cleared before the items, then the check handlers are detached.
                // Setting item.Checked during the rebuild therefore neither runs ItemCheck nor
                // writes to a profile.
                this.lvProfiles.SelectedItems.Clear();
                this.lvProfiles.Items.Clear();
                lvProfiles.ItemCheck -= lvProfiles_ItemCheck;
                lvProfiles.ItemChecked -= lvProfiles_ItemChecked;
                try
                {
                    this.lvProfiles.BeginUpdate();
                    foreach (Profile profile in App.Instance.Profiles.List)
                    {
                        // The first column shows the active or inactive text, and the check box
                        // mirrors Active.
                        ListViewItem item = new ListViewItem(profile.Active ? GlobalStrings.Aktiv : GlobalStrings.Inaktiv);
                        item.SubItems.AddRange(new string[] {
                            profile.Name,
                            profile.CreationTime.ToString(App.Instance.OriginalCulture),
                            profile.Status.GetLastApplicationTime(App.Instance.OriginalCulture),
                            profile.Status.GetLastCaughtUpTime(App.Instance.OriginalCulture),
                            profile.Comment
                        });

                        item.Checked = profile.Active;

                        this.lvProfiles.Items.Add(item);
                    }
                    this.lvProfiles.EndUpdate();
                }
                finally
                {
                    // The handlers are attached again in finally, so a row that throws does not
                    // leave the list without check handling.
                    lvProfiles.ItemCheck += lvProfiles_ItemCheck;
                    lvProfiles.ItemChecked += lvProfiles_ItemChecked;
                }
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
            }
        }
        private void btnNew_Click(object sender, EventArgs e)
        {
            // When LManager2 reports Valid as false, a third profile is refused and lblDemo's text
            // is shown. For example, with 2 profiles the click stops here; with 1 it goes on.
            if (!((Decryption.Version2.LManager2)App.Instance.LManager).Valid && App.Instance.Profiles.List.Count >= 2)
            {
                MessageBox.Show(lblDemo.Text);
                return;
            }

            // The row for the new profile shows the current time and "-" for the times it does not
            // have yet. ShowSettingsForm rebuilds all rows afterwards in any case.
            Profile profile = App.Instance.Profiles.Add();
            ListViewItem item = new ListViewItem(GlobalStrings.Aktiv);
            item.SubItems.AddRange(new string[] {
                profile.Name,
                DateTime.Now.ToString(App.Instance.OriginalCulture),
                "-",
                "-",
                profile.Comment
            });
            this.lvProfiles.Items.Add(item);

            // Every other row is deselected, so GetSelectedProfile in ShowSettingsForm finds only
            // the new row.
            this.lvProfiles.Items.Cast<ListViewItem>().ToList().ForEach(i => i.Selected = false);
            item.Selected = true;
            // The box is checked with the handlers detached, so ItemChecked does not write to the
            // profile or save.
            lvProfiles.ItemCheck -= lvProfiles_ItemCheck;
            lvProfiles.ItemChecked -= lvProfiles_ItemChecked;
            try
            {
                item.Checked = true;
            }
            finally
            {
                lvProfiles.ItemCheck += lvProfiles_ItemCheck;
                lvProfiles.ItemChecked += lvProfiles_ItemChecked;
            }

            ShowSettingsForm(ProfileType.New);
            // Called after the dialog, so the counts include a new profile or leave out one that
            // was deleted on cancel.
            UpdateStatusBar();
        }
        private void btnEdit_Click(object sender, EventArgs e)
        {
            ShowSettingsForm(ProfileType.Edit);
        }
        private void btnDuplicate_Click(object sender, EventArgs e)
        {
            if (lvProfiles.SelectedItems.Count == 0)
                return;

            // The same limit as btnNew: without Valid, a copy is refused once 2 profiles exist.
            if (!((Decryption.Version2.LManager2)App.Instance.LManager).Valid && App.Instance.Profiles.List.Count >= 2)
            {
                MessageBox.Show(lblDemo.Text);
                return;
            }

            _loading = true;
            // The copy's row is appended at the end of the list, carrying the copy's own active
            // state, times and comment.
            Profile profile = App.Instance.Profiles.AddCopy(GetSelectedProfile());
            ListViewItem item = new ListViewItem(profile.Active ? GlobalStrings.Aktiv : GlobalStrings.Inaktiv);
            item.SubItems.AddRange(new string[] {
                profile.Name,
                profile.CreationTime.ToString(App.Instance.OriginalCulture),
                profile.Status.GetLastApplicationTime(App.Instance.OriginalCulture),
                profile.Status.GetLastCaughtUpTime(App.Instance.OriginalCulture),
                profile.Comment
            });
            // Checked is set with the handlers detached, so ItemChecked does not write to the
            // copied profile.
            lvProfiles.ItemCheck -= lvProfiles_ItemCheck;
            lvProfiles.ItemChecked -= lvProfiles_ItemChecked;
            try
            {
                item.Checked = profile.Active;
            }
            finally
            {
                lvProfiles.ItemCheck += lvProfiles_ItemCheck;
                lvProfiles.ItemChecked += lvProfiles_ItemChecked;
            }

            this.lvProfiles.Items.Add(item);

            _loading = false;
            UpdateStatusBar();
        }

        /// <summary>
        /// Sets each given row's profile to the requested state, then saves all profiles once.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void ChangeProfileActivation(IEnumerable<ListViewItem> lvItems, bool active)
        {
            _loading = true;
            lvProfiles.ItemCheck -= lvProfiles_ItemCheck;
            lvProfiles.ItemChecked -= lvProfiles_ItemChecked;
            try
            {
                // Every profile that changes in this call gets the same CreationTime, and the
                // Created column shows it.
                DateTime creationTime = DateTime.Now;
                foreach (ListViewItem item in lvItems)
                {
                    Profile profile = GetProfile(item.Index);
                    // Rows whose profile cannot be found, or is already in the requested state,
                    // are left unchanged, including their Created time.
                    if (profile != null && profile.Active != active)
                    {
                        profile.Active = active;
                        item.Checked = active;
                        profile.CreationTime = creationTime;
                        item.Text = active ? GlobalStrings.Aktiv : GlobalStrings.Inaktiv;
                        item.SubItems[cColumnIndexCreated].Text = profile.CreationTime.ToString(App.Instance.OriginalCulture);
                    }
                }
            }
            finally
            {
                lvProfiles.ItemCheck += lvProfiles_ItemCheck;
                lvProfiles.ItemChecked += lvProfiles_ItemChecked;
            }
            // The save runs outside the try/finally after the handlers are reattached; _loading
            // stays true until it is done.
            App.Instance.Profiles.Save();

            _loading = false;
            UpdateStatusBar();
        }
        private void btnActivate_Click(object sender, EventArgs e)
        {
            ChangeProfileActivation(lvProfiles.SelectedItems.Cast<ListViewItem>(), true);
        }

        private void btnDeactivate_Click(object sender, EventArgs e)
        {
            ChangeProfileActivation(lvProfiles.SelectedItems.Cast<ListViewItem>(), false);
        }

        [HandleProcessCorruptedStateExceptions]
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The default button is No, so pressing Enter does not delete.
            if (MessageBox.Show(GlobalStrings.AusgewählteProfileLöschen, GlobalStrings.Bestätigen, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
                return;

            try
            {
                this.lvProfiles.BeginUpdate();
                // Deletes from the last selected index to the first. SelectedIndices is ascending,
                // so removing the higher rows first leaves the lower indices valid for both the
                // list and Profiles.List. For example, with [1, 3] selected, index 3 goes first
                // and then index 1.
                for (int i = this.lvProfiles.SelectedIndices.Count - 1; i >= 0; i--)
                {
                    App.Instance.Profiles.Delete(GetProfile(this.lvProfiles.SelectedIndices[i]));
                    this.lvProfiles.Items.Remove(this.lvProfiles.SelectedItems[i]);
                }
                this.lvProfiles.EndUpdate();
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
            }
            // Profiles are saved even when the loop was stopped by an exception, so profiles
            // already deleted stay deleted.
            App.Instance.SaveProfiles();
            UpdateStatusBar();
        }

        private void lvProfiles_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter opens the edit dialog once per key press; KeyDown clears the flag again.
            if (e.KeyCode == Keys.Enter && !_formDisplayed)
            {
                ShowSettingsForm(ProfileType.Edit);
                _formDisplayed = true;
            }
        }

        private void lvProfiles_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Keeps the check state unchanged while a mouse button is held on the list.
            if (_disallowCheckedStatusChange)
                e.NewValue = e.CurrentValue;
        }

        [HandleProcessCorruptedStateExceptions]
        private void lvProfiles_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Only a change that came from a check-box click or an allowed Space press is applied;
            // changes made while _loading or from code are ignored. The flag is reset below in
            // every case.
            if (!_loading && _mouseWasDown)
            {
                e.Item.Text = (e.Item.Checked ? GlobalStrings.Aktiv : GlobalStrings.Inaktiv);
                if (this.lvProfiles.Items.Count > 0)
                {
                    SetMenuCtrlsStatus();

                    Profile profile = GetProfile(e.Item.Index);
                    // Only a real change is applied: Active is set, CreationTime moves to now, the
                    // Created column follows and profiles are saved.
                    if (profile != null && profile.Active != e.Item.Checked)
                    {
                        profile.Active = e.Item.Checked;
                        profile.CreationTime = DateTime.Now;
                        e.Item.SubItems[cColumnIndexCreated].Text = profile.CreationTime.ToString(App.Instance.OriginalCulture);
                        App.Instance.SaveProfiles();
                    }
                }
                UpdateStatusBar();
            }
            _mouseWasDown = false;
        }

        private void lvProfiles_MouseDown(object sender, MouseEventArgs e)
        {
            _disallowCheckedStatusChange = true;
            // StateImage is the area of a row's check box, so only a press there counts as a user
            // toggle.
            _mouseWasDown = this.lvProfiles.HitTest(e.Location).Location.Equals(ListViewHitTestLocations.StateImage);
        }

        private void lvProfiles_MouseUp(object sender, MouseEventArgs e)
        {
            _disallowCheckedStatusChange = false;
        }

        private void lvProfiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The block is lifted before the modal dialog opens, and the dialog opens only for a
            // single selected row.
            _disallowCheckedStatusChange = false;
            if (lvProfiles.SelectedItems.Count == 1)
                ShowSettingsForm(ProfileType.Edit);
        }

        private void lvProfiles_KeyDown(object sender, KeyEventArgs e)
        {
            this._formDisplayed = false;
            // With exactly one selected row, Space is let through as a toggle by setting
            // _mouseWasDown. With none or several selected, the key is marked handled, and
            // _mouseWasDown stays as it was.
            if (e.KeyCode == Keys.Space)
            {
                if (this.lvProfiles.SelectedItems.Count == 1)
                {
                    _mouseWasDown = true;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// The current base directory is recorded before the options dialog, because the dialog may
        /// change Options.
        /// </summary>
        private void miOptions_Click(object sender, EventArgs e)
        {
            using (frmOptions frmOptions = new frmOptions())
            {
                string currentBaseDirectory = AppData.GetAppDataBaseDirectory();
                frmOptions.ShowDialog();
                // Standard means the user's ApplicationData folder; otherwise the custom folder
                // from Options is used. The app folder inside it is named AppNamePlusVersion.
                string newBaseDir = OAEShared.Options.Instance.AppDataBaseDirectoryType == OAEShared.AppData.BaseDirectoryTypes.Standard ? System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) : Options.Instance.CustomAppDataBaseDirectory;
                string provisionalAppDataDir = System.IO.Path.Combine(newBaseDir, AppData.AppNamePlusVersion);

                // Nothing happens unless the base directory changed, compared without regard to
                // case.
                if (!currentBaseDirectory.Equals(newBaseDir, System.StringComparison.CurrentCultureIgnoreCase))
                {
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        // If the target app folder exists and the user does not answer Yes, the
                        // restart message and exit follow without any move. Otherwise
                        // TryChangeBaseDirectory runs, and only its true result leads to the
                        // restart.
                        if ((System.IO.Directory.Exists(provisionalAppDataDir) && MessageBox.Show(GlobalStrings.NeuesAnwendungsdatenverzeichnisÜberschreiben, GlobalStrings.Bestätigen, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
                            || AppDataHelper.TryChangeBaseDirectory(currentBaseDirectory, newBaseDir))
                        {
                            // The wait cursor is reset before the message box, so it does not show
                            // over the message.
                            Cursor = Cursors.Default;
                            MessageBox.Show(GlobalStrings.NeustartErforderlich);
                            _isClosing = true;
                            Application.Exit();
                        }
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
        }

        private void miAbout_Click(object sender, EventArgs e)
        {
            using (frmAbout frmAbout = new frmAbout())
            {
                frmAbout.ShowDialog();
            }
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            RestoreMainForm();
        }

        private void RestoreMainForm()
        {
            // _loading is set so that the Resize events raised by Show and the WindowState change
            // neither hide the window again nor save its size.
            _loading = true;
            base.Show();
            this.WindowState = FormWindowState.Normal;
            this.Activate();
            // Undoes the ShowInTaskbar = false set by start-to-tray in frmMain_Load.
            this.ShowInTaskbar = true;
            SetMenuCtrlsStatus();
            _loading = false;
        }

        private void miRestore_Click(object sender, EventArgs e)
        {
            RestoreMainForm();
        }

        private void miExitProgram_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void miRegister_Click(object sender, EventArgs e)
        {
            using (frmRegister frmRegister = new frmRegister())
            {
                frmRegister.ShowDialog();
            }

            // Registering may change Valid, so the order button and info panel are evaluated
            // again.
            btnOrder.Visible = pnlInfo.Visible = !((Decryption.Version2.LManager2)App.Instance.LManager).Valid;
        }

        private void btnOrder_Click(object sender, EventArgs e)
        {
            // Process.Start hands the URL to the shell, which opens it in the default handler.
            System.Diagnostics.Process.Start(Urls.Order);
        }

        private void lvProfiles_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            SetMenuCtrlsStatus();
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set first so that any SaveSettings raised while closing writes nothing.
            _isClosing = true;

            if (_terminate)
                return;

            // Only a user close outside debug mode with CloseToTray enabled is turned into a hide.
            // Application.Exit calls give a different CloseReason and close normally.
            if (App.Instance != null && !App.Instance.IsDebugMode && OAEShared.Options.Instance.CloseToTray && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
                this.WindowState = FormWindowState.Normal;
                // ShowInTaskbar is left alone: under Mono, changing it recreates the window, which then
                // shows while hidden and loses its list headers and panels.
                _isClosing = false;
                return;
            }
        }
        /// <summary>
        /// Copies the window size, the profile-area height and every list's column widths into
        /// Settings, then saves them. Skipped while _loading, without Settings, or once closing.
        /// </summary>
        private void SaveSettings()
        {
            if (_loading)
                return;

            if (App.Instance == null || App.Instance.Settings == null || _isClosing)
                return;

            App.Instance.Settings.MainFormHeight = this.Height;
            App.Instance.Settings.MainFormWidth = this.Width;
            App.Instance.Settings.ProfileAreaHeight = pnlProfiles.Height;

            Settings settings = App.Instance.Settings;
            Dictionary<List<int>, ListView> listViews = new Dictionary<List<int>, ListView>
            {
                { settings.lvProfiles, this.lvProfiles },
                { settings.lvSuccess, this.lvSuccess },
                { settings.lvFailed, this.lvFailed },
                { settings.lvNoMatch, this.lvNoMatch },
                { settings.lvNotOverwritten, this.lvNotOverwritten }
            };

            foreach (List<int> colWidths in listViews.Keys)
            {
                ListView lv = listViews[colWidths];
                // Each stored width list is emptied and refilled in place. Because it is the same
                // object that Settings holds, Settings.Save writes the new widths.
                colWidths.Clear();
                foreach (ColumnHeader col in lv.Columns)
                {
                    colWidths.Add(col.Width);
                }
            }

            App.Instance.Settings.Save();
        }
        /// <summary>
        /// Minimising with tray mode hides the window; RestoreMainForm sets it back to Normal. A
        /// window of 200 px or less in either direction is not saved.
        /// </summary>
        private void frmMain_Resize(object sender, EventArgs e)
        {
            // Not while RestoreMainForm shows the still minimised window again.
            if (!_loading && OAEShared.Options.Instance.MinimizeToTray && WindowState == FormWindowState.Minimized)
            {
                // The tray icon is made visible, so the hidden window can be restored by double
                // click or through its context menu.
                notifyIcon1.Visible = true;
                // Not set to Normal here: under Mono that shows the hidden window again.
                this.Hide();
            }
            else if (this.Width > 200 && this.Height > 200)
                SaveSettings();
        }

        private void miHelp_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(Urls.Help);
        }

        /// <summary>
        /// Every width change writes all settings, for this list and for the others.
        /// </summary>
        private void lvSuccess_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            SaveSettings();
        }
        private void lvFailed_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            SaveSettings();
        }
        private void lvNoMatch_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            SaveSettings();
        }

        private void lvProfiles_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            SaveSettings();
        }

        /// <summary>
        /// Switches between two grays: the darker one (224, 225, 226) gives the lighter one (243,
        /// 244, 245), and any other color gives the darker one. The designer back color of the log
        /// lists is the lighter gray, so a first change gives the darker one.
        /// </summary>
        private System.Drawing.Color GetOppositeColor(System.Drawing.Color color)
        {
            System.Drawing.Color
            color1 = System.Drawing.Color.FromArgb(224, 225, 226),
            color2 = System.Drawing.Color.FromArgb(243, 244, 245);

            return color == color1 ? color2 : color1;
        }
        /// <summary>
        /// Bands log rows by the active sort key. A row whose key equals the row before it takes
        /// that row's color, and otherwise the other gray. Row 0, and every row when
        /// LogColorizeDays is off, keeps the default.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void SetListViewItemColor(ListView lv, ListViewItem lvItem, int lvItemIndex, LogItems logItems)
        {
            if (!Options.Instance.LogColorizeDays || lvItemIndex == 0)
                return;

            try
            {
                ProcessedItem currentItem = logItems.GetItemByIndex(lvItemIndex);
                if (currentItem is null)
                    return;

                ProcessedItem predecessor = logItems.GetItemByIndex(lvItemIndex - 1);
                if (predecessor is null)
                    return;

                // In virtual mode, reading Items[i-1] raises RetrieveVirtualItem for that row. Its
                // color is therefore worked out again, back through the rows before it, down to
                // row 0.
                System.Drawing.Color predecessorColor = lv.Items[lvItemIndex - 1].BackColor;

                bool colorItSameAsPredecessor = false;
                switch (logItems.SortingCriterion)
                {
                    case LogItems.SortingCriteria.DateProcessed:
                        // Date criteria compare the day only. Two rows processed at 09:00 and
                        // 17:30 on the same day share a band.
                        colorItSameAsPredecessor = currentItem.ProcessedDate.Date == predecessor.ProcessedDate.Date;
                        break;
                    case LogItems.SortingCriteria.DateReceived:
                        colorItSameAsPredecessor = currentItem.ReceivedDate.Date == predecessor.ReceivedDate.Date;
                        break;
                    case LogItems.SortingCriteria.Profile:
                        // Profiles are matched by Id when both rows have one, and by name when
                        // either Id is Guid.Empty.
                        colorItSameAsPredecessor = currentItem.ProfileId != Guid.Empty && predecessor.ProfileId != Guid.Empty ? currentItem.ProfileId == predecessor.ProfileId : currentItem.ProfileName == predecessor.ProfileName;
                        break;
                    case LogItems.SortingCriteria.EmailFolder:
                        colorItSameAsPredecessor = currentItem.EmailFolderPath == predecessor.EmailFolderPath;
                        break;
                    case LogItems.SortingCriteria.SenderAddress:
                        colorItSameAsPredecessor = currentItem.SenderAddress == predecessor.SenderAddress;
                        break;
                    case LogItems.SortingCriteria.OriginalAttachmentName:
                        colorItSameAsPredecessor = currentItem.OriginalAttachmentName == predecessor.OriginalAttachmentName;
                        break;
                    case LogItems.SortingCriteria.AttachmentPath:
                        colorItSameAsPredecessor = currentItem.AttachmentPath == predecessor.AttachmentPath;
                        break;
                    case LogItems.SortingCriteria.ProcessType:
                        colorItSameAsPredecessor = currentItem.ProcessType == predecessor.ProcessType;
                        break;
                }
                // Any exception leaves the row in its default color; the empty catch keeps a
                // drawing request from failing.
                lvItem.BackColor = colorItSameAsPredecessor ? predecessorColor : GetOppositeColor(predecessorColor);
            }
            catch (Exception)
            {
            }
        }

        [HandleProcessCorruptedStateExceptions]
        private void lvSuccess_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            try
            {
                // Builds the requested success row. When GetItemByIndex returns null, e.Item stays
                // unset.
                ProcessedItem item = LogManager.Instance.LogSuccessItems.GetItemByIndex(e.ItemIndex);
                if (item is null)
                    return;

                e.Item = new ListViewItem();
                // Image 0 in imglLog is keyed ok.png. The sub-items follow the designer's column
                // order for this list.
                e.Item.ImageIndex = 0;
                e.Item.Text = item.ProcessedDate.ToString(App.Instance.OriginalCulture);
                e.Item.SubItems.Add(item.ReceivedDate.ToString(App.Instance.OriginalCulture));
                e.Item.SubItems.Add(item.ProfileName);
                // Each double backslash is removed from the folder path; for example,
                // \\Mailbox\Inbox is shown as Mailbox\Inbox.
                e.Item.SubItems.Add(item.EmailFolderPath.Replace(@"\\", ""));
                e.Item.SubItems.Add(item.SenderAddress);
                e.Item.SubItems.Add(item.OriginalAttachmentName);
                e.Item.SubItems.Add(item.AttachmentPath);
                // Regular rows show the regular text; every other process type shows the caught-up
                // text.
                e.Item.SubItems.Add(item.ProcessType == ProcessedItem.ItemProcessType.Regular ? GlobalStrings.Regulaer : GlobalStrings.Nachgeholt);
                SetListViewItemColor(lvSuccess, e.Item, e.ItemIndex, LogManager.Instance.LogSuccessItems);
            }
            catch
            {
            }
        }

        [HandleProcessCorruptedStateExceptions]
        private void lvFailed_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            try
            {
                // Failed rows use image 1, keyed error-desaturated.png, and show the process and
                // execution status texts in place of the attachment path, nine columns in all.
                ProcessedItem item = LogManager.Instance.LogFailedItems.GetItemByIndex(e.ItemIndex);
                if (item is null)
                    return;

                e.Item = new ListViewItem();
                e.Item.ImageIndex = 1;
                e.Item.Text = item.ProcessedDate.ToString(App.Instance.OriginalCulture);
                e.Item.SubItems.Add(item.ReceivedDate.ToString(App.Instance.OriginalCulture));
                e.Item.SubItems.Add(item.ProfileName);
                e.Item.SubItems.Add(item.EmailFolderPath.Replace(@"\\", ""));
                e.Item.SubItems.Add(item.SenderAddress);
                e.Item.SubItems.Add(item.OriginalAttachmentName);
                e.Item.SubItems.Add(item.GetProcessStatusText());
                e.Item.SubItems.Add(item.GetExecutionStatusText());
                e.Item.SubItems.Add(item.ProcessType == ProcessedItem.ItemProcessType.Regular ? GlobalStrings.Regulaer : GlobalStrings.Nachgeholt);
                SetListViewItemColor(lvFailed, e.Item, e.ItemIndex, LogManager.Instance.LogFailedItems);
            }
            catch
            {
            }
        }

        [HandleProcessCorruptedStateExceptions]
        private void lvNoMatch_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            try
            {
                // No-match rows use image 2, keyed warning.png, and have six columns with no
                // profile and no attachment path.
                ProcessedItem item = LogManager.Instance.LogNoMatchItems.GetItemByIndex(e.ItemIndex);
                if (item is null)
                    return;

                e.Item = new ListViewItem();
                e.Item.ImageIndex = 2;
                e.Item.Text = item.ProcessedDate.ToString(App.Instance.OriginalCulture);
                e.Item.SubItems.Add(item.ReceivedDate.ToString(App.Instance.OriginalCulture));
                e.Item.SubItems.Add(item.EmailFolderPath.Replace(@"\\", ""));
                e.Item.SubItems.Add(item.SenderAddress);
                e.Item.SubItems.Add(item.OriginalAttachmentName);
                e.Item.SubItems.Add(item.ProcessType == ProcessedItem.ItemProcessType.Regular ? GlobalStrings.Regulaer : GlobalStrings.Nachgeholt);
                SetListViewItemColor(lvNoMatch, e.Item, e.ItemIndex, LogManager.Instance.LogNoMatchItems);
            }
            catch
            {
            }
        }

        [HandleProcessCorruptedStateExceptions]
        private void lvNotOverwritten_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            try
            {
                // Not-overwritten rows use image 3, keyed list-ok.png, with the same column layout
                // as the success list.
                ProcessedItem item = LogManager.Instance.LogNotOverwrittenItems.GetItemByIndex(e.ItemIndex);
                if (item is null)
                    return;

                e.Item = new ListViewItem();
                e.Item.ImageIndex = 3;
                e.Item.Text = item.ProcessedDate.ToString(App.Instance.OriginalCulture);
                e.Item.SubItems.Add(item.ReceivedDate.ToString(App.Instance.OriginalCulture));
                e.Item.SubItems.Add(item.ProfileName);
                e.Item.SubItems.Add(item.EmailFolderPath.Replace(@"\\", ""));
                e.Item.SubItems.Add(item.SenderAddress);
                e.Item.SubItems.Add(item.OriginalAttachmentName);
                e.Item.SubItems.Add(item.AttachmentPath);
                e.Item.SubItems.Add(item.ProcessType == ProcessedItem.ItemProcessType.Regular ? GlobalStrings.Regulaer : GlobalStrings.Nachgeholt);
                SetListViewItemColor(lvNotOverwritten, e.Item, e.ItemIndex, LogManager.Instance.LogNotOverwrittenItems);
            }
            catch
            {
            }
        }

        [HandleProcessCorruptedStateExceptions]
        private void miShowInExplorer_Click(object sender, EventArgs e)
        {
            try
            {
                ListView lv;
                // This context menu belongs to both lvSuccess and lvNotOverwritten. Any tab other
                // than the success tab is treated as the not-overwritten list.
                if (tcLog.SelectedTab == tpgSuccess)
                    lv = lvSuccess;
                else
                    lv = lvNotOverwritten;

                // Sub-item 6 is the attachment path in both layouts. explorer.exe /select opens
                // the folder with that file highlighted.
                if (lv.SelectedIndices.Count > 0)
                    System.Diagnostics.Process.Start("explorer.exe", string.Format("/select,\"{0}\"", lv.Items[lv.SelectedIndices[0]].SubItems[6].Text));
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
            }
        }

        [HandleProcessCorruptedStateExceptions]
        private void miRemoveLogEntries_Click(object sender, EventArgs e)
        {
            try
            {
                LogItems logItems = null;
                ListView lv = null;

                // Chooses the list and the log collection that belong to the visible tab.
                if (tcLog.SelectedTab == tpgSuccess)
                {
                    lv = lvSuccess;
                    logItems = LogManager.Instance.LogSuccessItems;
                }
                else if (tcLog.SelectedTab == tpgFailed)
                {
                    lv = lvFailed;
                    logItems = LogManager.Instance.LogFailedItems;
                }
                else if (tcLog.SelectedTab == tpgNotOverwritten)
                {
                    lv = lvNotOverwritten;
                    logItems = LogManager.Instance.LogNotOverwrittenItems;
                }
                else if (tcLog.SelectedTab == tpgNoMatch)
                {
                    lv = lvNoMatch;
                    logItems = LogManager.Instance.LogNoMatchItems;
                }

                // The selected rows are mapped by index to their log entries, and the entries'
                // LogIds are added to HiddenLogEntries. The selection is cleared, ResetTimestamps
                // is called, and counts and status are refreshed.
                HiddenLogEntries.Instance.AddRange(lv.SelectedIndices.Cast<int>().Select(i => logItems.GetItemByIndex(i).LogId));
                lv.SelectedIndices.Clear();
                LogManager.Instance.ResetTimestamps();
                UpdateLogInfo();
                UpdateStatusBar();
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
            }
        }

        private void cbProcessingType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while _loading, so the binding in frmMain_Load does not save or reload.
            if (!_loading)
            {
                // The chosen type is stored and saved, then LogManager checks for an update with
                // it.
                App.Instance.Settings.LogProcessType = (LogItems.ProcessTypes)cbProcessingType.SelectedValue;
                SaveSettings();
                LogManager.Instance.CheckForUpdate();
            }
        }

        private void miExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(Urls.Download);
        }

        private void miClearLog_Click(object sender, EventArgs e)
        {
            try
            {
                // All four lists are set to zero rows before their collections are cleared, so no
                // list requests rows that the cleared collections no longer hold.
                lvSuccess.VirtualListSize = lvFailed.VirtualListSize = lvNoMatch.VirtualListSize = lvNotOverwritten.VirtualListSize = 0;
                LogManager.Instance.LogSuccessItems.Clear();
                LogManager.Instance.LogFailedItems.Clear();
                LogManager.Instance.LogNotOverwrittenItems.Clear();
                LogManager.Instance.LogNoMatchItems.Clear();
                LogManager.Instance.ResetTimestamps();
                UpdateLogInfo();
                UpdateStatusBar();
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
            }
        }

        private void miCreateErrorReport_Click(object sender, EventArgs e)
        {
            // Writes a report, then tells the user its file name from GetErrorReportFileName.
            ErrorLog.WriteErrorReport(null);
            MessageBox.Show(string.Format(GlobalStrings.FehlerberichtWurdeErzeugt, ErrorLog.GetErrorReportFileName()));
        }
        [HandleProcessCorruptedStateExceptions]
        private void btnBackupApplicationData_Click(object sender, EventArgs e)
        {
            try
            {
                dlgSaveFile.InitialDirectory = App.Instance.Settings.LastBackupDirectory;
                // The suggested file sits in the last backup folder and has the current time in
                // the form yyyy-MM-dd HH-mm in its name.
                dlgSaveFile.FileName = System.IO.Path.Combine(App.Instance.Settings.LastBackupDirectory, @"Outlook Attachment Extractor - Backup (" + DateTime.Now.ToString(@"yyyy-MM-dd HH-mm") + ").zip");
                if (dlgSaveFile.ShowDialog() == DialogResult.OK)
                {
                    // The chosen file's folder is remembered as the next starting folder for both
                    // backup and restore.
                    App.Instance.Settings.LastBackupDirectory = System.IO.Directory.GetParent(dlgSaveFile.FileName).FullName;
                    string sourcePath = AppData.GetAppDataDirectory(), zipFileFullName = dlgSaveFile.FileName;
                    // The archive includes the app data folder itself. Its entries therefore start
                    // with that folder's name, and restoring into the base directory puts the
                    // folder back where it was. CreateFromDirectory does not overwrite, so the
                    // file the user confirmed to overwrite is removed first.
                    System.IO.File.Delete(zipFileFullName);
                    // Fastest compression is used, and the final true includes the base folder
                    // itself in the archive.
                    System.IO.Compression.ZipFile.CreateFromDirectory(sourcePath, zipFileFullName, System.IO.Compression.CompressionLevel.Fastest, true);
                    // Opens Explorer with the new archive selected.
                    System.Diagnostics.Process.Start(@"explorer.exe", string.Format(@"/select,""{0}""", zipFileFullName));
                }
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
                MessageBox.Show(GlobalStrings.FehlerBeimSichernDerAnwendungsdaten + @": " + ex.Message);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        private void btnRestoreApplicationData_Click(object sender, EventArgs e)
        {
            try
            {
                // Restore starts in the last backup folder and stops if the user cancels.
                dlgOpenFile.InitialDirectory = App.Instance.Settings.LastBackupDirectory;
                if (dlgOpenFile.ShowDialog() != DialogResult.OK)
                    return;

                App.Instance.Settings.LastBackupDirectory = System.IO.Directory.GetParent(dlgOpenFile.FileName).FullName;
                Cursor = Cursors.WaitCursor;
                try
                {
                    // TerminateProcesses runs before any file is written. The wait cursor covers
                    // only this call.
                    App.Instance.TerminateProcesses();
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
                string targetPath = AppData.GetAppDataBaseDirectory();
                // The target is made a full path that ends in a separator; an empty base directory
                // means the current directory. The trailing separator keeps a sibling such as
                // C:\BaseX from passing the prefix test for C:\Base.
                string targetRoot = System.IO.Path.GetFullPath(string.IsNullOrEmpty(targetPath) ? "." : targetPath);
                if (!targetRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) && !targetRoot.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
                    targetRoot += System.IO.Path.DirectorySeparatorChar;
                using (System.IO.Compression.ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(dlgOpenFile.FileName))
                {
                    foreach (System.IO.Compression.ZipArchiveEntry entry in archive.Entries)
                    {
                        // Each entry is combined with the root and normalized. An entry whose
                        // resolved path falls outside the root, such as one starting with ..\, is
                        // skipped.
                        string destinationPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(targetRoot, entry.FullName));
                        if (!destinationPath.StartsWith(targetRoot, StringComparison.OrdinalIgnoreCase))
                            continue;
                        // The entry's parent folders are created first, so files in nested folders
                        // can be written.
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(destinationPath));
                        // A folder entry (empty Name) only creates its folder. Existing files are
                        // overwritten.
                        if (!string.IsNullOrEmpty(entry.Name))
                            entry.ExtractToFile(destinationPath, true);
                    }
                }
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
                MessageBox.Show(GlobalStrings.FehlerBeimSichernDerAnwendungsdaten + @": " + ex.Message);
            }
            // After the try, whether it succeeded or failed, the message is shown and the app
            // exits. _isClosing keeps in-memory settings from being written over the restored
            // files.
            MessageBox.Show(GlobalStrings.FürDieWiederherstellung);
            _isClosing = true;
            Application.Exit();
        }

        [HandleProcessCorruptedStateExceptions]
        private void miImportProfiles_Click(object sender, EventArgs e)
        {
            using (frmProfileImport frmProfileImport = new frmProfileImport())
            {
                // Same two-profile limit as btnNew: imported rows past it are not kept, the
                // profiles that were there before are.
                int demoLimit = Math.Max(2, App.Instance.Profiles.List.Count);
                if (frmProfileImport.ShowDialog() == DialogResult.OK)
                {
                    _loading = true;
                    // Unsorted, Profile.json holds the imported rows after those profiles, in the
                    // order of the CSV file.
                    if (!((Decryption.Version2.LManager2)App.Instance.LManager).Valid && new Serializer(AppData.GetAppDataPath(Profiles.cFileName)).Load(out Profiles saved) && saved.List.Count > demoLimit)
                    {
                        // The saved list is cut to the cap and written back before the app reloads
                        // it. With a cap of 2 and 5 rows saved, the last 3 rows are dropped.
                        saved.List.RemoveRange(demoLimit, saved.List.Count - demoLimit);
                        saved.Save();
                        MessageBox.Show(lblDemo.Text);
                    }
                    // Profiles are reloaded from storage and the rows rebuilt, whether or not
                    // anything was cut.
                    App.Instance.LoadProfiles();
                    FillLvProfiles();
                    _loading = false;
                }

            }
        }

        private void btnCatchUp_Click(object sender, EventArgs e)
        {
            CatchUpProfiles(frmCatchUpSettings.Targets.SelectedProfiles);
        }
        private void miCatchUpAllProfiles_Click(object sender, EventArgs e)
        {
            CatchUpProfiles(frmCatchUpSettings.Targets.AllProfiles);
        }
        [HandleProcessCorruptedStateExceptions]
        private void CatchUpProfiles(frmCatchUpSettings.Targets target)
        {
            List<(Guid Id, bool Active)> profileInfos = new List<(Guid Id, bool Active)>();
            PeriodInfo pi;
            try
            {
                (target == frmCatchUpSettings.Targets.SelectedProfiles ? lvProfiles.SelectedItems.Cast<ListViewItem>() : lvProfiles.Items.Cast<ListViewItem>()).Select(i => i.Index).ToList().ForEach(i => { profileInfos.Add((App.Instance.Profiles.List[i].Id, App.Instance.Profiles.List[i].Active)); });
                // Only a mixed set asks a question: declining it drops the inactive profiles, and
                // a set of only inactive profiles keeps them all. For example, 3 selected with 1
                // inactive and the answer No leaves 2 Ids.
                if (profileInfos.Any(p => !p.Active))
                {
                    if (!profileInfos.All(p => !p.Active) && MessageBox.Show(GlobalStrings.EinigeDerAusgewähltenProfile, GlobalStrings.Bestätigen, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    {
                        profileInfos.RemoveAll(i=> !i.Active);
                    }
                }
            }
            catch (Exception ex)
            {
                // If collecting fails, the error is logged and no dialog opens.
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
                return;
            }
            pi = new PeriodInfo();
            // The settings dialog fills pi, and the same PeriodInfo goes to the progress dialog
            // with the Id set.
            using (frmCatchUpSettings frmCatchUpSettings = new frmCatchUpSettings() { Target = target, PeriodInfo = pi })
                if (frmCatchUpSettings.ShowDialog() == DialogResult.OK)
                {
                    using (frmCatchUpProgress frmCatchUpProgress = new frmCatchUpProgress())
                    {
                        // Only a confirmed settings dialog starts the catch-up.
                        frmCatchUpProgress.SetPostProcessProfiles(new HashSet<Guid>(profileInfos.Select(i => i.Id)), pi);
                        frmCatchUpProgress.ShowDialog();
                    }
                }
        }

        private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Saves the new profile-area height together with the other settings, unless _loading
            // or closing.
            SaveSettings();
        }

        private void miActivateAllProfiles_Click(object sender, EventArgs e)
        {
            ChangeProfileActivation(lvProfiles.Items.Cast<ListViewItem>(), true);
        }
        private void miDeactivateAllProfiles_Click(object sender, EventArgs e)
        {
            ChangeProfileActivation(lvProfiles.Items.Cast<ListViewItem>(), false);
        }

        private void miRemoveAllProfiles_Click(object sender, EventArgs e)
        {
            // Asks first with No as the default button; all profiles are then removed, saved and
            // cleared from the list.
            if (System.Windows.Forms.MessageBox.Show(GlobalStrings.WirklichAlleProfileLöschen, "Outlook Attachment Extractor", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes) return;
            App.Instance.Profiles.List.Clear();
            App.Instance.Profiles.Save();
            this.lvProfiles.Items.Clear();
        }

        private void miExportAsCSV_Click(object sender, EventArgs e)
        {
            // Exports the first selected profile. Explorer is opened on the written file only when
            // ExportProfileToFile returns true.
            if (Exporter.ExportProfileToFile(GetSelectedProfile(), out string filePath))
                System.Diagnostics.Process.Start("explorer.exe", string.Format("/select,\"{0}\"", filePath));
        }

        private void cmsProfileList_Opening(object sender, CancelEventArgs e)
        {
            // Export is enabled only when exactly one profile row is selected.
            miExportAsCSV.Enabled = lvProfiles.SelectedIndices.Count == 1;
        }

        private void tmrStatus_Tick(object sender, EventArgs e)
        {
            UpdateStatusBar();
        }

        private void UpdateListviewSorting(ListView lv, LogItems logItems, int columnIndex)
        {
            // A column index past the list's last column is ignored.
            if (columnIndex > lv.Columns.Count - 1)
                return;

            // Each click flips the direction, whichever column was clicked. The column index is
            // cast to SortingCriteria, so the enum values must follow the column order of the
            // list.
            logItems.SortingDirection = logItems.SortingDirection == LogItems.SortingDirections.Ascending ? LogItems.SortingDirections.Descending : LogItems.SortingDirections.Ascending;
            logItems.SortingCriterion = (LogItems.SortingCriteria)columnIndex;
            // The collection is sorted again with Update, then the sort settings are persisted
            // with LogManager.Save before the arrow is updated.
            logItems.Update();
            LogManager.Instance.Save();
            UpdateSortingIcon(lv, logItems);
        }

        private void UpdateSortingIcon(ListView lv, LogItems logItems)
        {
            // A stored criterion past the last column leaves the header images unchanged.
            int columnIndex = (int)logItems.SortingCriterion;
            if (columnIndex > lv.Columns.Count - 1)
                return;

            foreach (ColumnHeader columnHeader in lv.Columns)
            {
                // Every header loses its image, and TextAlign ends as Left after passing through
                // Center, before only the sort column gets its arrow.
                columnHeader.ImageIndex = -1;
                columnHeader.TextAlign = HorizontalAlignment.Center;
                columnHeader.TextAlign = HorizontalAlignment.Left;
            }
            lv.Columns[columnIndex].ImageIndex = logItems.SortingDirection == LogItems.SortingDirections.Ascending ? cIndexOfAscendingIcon : cIndexOfDescendingIcon;
            lv.Refresh();
        }

        private void lvSuccess_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            UpdateListviewSorting(lvSuccess, LogManager.Instance.LogSuccessItems, e.Column);
        }

        private void lvFailed_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            UpdateListviewSorting(lvFailed, LogManager.Instance.LogFailedItems, e.Column);
        }

        private void lvNoMatch_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            UpdateListviewSorting(lvNoMatch, LogManager.Instance.LogNoMatchItems, e.Column);
        }

        private void lvNotOverwritten_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            UpdateListviewSorting(lvNotOverwritten, LogManager.Instance.LogNotOverwrittenItems, e.Column);
        }

        private void miSelectAll_Click(object sender, EventArgs e)
        {
            // Select All, None and Invert change only the selection, never the check boxes. Each
            // change raises selection events that update the toolbar buttons.
            lvProfiles.Items.Cast<ListViewItem>().ToList().ForEach(i => { i.Selected = true; });
        }

        private void miSelectNone_Click(object sender, EventArgs e)
        {
            lvProfiles.Items.Cast<ListViewItem>().ToList().ForEach(i => { i.Selected = false; });
        }

        private void miInvertSelection_Click(object sender, EventArgs e)
        {
            lvProfiles.Items.Cast<ListViewItem>().ToList().ForEach(i => { i.Selected = !i.Selected; });
        }

        private void MiOpenLinkEditor_Click(object sender, EventArgs e)
        {
            // Both link menu items share this handler; the sender decides whether the editor
            // restores attachments or adjusts paths.
            using (frmLinkEditor frmLinkEditor = new frmLinkEditor() { Task = sender == miRestoreAttachments ? LinkEditingInfo.Tasks.RestoreAttachments : LinkEditingInfo.Tasks.AdjustPath })
                frmLinkEditor.ShowDialog();
        }

        /// <summary>
        /// Tells ShowSettingsForm whether the dialog is for a profile just added by btnNew, which
        /// is deleted on cancel, or for an existing one.
        /// </summary>
        private enum ProfileType
        {
            New,
            Edit
        }
    }
}

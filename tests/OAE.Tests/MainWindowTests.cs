/*
 * Drives the main window, the options dialog and the app-data helper through their real controls.
 * Private fields are reached by reflection, and the message boxes and file dialogs they open are
 * answered from a timer. Most tests start from OpenMain, which resets app data, saves the given
 * profiles and loads them into App.Instance before showing frmMain. The tests then check both the
 * window and what was written to disk. The Options singleton is serialised when each test object
 * is made and written back on Dispose, so option changes do not reach the next test.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using OAEShared;
using OutlookAttachmentExtractor;
using OutlookAttachmentExtractor.Classes;
using OutlookAttachmentExtractor.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace OAE.Tests
{
    /// <summary>
    /// The main window's jobs: the profile list, the trial's profile limit, the options dialog, the
    /// app-data move and the log lists.
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Taken per test object; xunit creates one for each test.
        /// </summary>
        private readonly string _options = JsonConvert.SerializeObject(Options.Instance);

        /// <summary>
        /// PopulateObject writes into the existing singleton instead of replacing it, so every
        /// holder of Options.Instance sees the old values again.
        /// </summary>
        public void Dispose() => JsonConvert.PopulateObject(_options, Options.Instance);

        /// <summary>
        /// Finds a control by name at any depth of the form. Single throws if none or several
        /// match.
        /// </summary>
        private static T C<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Reads a private instance field. Tool strip items are not controls, so Controls.Find
        /// cannot reach them.
        /// </summary>
        private static T F<T>(object form, string name) => (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        /// <summary>
        /// Runs act and answers every message box it shows with its first button (Yes, OK), and a file
        /// dialog with file; returns how many there were. The program's own forms are left alone.
        /// </summary>
        private static int Answer(Action act, Form owner = null, string file = null)
        {
            int boxes = 0;
            // Remembers the answered dialogs so that one still open on a later tick is not counted
            // or clicked twice.
            var answered = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Only modal forms whose type lives in the Windows Forms assembly are
                    // answered, and owner is never one of them. Add returns false for a form seen
                    // before. ToList copies the matches first, because clicking closes forms while
                    // they are being gone through.
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f != owner && f.Modal && f.GetType().Assembly == typeof(Form).Assembly && answered.Add(f)).ToList())
                    {
                        boxes++;
                        // A file dialog is told apart by its editable drop-down for the file name.
                        // A form without one is handled as a message box.
                        var fileName = box.Controls.OfType<ComboBox>().SingleOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                        if (fileName == null)
                        {
                            box.Controls.OfType<Button>().First().PerformClick();
                            continue;
                        }
                        // Posted, so that the overwrite question it may ask is answered by a later tick.
                        fileName.Text = file;
                        box.BeginInvoke((Action)((Button)box.AcceptButton).PerformClick);
                    }
                };
                timer.Start();
                // act runs on this thread. The ticks are handled by the message loops of the modal
                // dialogs it opens, so the answers arrive while act is still waiting.
                act();
            }
            // The timer is disposed before returning, so no tick answers a box opened later.
            return boxes;
        }

        /// <summary>The main window as Program starts it, on the saved profiles.</summary>
        private static frmMain OpenMain(params string[] names)
        {
            TestMailbox.ResetAppData();
            var profiles = new Profiles();
            foreach (var name in names)
                profiles.Add().Name = name;
            // The profiles are written to disk first and then loaded the way startup does, so the
            // window and Saved start from the same data.
            profiles.Save();
            App.Instance.LoadSettings();
            App.Instance.LoadProfiles();
            var main = new frmMain();
            main.Show();
            // Pumps messages so the form's load work fills the list before the test touches it.
            Application.DoEvents();
            return main;
        }

        /// <summary>
        /// What is on disk, as (name, active) pairs in stored order.
        /// </summary>
        private static List<(string, bool)> Saved() => Profiles.Load().List.Select(p => (p.Name, p.Active)).ToList();

        [Fact]
        public void ProfileList_DuplicateDeactivateDeleteRemoveAll_AreSavedAndRowsFollowTheList()
        {
            using (var main = OpenMain("Alpha"))
            {
                var lv = C<ListView>(main, "lvProfiles");
                // Duplicate acts on the selected row.
                lv.Items[0].Selected = true;
                F<ToolStripButton>(main, "btnDuplicate").PerformClick();
                // The copy's row is appended like the copy itself, so rows and profiles stay aligned.
                Assert.Equal(new[] { "Alpha", App.Instance.Profiles.List[1].Name }, lv.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                Assert.StartsWith("Alpha - ", App.Instance.Profiles.List[1].Name);
                // Duplicating has already saved both profiles.
                Assert.Equal(2, Saved().Count);

                F<ToolStripMenuItem>(main, "miDeactivateAllProfiles").PerformClick();
                Assert.All(Saved(), p => Assert.False(p.Item2));
                lv.Items[0].Selected = false;
                lv.Items[1].Selected = true;
                // Activate acts only on the selection, so only the second profile becomes active
                // and its row is checked.
                F<ToolStripButton>(main, "btnActivate").PerformClick();
                Assert.Equal(new[] { false, true }, Saved().Select(p => p.Item2));
                Assert.True(lv.Items[1].Checked);

                // Delete asks one question, answered Yes, and removes the selected second profile
                // from disk and from the list.
                Assert.Equal(1, Answer(F<ToolStripButton>(main, "btnDelete").PerformClick, main));
                Assert.Equal(new[] { ("Alpha", false) }, Saved());
                Assert.Equal(1, lv.Items.Count);

                // Remove all also asks once, then empties both the saved list and the rows.
                Assert.Equal(1, Answer(F<ToolStripMenuItem>(main, "miRemoveAllProfiles").PerformClick, main));
                Assert.Empty(Saved());
                Assert.Empty(lv.Items);
            }
        }

        [Fact]
        public void WithoutLicence_NewAndDuplicate_StopAtTwoProfiles()
        {
            using (var main = OpenMain("Alpha", "Beta"))
            {
                C<ListView>(main, "lvProfiles").Items[0].Selected = true;
                // With two profiles already there, duplicate and new each show one message and add
                // nothing, on screen or on disk.
                Assert.Equal(1, Answer(F<ToolStripButton>(main, "btnDuplicate").PerformClick, main));
                Assert.Equal(1, Answer(F<ToolStripButton>(main, "btnNew").PerformClick, main));
                Assert.Equal(2, App.Instance.Profiles.List.Count);
                Assert.Equal(2, Saved().Count);
            }
        }

        [Fact]
        public void CloseToTray_ThenRestore_ChangesAreSavedAgain()
        {
            Options.Instance.CloseToTray = true;
            using (var main = OpenMain("Alpha"))
            {
                // Close with CloseToTray set comes first, then the tray menu's restore.
                main.Close();
                F<ToolStripMenuItem>(main, "miRestore").PerformClick();
                // A change made after the restore must still reach the saved settings, which are
                // checked once the window is disposed.
                C<ComboBox>(main, "cbProcessingType").SelectedValue = LogItems.ProcessTypes.Subsequent;
            }
            Assert.Equal(LogItems.ProcessTypes.Subsequent, Settings.Load().LogProcessType);
        }

        [Fact]
        public void Options_EveryTabIsSavedToOptionsJson_AndShownAgain()
        {
            TestMailbox.ResetAppData();
            // Starting from English makes index 0 of cbLanguages, which is saved as Deutsch below,
            // a real change of language.
            Options.Instance.Language = "English";
            // The keys must match the control names. Each value has the type of the property read
            // back, decimal for NumericUpDown and int for SelectedIndex, because the second pass
            // compares boxed values.
            var values = new Dictionary<string, object>
            {
                ["chkStartWithWindows"] = false, ["chkStartToTray"] = true, ["chkMinimizeToTray"] = false, ["chkCloseToTray"] = false,
                ["rbtnAddIn"] = true, ["rbtnUseOwnOutlookInstance"] = true, ["chkUseAutoModus"] = true, ["udSendReceiveInterval"] = 16m,
                ["udCheckInterval"] = 61m, ["chkUseExtraThread"] = true, ["chkSuppressErrorMessages"] = true,
                ["chkLimitNumberOfProcessingsPerRun"] = true, ["chkUseReceiptDateAsFileDate"] = true, ["rbtnActualSize"] = true,
                ["udLogDays"] = 31m, ["chkLogColorizeDays"] = true, ["chkReplaceNonAlphaNumerics"] = true,
                ["chkRemovePrefixesOfSubjectsUsedForFolderNames"] = true, ["tbUnwantedSubjectPrefixes"] = "AW: ",
                ["cbLinkDelegationTasks"] = 2, ["cbAppDataBaseDirectories"] = 1, ["tbAppDataBaseDirectory"] = "/tmp/oae-custom", ["cbLanguages"] = 0,
            };
            // The property that carries the value for each control type. A control of any other
            // type throws here.
            var props = new Dictionary<Type, string> { [typeof(CheckBox)] = "Checked", [typeof(RadioButton)] = "Checked", [typeof(NumericUpDown)] = "Value", [typeof(TextBox)] = "Text", [typeof(ComboBox)] = "SelectedIndex" };
            using (var form = new frmOptions())
            {
                form.Show();
                Application.DoEvents();
                foreach (var v in values)
                {
                    var control = form.Controls.Find(v.Key, true).Single();
                    control.GetType().GetProperty(props[control.GetType()]).SetValue(control, v.Value);
                }
                // The language change asks for a restart.
                Assert.Equal(1, Answer(C<Button>(form, "btnOk").PerformClick, form));
            }

            // The file is read directly rather than through Options.Instance, to see what was
            // actually written.
            new Serializer(AppData.GetAppDataPath("Options.json")).Load(out Options saved);
            Assert.Equal(("Deutsch", false, true, false, false, true, true, true, 16), (saved.Language, saved.StartWithWindows, saved.StartToTray, saved.MinimizeToTray, saved.CloseToTray, saved.UseRedemption, saved.UseOwnOutlookInstance, saved.UseAutoModus, saved.AutoModusSendReceiveInterval));
            Assert.Equal((61, true, true, true, Options.FileDates.ReceiptDate, FileSizeFilter.SizeTypes.ActualSize, 31, true), (saved.CheckInterval, saved.UseExtraThread, saved.SuppressErrorMessages, saved.LimitNumberOfProcessingsPerRun, saved.FileDateToUse, saved.FilterSizeType, saved.LogSafekeepingPeriod, saved.LogColorizeDays));
            // Combo indexes are stored as enum values: index 2 of cbLinkDelegationTasks is
            // ShowInExplorer, and index 1 of cbAppDataBaseDirectories is Custom.
            Assert.Equal((true, true, "AW: ", LinkDelegation.Tasks.ShowInExplorer, AppData.BaseDirectoryTypes.Custom, "/tmp/oae-custom"), (saved.ReplaceNonAlphaNumericsInProperties, saved.RemovePrefixesOfSubjectsUsedForFolderNames, saved.UnwantedSubjectPrefixes, saved.LinkDelegationTask, saved.AppDataBaseDirectoryType, saved.CustomAppDataBaseDirectory));

            // Back to the values held before, then read from the file again, as a restart does.
            JsonConvert.PopulateObject(_options, Options.Instance);
            // The second form then shows what the file holds, not what the first form left in
            // memory.
            Options.Instance.Reload();
            using (var form = new frmOptions())
            {
                form.Show();
                Application.DoEvents();
                foreach (var v in values)
                {
                    var control = form.Controls.Find(v.Key, true).Single();
                    // Every control must show the value set on it before, read through the same
                    // property.
                    Assert.Equal(v.Value, control.GetType().GetProperty(props[control.GetType()]).GetValue(control));
                }
            }
        }

        [Fact]
        public void ChangeBaseDirectory_CopiesTheAppData_KeepsWhatWasThere_AndPointsAppDataThere()
        {
            TestMailbox.ResetAppData();
            var profiles = new Profiles();
            profiles.Add().Name = "Moved";
            profiles.Save();
            var newBase = Path.Combine(Path.GetTempPath(), "oae-base-" + Guid.NewGuid().ToString("N"));
            // The app's folder under the new base, named AppNamePlusVersion, where the data should
            // end up.
            var newDir = Path.Combine(newBase, AppData.AppNamePlusVersion);
            Directory.CreateDirectory(newDir);
            // A file already at the target, to check that it is moved aside.
            File.WriteAllText(Path.Combine(newDir, "old.txt"), "old");
            try
            {
                bool changed = false;
                // The move must run without a single message box.
                Assert.Equal(0, Answer(() => changed = AppDataHelper.TryChangeBaseDirectory(AppData.GetAppDataBaseDirectory(), newBase)));
                Assert.True(changed);
                // AppData now resolves to the new folder, and the profile saved before can be
                // loaded from there.
                Assert.Equal(newDir, AppData.GetAppDataDirectory());
                Assert.Equal("Moved", Profiles.Load().List.Single().Name);
                // Data already at the target is renamed aside, not overwritten.
                Assert.Equal("old", File.ReadAllText(Path.Combine(Directory.GetDirectories(newBase, AppData.AppNamePlusVersion + "_bak_*").Single(), "old.txt")));
            }
            finally
            {
                // Flushed at once: Mono writes registry changes to disk only after a delay, and the
                // programs other tests start read the base directory from there.
                using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Ixvidex Software\" + AppData.AppNamePlusVersion))
                {
                    // Emptied so later tests do not start from the temporary base.
                    key.SetValue("AppDataDirectory", "");
                    key.Flush();
                }
                // Reset so a shutdown request set during the change does not reach later tests.
                IPCInfo.ShutDownProcesses = false;
            }
        }

        [Fact]
        public void BackUp_TwiceToTheSameFile_HoldsTheCurrentAppData()
        {
            var zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            using (var main = OpenMain("First"))
            {
                var backUp = F<ToolStripMenuItem>(main, "btnBackupApplicationData");
                // The first backup shows only the save dialog, since the file does not exist yet.
                Assert.Equal(1, Answer(backUp.PerformClick, main, zip));
                App.Instance.Profiles.List[0].Name = "Second";
                // A different name is saved between the two backups, so the archive shows which
                // backup it holds.
                App.Instance.SaveProfiles();
                // The file dialog and its overwrite question; no error follows.
                Assert.Equal(2, Answer(backUp.PerformClick, main, zip));
            }

            // The entry is AppNamePlusVersion/ plus the profile file name. It must hold the second
            // name, so the second backup replaced the first archive's content.
            using (var archive = System.IO.Compression.ZipFile.OpenRead(zip))
            using (var reader = new StreamReader(archive.GetEntry(AppData.AppNamePlusVersion + "/" + Profiles.cFileName).Open()))
                Assert.Equal("Second", JsonConvert.DeserializeObject<Profiles>(reader.ReadToEnd()).List.Single().Name);
        }

        [Fact]
        public void Restore_OfABackUpWithAnEmptyFolder_PutsEveryFileBack()
        {
            var zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            using (var main = OpenMain("Backed up"))
            {
                // An empty folder is included in the backup and deleted afterwards, to check that
                // the restore recreates folders with no files.
                Directory.CreateDirectory(AppData.GetAppDataPath("empty"));
                Assert.Equal(1, Answer(F<ToolStripMenuItem>(main, "btnBackupApplicationData").PerformClick, main, zip));
                Directory.Delete(AppData.GetAppDataPath("empty"));
                // Changed after the backup, so the restore must bring back the old name.
                App.Instance.Profiles.List[0].Name = "Changed";
                App.Instance.SaveProfiles();
                try
                {
                    // The file dialog and the restart message; no error.
                    Assert.Equal(2, Answer(F<ToolStripMenuItem>(main, "btnRestoreApplicationData").PerformClick, main, zip));
                }
                finally
                {
                    IPCInfo.ShutDownProcesses = false;
                }
            }
            Assert.Equal("Backed up", Profiles.Load().List.Single().Name);
            // The empty folder exists again after the restore.
            Assert.True(Directory.Exists(AppData.GetAppDataPath("empty")));
        }

        [Fact]
        public void WithoutLicence_ImportStopsAtTwoProfiles()
        {
            var csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            // Two rows with one column and no caption row.
            File.WriteAllText(csv, "Reports\r\nInvoices\r\n");
            int Import(frmMain main)
            {
                using (var timer = new Timer { Interval = 50 })
                {
                    // Maps the name column and confirms once the file is shown.
                    timer.Tick += (s, e) =>
                    {
                        // Waits until the import form exists and its grid has columns, because
                        // ticks can come before the file has been read.
                        var form = Application.OpenForms.OfType<frmProfileImport>().SingleOrDefault();
                        var grid = form == null ? null : C<DataGridView>(form, "dgvMain");
                        if (grid == null || grid.ColumnCount == 0)
                            return;
                        // Ends the edit the form starts on entering the cell, which would otherwise commit an empty choice.
                        grid.EndEdit();
                        // The first row's first cell takes the caption of the property that column
                        // 0 maps to.
                        grid.Rows[0].Cells[0].Value = ColumnInfo.GetPropertyCaption(ColumnInfo.ProfileProperties.GeneralName);
                        C<Button>(form, "btnOk").PerformClick();
                    };
                    timer.Start();
                    // Answer handles the open-file dialog and the message boxes, while this timer
                    // drives the import form, which Answer leaves alone.
                    return Answer(F<ToolStripMenuItem>(main, "miImportProfiles").PerformClick, main, csv);
                }
            }

            using (var main = OpenMain("Zips"))
            {
                // The file dialog and the demo message; the first row is kept, and so is the profile that was there.
                Assert.Equal(2, Import(main));
                // With one profile there, only the first row fits under the limit of two. The
                // saved list has the imported profile before the one that was there.
                Assert.Equal(new[] { "Reports", "Zips" }, Saved().Select(p => p.Item1));
                Assert.Equal(2, C<ListView>(main, "lvProfiles").Items.Count);
            }
            using (var main = OpenMain())
            {
                // With no profile there, both rows are imported and no message shows, so only the
                // file dialog is counted.
                Assert.Equal(1, Import(main));
                Assert.Equal(new[] { "Invoices", "Reports" }, Saved().Select(p => p.Item1));
            }
        }

        /// <summary>
        /// The processed and received dates are daysAgo days before now, so a larger value is an
        /// older entry.
        /// </summary>
        private static ProcessedItem Item(ProcessedItem.ItemProcessType type, ProcessedItem.ItemProcessStatus status, string profile, int daysAgo) =>
            new ProcessedItem { ProcessType = type, ProcessStatus = status, ProfileName = profile, ProcessedDate = DateTime.Now.AddDays(-daysAgo), ReceivedDate = DateTime.Now.AddDays(-daysAgo) };

        [Fact]
        public void LogUpdate_AfterANewEntry_ShowsItAsTheLastExtraction()
        {
            using (var main = OpenMain("Newest"))
            {
                // An entry for profile Newest is written straight to the regular log on disk.
                var regular = new ProcessedItems(ProcessedItem.ItemProcessType.Regular);
                regular.Add(Item(ProcessedItem.ItemProcessType.Regular, ProcessedItem.ItemProcessStatus.Success, "Newest", 0));
                regular.Save(ProcessedItem.ItemProcessType.Regular);
                // As the log timer's tick after a processor's run.
                LogManager.Instance.CheckForUpdate();
                // The status label ends with the profile name in brackets.
                Assert.EndsWith("[Newest]", F<ToolStripStatusLabel>(main, "lblStatusLastUse").Text);
            }
        }

        [Fact]
        public void LogList_FiltersByProcessType_SortsByColumn_AndHidesRemovedAndClearedEntries()
        {
            TestMailbox.ResetAppData();
            var regular = new ProcessedItems(ProcessedItem.ItemProcessType.Regular);
            // Kept so that it can be hidden by its LogId later.
            var beta = Item(ProcessedItem.ItemProcessType.Regular, ProcessedItem.ItemProcessStatus.Success, "Beta", 1);
            regular.Add(beta);
            regular.Add(Item(ProcessedItem.ItemProcessType.Regular, ProcessedItem.ItemProcessStatus.Success, "Alpha", 2));
            // An Error entry; the success list never shows it.
            regular.Add(Item(ProcessedItem.ItemProcessType.Regular, ProcessedItem.ItemProcessStatus.Error, "Failed", 1));
            regular.Save(ProcessedItem.ItemProcessType.Regular);
            var subsequent = new ProcessedItems(ProcessedItem.ItemProcessType.Subsequent);
            subsequent.Add(Item(ProcessedItem.ItemProcessType.Subsequent, ProcessedItem.ItemProcessStatus.Success, "Gamma", 3));
            subsequent.Save(ProcessedItem.ItemProcessType.Subsequent);
            // Fresh settings, since Rows sets LogProcessType on them.
            App.Instance.Settings = new Settings();
            var log = new LogSuccessItems { SortingCriterion = LogItems.SortingCriteria.Profile, SortingDirection = LogItems.SortingDirections.Ascending };
            string[] Rows(LogItems.ProcessTypes type)
            {
                App.Instance.Settings.LogProcessType = type;
                // Update must report true each time. The rows are read by index in the list's sort
                // order.
                Assert.True(log.Update());
                return Enumerable.Range(0, log.Count).Select(i => log.GetItemByIndex(i).ProfileName).ToArray();
            }

            // Both merges the regular and subsequent logs. Ascending by profile gives Alpha, Beta,
            // Gamma.
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Rows(LogItems.ProcessTypes.Both));
            Assert.Equal(new[] { "Alpha", "Beta" }, Rows(LogItems.ProcessTypes.Regular));
            Assert.Equal(new[] { "Gamma" }, Rows(LogItems.ProcessTypes.Subsequent));
            log.SortingDirection = LogItems.SortingDirections.Descending;
            Assert.Equal(new[] { "Gamma", "Beta", "Alpha" }, Rows(LogItems.ProcessTypes.Both));
            log.SortingCriterion = LogItems.SortingCriteria.DateProcessed;
            // Descending by processed date: Beta was one day ago, Alpha two and Gamma three.
            Assert.Equal(new[] { "Beta", "Alpha", "Gamma" }, Rows(LogItems.ProcessTypes.Both));

            // Remove entries hides them by LogId; clear log hides what the list shows at the time.
            HiddenLogEntries.Instance.AddRange(new[] { beta.LogId, Guid.NewGuid() });
            // Beta's id hides it, and the random id matches no entry.
            Assert.Equal(new[] { "Alpha", "Gamma" }, Rows(LogItems.ProcessTypes.Both));
            // Switches to Regular first, so Clear hides what that view shows, which is Alpha
            // alone.
            Rows(LogItems.ProcessTypes.Regular);
            log.Clear();
            // Hidden ids are now Beta's, the random one and Alpha's, three in all.
            Assert.Equal(new[] { "Gamma" }, Rows(LogItems.ProcessTypes.Both));
            // Loading drops the ids of entries no log holds any more.
            Assert.Equal(2, HiddenLogEntries.Load().HashSet.Count);
        }
    }
}

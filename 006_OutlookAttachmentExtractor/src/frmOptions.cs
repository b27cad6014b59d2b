/*
 * Options dialog that loads the shared Options.Instance settings into its controls on Load and
 * writes them all back in SaveValues, which both Apply and OK call; Cancel only closes, so changes
 * already applied stay saved. Two combo boxes are filled with KeyValuePair items and bound through
 * DataSource, so SelectedValue gives the enum that is stored. Picking the Standard app-data base
 * directory shows the system ApplicationData folder and disables the path row. Picking Custom
 * shows the saved custom path and enables the row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using OAEShared;
using static OAEShared.FileSizeFilter;

using static OAEShared.AppData;
using static OAEShared.LinkDelegation;
using static OAEShared.Options;

namespace OutlookAttachmentExtractor
{
  public partial class frmOptions : Form
  {
    public frmOptions()
    {
      InitializeComponent();

      // Runs after InitializeComponent so the resource-applied font does not overwrite the system
      // message-box font.
      Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);
    }

    private void frmOptions_Load(object sender, EventArgs e)
    {
      string displayLanguage = Instance.Language;
      // An empty stored language means no choice was ever saved, so the system language decides
      // the preselection.
      if (displayLanguage == "")
        displayLanguage = GetSystemLanguage();
      // Only the exact text "Deutsch" selects the first item; any other value, including an
      // unknown one, selects the second.
      if (displayLanguage.Equals("Deutsch"))
        cbLanguages.SelectedIndex = 0;
      else
        cbLanguages.SelectedIndex = 1;

      chkStartWithWindows.Checked = Instance.StartWithWindows;
      chkStartToTray.Checked = Instance.StartToTray;
      chkMinimizeToTray.Checked = Instance.MinimizeToTray;
      chkCloseToTray.Checked = Instance.CloseToTray;

      // Both radio buttons of each pair are set explicitly, so the designer's default checks on
      // rbtnAddIn and rbtnUseOwnOutlookInstance do not survive.
      rbtnAddIn.Checked = Instance.UseRedemption;
      rbtnDirect.Checked = !Instance.UseRedemption;
      rbtnUseOwnOutlookInstance.Checked = Instance.UseOwnOutlookInstance;
      rbtnUseUsersOutlookInstance.Checked = !Instance.UseOwnOutlookInstance;

      chkUseAutoModus.Checked = Instance.UseAutoModus;
      // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so stored
      // values must lie in 1..480 here, 10..99999 for the check interval and 30..1000 for log
      // days.
      udSendReceiveInterval.Value = Instance.AutoModusSendReceiveInterval;

      udCheckInterval.Value = Instance.CheckInterval;
      chkUseExtraThread.Checked = Instance.UseExtraThread;
      chkSuppressErrorMessages.Checked = Instance.SuppressErrorMessages;

      chkLimitNumberOfProcessingsPerRun.Checked = Instance.LimitNumberOfProcessingsPerRun;

      chkUseReceiptDateAsFileDate.Checked = (Instance.FileDateToUse == FileDates.ReceiptDate);

      // A FilterSizeType matching neither case leaves both buttons unchecked; SaveValues would
      // then store DisplayedSize.
      rbtnActualSize.Checked = Instance.FilterSizeType == SizeTypes.ActualSize;
      rbtnDisplayedSize.Checked = Instance.FilterSizeType == SizeTypes.DisplayedSize;

      udLogDays.Value = Instance.LogSafekeepingPeriod;
      chkLogColorizeDays.Checked = Instance.LogColorizeDays;

      chkReplaceNonAlphaNumerics.Checked = Instance.ReplaceNonAlphaNumericsInProperties;
      chkRemovePrefixesOfSubjectsUsedForFolderNames.Checked = Instance.RemovePrefixesOfSubjectsUsedForFolderNames;
      tbUnwantedSubjectPrefixes.Text = Instance.UnwantedSubjectPrefixes;

      // The list must be bound before SelectedValue is assigned, since SelectedValue is matched
      // against ValueMember of the bound items.
      SetupCbLinkDelegationTasks();
      cbLinkDelegationTasks.SelectedValue = Instance.LinkDelegationTask;

      SetupCbAppDataBaseDirectories();
      cbAppDataBaseDirectories.SelectedValue = Instance.AppDataBaseDirectoryType;
      // Standard shows the ApplicationData path; Custom shows the saved custom path.
      tbAppDataBaseDirectory.Text = Instance.AppDataBaseDirectoryType == BaseDirectoryTypes.Standard
                                                                          ? Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                                                                          : Instance.CustomAppDataBaseDirectory;
      tblAppDataDirectory.Enabled = Instance.AppDataBaseDirectoryType == BaseDirectoryTypes.Custom;
    }

    private void SetupCbLinkDelegationTasks()
    {
      // Clearing first also removes any items the designer may have added; for
      // cbAppDataBaseDirectories those are two resource strings.
      cbLinkDelegationTasks.Items.Clear();
      _ = cbLinkDelegationTasks.Items.Add(new KeyValuePair<string, Tasks>(GlobalStrings.AuswahlmenüAnzeigen, Tasks.Ask));
      _ = cbLinkDelegationTasks.Items.Add(new KeyValuePair<string, Tasks>(GlobalStrings.ExtrahierteDateiÖffnen, Tasks.OpenFile));
      _ = cbLinkDelegationTasks.Items.Add(new KeyValuePair<string, Tasks>(GlobalStrings.ExtrahierteDateiMarkieren, Tasks.ShowInExplorer));
      _ = cbLinkDelegationTasks.Items.Add(new KeyValuePair<string, Tasks>(GlobalStrings.ExtrahierteDateiWiederherstellen, Tasks.RestoreAttachment));
      // Key is the localized text shown; Value is the Tasks enum that SelectedValue returns and
      // SaveValues casts back.
      cbLinkDelegationTasks.DisplayMember = "Key";
      cbLinkDelegationTasks.ValueMember = "Value";
      // A copy: Mono clears Items before it fills them from the data source, which emptied the list.
      cbLinkDelegationTasks.DataSource = new System.Collections.ArrayList(cbLinkDelegationTasks.Items);
    }

    private void SetupCbAppDataBaseDirectories()
    {
      // Replaces the two designer resource strings with pairs whose Value is the
      // BaseDirectoryTypes enum.
      cbAppDataBaseDirectories.Items.Clear();
      _ = cbAppDataBaseDirectories.Items.Add(new KeyValuePair<string, BaseDirectoryTypes>(GlobalStrings.Standard, BaseDirectoryTypes.Standard));
      _ = cbAppDataBaseDirectories.Items.Add(new KeyValuePair<string, BaseDirectoryTypes>(GlobalStrings.Benutzerdefiniert, BaseDirectoryTypes.Custom));
      cbAppDataBaseDirectories.DisplayMember = "Key";
      cbAppDataBaseDirectories.ValueMember = "Value";
      cbAppDataBaseDirectories.DataSource = new System.Collections.ArrayList(cbAppDataBaseDirectories.Items);
    }

    /// <summary>
    /// Saves, then closes; Apply saves but keeps the dialog open.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
      SaveValues();

      Close();
    }

    private void btnApply_Click(object sender, EventArgs e)
    {
      SaveValues();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void SaveValues()
    {
      // Computed before Language is overwritten. Example: stored "" and "Deutsch" selected differ,
      // so the first save after a fresh setup always shows the restart message.
      bool restartRequired = Instance.Language != cbLanguages.Text;

      // The item text itself is stored, which is what frmOptions_Load compares against "Deutsch".
      Instance.Language = cbLanguages.Text;

      Instance.StartWithWindows = chkStartWithWindows.Checked;
      Instance.StartToTray = chkStartToTray.Checked;
      Instance.MinimizeToTray = chkMinimizeToTray.Checked;
      Instance.CloseToTray = chkCloseToTray.Checked;

      Instance.UseRedemption = rbtnAddIn.Checked;
      Instance.UseOwnOutlookInstance = rbtnUseOwnOutlookInstance.Checked;

      Instance.UseAutoModus = chkUseAutoModus.Checked;
      Instance.AutoModusSendReceiveInterval = (int)udSendReceiveInterval.Value;

      Instance.CheckInterval = (int)udCheckInterval.Value;
      Instance.UseExtraThread = chkUseExtraThread.Checked;
      Instance.SuppressErrorMessages = chkSuppressErrorMessages.Checked;

      Instance.LimitNumberOfProcessingsPerRun = chkLimitNumberOfProcessingsPerRun.Checked;

      // Unchecked means the current date is used instead of the receipt date.
      Instance.FileDateToUse = (chkUseReceiptDateAsFileDate.Checked) ?
                                FileDates.ReceiptDate :
                                FileDates.CurrentDate;

      Instance.FilterSizeType = (rbtnActualSize.Checked) ? SizeTypes.ActualSize : SizeTypes.DisplayedSize;

      Instance.LogSafekeepingPeriod = (int)udLogDays.Value;
      Instance.LogColorizeDays = chkLogColorizeDays.Checked;

      Instance.ReplaceNonAlphaNumericsInProperties = chkReplaceNonAlphaNumerics.Checked;
      Instance.RemovePrefixesOfSubjectsUsedForFolderNames = chkRemovePrefixesOfSubjectsUsedForFolderNames.Checked;
      Instance.UnwantedSubjectPrefixes = tbUnwantedSubjectPrefixes.Text;

      // SelectedValue is the boxed enum from the bound pair's Value.
      Instance.LinkDelegationTask = (Tasks)cbLinkDelegationTasks.SelectedValue;

      Instance.AppDataBaseDirectoryType = (BaseDirectoryTypes)cbAppDataBaseDirectories.SelectedValue;
      Instance.CustomAppDataBaseDirectory = tbAppDataBaseDirectory.Text;

      // Persists only after every property above has been assigned; the restart notice follows the
      // save.
      Instance.Save();

      if (restartRequired)
        _ = MessageBox.Show(GlobalStrings.DieÄnderungDerSpracheErfordertEinenNeustartDesProgramms);
    }

    private void CbAppDataBaseDirectories_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Switching to Custom reloads the saved custom path, so a path typed but not yet applied is
      // replaced.
      tbAppDataBaseDirectory.Text = (BaseDirectoryTypes)cbAppDataBaseDirectories.SelectedValue == BaseDirectoryTypes.Standard
                                                                                                  ? Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                                                                                                  : Options.Instance.CustomAppDataBaseDirectory;
      tblAppDataDirectory.Enabled = (BaseDirectoryTypes)cbAppDataBaseDirectories.SelectedValue == BaseDirectoryTypes.Custom;
    }

    private void BtnSelectAppDataBaseDirectory_Click(object sender, System.EventArgs e)
    {
      // The dialog opens at the shown path; the text changes only when the user confirms with OK.
      dlgSelectDirectory.SelectedPath = tbAppDataBaseDirectory.Text;
      if (dlgSelectDirectory.ShowDialog() == DialogResult.OK)
        tbAppDataBaseDirectory.Text = dlgSelectDirectory.SelectedPath;
    }
  }
}

namespace OutlookAttachmentExtractor
{
  partial class frmOptions
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOptions));
      this.tcMain = new System.Windows.Forms.TabControl();
      this.tpgGeneral = new System.Windows.Forms.TabPage();
      this.groupBox5 = new System.Windows.Forms.GroupBox();
      this.cbLanguages = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.chkMinimizeToTray = new System.Windows.Forms.CheckBox();
      this.chkCloseToTray = new System.Windows.Forms.CheckBox();
      this.chkStartToTray = new System.Windows.Forms.CheckBox();
      this.chkStartWithWindows = new System.Windows.Forms.CheckBox();
      this.tpgOutlook = new System.Windows.Forms.TabPage();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.label6 = new System.Windows.Forms.Label();
      this.udSendReceiveInterval = new System.Windows.Forms.NumericUpDown();
      this.chkUseAutoModus = new System.Windows.Forms.CheckBox();
      this.panel2 = new System.Windows.Forms.Panel();
      this.rbtnUseOwnOutlookInstance = new System.Windows.Forms.RadioButton();
      this.rbtnUseUsersOutlookInstance = new System.Windows.Forms.RadioButton();
      this.label5 = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.rbtnDirect = new System.Windows.Forms.RadioButton();
      this.rbtnAddIn = new System.Windows.Forms.RadioButton();
      this.label3 = new System.Windows.Forms.Label();
      this.tpgProcessing = new System.Windows.Forms.TabPage();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.chkUseReceiptDateAsFileDate = new System.Windows.Forms.CheckBox();
      this.chkLimitNumberOfProcessingsPerRun = new System.Windows.Forms.CheckBox();
      this.label4 = new System.Windows.Forms.Label();
      this.udCheckInterval = new System.Windows.Forms.NumericUpDown();
      this.chkSuppressErrorMessages = new System.Windows.Forms.CheckBox();
      this.chkUseExtraThread = new System.Windows.Forms.CheckBox();
      this.tpgFilter = new System.Windows.Forms.TabPage();
      this.groupBox6 = new System.Windows.Forms.GroupBox();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.rbtnDisplayedSize = new System.Windows.Forms.RadioButton();
      this.label8 = new System.Windows.Forms.Label();
      this.rbtnActualSize = new System.Windows.Forms.RadioButton();
      this.tpgLog = new System.Windows.Forms.TabPage();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.chkLogColorizeDays = new System.Windows.Forms.CheckBox();
      this.udLogDays = new System.Windows.Forms.NumericUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.tpgAppData = new System.Windows.Forms.TabPage();
      this.groupBox7 = new System.Windows.Forms.GroupBox();
      this.label10 = new System.Windows.Forms.Label();
      this.tblAppDataDirectory = new System.Windows.Forms.TableLayoutPanel();
      this.tbAppDataBaseDirectory = new System.Windows.Forms.TextBox();
      this.btnSelectAppDataBaseDirectory = new System.Windows.Forms.Button();
      this.cbAppDataBaseDirectories = new System.Windows.Forms.ComboBox();
      this.label9 = new System.Windows.Forms.Label();
      this.tpgOther = new System.Windows.Forms.TabPage();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.fpnlOther = new System.Windows.Forms.FlowLayoutPanel();
      this.chkReplaceNonAlphaNumerics = new System.Windows.Forms.CheckBox();
      this.chkRemovePrefixesOfSubjectsUsedForFolderNames = new System.Windows.Forms.CheckBox();
      this.tbUnwantedSubjectPrefixes = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.cbLinkDelegationTasks = new System.Windows.Forms.ComboBox();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnApply = new System.Windows.Forms.Button();
      this.dlgSelectDirectory = new System.Windows.Forms.FolderBrowserDialog();
      this.tcMain.SuspendLayout();
      this.tpgGeneral.SuspendLayout();
      this.groupBox5.SuspendLayout();
      this.tpgOutlook.SuspendLayout();
      this.groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udSendReceiveInterval)).BeginInit();
      this.panel2.SuspendLayout();
      this.panel1.SuspendLayout();
      this.tpgProcessing.SuspendLayout();
      this.groupBox4.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udCheckInterval)).BeginInit();
      this.tpgFilter.SuspendLayout();
      this.groupBox6.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.tpgLog.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udLogDays)).BeginInit();
      this.tpgAppData.SuspendLayout();
      this.groupBox7.SuspendLayout();
      this.tblAppDataDirectory.SuspendLayout();
      this.tpgOther.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.fpnlOther.SuspendLayout();
      this.SuspendLayout();
      // 
      // tcMain
      // 
      resources.ApplyResources(this.tcMain, "tcMain");
      this.tcMain.Controls.Add(this.tpgGeneral);
      this.tcMain.Controls.Add(this.tpgOutlook);
      this.tcMain.Controls.Add(this.tpgProcessing);
      this.tcMain.Controls.Add(this.tpgFilter);
      this.tcMain.Controls.Add(this.tpgLog);
      this.tcMain.Controls.Add(this.tpgAppData);
      this.tcMain.Controls.Add(this.tpgOther);
      this.tcMain.Name = "tcMain";
      this.tcMain.SelectedIndex = 0;
      // 
      // tpgGeneral
      // 
      resources.ApplyResources(this.tpgGeneral, "tpgGeneral");
      this.tpgGeneral.Controls.Add(this.groupBox5);
      this.tpgGeneral.Name = "tpgGeneral";
      this.tpgGeneral.UseVisualStyleBackColor = true;
      // 
      // groupBox5
      // 
      resources.ApplyResources(this.groupBox5, "groupBox5");
      this.groupBox5.Controls.Add(this.cbLanguages);
      this.groupBox5.Controls.Add(this.label2);
      this.groupBox5.Controls.Add(this.chkMinimizeToTray);
      this.groupBox5.Controls.Add(this.chkCloseToTray);
      this.groupBox5.Controls.Add(this.chkStartToTray);
      this.groupBox5.Controls.Add(this.chkStartWithWindows);
      this.groupBox5.Name = "groupBox5";
      this.groupBox5.TabStop = false;
      // 
      // cbLanguages
      // 
      resources.ApplyResources(this.cbLanguages, "cbLanguages");
      this.cbLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbLanguages.FormattingEnabled = true;
      this.cbLanguages.Items.AddRange(new object[] {
            resources.GetString("cbLanguages.Items"),
            resources.GetString("cbLanguages.Items1")});
      this.cbLanguages.Name = "cbLanguages";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // chkMinimizeToTray
      // 
      resources.ApplyResources(this.chkMinimizeToTray, "chkMinimizeToTray");
      this.chkMinimizeToTray.Name = "chkMinimizeToTray";
      this.chkMinimizeToTray.UseVisualStyleBackColor = true;
      // 
      // chkCloseToTray
      // 
      resources.ApplyResources(this.chkCloseToTray, "chkCloseToTray");
      this.chkCloseToTray.Name = "chkCloseToTray";
      this.chkCloseToTray.UseVisualStyleBackColor = true;
      // 
      // chkStartToTray
      // 
      resources.ApplyResources(this.chkStartToTray, "chkStartToTray");
      this.chkStartToTray.Name = "chkStartToTray";
      this.chkStartToTray.UseVisualStyleBackColor = true;
      // 
      // chkStartWithWindows
      // 
      resources.ApplyResources(this.chkStartWithWindows, "chkStartWithWindows");
      this.chkStartWithWindows.Name = "chkStartWithWindows";
      this.chkStartWithWindows.UseVisualStyleBackColor = true;
      // 
      // tpgOutlook
      // 
      resources.ApplyResources(this.tpgOutlook, "tpgOutlook");
      this.tpgOutlook.Controls.Add(this.groupBox2);
      this.tpgOutlook.Name = "tpgOutlook";
      this.tpgOutlook.UseVisualStyleBackColor = true;
      // 
      // groupBox2
      // 
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Controls.Add(this.label6);
      this.groupBox2.Controls.Add(this.udSendReceiveInterval);
      this.groupBox2.Controls.Add(this.chkUseAutoModus);
      this.groupBox2.Controls.Add(this.panel2);
      this.groupBox2.Controls.Add(this.label5);
      this.groupBox2.Controls.Add(this.panel1);
      this.groupBox2.Controls.Add(this.label3);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // udSendReceiveInterval
      // 
      resources.ApplyResources(this.udSendReceiveInterval, "udSendReceiveInterval");
      this.udSendReceiveInterval.Maximum = new decimal(new int[] { 480, 0, 0, 0 });
      this.udSendReceiveInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.udSendReceiveInterval.Name = "udSendReceiveInterval";
      this.udSendReceiveInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
      // 
      // chkUseAutoModus
      // 
      resources.ApplyResources(this.chkUseAutoModus, "chkUseAutoModus");
      this.chkUseAutoModus.Name = "chkUseAutoModus";
      this.chkUseAutoModus.UseVisualStyleBackColor = true;
      // 
      // panel2
      // 
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Controls.Add(this.rbtnUseOwnOutlookInstance);
      this.panel2.Controls.Add(this.rbtnUseUsersOutlookInstance);
      this.panel2.Name = "panel2";
      // 
      // rbtnUseOwnOutlookInstance
      // 
      resources.ApplyResources(this.rbtnUseOwnOutlookInstance, "rbtnUseOwnOutlookInstance");
      this.rbtnUseOwnOutlookInstance.Checked = true;
      this.rbtnUseOwnOutlookInstance.Name = "rbtnUseOwnOutlookInstance";
      this.rbtnUseOwnOutlookInstance.TabStop = true;
      this.rbtnUseOwnOutlookInstance.UseVisualStyleBackColor = true;
      // 
      // rbtnUseUsersOutlookInstance
      // 
      resources.ApplyResources(this.rbtnUseUsersOutlookInstance, "rbtnUseUsersOutlookInstance");
      this.rbtnUseUsersOutlookInstance.Name = "rbtnUseUsersOutlookInstance";
      this.rbtnUseUsersOutlookInstance.UseVisualStyleBackColor = true;
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // panel1
      // 
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Controls.Add(this.rbtnDirect);
      this.panel1.Controls.Add(this.rbtnAddIn);
      this.panel1.Name = "panel1";
      // 
      // rbtnDirect
      // 
      resources.ApplyResources(this.rbtnDirect, "rbtnDirect");
      this.rbtnDirect.Name = "rbtnDirect";
      this.rbtnDirect.UseVisualStyleBackColor = true;
      // 
      // rbtnAddIn
      // 
      resources.ApplyResources(this.rbtnAddIn, "rbtnAddIn");
      this.rbtnAddIn.Checked = true;
      this.rbtnAddIn.Name = "rbtnAddIn";
      this.rbtnAddIn.TabStop = true;
      this.rbtnAddIn.UseVisualStyleBackColor = true;
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // tpgProcessing
      // 
      resources.ApplyResources(this.tpgProcessing, "tpgProcessing");
      this.tpgProcessing.Controls.Add(this.groupBox4);
      this.tpgProcessing.Name = "tpgProcessing";
      this.tpgProcessing.UseVisualStyleBackColor = true;
      // 
      // groupBox4
      // 
      resources.ApplyResources(this.groupBox4, "groupBox4");
      this.groupBox4.Controls.Add(this.chkUseReceiptDateAsFileDate);
      this.groupBox4.Controls.Add(this.chkLimitNumberOfProcessingsPerRun);
      this.groupBox4.Controls.Add(this.label4);
      this.groupBox4.Controls.Add(this.udCheckInterval);
      this.groupBox4.Controls.Add(this.chkSuppressErrorMessages);
      this.groupBox4.Controls.Add(this.chkUseExtraThread);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.TabStop = false;
      // 
      // chkUseReceiptDateAsFileDate
      // 
      resources.ApplyResources(this.chkUseReceiptDateAsFileDate, "chkUseReceiptDateAsFileDate");
      this.chkUseReceiptDateAsFileDate.Name = "chkUseReceiptDateAsFileDate";
      this.chkUseReceiptDateAsFileDate.UseVisualStyleBackColor = true;
      // 
      // chkLimitNumberOfProcessingsPerRun
      // 
      resources.ApplyResources(this.chkLimitNumberOfProcessingsPerRun, "chkLimitNumberOfProcessingsPerRun");
      this.chkLimitNumberOfProcessingsPerRun.Name = "chkLimitNumberOfProcessingsPerRun";
      this.chkLimitNumberOfProcessingsPerRun.UseVisualStyleBackColor = true;
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // udCheckInterval
      // 
      resources.ApplyResources(this.udCheckInterval, "udCheckInterval");
      this.udCheckInterval.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
      this.udCheckInterval.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
      this.udCheckInterval.Name = "udCheckInterval";
      this.udCheckInterval.Value = new decimal(new int[] { 60, 0, 0, 0 });
      // 
      // chkSuppressErrorMessages
      // 
      resources.ApplyResources(this.chkSuppressErrorMessages, "chkSuppressErrorMessages");
      this.chkSuppressErrorMessages.Name = "chkSuppressErrorMessages";
      this.chkSuppressErrorMessages.UseVisualStyleBackColor = true;
      // 
      // chkUseExtraThread
      // 
      resources.ApplyResources(this.chkUseExtraThread, "chkUseExtraThread");
      this.chkUseExtraThread.Name = "chkUseExtraThread";
      this.chkUseExtraThread.UseVisualStyleBackColor = true;
      // 
      // tpgFilter
      // 
      resources.ApplyResources(this.tpgFilter, "tpgFilter");
      this.tpgFilter.Controls.Add(this.groupBox6);
      this.tpgFilter.Name = "tpgFilter";
      this.tpgFilter.UseVisualStyleBackColor = true;
      // 
      // groupBox6
      // 
      resources.ApplyResources(this.groupBox6, "groupBox6");
      this.groupBox6.Controls.Add(this.tableLayoutPanel1);
      this.groupBox6.Name = "groupBox6";
      this.groupBox6.TabStop = false;
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.rbtnDisplayedSize, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.label8, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.rbtnActualSize, 0, 1);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // rbtnDisplayedSize
      // 
      resources.ApplyResources(this.rbtnDisplayedSize, "rbtnDisplayedSize");
      this.rbtnDisplayedSize.Name = "rbtnDisplayedSize";
      this.rbtnDisplayedSize.TabStop = true;
      this.rbtnDisplayedSize.UseVisualStyleBackColor = true;
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // rbtnActualSize
      // 
      resources.ApplyResources(this.rbtnActualSize, "rbtnActualSize");
      this.rbtnActualSize.Name = "rbtnActualSize";
      this.rbtnActualSize.TabStop = true;
      this.rbtnActualSize.UseVisualStyleBackColor = true;
      // 
      // tpgLog
      // 
      resources.ApplyResources(this.tpgLog, "tpgLog");
      this.tpgLog.Controls.Add(this.groupBox1);
      this.tpgLog.Name = "tpgLog";
      this.tpgLog.UseVisualStyleBackColor = true;
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.chkLogColorizeDays);
      this.groupBox1.Controls.Add(this.udLogDays);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // chkLogColorizeDays
      // 
      resources.ApplyResources(this.chkLogColorizeDays, "chkLogColorizeDays");
      this.chkLogColorizeDays.Name = "chkLogColorizeDays";
      this.chkLogColorizeDays.UseVisualStyleBackColor = true;
      // 
      // udLogDays
      // 
      resources.ApplyResources(this.udLogDays, "udLogDays");
      this.udLogDays.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
      this.udLogDays.Minimum = new decimal(new int[] { 30, 0, 0, 0 });
      this.udLogDays.Name = "udLogDays";
      this.udLogDays.Value = new decimal(new int[] { 30, 0, 0, 0 });
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // tpgAppData
      // 
      resources.ApplyResources(this.tpgAppData, "tpgAppData");
      this.tpgAppData.Controls.Add(this.groupBox7);
      this.tpgAppData.Name = "tpgAppData";
      this.tpgAppData.UseVisualStyleBackColor = true;
      // 
      // groupBox7
      // 
      resources.ApplyResources(this.groupBox7, "groupBox7");
      this.groupBox7.Controls.Add(this.label10);
      this.groupBox7.Controls.Add(this.tblAppDataDirectory);
      this.groupBox7.Controls.Add(this.cbAppDataBaseDirectories);
      this.groupBox7.Controls.Add(this.label9);
      this.groupBox7.Name = "groupBox7";
      this.groupBox7.TabStop = false;
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      // 
      // tblAppDataDirectory
      // 
      resources.ApplyResources(this.tblAppDataDirectory, "tblAppDataDirectory");
      this.tblAppDataDirectory.Controls.Add(this.tbAppDataBaseDirectory, 0, 0);
      this.tblAppDataDirectory.Controls.Add(this.btnSelectAppDataBaseDirectory, 1, 0);
      this.tblAppDataDirectory.Name = "tblAppDataDirectory";
      // 
      // tbAppDataBaseDirectory
      // 
      resources.ApplyResources(this.tbAppDataBaseDirectory, "tbAppDataBaseDirectory");
      this.tbAppDataBaseDirectory.Name = "tbAppDataBaseDirectory";
      // 
      // btnSelectAppDataBaseDirectory
      // 
      resources.ApplyResources(this.btnSelectAppDataBaseDirectory, "btnSelectAppDataBaseDirectory");
      this.btnSelectAppDataBaseDirectory.Name = "btnSelectAppDataBaseDirectory";
      this.btnSelectAppDataBaseDirectory.UseVisualStyleBackColor = true;
      this.btnSelectAppDataBaseDirectory.Click += new System.EventHandler(this.BtnSelectAppDataBaseDirectory_Click);
      // 
      // cbAppDataBaseDirectories
      // 
      resources.ApplyResources(this.cbAppDataBaseDirectories, "cbAppDataBaseDirectories");
      this.cbAppDataBaseDirectories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbAppDataBaseDirectories.FormattingEnabled = true;
      this.cbAppDataBaseDirectories.Items.AddRange(new object[] {
            resources.GetString("cbAppDataBaseDirectories.Items"),
            resources.GetString("cbAppDataBaseDirectories.Items1")});
      this.cbAppDataBaseDirectories.Name = "cbAppDataBaseDirectories";
      this.cbAppDataBaseDirectories.SelectedIndexChanged += new System.EventHandler(this.CbAppDataBaseDirectories_SelectedIndexChanged);
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // tpgOther
      // 
      resources.ApplyResources(this.tpgOther, "tpgOther");
      this.tpgOther.Controls.Add(this.groupBox3);
      this.tpgOther.Name = "tpgOther";
      this.tpgOther.UseVisualStyleBackColor = true;
      // 
      // groupBox3
      // 
      resources.ApplyResources(this.groupBox3, "groupBox3");
      this.groupBox3.Controls.Add(this.fpnlOther);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.TabStop = false;
      // 
      // fpnlOther
      // 
      resources.ApplyResources(this.fpnlOther, "fpnlOther");
      this.fpnlOther.Controls.Add(this.chkReplaceNonAlphaNumerics);
      this.fpnlOther.Controls.Add(this.chkRemovePrefixesOfSubjectsUsedForFolderNames);
      this.fpnlOther.Controls.Add(this.tbUnwantedSubjectPrefixes);
      this.fpnlOther.Controls.Add(this.label7);
      this.fpnlOther.Controls.Add(this.cbLinkDelegationTasks);
      this.fpnlOther.Name = "fpnlOther";
      // 
      // chkReplaceNonAlphaNumerics
      // 
      resources.ApplyResources(this.chkReplaceNonAlphaNumerics, "chkReplaceNonAlphaNumerics");
      this.chkReplaceNonAlphaNumerics.Name = "chkReplaceNonAlphaNumerics";
      this.chkReplaceNonAlphaNumerics.UseVisualStyleBackColor = true;
      // 
      // chkRemovePrefixesOfSubjectsUsedForFolderNames
      // 
      resources.ApplyResources(this.chkRemovePrefixesOfSubjectsUsedForFolderNames, "chkRemovePrefixesOfSubjectsUsedForFolderNames");
      this.chkRemovePrefixesOfSubjectsUsedForFolderNames.Name = "chkRemovePrefixesOfSubjectsUsedForFolderNames";
      this.chkRemovePrefixesOfSubjectsUsedForFolderNames.UseVisualStyleBackColor = true;
      // 
      // tbUnwantedSubjectPrefixes
      // 
      resources.ApplyResources(this.tbUnwantedSubjectPrefixes, "tbUnwantedSubjectPrefixes");
      this.tbUnwantedSubjectPrefixes.Name = "tbUnwantedSubjectPrefixes";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // cbLinkDelegationTasks
      // 
      resources.ApplyResources(this.cbLinkDelegationTasks, "cbLinkDelegationTasks");
      this.cbLinkDelegationTasks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbLinkDelegationTasks.FormattingEnabled = true;
      this.cbLinkDelegationTasks.Name = "cbLinkDelegationTasks";
      // 
      // btnOk
      // 
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.Name = "btnOk";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnApply
      // 
      resources.ApplyResources(this.btnApply, "btnApply");
      this.btnApply.Name = "btnApply";
      this.btnApply.UseVisualStyleBackColor = true;
      this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
      // 
      // dlgSelectDirectory
      // 
      resources.ApplyResources(this.dlgSelectDirectory, "dlgSelectDirectory");
      // 
      // frmOptions
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnApply);
      this.Controls.Add(this.tcMain);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmOptions";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.frmOptions_Load);
      this.tcMain.ResumeLayout(false);
      this.tpgGeneral.ResumeLayout(false);
      this.groupBox5.ResumeLayout(false);
      this.groupBox5.PerformLayout();
      this.tpgOutlook.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udSendReceiveInterval)).EndInit();
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.tpgProcessing.ResumeLayout(false);
      this.groupBox4.ResumeLayout(false);
      this.groupBox4.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udCheckInterval)).EndInit();
      this.tpgFilter.ResumeLayout(false);
      this.groupBox6.ResumeLayout(false);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.tpgLog.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udLogDays)).EndInit();
      this.tpgAppData.ResumeLayout(false);
      this.groupBox7.ResumeLayout(false);
      this.groupBox7.PerformLayout();
      this.tblAppDataDirectory.ResumeLayout(false);
      this.tblAppDataDirectory.PerformLayout();
      this.tpgOther.ResumeLayout(false);
      this.groupBox3.ResumeLayout(false);
      this.fpnlOther.ResumeLayout(false);
      this.fpnlOther.PerformLayout();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.TabControl tcMain;
    private System.Windows.Forms.TabPage tpgGeneral;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnApply;
    private System.Windows.Forms.GroupBox groupBox5;
    private System.Windows.Forms.CheckBox chkStartWithWindows;
    private System.Windows.Forms.CheckBox chkStartToTray;
    private System.Windows.Forms.TabPage tpgLog;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.NumericUpDown udLogDays;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox chkCloseToTray;
    private System.Windows.Forms.CheckBox chkMinimizeToTray;
    private System.Windows.Forms.ComboBox cbLanguages;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TabPage tpgOutlook;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.RadioButton rbtnDirect;
    private System.Windows.Forms.RadioButton rbtnAddIn;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.RadioButton rbtnUseOwnOutlookInstance;
    private System.Windows.Forms.RadioButton rbtnUseUsersOutlookInstance;
    private System.Windows.Forms.TabPage tpgOther;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.CheckBox chkReplaceNonAlphaNumerics;
    private System.Windows.Forms.CheckBox chkRemovePrefixesOfSubjectsUsedForFolderNames;
    private System.Windows.Forms.FlowLayoutPanel fpnlOther;
    private System.Windows.Forms.TextBox tbUnwantedSubjectPrefixes;
    private System.Windows.Forms.TabPage tpgProcessing;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.CheckBox chkSuppressErrorMessages;
    private System.Windows.Forms.CheckBox chkUseExtraThread;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.NumericUpDown udCheckInterval;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.NumericUpDown udSendReceiveInterval;
    private System.Windows.Forms.CheckBox chkUseAutoModus;
    private System.Windows.Forms.CheckBox chkLogColorizeDays;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.ComboBox cbLinkDelegationTasks;
    private System.Windows.Forms.CheckBox chkLimitNumberOfProcessingsPerRun;
    private System.Windows.Forms.TabPage tpgFilter;
    private System.Windows.Forms.GroupBox groupBox6;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.RadioButton rbtnDisplayedSize;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.RadioButton rbtnActualSize;
    private System.Windows.Forms.TabPage tpgAppData;
    private System.Windows.Forms.GroupBox groupBox7;
    private System.Windows.Forms.TableLayoutPanel tblAppDataDirectory;
    private System.Windows.Forms.TextBox tbAppDataBaseDirectory;
    private System.Windows.Forms.Button btnSelectAppDataBaseDirectory;
    private System.Windows.Forms.ComboBox cbAppDataBaseDirectories;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.FolderBrowserDialog dlgSelectDirectory;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.CheckBox chkUseReceiptDateAsFileDate;
  }
}

namespace OutlookAttachmentExtractor.Forms {
  partial class frmLinkEditor {
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    ///  Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (frmLinkEditor));
      OAEShared.FileSizeFilter fileSizeFilter1 = new OAEShared.FileSizeFilter();
      OAEShared.FileSizeValue fileSizeValue1 = new OAEShared.FileSizeValue();
      OAEShared.FileSizeValue fileSizeValue2 = new OAEShared.FileSizeValue();
      this.tableLayoutPanel1          =  new System.Windows.Forms.TableLayoutPanel();
      this.flowLayoutPanel1           =  new System.Windows.Forms.FlowLayoutPanel();
      this.btnCancel                  =  new System.Windows.Forms.Button();
      this.btnExecute                 =  new System.Windows.Forms.Button();
      this.btnPreview                 =  new System.Windows.Forms.Button();
      this.tcMain                     =  new System.Windows.Forms.TabControl();
      this.tpgFolders                 =  new System.Windows.Forms.TabPage();
      this.tpnlFolders                =  new System.Windows.Forms.TableLayoutPanel();
      this.rbtnSomeFolders            =  new System.Windows.Forms.RadioButton();
      this.rbtnAllFolders             =  new System.Windows.Forms.RadioButton();
      this.label1                     =  new System.Windows.Forms.Label();
      this.tpnlSelectedFolders        =  new System.Windows.Forms.TableLayoutPanel();
      this.lvFolders                  =  new System.Windows.Forms.ListView();
      this.columnHeader1              =  new System.Windows.Forms.ColumnHeader();
      this.btnRemoveFolder            =  new System.Windows.Forms.Button();
      this.btnSelectFolder            =  new System.Windows.Forms.Button();
      this.chkIncludeEmailSubfolders  =  new System.Windows.Forms.CheckBox();
      this.tpgFilter                  =  new System.Windows.Forms.TabPage();
      this.groupBox2                  =  new System.Windows.Forms.GroupBox();
      this.chkEvaluateLeadingAndTrailingSpaces = new System.Windows.Forms.CheckBox();
      this.panel2                     =  new System.Windows.Forms.Panel();
      this.vwFilterFileSize           =  new OutlookAttachmentExtractor.UserControls.ucFilterGroupFileSize();
      this.vwFilterMessageHeader      =  new OutlookAttachmentExtractor.UserControls.ucFilterGroup();
      this.vwFilterBody               =  new OutlookAttachmentExtractor.UserControls.ucFilterGroup();
      this.vwFilterFileName           =  new OutlookAttachmentExtractor.UserControls.ucFilterGroup();
      this.vwFilterSubject            =  new OutlookAttachmentExtractor.UserControls.ucFilterGroup();
      this.vwFilterRecipientAddress   =  new OutlookAttachmentExtractor.UserControls.ucFilterGroup();
      this.vwFilterRecipientName      =  new OutlookAttachmentExtractor.UserControls.ucFilterGroup();
      this.vwFilterSenderAddress      =  new OutlookAttachmentExtractor.UserControls.ucFilterGroup();
      this.vwFilterSenderName         =  new OutlookAttachmentExtractor.UserControls.ucFilterGroup();
      this.tpgPeriod                  =  new System.Windows.Forms.TabPage();
      this.tpnlPeriod                 =  new System.Windows.Forms.TableLayoutPanel();
      this.chkLimitPeriod             =  new System.Windows.Forms.CheckBox();
      this.tpnlSelectedPeriod         =  new System.Windows.Forms.TableLayoutPanel();
      this.label14                    =  new System.Windows.Forms.Label();
      this.label13                    =  new System.Windows.Forms.Label();
      this.dtpFrom                    =  new System.Windows.Forms.DateTimePicker();
      this.dtpTo                      =  new System.Windows.Forms.DateTimePicker();
      this.tpgTask                    =  new System.Windows.Forms.TabPage();
      this.tpnlTask                   =  new System.Windows.Forms.TableLayoutPanel();
      this.rbtnAdjustPath             =  new System.Windows.Forms.RadioButton();
      this.rbtnRestore                =  new System.Windows.Forms.RadioButton();
      this.tpnlPaths                  =  new System.Windows.Forms.TableLayoutPanel();
      this.label3                     =  new System.Windows.Forms.Label();
      this.label2                     =  new System.Windows.Forms.Label();
      this.tbOldPathPart              =  new System.Windows.Forms.TextBox();
      this.tbNewPathPart              =  new System.Windows.Forms.TextBox();
      this.chkAdjustPathOnlyIfFileExists =  new System.Windows.Forms.CheckBox();
      this.tableLayoutPanel1.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.tcMain.SuspendLayout();
      this.tpgFolders.SuspendLayout();
      this.tpnlFolders.SuspendLayout();
      this.tpnlSelectedFolders.SuspendLayout();
      this.tpgFilter.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.tpgPeriod.SuspendLayout();
      this.tpnlPeriod.SuspendLayout();
      this.tpnlSelectedPeriod.SuspendLayout();
      this.tpgTask.SuspendLayout();
      this.tpnlTask.SuspendLayout();
      this.tpnlPaths.SuspendLayout();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.tcMain, 0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // flowLayoutPanel1
      // 
      resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
      this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
      this.flowLayoutPanel1.Controls.Add(this.btnCancel);
      this.flowLayoutPanel1.Controls.Add(this.btnExecute);
      this.flowLayoutPanel1.Controls.Add(this.btnPreview);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnExecute
      // 
      resources.ApplyResources(this.btnExecute, "btnExecute");
      this.btnExecute.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnExecute.Name = "btnExecute";
      this.btnExecute.UseVisualStyleBackColor = true;
      this.btnExecute.Click += new System.EventHandler(this.BtnExecute_Click);
      // 
      // btnPreview
      // 
      resources.ApplyResources(this.btnPreview, "btnPreview");
      this.btnPreview.Name = "btnPreview";
      this.btnPreview.UseVisualStyleBackColor = true;
      this.btnPreview.Click += new System.EventHandler(this.BtnPreview_Click);
      // 
      // tcMain
      // 
      resources.ApplyResources(this.tcMain, "tcMain");
      this.tcMain.Controls.Add(this.tpgFolders);
      this.tcMain.Controls.Add(this.tpgFilter);
      this.tcMain.Controls.Add(this.tpgPeriod);
      this.tcMain.Controls.Add(this.tpgTask);
      this.tcMain.Name = "tcMain";
      this.tcMain.SelectedIndex = 0;
      // 
      // tpgFolders
      // 
      resources.ApplyResources(this.tpgFolders, "tpgFolders");
      this.tpgFolders.Controls.Add(this.tpnlFolders);
      this.tpgFolders.Name = "tpgFolders";
      this.tpgFolders.UseVisualStyleBackColor = true;
      // 
      // tpnlFolders
      // 
      resources.ApplyResources(this.tpnlFolders, "tpnlFolders");
      this.tpnlFolders.Controls.Add(this.rbtnSomeFolders, 0, 2);
      this.tpnlFolders.Controls.Add(this.rbtnAllFolders, 0, 1);
      this.tpnlFolders.Controls.Add(this.label1, 0, 0);
      this.tpnlFolders.Controls.Add(this.tpnlSelectedFolders, 0, 3);
      this.tpnlFolders.Name = "tpnlFolders";
      // 
      // rbtnSomeFolders
      // 
      resources.ApplyResources(this.rbtnSomeFolders, "rbtnSomeFolders");
      this.rbtnSomeFolders.Name = "rbtnSomeFolders";
      this.rbtnSomeFolders.TabStop = true;
      this.rbtnSomeFolders.UseVisualStyleBackColor = true;
      this.rbtnSomeFolders.CheckedChanged += new System.EventHandler(this.RbtnFolderSource_CheckedChanged);
      // 
      // rbtnAllFolders
      // 
      resources.ApplyResources(this.rbtnAllFolders, "rbtnAllFolders");
      this.rbtnAllFolders.Name = "rbtnAllFolders";
      this.rbtnAllFolders.TabStop = true;
      this.rbtnAllFolders.UseVisualStyleBackColor = true;
      this.rbtnAllFolders.CheckedChanged += new System.EventHandler(this.RbtnFolderSource_CheckedChanged);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // tpnlSelectedFolders
      // 
      resources.ApplyResources(this.tpnlSelectedFolders, "tpnlSelectedFolders");
      this.tpnlSelectedFolders.Controls.Add(this.lvFolders, 0, 0);
      this.tpnlSelectedFolders.Controls.Add(this.btnRemoveFolder, 2, 1);
      this.tpnlSelectedFolders.Controls.Add(this.btnSelectFolder, 1, 1);
      this.tpnlSelectedFolders.Controls.Add(this.chkIncludeEmailSubfolders, 0, 1);
      this.tpnlSelectedFolders.Name = "tpnlSelectedFolders";
      // 
      // lvFolders
      // 
      resources.ApplyResources(this.lvFolders, "lvFolders");
      this.lvFolders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
      this.tpnlSelectedFolders.SetColumnSpan(this.lvFolders, 3);
      this.lvFolders.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.lvFolders.Name = "lvFolders";
      this.lvFolders.UseCompatibleStateImageBehavior = false;
      this.lvFolders.View = System.Windows.Forms.View.Details;
      this.lvFolders.SelectedIndexChanged += new System.EventHandler(this.LvFolders_SelectedIndexChanged);
      // 
      // columnHeader1
      // 
      resources.ApplyResources(this.columnHeader1, "columnHeader1");
      // 
      // btnRemoveFolder
      // 
      resources.ApplyResources(this.btnRemoveFolder, "btnRemoveFolder");
      this.btnRemoveFolder.Image = global::OutlookAttachmentExtractor.Properties.Resources.delete;
      this.btnRemoveFolder.Name = "btnRemoveFolder";
      this.btnRemoveFolder.UseVisualStyleBackColor = true;
      this.btnRemoveFolder.Click += new System.EventHandler(this.BtnRemoveFolder_Click);
      // 
      // btnSelectFolder
      // 
      resources.ApplyResources(this.btnSelectFolder, "btnSelectFolder");
      this.btnSelectFolder.Image = global::OutlookAttachmentExtractor.Properties.Resources.add;
      this.btnSelectFolder.Name = "btnSelectFolder";
      this.btnSelectFolder.UseVisualStyleBackColor = true;
      this.btnSelectFolder.Click += new System.EventHandler(this.BtnSelectFolder_Click);
      // 
      // chkIncludeEmailSubfolders
      // 
      resources.ApplyResources(this.chkIncludeEmailSubfolders, "chkIncludeEmailSubfolders");
      this.chkIncludeEmailSubfolders.Name = "chkIncludeEmailSubfolders";
      this.chkIncludeEmailSubfolders.UseVisualStyleBackColor = true;
      // 
      // tpgFilter
      // 
      resources.ApplyResources(this.tpgFilter, "tpgFilter");
      this.tpgFilter.Controls.Add(this.groupBox2);
      this.tpgFilter.Name = "tpgFilter";
      this.tpgFilter.UseVisualStyleBackColor = true;
      // 
      // groupBox2
      // 
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Controls.Add(this.chkEvaluateLeadingAndTrailingSpaces);
      this.groupBox2.Controls.Add(this.panel2);
      this.groupBox2.Controls.Add(this.vwFilterFileSize);
      this.groupBox2.Controls.Add(this.vwFilterMessageHeader);
      this.groupBox2.Controls.Add(this.vwFilterBody);
      this.groupBox2.Controls.Add(this.vwFilterFileName);
      this.groupBox2.Controls.Add(this.vwFilterSubject);
      this.groupBox2.Controls.Add(this.vwFilterRecipientAddress);
      this.groupBox2.Controls.Add(this.vwFilterRecipientName);
      this.groupBox2.Controls.Add(this.vwFilterSenderAddress);
      this.groupBox2.Controls.Add(this.vwFilterSenderName);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // chkEvaluateLeadingAndTrailingSpaces
      // 
      resources.ApplyResources(this.chkEvaluateLeadingAndTrailingSpaces, "chkEvaluateLeadingAndTrailingSpaces");
      this.chkEvaluateLeadingAndTrailingSpaces.Name = "chkEvaluateLeadingAndTrailingSpaces";
      this.chkEvaluateLeadingAndTrailingSpaces.UseVisualStyleBackColor = true;
      // 
      // panel2
      // 
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Name = "panel2";
      // 
      // vwFilterFileSize
      // 
      resources.ApplyResources(this.vwFilterFileSize, "vwFilterFileSize");
      fileSizeFilter1.Operator = OAEShared.FileSizeFilter.ComparisonOperators.GreaterThan;
      fileSizeValue1.Unit = OAEShared.FileSizeValue.Units.B;
      fileSizeValue1.Value = 0;
      fileSizeFilter1.Value1 = fileSizeValue1;
      fileSizeValue2.Unit = OAEShared.FileSizeValue.Units.B;
      fileSizeValue2.Value = 0;
      fileSizeFilter1.Value2 = fileSizeValue2;
      this.vwFilterFileSize.FileSizeFilter = fileSizeFilter1;
      this.vwFilterFileSize.Name = "vwFilterFileSize";
      // 
      // vwFilterMessageHeader
      // 
      resources.ApplyResources(this.vwFilterMessageHeader, "vwFilterMessageHeader");
      this.vwFilterMessageHeader.FilterTextC = "";
      this.vwFilterMessageHeader.FilterTextDNC = "";
      this.vwFilterMessageHeader.Name = "vwFilterMessageHeader";
      // 
      // vwFilterBody
      // 
      resources.ApplyResources(this.vwFilterBody, "vwFilterBody");
      this.vwFilterBody.FilterTextC = "";
      this.vwFilterBody.FilterTextDNC = "";
      this.vwFilterBody.Name = "vwFilterBody";
      // 
      // vwFilterFileName
      // 
      resources.ApplyResources(this.vwFilterFileName, "vwFilterFileName");
      this.vwFilterFileName.FilterTextC = "";
      this.vwFilterFileName.FilterTextDNC = "";
      this.vwFilterFileName.Name = "vwFilterFileName";
      // 
      // vwFilterSubject
      // 
      resources.ApplyResources(this.vwFilterSubject, "vwFilterSubject");
      this.vwFilterSubject.FilterTextC = "";
      this.vwFilterSubject.FilterTextDNC = "";
      this.vwFilterSubject.Name = "vwFilterSubject";
      // 
      // vwFilterRecipientAddress
      // 
      resources.ApplyResources(this.vwFilterRecipientAddress, "vwFilterRecipientAddress");
      this.vwFilterRecipientAddress.FilterTextC = "";
      this.vwFilterRecipientAddress.FilterTextDNC = "";
      this.vwFilterRecipientAddress.Name = "vwFilterRecipientAddress";
      // 
      // vwFilterRecipientName
      // 
      resources.ApplyResources(this.vwFilterRecipientName, "vwFilterRecipientName");
      this.vwFilterRecipientName.FilterTextC = "";
      this.vwFilterRecipientName.FilterTextDNC = "";
      this.vwFilterRecipientName.Name = "vwFilterRecipientName";
      // 
      // vwFilterSenderAddress
      // 
      resources.ApplyResources(this.vwFilterSenderAddress, "vwFilterSenderAddress");
      this.vwFilterSenderAddress.FilterTextC = "";
      this.vwFilterSenderAddress.FilterTextDNC = "";
      this.vwFilterSenderAddress.Name = "vwFilterSenderAddress";
      // 
      // vwFilterSenderName
      // 
      resources.ApplyResources(this.vwFilterSenderName, "vwFilterSenderName");
      this.vwFilterSenderName.FilterTextC = "";
      this.vwFilterSenderName.FilterTextDNC = "";
      this.vwFilterSenderName.Name = "vwFilterSenderName";
      // 
      // tpgPeriod
      // 
      resources.ApplyResources(this.tpgPeriod, "tpgPeriod");
      this.tpgPeriod.Controls.Add(this.tpnlPeriod);
      this.tpgPeriod.Name = "tpgPeriod";
      this.tpgPeriod.UseVisualStyleBackColor = true;
      // 
      // tpnlPeriod
      // 
      resources.ApplyResources(this.tpnlPeriod, "tpnlPeriod");
      this.tpnlPeriod.Controls.Add(this.chkLimitPeriod, 0, 0);
      this.tpnlPeriod.Controls.Add(this.tpnlSelectedPeriod, 0, 1);
      this.tpnlPeriod.Name = "tpnlPeriod";
      // 
      // chkLimitPeriod
      // 
      resources.ApplyResources(this.chkLimitPeriod, "chkLimitPeriod");
      this.chkLimitPeriod.Name = "chkLimitPeriod";
      this.chkLimitPeriod.UseVisualStyleBackColor = true;
      this.chkLimitPeriod.CheckedChanged += new System.EventHandler(this.ChkLimitPeriod_CheckedChanged);
      // 
      // tpnlSelectedPeriod
      // 
      resources.ApplyResources(this.tpnlSelectedPeriod, "tpnlSelectedPeriod");
      this.tpnlSelectedPeriod.Controls.Add(this.label14, 0, 1);
      this.tpnlSelectedPeriod.Controls.Add(this.label13, 0, 0);
      this.tpnlSelectedPeriod.Controls.Add(this.dtpFrom, 1, 0);
      this.tpnlSelectedPeriod.Controls.Add(this.dtpTo, 1, 1);
      this.tpnlSelectedPeriod.Name = "tpnlSelectedPeriod";
      // 
      // label14
      // 
      resources.ApplyResources(this.label14, "label14");
      this.label14.Name = "label14";
      // 
      // label13
      // 
      resources.ApplyResources(this.label13, "label13");
      this.label13.Name = "label13";
      // 
      // dtpFrom
      // 
      resources.ApplyResources(this.dtpFrom, "dtpFrom");
      this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dtpFrom.Name = "dtpFrom";
      // 
      // dtpTo
      // 
      resources.ApplyResources(this.dtpTo, "dtpTo");
      this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dtpTo.Name = "dtpTo";
      // 
      // tpgTask
      // 
      resources.ApplyResources(this.tpgTask, "tpgTask");
      this.tpgTask.Controls.Add(this.tpnlTask);
      this.tpgTask.Name = "tpgTask";
      this.tpgTask.UseVisualStyleBackColor = true;
      // 
      // tpnlTask
      // 
      resources.ApplyResources(this.tpnlTask, "tpnlTask");
      this.tpnlTask.Controls.Add(this.rbtnAdjustPath, 0, 1);
      this.tpnlTask.Controls.Add(this.rbtnRestore, 0, 0);
      this.tpnlTask.Controls.Add(this.tpnlPaths, 0, 2);
      this.tpnlTask.Name = "tpnlTask";
      // 
      // rbtnAdjustPath
      // 
      resources.ApplyResources(this.rbtnAdjustPath, "rbtnAdjustPath");
      this.rbtnAdjustPath.Name = "rbtnAdjustPath";
      this.rbtnAdjustPath.UseVisualStyleBackColor = true;
      this.rbtnAdjustPath.CheckedChanged += new System.EventHandler(this.RbtnTask_CheckedChanged);
      // 
      // rbtnRestore
      // 
      resources.ApplyResources(this.rbtnRestore, "rbtnRestore");
      this.rbtnRestore.Name = "rbtnRestore";
      this.rbtnRestore.UseVisualStyleBackColor = true;
      this.rbtnRestore.CheckedChanged += new System.EventHandler(this.RbtnTask_CheckedChanged);
      // 
      // tpnlPaths
      // 
      resources.ApplyResources(this.tpnlPaths, "tpnlPaths");
      this.tpnlPaths.Controls.Add(this.label3, 0, 1);
      this.tpnlPaths.Controls.Add(this.label2, 0, 0);
      this.tpnlPaths.Controls.Add(this.tbOldPathPart, 1, 0);
      this.tpnlPaths.Controls.Add(this.tbNewPathPart, 1, 1);
      this.tpnlPaths.Controls.Add(this.chkAdjustPathOnlyIfFileExists, 0, 2);
      this.tpnlPaths.Name = "tpnlPaths";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // tbOldPathPart
      // 
      resources.ApplyResources(this.tbOldPathPart, "tbOldPathPart");
      this.tbOldPathPart.Name = "tbOldPathPart";
      // 
      // tbNewPathPart
      // 
      resources.ApplyResources(this.tbNewPathPart, "tbNewPathPart");
      this.tbNewPathPart.Name = "tbNewPathPart";
      // 
      // chkAdjustPathOnlyIfFileExists
      // 
      resources.ApplyResources(this.chkAdjustPathOnlyIfFileExists, "chkAdjustPathOnlyIfFileExists");
      this.tpnlPaths.SetColumnSpan(this.chkAdjustPathOnlyIfFileExists, 2);
      this.chkAdjustPathOnlyIfFileExists.Name = "chkAdjustPathOnlyIfFileExists";
      this.chkAdjustPathOnlyIfFileExists.UseVisualStyleBackColor = true;
      // 
      // frmLinkEditor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Name = "frmLinkEditor";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.FrmLinkEditor_Load);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.tcMain.ResumeLayout(false);
      this.tpgFolders.ResumeLayout(false);
      this.tpnlFolders.ResumeLayout(false);
      this.tpnlFolders.PerformLayout();
      this.tpnlSelectedFolders.ResumeLayout(false);
      this.tpnlSelectedFolders.PerformLayout();
      this.tpgFilter.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.tpgPeriod.ResumeLayout(false);
      this.tpnlPeriod.ResumeLayout(false);
      this.tpnlPeriod.PerformLayout();
      this.tpnlSelectedPeriod.ResumeLayout(false);
      this.tpnlSelectedPeriod.PerformLayout();
      this.tpgTask.ResumeLayout(false);
      this.tpnlTask.ResumeLayout(false);
      this.tpnlTask.PerformLayout();
      this.tpnlPaths.ResumeLayout(false);
      this.tpnlPaths.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.FlowLayoutPanel  flowLayoutPanel1;
    private System.Windows.Forms.Button           btnCancel;
    private System.Windows.Forms.Button           btnExecute;
    private System.Windows.Forms.TabControl       tcMain;
    private System.Windows.Forms.TabPage          tpgFolders;
    private System.Windows.Forms.TableLayoutPanel tpnlFolders;
    private System.Windows.Forms.RadioButton      rbtnSomeFolders;
    private System.Windows.Forms.RadioButton      rbtnAllFolders;
    private System.Windows.Forms.Label            label1;
    private System.Windows.Forms.TabPage          tpgFilter;
    private System.Windows.Forms.TabPage          tpgPeriod;
    private System.Windows.Forms.TabPage          tpgTask;
    private System.Windows.Forms.TableLayoutPanel tpnlSelectedFolders;
    private System.Windows.Forms.ListView         lvFolders;
    private System.Windows.Forms.ColumnHeader     columnHeader1;
    private System.Windows.Forms.Button           btnRemoveFolder;
    private System.Windows.Forms.Button           btnSelectFolder;
    private System.Windows.Forms.CheckBox         chkIncludeEmailSubfolders;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.CheckBox chkEvaluateLeadingAndTrailingSpaces;
    private System.Windows.Forms.Panel panel2;
    private UserControls.ucFilterGroupFileSize vwFilterFileSize;
    private UserControls.ucFilterGroup vwFilterMessageHeader;
    private UserControls.ucFilterGroup vwFilterBody;
    private UserControls.ucFilterGroup vwFilterFileName;
    private UserControls.ucFilterGroup vwFilterSubject;
    private UserControls.ucFilterGroup vwFilterRecipientAddress;
    private UserControls.ucFilterGroup vwFilterRecipientName;
    private UserControls.ucFilterGroup vwFilterSenderAddress;
    private UserControls.ucFilterGroup vwFilterSenderName;
    private System.Windows.Forms.Button           btnPreview;
    private System.Windows.Forms.TableLayoutPanel tpnlPeriod;
    private System.Windows.Forms.CheckBox         chkLimitPeriod;
    private System.Windows.Forms.TableLayoutPanel tpnlSelectedPeriod;
    private System.Windows.Forms.Label          label13;
    private System.Windows.Forms.DateTimePicker dtpFrom;
    private System.Windows.Forms.Label          label14;
    private System.Windows.Forms.DateTimePicker dtpTo;
    private System.Windows.Forms.TableLayoutPanel tpnlTask;
    private System.Windows.Forms.RadioButton      rbtnAdjustPath;
    private System.Windows.Forms.RadioButton      rbtnRestore;
    private System.Windows.Forms.TableLayoutPanel tpnlPaths;
    private System.Windows.Forms.Label            label3;
    private System.Windows.Forms.Label            label2;
    private System.Windows.Forms.TextBox          tbOldPathPart;
    private System.Windows.Forms.TextBox          tbNewPathPart;
    private System.Windows.Forms.CheckBox         chkAdjustPathOnlyIfFileExists;
  }
}

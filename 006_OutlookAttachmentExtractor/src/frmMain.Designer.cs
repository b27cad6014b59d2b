namespace OutlookAttachmentExtractor
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.miOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.miRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.weiteresToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miCreateErrorReport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnBackupApplicationData = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRestoreApplicationData = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.miRestoreAttachments = new System.Windows.Forms.ToolStripMenuItem();
            this.miAdjustLinkPaths = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.miAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.miExit = new System.Windows.Forms.ToolStripMenuItem();
            this.btnProfiles = new System.Windows.Forms.ToolStripDropDownButton();
            this.miCatchUpAllProfiles = new System.Windows.Forms.ToolStripMenuItem();
            this.miActivateAllProfiles = new System.Windows.Forms.ToolStripMenuItem();
            this.miDeactivateAllProfiles = new System.Windows.Forms.ToolStripMenuItem();
            this.miRemoveAllProfiles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.miImportProfiles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.lblProfile = new System.Windows.Forms.ToolStripLabel();
            this.btnNew = new System.Windows.Forms.ToolStripButton();
            this.btnEdit = new System.Windows.Forms.ToolStripButton();
            this.btnDuplicate = new System.Windows.Forms.ToolStripButton();
            this.btnCatchUp = new System.Windows.Forms.ToolStripButton();
            this.btnActivate = new System.Windows.Forms.ToolStripButton();
            this.btnDeactivate = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.btnOrder = new System.Windows.Forms.ToolStripButton();
            this.btnUpdate = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tcLog = new System.Windows.Forms.TabControl();
            this.tpgSuccess = new System.Windows.Forms.TabPage();
            this.lvSuccess = new System.Windows.Forms.ListView();
            this.colDateProcessed = new System.Windows.Forms.ColumnHeader();
            this.colDateReceived = new System.Windows.Forms.ColumnHeader();
            this.colProfile = new System.Windows.Forms.ColumnHeader();
            this.colEmailFolder = new System.Windows.Forms.ColumnHeader();
            this.colSenderAddress = new System.Windows.Forms.ColumnHeader();
            this.colOriginalAttachmentName = new System.Windows.Forms.ColumnHeader();
            this.colAttachmentPath = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.cmsLvLogSuccess = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miShowInExplorer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.miRemoveLogEntries = new System.Windows.Forms.ToolStripMenuItem();
            this.miClearLog = new System.Windows.Forms.ToolStripMenuItem();
            this.imglLog = new System.Windows.Forms.ImageList(this.components);
            this.tpgFailed = new System.Windows.Forms.TabPage();
            this.lvFailed = new System.Windows.Forms.ListView();
            this.columnHeader17 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader19 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.tpgNoMatch = new System.Windows.Forms.TabPage();
            this.lvNoMatch = new System.Windows.Forms.ListView();
            this.columnHeader18 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader20 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.tpgNotOverwritten = new System.Windows.Forms.TabPage();
            this.lvNotOverwritten = new System.Windows.Forms.ListView();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader21 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader22 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader23 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader24 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader25 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader26 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader27 = new System.Windows.Forms.ColumnHeader();
            this.panel4 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cbProcessingType = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnlProfiles = new System.Windows.Forms.Panel();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.lblDemo = new System.Windows.Forms.Label();
            this.lvProfiles = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader28 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader29 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.cmsProfileList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.miSelectNone = new System.Windows.Forms.ToolStripMenuItem();
            this.miInvertSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.miExportAsCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel3 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.cmsNotify = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.miExitProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblStatusProfiles = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatusLastUse = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatusNextRun = new System.Windows.Forms.ToolStripStatusLabel();
            this.dlgSaveFile = new System.Windows.Forms.SaveFileDialog();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.tmrStatus = new System.Windows.Forms.Timer(this.components);
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tcLog.SuspendLayout();
            this.tpgSuccess.SuspendLayout();
            this.cmsLvLogSuccess.SuspendLayout();
            this.tpgFailed.SuspendLayout();
            this.tpgNoMatch.SuspendLayout();
            this.tpgNotOverwritten.SuspendLayout();
            this.panel4.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.pnlProfiles.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            this.cmsProfileList.SuspendLayout();
            this.panel3.SuspendLayout();
            this.cmsNotify.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(18, 18);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMenu,
            this.btnProfiles,
            this.toolStripSeparator1,
            this.lblProfile,
            this.btnNew,
            this.btnEdit,
            this.btnDuplicate,
            this.btnCatchUp,
            this.btnActivate,
            this.btnDeactivate,
            this.btnDelete,
            this.btnOrder,
            this.btnUpdate});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // btnMenu
            // 
            this.btnMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miOptions,
            this.miRegister,
            this.weiteresToolStripMenuItem,
            this.miHelp,
            this.miAbout,
            this.toolStripMenuItem1,
            this.miExit});
            this.btnMenu.Image = global::OutlookAttachmentExtractor.Properties.Resources.list_menu;
            resources.ApplyResources(this.btnMenu, "btnMenu");
            this.btnMenu.Name = "btnMenu";
            // 
            // miOptions
            // 
            this.miOptions.Name = "miOptions";
            resources.ApplyResources(this.miOptions, "miOptions");
            this.miOptions.Click += new System.EventHandler(this.miOptions_Click);
            // 
            // miRegister
            // 
            this.miRegister.Name = "miRegister";
            resources.ApplyResources(this.miRegister, "miRegister");
            this.miRegister.Click += new System.EventHandler(this.miRegister_Click);
            // 
            // weiteresToolStripMenuItem
            // 
            this.weiteresToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateErrorReport,
            this.toolStripMenuItem3,
            this.btnBackupApplicationData,
            this.btnRestoreApplicationData,
            this.toolStripMenuItem4,
            this.miRestoreAttachments,
            this.miAdjustLinkPaths});
            this.weiteresToolStripMenuItem.Name = "weiteresToolStripMenuItem";
            resources.ApplyResources(this.weiteresToolStripMenuItem, "weiteresToolStripMenuItem");
            // 
            // miCreateErrorReport
            // 
            this.miCreateErrorReport.Name = "miCreateErrorReport";
            resources.ApplyResources(this.miCreateErrorReport, "miCreateErrorReport");
            this.miCreateErrorReport.Click += new System.EventHandler(this.miCreateErrorReport_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // btnBackupApplicationData
            // 
            this.btnBackupApplicationData.Name = "btnBackupApplicationData";
            resources.ApplyResources(this.btnBackupApplicationData, "btnBackupApplicationData");
            this.btnBackupApplicationData.Click += new System.EventHandler(this.btnBackupApplicationData_Click);
            // 
            // btnRestoreApplicationData
            // 
            this.btnRestoreApplicationData.Name = "btnRestoreApplicationData";
            resources.ApplyResources(this.btnRestoreApplicationData, "btnRestoreApplicationData");
            this.btnRestoreApplicationData.Click += new System.EventHandler(this.btnRestoreApplicationData_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // miRestoreAttachments
            // 
            this.miRestoreAttachments.Name = "miRestoreAttachments";
            resources.ApplyResources(this.miRestoreAttachments, "miRestoreAttachments");
            this.miRestoreAttachments.Click += new System.EventHandler(this.MiOpenLinkEditor_Click);
            // 
            // miAdjustLinkPaths
            // 
            this.miAdjustLinkPaths.Name = "miAdjustLinkPaths";
            resources.ApplyResources(this.miAdjustLinkPaths, "miAdjustLinkPaths");
            this.miAdjustLinkPaths.Click += new System.EventHandler(this.MiOpenLinkEditor_Click);
            // 
            // miHelp
            // 
            this.miHelp.Name = "miHelp";
            resources.ApplyResources(this.miHelp, "miHelp");
            this.miHelp.Click += new System.EventHandler(this.miHelp_Click);
            // 
            // miAbout
            // 
            this.miAbout.Name = "miAbout";
            resources.ApplyResources(this.miAbout, "miAbout");
            this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // miExit
            // 
            this.miExit.Name = "miExit";
            resources.ApplyResources(this.miExit, "miExit");
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // btnProfiles
            // 
            this.btnProfiles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCatchUpAllProfiles,
            this.miActivateAllProfiles,
            this.miDeactivateAllProfiles,
            this.miRemoveAllProfiles,
            this.toolStripMenuItem5,
            this.miImportProfiles});
            this.btnProfiles.Image = global::OutlookAttachmentExtractor.Properties.Resources.list;
            resources.ApplyResources(this.btnProfiles, "btnProfiles");
            this.btnProfiles.Name = "btnProfiles";
            // 
            // miCatchUpAllProfiles
            // 
            this.miCatchUpAllProfiles.Name = "miCatchUpAllProfiles";
            resources.ApplyResources(this.miCatchUpAllProfiles, "miCatchUpAllProfiles");
            this.miCatchUpAllProfiles.Click += new System.EventHandler(this.miCatchUpAllProfiles_Click);
            // 
            // miActivateAllProfiles
            // 
            this.miActivateAllProfiles.Name = "miActivateAllProfiles";
            resources.ApplyResources(this.miActivateAllProfiles, "miActivateAllProfiles");
            this.miActivateAllProfiles.Click += new System.EventHandler(this.miActivateAllProfiles_Click);
            // 
            // miDeactivateAllProfiles
            // 
            this.miDeactivateAllProfiles.Name = "miDeactivateAllProfiles";
            resources.ApplyResources(this.miDeactivateAllProfiles, "miDeactivateAllProfiles");
            this.miDeactivateAllProfiles.Click += new System.EventHandler(this.miDeactivateAllProfiles_Click);
            // 
            // miRemoveAllProfiles
            // 
            this.miRemoveAllProfiles.Name = "miRemoveAllProfiles";
            resources.ApplyResources(this.miRemoveAllProfiles, "miRemoveAllProfiles");
            this.miRemoveAllProfiles.Click += new System.EventHandler(this.miRemoveAllProfiles_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // miImportProfiles
            // 
            this.miImportProfiles.Name = "miImportProfiles";
            resources.ApplyResources(this.miImportProfiles, "miImportProfiles");
            this.miImportProfiles.Click += new System.EventHandler(this.miImportProfiles_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // lblProfile
            // 
            this.lblProfile.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblProfile.Image = global::OutlookAttachmentExtractor.Properties.Resources.document_gear1;
            resources.ApplyResources(this.lblProfile, "lblProfile");
            this.lblProfile.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.lblProfile.Name = "lblProfile";
            // 
            // btnNew
            // 
            this.btnNew.Image = global::OutlookAttachmentExtractor.Properties.Resources.add;
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Image = global::OutlookAttachmentExtractor.Properties.Resources.tools;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDuplicate
            // 
            resources.ApplyResources(this.btnDuplicate, "btnDuplicate");
            this.btnDuplicate.Image = global::OutlookAttachmentExtractor.Properties.Resources.documents_add;
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
            // 
            // btnCatchUp
            // 
            resources.ApplyResources(this.btnCatchUp, "btnCatchUp");
            this.btnCatchUp.Image = global::OutlookAttachmentExtractor.Properties.Resources.history;
            this.btnCatchUp.Name = "btnCatchUp";
            this.btnCatchUp.Click += new System.EventHandler(this.btnCatchUp_Click);
            // 
            // btnActivate
            // 
            resources.ApplyResources(this.btnActivate, "btnActivate");
            this.btnActivate.Image = global::OutlookAttachmentExtractor.Properties.Resources.checkbox_activated;
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // btnDeactivate
            // 
            resources.ApplyResources(this.btnDeactivate, "btnDeactivate");
            this.btnDeactivate.Image = global::OutlookAttachmentExtractor.Properties.Resources.checkbox_deactivated;
            this.btnDeactivate.Name = "btnDeactivate";
            this.btnDeactivate.Click += new System.EventHandler(this.btnDeactivate_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Image = global::OutlookAttachmentExtractor.Properties.Resources.delete;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnOrder
            // 
            this.btnOrder.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnOrder.Image = global::OutlookAttachmentExtractor.Properties.Resources.cart;
            resources.ApplyResources(this.btnOrder, "btnOrder");
            this.btnOrder.Name = "btnOrder";
            this.btnOrder.Click += new System.EventHandler(this.btnOrder_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tcLog);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.pnlProfiles);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tcLog
            // 
            this.tcLog.Controls.Add(this.tpgSuccess);
            this.tcLog.Controls.Add(this.tpgFailed);
            this.tcLog.Controls.Add(this.tpgNoMatch);
            this.tcLog.Controls.Add(this.tpgNotOverwritten);
            resources.ApplyResources(this.tcLog, "tcLog");
            this.tcLog.ImageList = this.imglLog;
            this.tcLog.Name = "tcLog";
            this.tcLog.SelectedIndex = 0;
            // 
            // tpgSuccess
            // 
            this.tpgSuccess.Controls.Add(this.lvSuccess);
            resources.ApplyResources(this.tpgSuccess, "tpgSuccess");
            this.tpgSuccess.Name = "tpgSuccess";
            this.tpgSuccess.UseVisualStyleBackColor = true;
            // 
            // lvSuccess
            // 
            this.lvSuccess.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(245)))));
            this.lvSuccess.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvSuccess.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDateProcessed,
            this.colDateReceived,
            this.colProfile,
            this.colEmailFolder,
            this.colSenderAddress,
            this.colOriginalAttachmentName,
            this.colAttachmentPath,
            this.colType});
            this.lvSuccess.ContextMenuStrip = this.cmsLvLogSuccess;
            resources.ApplyResources(this.lvSuccess, "lvSuccess");
            this.lvSuccess.FullRowSelect = true;
            this.lvSuccess.Name = "lvSuccess";
            this.lvSuccess.ShowItemToolTips = true;
            this.lvSuccess.SmallImageList = this.imglLog;
            this.lvSuccess.UseCompatibleStateImageBehavior = false;
            this.lvSuccess.View = System.Windows.Forms.View.Details;
            this.lvSuccess.VirtualMode = true;
            this.lvSuccess.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvSuccess_ColumnClick);
            this.lvSuccess.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvSuccess_ColumnWidthChanged);
            this.lvSuccess.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvSuccess_RetrieveVirtualItem);
            // 
            // colDateProcessed
            // 
            resources.ApplyResources(this.colDateProcessed, "colDateProcessed");
            // 
            // colDateReceived
            // 
            resources.ApplyResources(this.colDateReceived, "colDateReceived");
            // 
            // colProfile
            // 
            resources.ApplyResources(this.colProfile, "colProfile");
            // 
            // colEmailFolder
            // 
            resources.ApplyResources(this.colEmailFolder, "colEmailFolder");
            // 
            // colSenderAddress
            // 
            resources.ApplyResources(this.colSenderAddress, "colSenderAddress");
            // 
            // colOriginalAttachmentName
            // 
            resources.ApplyResources(this.colOriginalAttachmentName, "colOriginalAttachmentName");
            // 
            // colAttachmentPath
            // 
            resources.ApplyResources(this.colAttachmentPath, "colAttachmentPath");
            // 
            // colType
            // 
            resources.ApplyResources(this.colType, "colType");
            // 
            // cmsLvLogSuccess
            // 
            this.cmsLvLogSuccess.ImageScalingSize = new System.Drawing.Size(18, 18);
            this.cmsLvLogSuccess.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miShowInExplorer,
            this.toolStripMenuItem2,
            this.miRemoveLogEntries,
            this.miClearLog});
            this.cmsLvLogSuccess.Name = "cmsLvLogSuccess";
            resources.ApplyResources(this.cmsLvLogSuccess, "cmsLvLogSuccess");
            // 
            // miShowInExplorer
            // 
            this.miShowInExplorer.Name = "miShowInExplorer";
            resources.ApplyResources(this.miShowInExplorer, "miShowInExplorer");
            this.miShowInExplorer.Click += new System.EventHandler(this.miShowInExplorer_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // miRemoveLogEntries
            // 
            this.miRemoveLogEntries.Name = "miRemoveLogEntries";
            resources.ApplyResources(this.miRemoveLogEntries, "miRemoveLogEntries");
            this.miRemoveLogEntries.Click += new System.EventHandler(this.miRemoveLogEntries_Click);
            // 
            // miClearLog
            // 
            this.miClearLog.Name = "miClearLog";
            resources.ApplyResources(this.miClearLog, "miClearLog");
            this.miClearLog.Click += new System.EventHandler(this.miClearLog_Click);
            // 
            // imglLog
            // 
            this.imglLog.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglLog.ImageStream")));
            this.imglLog.TransparentColor = System.Drawing.Color.Transparent;
            this.imglLog.Images.SetKeyName(0, "ok.png");
            this.imglLog.Images.SetKeyName(1, "error-desaturated.png");
            this.imglLog.Images.SetKeyName(2, "warning.png");
            this.imglLog.Images.SetKeyName(3, "list-ok.png");
            this.imglLog.Images.SetKeyName(4, "lv_down.png");
            this.imglLog.Images.SetKeyName(5, "lv_up.png");
            // 
            // tpgFailed
            // 
            this.tpgFailed.Controls.Add(this.lvFailed);
            resources.ApplyResources(this.tpgFailed, "tpgFailed");
            this.tpgFailed.Name = "tpgFailed";
            this.tpgFailed.UseVisualStyleBackColor = true;
            // 
            // lvFailed
            // 
            this.lvFailed.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(245)))));
            this.lvFailed.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvFailed.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader17,
            this.columnHeader2,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader19,
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader16,
            this.columnHeader9});
            resources.ApplyResources(this.lvFailed, "lvFailed");
            this.lvFailed.FullRowSelect = true;
            this.lvFailed.Name = "lvFailed";
            this.lvFailed.ShowItemToolTips = true;
            this.lvFailed.SmallImageList = this.imglLog;
            this.lvFailed.UseCompatibleStateImageBehavior = false;
            this.lvFailed.View = System.Windows.Forms.View.Details;
            this.lvFailed.VirtualMode = true;
            this.lvFailed.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvFailed_ColumnClick);
            this.lvFailed.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvFailed_ColumnWidthChanged);
            this.lvFailed.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvFailed_RetrieveVirtualItem);
            // 
            // columnHeader17
            // 
            resources.ApplyResources(this.columnHeader17, "columnHeader17");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // columnHeader19
            // 
            resources.ApplyResources(this.columnHeader19, "columnHeader19");
            // 
            // columnHeader7
            // 
            resources.ApplyResources(this.columnHeader7, "columnHeader7");
            // 
            // columnHeader8
            // 
            resources.ApplyResources(this.columnHeader8, "columnHeader8");
            // 
            // columnHeader16
            // 
            resources.ApplyResources(this.columnHeader16, "columnHeader16");
            // 
            // columnHeader9
            // 
            resources.ApplyResources(this.columnHeader9, "columnHeader9");
            // 
            // tpgNoMatch
            // 
            this.tpgNoMatch.Controls.Add(this.lvNoMatch);
            resources.ApplyResources(this.tpgNoMatch, "tpgNoMatch");
            this.tpgNoMatch.Name = "tpgNoMatch";
            this.tpgNoMatch.UseVisualStyleBackColor = true;
            // 
            // lvNoMatch
            // 
            this.lvNoMatch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(245)))));
            this.lvNoMatch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvNoMatch.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader18,
            this.columnHeader10,
            this.columnHeader12,
            this.columnHeader20,
            this.columnHeader13,
            this.columnHeader15});
            resources.ApplyResources(this.lvNoMatch, "lvNoMatch");
            this.lvNoMatch.FullRowSelect = true;
            this.lvNoMatch.Name = "lvNoMatch";
            this.lvNoMatch.ShowItemToolTips = true;
            this.lvNoMatch.SmallImageList = this.imglLog;
            this.lvNoMatch.UseCompatibleStateImageBehavior = false;
            this.lvNoMatch.View = System.Windows.Forms.View.Details;
            this.lvNoMatch.VirtualMode = true;
            this.lvNoMatch.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvNoMatch_ColumnClick);
            this.lvNoMatch.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvNoMatch_ColumnWidthChanged);
            this.lvNoMatch.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvNoMatch_RetrieveVirtualItem);
            // 
            // columnHeader18
            // 
            resources.ApplyResources(this.columnHeader18, "columnHeader18");
            // 
            // columnHeader10
            // 
            resources.ApplyResources(this.columnHeader10, "columnHeader10");
            // 
            // columnHeader12
            // 
            resources.ApplyResources(this.columnHeader12, "columnHeader12");
            // 
            // columnHeader20
            // 
            resources.ApplyResources(this.columnHeader20, "columnHeader20");
            // 
            // columnHeader13
            // 
            resources.ApplyResources(this.columnHeader13, "columnHeader13");
            // 
            // columnHeader15
            // 
            resources.ApplyResources(this.columnHeader15, "columnHeader15");
            // 
            // tpgNotOverwritten
            // 
            this.tpgNotOverwritten.Controls.Add(this.lvNotOverwritten);
            resources.ApplyResources(this.tpgNotOverwritten, "tpgNotOverwritten");
            this.tpgNotOverwritten.Name = "tpgNotOverwritten";
            this.tpgNotOverwritten.UseVisualStyleBackColor = true;
            // 
            // lvNotOverwritten
            // 
            this.lvNotOverwritten.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(245)))));
            this.lvNotOverwritten.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvNotOverwritten.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader11,
            this.columnHeader21,
            this.columnHeader22,
            this.columnHeader23,
            this.columnHeader24,
            this.columnHeader25,
            this.columnHeader26,
            this.columnHeader27});
            this.lvNotOverwritten.ContextMenuStrip = this.cmsLvLogSuccess;
            resources.ApplyResources(this.lvNotOverwritten, "lvNotOverwritten");
            this.lvNotOverwritten.FullRowSelect = true;
            this.lvNotOverwritten.Name = "lvNotOverwritten";
            this.lvNotOverwritten.ShowItemToolTips = true;
            this.lvNotOverwritten.SmallImageList = this.imglLog;
            this.lvNotOverwritten.UseCompatibleStateImageBehavior = false;
            this.lvNotOverwritten.View = System.Windows.Forms.View.Details;
            this.lvNotOverwritten.VirtualMode = true;
            this.lvNotOverwritten.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvNotOverwritten_ColumnClick);
            this.lvNotOverwritten.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvNotOverwritten_RetrieveVirtualItem);
            // 
            // columnHeader11
            // 
            resources.ApplyResources(this.columnHeader11, "columnHeader11");
            // 
            // columnHeader21
            // 
            resources.ApplyResources(this.columnHeader21, "columnHeader21");
            // 
            // columnHeader22
            // 
            resources.ApplyResources(this.columnHeader22, "columnHeader22");
            // 
            // columnHeader23
            // 
            resources.ApplyResources(this.columnHeader23, "columnHeader23");
            // 
            // columnHeader24
            // 
            resources.ApplyResources(this.columnHeader24, "columnHeader24");
            // 
            // columnHeader25
            // 
            resources.ApplyResources(this.columnHeader25, "columnHeader25");
            // 
            // columnHeader26
            // 
            resources.ApplyResources(this.columnHeader26, "columnHeader26");
            // 
            // columnHeader27
            // 
            resources.ApplyResources(this.columnHeader27, "columnHeader27");
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel4.Controls.Add(this.flowLayoutPanel1);
            this.panel4.Controls.Add(this.label2);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.cbProcessingType);
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // cbProcessingType
            // 
            this.cbProcessingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProcessingType.FormattingEnabled = true;
            resources.ApplyResources(this.cbProcessingType, "cbProcessingType");
            this.cbProcessingType.Name = "cbProcessingType";
            this.cbProcessingType.SelectedIndexChanged += new System.EventHandler(this.cbProcessingType_SelectedIndexChanged);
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
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // pnlProfiles
            // 
            this.pnlProfiles.Controls.Add(this.pnlInfo);
            this.pnlProfiles.Controls.Add(this.lvProfiles);
            this.pnlProfiles.Controls.Add(this.panel3);
            resources.ApplyResources(this.pnlProfiles, "pnlProfiles");
            this.pnlProfiles.Name = "pnlProfiles";
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.SystemColors.Control;
            this.pnlInfo.Controls.Add(this.lblDemo);
            resources.ApplyResources(this.pnlInfo, "pnlInfo");
            this.pnlInfo.ForeColor = System.Drawing.SystemColors.Control;
            this.pnlInfo.Name = "pnlInfo";
            // 
            // lblDemo
            // 
            this.lblDemo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblDemo, "lblDemo");
            this.lblDemo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblDemo.Name = "lblDemo";
            // 
            // lvProfiles
            // 
            this.lvProfiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvProfiles.CheckBoxes = true;
            this.lvProfiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader1,
            this.columnHeader28,
            this.columnHeader14,
            this.columnHeader29,
            this.columnHeader3});
            this.lvProfiles.ContextMenuStrip = this.cmsProfileList;
            resources.ApplyResources(this.lvProfiles, "lvProfiles");
            this.lvProfiles.FullRowSelect = true;
            this.lvProfiles.HideSelection = false;
            this.lvProfiles.LargeImageList = this.imageList1;
            this.lvProfiles.Name = "lvProfiles";
            this.lvProfiles.ShowItemToolTips = true;
            this.lvProfiles.TileSize = new System.Drawing.Size(300, 50);
            this.lvProfiles.UseCompatibleStateImageBehavior = false;
            this.lvProfiles.View = System.Windows.Forms.View.Details;
            this.lvProfiles.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvProfiles_ColumnWidthChanged);
            this.lvProfiles.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvProfiles_ItemCheck);
            this.lvProfiles.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvProfiles_ItemChecked);
            this.lvProfiles.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvProfiles_ItemSelectionChanged);
            this.lvProfiles.SelectedIndexChanged += new System.EventHandler(this.lvProfiles_SelectedIndexChanged);
            this.lvProfiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvProfiles_KeyDown);
            this.lvProfiles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvProfiles_KeyUp);
            this.lvProfiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvProfiles_MouseDoubleClick);
            this.lvProfiles.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvProfiles_MouseDown);
            this.lvProfiles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvProfiles_MouseUp);
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader28
            // 
            resources.ApplyResources(this.columnHeader28, "columnHeader28");
            // 
            // columnHeader14
            // 
            resources.ApplyResources(this.columnHeader14, "columnHeader14");
            // 
            // columnHeader29
            // 
            resources.ApplyResources(this.columnHeader29, "columnHeader29");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // cmsProfileList
            // 
            this.cmsProfileList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSelectAll,
            this.miSelectNone,
            this.miInvertSelection,
            this.toolStripMenuItem6,
            this.miExportAsCSV});
            this.cmsProfileList.Name = "contextMenuStrip1";
            resources.ApplyResources(this.cmsProfileList, "cmsProfileList");
            this.cmsProfileList.Opening += new System.ComponentModel.CancelEventHandler(this.cmsProfileList_Opening);
            // 
            // miSelectAll
            // 
            this.miSelectAll.Name = "miSelectAll";
            resources.ApplyResources(this.miSelectAll, "miSelectAll");
            this.miSelectAll.Click += new System.EventHandler(this.miSelectAll_Click);
            // 
            // miSelectNone
            // 
            this.miSelectNone.Name = "miSelectNone";
            resources.ApplyResources(this.miSelectNone, "miSelectNone");
            this.miSelectNone.Click += new System.EventHandler(this.miSelectNone_Click);
            // 
            // miInvertSelection
            // 
            this.miInvertSelection.Name = "miInvertSelection";
            resources.ApplyResources(this.miInvertSelection, "miInvertSelection");
            this.miInvertSelection.Click += new System.EventHandler(this.miInvertSelection_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // miExportAsCSV
            // 
            this.miExportAsCSV.Name = "miExportAsCSV";
            resources.ApplyResources(this.miExportAsCSV, "miExportAsCSV");
            this.miExportAsCSV.Click += new System.EventHandler(this.miExportAsCSV_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "list-ok.png");
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel3.Controls.Add(this.label1);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.cmsNotify;
            resources.ApplyResources(this.notifyIcon1, "notifyIcon1");
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // cmsNotify
            // 
            this.cmsNotify.ImageScalingSize = new System.Drawing.Size(18, 18);
            this.cmsNotify.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miRestore,
            this.miExitProgram});
            this.cmsNotify.Name = "cmsNotify";
            resources.ApplyResources(this.cmsNotify, "cmsNotify");
            // 
            // miRestore
            // 
            this.miRestore.Name = "miRestore";
            resources.ApplyResources(this.miRestore, "miRestore");
            this.miRestore.Click += new System.EventHandler(this.miRestore_Click);
            // 
            // miExitProgram
            // 
            this.miExitProgram.Name = "miExitProgram";
            resources.ApplyResources(this.miExitProgram, "miExitProgram");
            this.miExitProgram.Click += new System.EventHandler(this.miExitProgram_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatusProfiles,
            this.lblStatusLastUse,
            this.lblStatusNextRun});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // lblStatusProfiles
            // 
            this.lblStatusProfiles.ForeColor = System.Drawing.Color.DimGray;
            this.lblStatusProfiles.Image = global::OutlookAttachmentExtractor.Properties.Resources.gray_profiles;
            resources.ApplyResources(this.lblStatusProfiles, "lblStatusProfiles");
            this.lblStatusProfiles.Name = "lblStatusProfiles";
            this.lblStatusProfiles.Padding = new System.Windows.Forms.Padding(0, 3, 10, 3);
            // 
            // lblStatusLastUse
            // 
            this.lblStatusLastUse.ForeColor = System.Drawing.Color.DimGray;
            this.lblStatusLastUse.Image = global::OutlookAttachmentExtractor.Properties.Resources.gray_ok;
            resources.ApplyResources(this.lblStatusLastUse, "lblStatusLastUse");
            this.lblStatusLastUse.Margin = new System.Windows.Forms.Padding(20, 3, 0, 2);
            this.lblStatusLastUse.Name = "lblStatusLastUse";
            this.lblStatusLastUse.Padding = new System.Windows.Forms.Padding(0, 3, 10, 3);
            // 
            // lblStatusNextRun
            // 
            this.lblStatusNextRun.ForeColor = System.Drawing.Color.DimGray;
            this.lblStatusNextRun.Image = global::OutlookAttachmentExtractor.Properties.Resources.gray_info;
            this.lblStatusNextRun.Name = "lblStatusNextRun";
            resources.ApplyResources(this.lblStatusNextRun, "lblStatusNextRun");
            // 
            // dlgSaveFile
            // 
            this.dlgSaveFile.DefaultExt = "zip";
            resources.ApplyResources(this.dlgSaveFile, "dlgSaveFile");
            // 
            // dlgOpenFile
            // 
            this.dlgOpenFile.DefaultExt = "zip";
            resources.ApplyResources(this.dlgOpenFile, "dlgOpenFile");
            // 
            // tmrStatus
            // 
            this.tmrStatus.Tick += new System.EventHandler(this.tmrStatus_Tick);
            // 
            // frmMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "frmMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.tcLog.ResumeLayout(false);
            this.tpgSuccess.ResumeLayout(false);
            this.cmsLvLogSuccess.ResumeLayout(false);
            this.tpgFailed.ResumeLayout(false);
            this.tpgNoMatch.ResumeLayout(false);
            this.tpgNotOverwritten.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.pnlProfiles.ResumeLayout(false);
            this.pnlInfo.ResumeLayout(false);
            this.cmsProfileList.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.cmsNotify.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton btnMenu;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel pnlProfiles;
        private System.Windows.Forms.ToolStripButton btnNew;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel lblProfile;
        private System.Windows.Forms.ToolStripButton btnEdit;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.ListView lvProfiles;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripMenuItem miOptions;
        private System.Windows.Forms.ToolStripMenuItem miHelp;
        private System.Windows.Forms.ToolStripMenuItem miAbout;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip cmsNotify;
        private System.Windows.Forms.ToolStripMenuItem miRestore;
        private System.Windows.Forms.ToolStripMenuItem miExitProgram;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ToolStripMenuItem miRegister;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripButton btnOrder;
        private System.Windows.Forms.ImageList imglLog;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ContextMenuStrip cmsLvLogSuccess;
        private System.Windows.Forms.ToolStripMenuItem miShowInExplorer;
        private System.Windows.Forms.Panel pnlInfo;
        private System.Windows.Forms.Label lblDemo;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ComboBox cbProcessingType;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolStripMenuItem miExit;
        private System.Windows.Forms.ToolStripButton btnUpdate;
        private System.Windows.Forms.ToolStripMenuItem weiteresToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem miCreateErrorReport;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblStatusProfiles;
        private System.Windows.Forms.ToolStripStatusLabel lblStatusLastUse;
        private System.Windows.Forms.TabControl tcLog;
        private System.Windows.Forms.TabPage tpgSuccess;
        private System.Windows.Forms.ListView lvSuccess;
        private System.Windows.Forms.ColumnHeader colDateProcessed;
        private System.Windows.Forms.ColumnHeader colDateReceived;
        private System.Windows.Forms.ColumnHeader colProfile;
        private System.Windows.Forms.ColumnHeader colEmailFolder;
        private System.Windows.Forms.ColumnHeader colSenderAddress;
        private System.Windows.Forms.ColumnHeader colOriginalAttachmentName;
        private System.Windows.Forms.ColumnHeader colAttachmentPath;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.TabPage tpgFailed;
        private System.Windows.Forms.ListView lvFailed;
        private System.Windows.Forms.ColumnHeader columnHeader17;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader19;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.TabPage tpgNoMatch;
        private System.Windows.Forms.ListView lvNoMatch;
        private System.Windows.Forms.ColumnHeader columnHeader18;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ColumnHeader columnHeader20;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.TabPage tpgNotOverwritten;
        private System.Windows.Forms.ListView lvNotOverwritten;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader21;
        private System.Windows.Forms.ColumnHeader columnHeader22;
        private System.Windows.Forms.ColumnHeader columnHeader23;
        private System.Windows.Forms.ColumnHeader columnHeader24;
        private System.Windows.Forms.ColumnHeader columnHeader25;
        private System.Windows.Forms.ColumnHeader columnHeader26;
        private System.Windows.Forms.ColumnHeader columnHeader27;
        private System.Windows.Forms.ToolStripButton btnDuplicate;
        private System.Windows.Forms.ToolStripMenuItem btnBackupApplicationData;
        private System.Windows.Forms.SaveFileDialog dlgSaveFile;
        private System.Windows.Forms.ToolStripMenuItem btnRestoreApplicationData;
        private System.Windows.Forms.OpenFileDialog dlgOpenFile;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem miRemoveLogEntries;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem miClearLog;
        private System.Windows.Forms.ToolStripDropDownButton btnProfiles;
        private System.Windows.Forms.ToolStripMenuItem miCatchUpAllProfiles;
        private System.Windows.Forms.ToolStripMenuItem miImportProfiles;
        private System.Windows.Forms.ContextMenuStrip cmsProfileList;
        private System.Windows.Forms.ToolStripMenuItem miExportAsCSV;
        private System.Windows.Forms.ToolStripButton btnCatchUp;
        private System.Windows.Forms.ToolStripStatusLabel lblStatusNextRun;
        private System.Windows.Forms.Timer tmrStatus;
        private System.Windows.Forms.ToolStripMenuItem miActivateAllProfiles;
        private System.Windows.Forms.ToolStripMenuItem miDeactivateAllProfiles;
        private System.Windows.Forms.ToolStripMenuItem miRemoveAllProfiles;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripButton btnActivate;
        private System.Windows.Forms.ToolStripButton btnDeactivate;
        private System.Windows.Forms.ToolStripMenuItem miSelectAll;
        private System.Windows.Forms.ToolStripMenuItem miSelectNone;
        private System.Windows.Forms.ToolStripMenuItem miInvertSelection;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ColumnHeader columnHeader28;
        private System.Windows.Forms.ColumnHeader columnHeader29;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem miRestoreAttachments;
        private System.Windows.Forms.ToolStripMenuItem miAdjustLinkPaths;
    }
}

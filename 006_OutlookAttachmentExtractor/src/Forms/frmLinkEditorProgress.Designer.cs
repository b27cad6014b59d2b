using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.Forms
{
    partial class frmLinkEditorProgress
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmLinkEditorProgress));
            this.lblInfo = new Label();
            this.pbProgress = new ProgressBar();
            this.tcResults = new TabControl();
            this.tpgSuccess = new TabPage();
            this.lvSuccess = new ListView();
            this.colFolderSuccess = new ColumnHeader();
            this.colReceivedSuccess = new ColumnHeader();
            this.colSubjectSuccess = new ColumnHeader();
            this.tpgFilesMissing = new TabPage();
            this.lvFilesMissing = new ListView();
            this.colFolderFilesMissing = new ColumnHeader();
            this.colReceivedFilesMissing = new ColumnHeader();
            this.colSubjectFilesMissing = new ColumnHeader();
            this.colMissingFileFilesMissing = new ColumnHeader();
            this.tpgError = new TabPage();
            this.lvError = new ListView();
            this.colFolderError = new ColumnHeader();
            this.colReceivedError = new ColumnHeader();
            this.colSubjectError = new ColumnHeader();
            this.colErrorMsgError = new ColumnHeader();
            this.btnCancel = new Button();
            this.btnClose = new Button();
            this.tmrWait = new Timer(this.components);
            this.tmrProgress = new Timer(this.components);
            this.tcResults.SuspendLayout();
            this.tpgSuccess.SuspendLayout();
            this.tpgFilesMissing.SuspendLayout();
            this.tpgError.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblInfo.Location = new Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(736, 20);
            // 
            // pbProgress
            // 
            this.pbProgress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pbProgress.Location = new Point(12, 36);
            this.pbProgress.MarqueeAnimationSpeed = 30;
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new Size(736, 23);
            this.pbProgress.Style = ProgressBarStyle.Marquee;
            // 
            // tcResults
            // 
            this.tcResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tcResults.Controls.Add(this.tpgSuccess);
            this.tcResults.Controls.Add(this.tpgFilesMissing);
            this.tcResults.Controls.Add(this.tpgError);
            this.tcResults.Location = new Point(12, 70);
            this.tcResults.Name = "tcResults";
            this.tcResults.SelectedIndex = 0;
            this.tcResults.Size = new Size(736, 342);
            // 
            // tpgSuccess
            // 
            this.tpgSuccess.Controls.Add(this.lvSuccess);
            this.tpgSuccess.Name = "tpgSuccess";
            this.tpgSuccess.UseVisualStyleBackColor = true;
            // 
            // lvSuccess
            // 
            this.lvSuccess.Columns.AddRange(new ColumnHeader[] {
            this.colFolderSuccess,
            this.colReceivedSuccess,
            this.colSubjectSuccess});
            this.lvSuccess.Dock = DockStyle.Fill;
            this.lvSuccess.FullRowSelect = true;
            this.lvSuccess.Name = "lvSuccess";
            this.lvSuccess.UseCompatibleStateImageBehavior = false;
            this.lvSuccess.View = View.Details;
            this.lvSuccess.VirtualMode = true;
            this.lvSuccess.ColumnClick += new ColumnClickEventHandler(this.lv_ColumnClick);
            this.lvSuccess.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.lv_RetrieveVirtualItem);
            resources.ApplyResources(this.colFolderSuccess, "colFolder");
            this.colFolderSuccess.Width = 200;
            resources.ApplyResources(this.colReceivedSuccess, "colReceived");
            this.colReceivedSuccess.Width = 130;
            resources.ApplyResources(this.colSubjectSuccess, "colSubject");
            this.colSubjectSuccess.Width = 240;
            // 
            // tpgFilesMissing
            // 
            this.tpgFilesMissing.Controls.Add(this.lvFilesMissing);
            this.tpgFilesMissing.Name = "tpgFilesMissing";
            this.tpgFilesMissing.UseVisualStyleBackColor = true;
            // 
            // lvFilesMissing
            // 
            this.lvFilesMissing.Columns.AddRange(new ColumnHeader[] {
            this.colFolderFilesMissing,
            this.colReceivedFilesMissing,
            this.colSubjectFilesMissing,
            this.colMissingFileFilesMissing});
            this.lvFilesMissing.Dock = DockStyle.Fill;
            this.lvFilesMissing.FullRowSelect = true;
            this.lvFilesMissing.Name = "lvFilesMissing";
            this.lvFilesMissing.UseCompatibleStateImageBehavior = false;
            this.lvFilesMissing.View = View.Details;
            this.lvFilesMissing.VirtualMode = true;
            this.lvFilesMissing.ColumnClick += new ColumnClickEventHandler(this.lv_ColumnClick);
            this.lvFilesMissing.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.lv_RetrieveVirtualItem);
            resources.ApplyResources(this.colFolderFilesMissing, "colFolder");
            this.colFolderFilesMissing.Width = 200;
            resources.ApplyResources(this.colReceivedFilesMissing, "colReceived");
            this.colReceivedFilesMissing.Width = 130;
            resources.ApplyResources(this.colSubjectFilesMissing, "colSubject");
            this.colSubjectFilesMissing.Width = 240;
            resources.ApplyResources(this.colMissingFileFilesMissing, "colMissingFile");
            this.colMissingFileFilesMissing.Width = 260;
            // 
            // tpgError
            // 
            this.tpgError.Controls.Add(this.lvError);
            this.tpgError.Name = "tpgError";
            this.tpgError.UseVisualStyleBackColor = true;
            // 
            // lvError
            // 
            this.lvError.Columns.AddRange(new ColumnHeader[] {
            this.colFolderError,
            this.colReceivedError,
            this.colSubjectError,
            this.colErrorMsgError});
            this.lvError.Dock = DockStyle.Fill;
            this.lvError.FullRowSelect = true;
            this.lvError.Name = "lvError";
            this.lvError.UseCompatibleStateImageBehavior = false;
            this.lvError.View = View.Details;
            this.lvError.VirtualMode = true;
            this.lvError.ColumnClick += new ColumnClickEventHandler(this.lv_ColumnClick);
            this.lvError.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.lv_RetrieveVirtualItem);
            resources.ApplyResources(this.colFolderError, "colFolder");
            this.colFolderError.Width = 200;
            resources.ApplyResources(this.colReceivedError, "colReceived");
            this.colReceivedError.Width = 130;
            resources.ApplyResources(this.colSubjectError, "colSubject");
            this.colSubjectError.Width = 240;
            resources.ApplyResources(this.colErrorMsgError, "colErrorMsg");
            this.colErrorMsgError.Width = 260;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(658, 422);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 27);
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new Point(658, 422);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(90, 27);
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Visible = false;
            // 
            // tmrWait
            // 
            this.tmrWait.Interval = 1000;
            this.tmrWait.Tick += new System.EventHandler(this.tmrWait_Tick);
            // 
            // tmrProgress
            // 
            this.tmrProgress.Interval = 1000;
            this.tmrProgress.Tick += new System.EventHandler(this.tmrProgress_Tick);
            // 
            // frmLinkEditorProgress
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(760, 461);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.tcResults);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new Size(400, 250);
            this.Name = "frmLinkEditorProgress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosed += new FormClosedEventHandler(this.frmLinkEditorProgress_FormClosed);
            this.Load += new System.EventHandler(this.frmLinkEditorProgress_Load);
            this.tcResults.ResumeLayout(false);
            this.tpgSuccess.ResumeLayout(false);
            this.tpgFilesMissing.ResumeLayout(false);
            this.tpgError.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Label lblInfo;
        private ProgressBar pbProgress;
        private TabControl tcResults;
        private TabPage tpgSuccess;
        private ListView lvSuccess;
        private ColumnHeader colFolderSuccess;
        private ColumnHeader colReceivedSuccess;
        private ColumnHeader colSubjectSuccess;
        private TabPage tpgFilesMissing;
        private ListView lvFilesMissing;
        private ColumnHeader colFolderFilesMissing;
        private ColumnHeader colReceivedFilesMissing;
        private ColumnHeader colSubjectFilesMissing;
        private ColumnHeader colMissingFileFilesMissing;
        private TabPage tpgError;
        private ListView lvError;
        private ColumnHeader colFolderError;
        private ColumnHeader colReceivedError;
        private ColumnHeader colSubjectError;
        private ColumnHeader colErrorMsgError;
        private Button btnCancel;
        private Button btnClose;
        private Timer tmrWait;
        private Timer tmrProgress;
    }
}

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.Forms
{
    partial class frmCatchUpSettings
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmCatchUpSettings));
            this.lblSelectedProfiles = new Label();
            this.lblAllProfiles = new Label();
            this.chkLimitPeriod = new CheckBox();
            this.pnlPeriod = new Panel();
            this.lblFrom = new Label();
            this.dtpFrom = new DateTimePicker();
            this.lblTo = new Label();
            this.dtpTo = new DateTimePicker();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.pnlPeriod.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSelectedProfiles
            // 
            resources.ApplyResources(this.lblSelectedProfiles, "lblSelectedProfiles");
            this.lblSelectedProfiles.Location = new Point(12, 12);
            this.lblSelectedProfiles.Name = "lblSelectedProfiles";
            this.lblSelectedProfiles.Size = new Size(356, 34);
            // 
            // lblAllProfiles
            // 
            resources.ApplyResources(this.lblAllProfiles, "lblAllProfiles");
            this.lblAllProfiles.Location = new Point(12, 12);
            this.lblAllProfiles.Name = "lblAllProfiles";
            this.lblAllProfiles.Size = new Size(356, 34);
            // 
            // chkLimitPeriod
            // 
            resources.ApplyResources(this.chkLimitPeriod, "chkLimitPeriod");
            this.chkLimitPeriod.AutoSize = true;
            this.chkLimitPeriod.Location = new Point(15, 52);
            this.chkLimitPeriod.Name = "chkLimitPeriod";
            this.chkLimitPeriod.UseVisualStyleBackColor = true;
            this.chkLimitPeriod.CheckedChanged += new System.EventHandler(this.chkLimitPeriod_CheckedChanged);
            // 
            // pnlPeriod
            // 
            this.pnlPeriod.Controls.Add(this.lblFrom);
            this.pnlPeriod.Controls.Add(this.dtpFrom);
            this.pnlPeriod.Controls.Add(this.lblTo);
            this.pnlPeriod.Controls.Add(this.dtpTo);
            this.pnlPeriod.Location = new Point(30, 78);
            this.pnlPeriod.Name = "pnlPeriod";
            this.pnlPeriod.Size = new Size(230, 60);
            // 
            // lblFrom
            // 
            resources.ApplyResources(this.lblFrom, "lblFrom");
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new Point(0, 6);
            this.lblFrom.Name = "lblFrom";
            // 
            // dtpFrom
            // 
            this.dtpFrom.Format = DateTimePickerFormat.Short;
            this.dtpFrom.Location = new Point(60, 2);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new Size(130, 23);
            // 
            // lblTo
            // 
            resources.ApplyResources(this.lblTo, "lblTo");
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new Point(0, 36);
            this.lblTo.Name = "lblTo";
            // 
            // dtpTo
            // 
            this.dtpTo.Format = DateTimePickerFormat.Short;
            this.dtpTo.Location = new Point(60, 32);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new Size(130, 23);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(182, 150);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(90, 27);
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(278, 150);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 27);
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmCatchUpSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(380, 189);
            this.Controls.Add(this.lblSelectedProfiles);
            this.Controls.Add(this.lblAllProfiles);
            this.Controls.Add(this.chkLimitPeriod);
            this.Controls.Add(this.pnlPeriod);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCatchUpSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.frmCatchUpSettings_Load);
            this.pnlPeriod.ResumeLayout(false);
            this.pnlPeriod.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label lblSelectedProfiles;
        private Label lblAllProfiles;
        private CheckBox chkLimitPeriod;
        private Panel pnlPeriod;
        private Label lblFrom;
        private DateTimePicker dtpFrom;
        private Label lblTo;
        private DateTimePicker dtpTo;
        private Button btnOk;
        private Button btnCancel;
    }
}

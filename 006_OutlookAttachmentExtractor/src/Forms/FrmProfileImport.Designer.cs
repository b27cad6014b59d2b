using System.ComponentModel;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.Forms
{
    partial class frmProfileImport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmProfileImport));
            this.fpnlButtons = new FlowLayoutPanel();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.dgvMain = new DataGridView();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.fpnlOptions = new FlowLayoutPanel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.tbDelimiter = new TextBox();
            this.label3 = new Label();
            this.chkFirstRowContainsCaptions = new CheckBox();
            this.fpnlButtons.SuspendLayout();
            ((ISupportInitialize)(this.dgvMain)).BeginInit();
            this.fpnlOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // fpnlButtons
            // 
            resources.ApplyResources(this.fpnlButtons, "fpnlButtons");
            this.fpnlButtons.Controls.Add(this.btnCancel);
            this.fpnlButtons.Controls.Add(this.btnOk);
            this.fpnlButtons.Name = "fpnlButtons";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // dgvMain
            // 
            this.dgvMain.AllowUserToAddRows = false;
            this.dgvMain.AllowUserToDeleteRows = false;
            this.dgvMain.AllowUserToOrderColumns = true;
            this.dgvMain.AllowUserToResizeRows = false;
            this.dgvMain.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMain.ColumnHeadersVisible = false;
            resources.ApplyResources(this.dgvMain, "dgvMain");
            this.dgvMain.Name = "dgvMain";
            this.dgvMain.RowHeadersVisible = false;
            this.dgvMain.CellEnter += new DataGridViewCellEventHandler(this.dgvMain_CellEnter);
            // 
            // dlgOpenFile
            // 
            resources.ApplyResources(this.dlgOpenFile, "dlgOpenFile");
            // 
            // fpnlOptions
            // 
            resources.ApplyResources(this.fpnlOptions, "fpnlOptions");
            this.fpnlOptions.Controls.Add(this.label1);
            this.fpnlOptions.Controls.Add(this.label2);
            this.fpnlOptions.Controls.Add(this.tbDelimiter);
            this.fpnlOptions.Controls.Add(this.label3);
            this.fpnlOptions.Controls.Add(this.chkFirstRowContainsCaptions);
            this.fpnlOptions.Name = "fpnlOptions";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbDelimiter
            // 
            resources.ApplyResources(this.tbDelimiter, "tbDelimiter");
            this.tbDelimiter.Name = "tbDelimiter";
            this.tbDelimiter.TextChanged += new System.EventHandler(this.tbDelimiter_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // chkFirstRowContainsCaptions
            // 
            resources.ApplyResources(this.chkFirstRowContainsCaptions, "chkFirstRowContainsCaptions");
            this.chkFirstRowContainsCaptions.Name = "chkFirstRowContainsCaptions";
            this.chkFirstRowContainsCaptions.UseVisualStyleBackColor = true;
            this.chkFirstRowContainsCaptions.CheckedChanged += new System.EventHandler(this.chkFirstRowContainsCaptions_CheckedChanged);
            // 
            // frmProfileImport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dgvMain);
            this.Controls.Add(this.fpnlOptions);
            this.Controls.Add(this.fpnlButtons);
            this.MinimizeBox = false;
            this.Name = "frmProfileImport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.frmProfileImport_Shown);
            this.fpnlButtons.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvMain)).EndInit();
            this.fpnlOptions.ResumeLayout(false);
            this.fpnlOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FlowLayoutPanel fpnlButtons;
        private DataGridView dgvMain;
        private Button btnOk;
        private Button btnCancel;
        private OpenFileDialog dlgOpenFile;
        private FlowLayoutPanel fpnlOptions;
        private Label label1;
        private Label label2;
        private TextBox tbDelimiter;
        private CheckBox chkFirstRowContainsCaptions;
        private Label label3;
    }
}

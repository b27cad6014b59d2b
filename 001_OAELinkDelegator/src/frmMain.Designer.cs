using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OAELinkDelegator
{
    partial class frmMain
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmMain));
            this.lblQuestion = new Label();
            this.btnOpenFile = new Button();
            this.btnShowInExplorer = new Button();
            this.btnRestoreAttachment = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblQuestion
            // 
            this.lblQuestion.Location = new Point(12, 9);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new Size(260, 30);
            resources.ApplyResources(this.lblQuestion, "lblQuestion");
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.DialogResult = DialogResult.OK;
            this.btnOpenFile.Location = new Point(12, 42);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Size = new Size(260, 27);
            this.btnOpenFile.TabIndex = 0;
            this.btnOpenFile.UseVisualStyleBackColor = true;
            this.btnOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
            resources.ApplyResources(this.btnOpenFile, "btnOpenFile");
            // 
            // btnShowInExplorer
            // 
            this.btnShowInExplorer.DialogResult = DialogResult.OK;
            this.btnShowInExplorer.Location = new Point(12, 75);
            this.btnShowInExplorer.Name = "btnShowInExplorer";
            this.btnShowInExplorer.Size = new Size(260, 27);
            this.btnShowInExplorer.TabIndex = 1;
            this.btnShowInExplorer.UseVisualStyleBackColor = true;
            this.btnShowInExplorer.Click += new System.EventHandler(this.btnShowInExplorer_Click);
            resources.ApplyResources(this.btnShowInExplorer, "btnShowInExplorer");
            // 
            // btnRestoreAttachment
            // 
            this.btnRestoreAttachment.DialogResult = DialogResult.OK;
            this.btnRestoreAttachment.Location = new Point(12, 108);
            this.btnRestoreAttachment.Name = "btnRestoreAttachment";
            this.btnRestoreAttachment.Size = new Size(260, 27);
            this.btnRestoreAttachment.TabIndex = 2;
            this.btnRestoreAttachment.UseVisualStyleBackColor = true;
            this.btnRestoreAttachment.Click += new System.EventHandler(this.btnRestoreAttachment_Click);
            resources.ApplyResources(this.btnRestoreAttachment, "btnRestoreAttachment");
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(172, 147);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(100, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // frmMain
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 184);
            this.Controls.Add(this.lblQuestion);
            this.Controls.Add(this.btnOpenFile);
            this.Controls.Add(this.btnShowInExplorer);
            this.Controls.Add(this.btnRestoreAttachment);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        #endregion

        private Label lblQuestion;
        private Button btnOpenFile;
        private Button btnShowInExplorer;
        private Button btnRestoreAttachment;
        private Button btnCancel;
    }
}

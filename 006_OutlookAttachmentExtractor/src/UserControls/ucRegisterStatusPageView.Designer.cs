using System.Drawing;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.UserControls
{
    partial class ucRegisterStatusPageView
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblStatus = new Label();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Dock = DockStyle.Fill;
            this.lblStatus.Location = new Point(9, 12);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(400, 121);
            // 
            // ucRegisterStatusPageView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblStatus);
            this.Name = "ucRegisterStatusPageView";
            this.Padding = new Padding(9, 12, 9, 12);
            this.Size = new Size(418, 145);
            this.ResumeLayout(false);

        }

        #endregion

        private Label lblStatus;
    }
}

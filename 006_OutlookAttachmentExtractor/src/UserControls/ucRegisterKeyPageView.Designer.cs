using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.UserControls
{
    partial class ucRegisterKeyPageView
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucRegisterKeyPageView));
            this.lblKey = new Label();
            this.tbKey = new TextBox();
            this.SuspendLayout();
            // 
            // lblKey
            // 
            resources.ApplyResources(this.lblKey, "lblKey");
            this.lblKey.AutoSize = true;
            this.lblKey.Location = new Point(9, 12);
            this.lblKey.Name = "lblKey";
            // 
            // tbKey
            // 
            this.tbKey.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbKey.Location = new Point(12, 32);
            this.tbKey.Multiline = true;
            this.tbKey.Name = "tbKey";
            this.tbKey.ScrollBars = ScrollBars.Vertical;
            this.tbKey.Size = new Size(394, 100);
            this.tbKey.TabIndex = 0;
            // 
            // ucRegisterKeyPageView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.tbKey);
            this.Name = "ucRegisterKeyPageView";
            this.Size = new Size(418, 145);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label lblKey;
        private TextBox tbKey;
    }
}

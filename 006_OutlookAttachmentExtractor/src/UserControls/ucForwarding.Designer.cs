using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.UserControls
{
    partial class ucForwarding
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucForwarding));
            this.lblRecipients = new Label();
            this.tbRecipients = new TextBox();
            this.lblFilter = new Label();
            this.vwFilterFileName = new ucFilterGroup();
            this.SuspendLayout();
            // 
            // lblRecipients
            // 
            resources.ApplyResources(this.lblRecipients, "lblRecipients");
            this.lblRecipients.AutoSize = true;
            this.lblRecipients.Location = new Point(8, 10);
            this.lblRecipients.Name = "lblRecipients";
            // 
            // tbRecipients
            // 
            this.tbRecipients.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbRecipients.Location = new Point(8, 28);
            this.tbRecipients.Name = "tbRecipients";
            this.tbRecipients.Size = new Size(444, 20);
            // 
            // lblFilter
            // 
            resources.ApplyResources(this.lblFilter, "lblFilter");
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new Point(8, 62);
            this.lblFilter.Name = "lblFilter";
            // 
            // vwFilterFileName
            // 
            resources.ApplyResources(this.vwFilterFileName, "vwFilterFileName");
            this.vwFilterFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vwFilterFileName.FilterTextC = "";
            this.vwFilterFileName.FilterTextDNC = "";
            this.vwFilterFileName.Location = new Point(8, 80);
            this.vwFilterFileName.Name = "vwFilterFileName";
            this.vwFilterFileName.Size = new Size(444, 27);
            // 
            // ucForwarding
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.lblRecipients);
            this.Controls.Add(this.tbRecipients);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.vwFilterFileName);
            this.Name = "ucForwarding";
            this.Size = new Size(460, 120);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label lblRecipients;
        private TextBox tbRecipients;
        private Label lblFilter;
        private ucFilterGroup vwFilterFileName;
    }
}

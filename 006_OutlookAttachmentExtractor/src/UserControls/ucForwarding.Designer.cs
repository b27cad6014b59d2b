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
            this.tlpMain = new TableLayoutPanel();
            this.lblRecipients = new Label();
            this.tbRecipients = new TextBox();
            this.lblFilter = new Label();
            this.vwFilterFileName = new ucFilterGroup();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.lblRecipients, 0, 0);
            this.tlpMain.Controls.Add(this.tbRecipients, 0, 1);
            this.tlpMain.Controls.Add(this.lblFilter, 0, 2);
            this.tlpMain.Controls.Add(this.vwFilterFileName, 0, 3);
            this.tlpMain.Dock = DockStyle.Fill;
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new Padding(5);
            this.tlpMain.RowCount = 4;
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // 
            // lblRecipients
            // 
            resources.ApplyResources(this.lblRecipients, "lblRecipients");
            this.lblRecipients.AutoSize = true;
            this.lblRecipients.Name = "lblRecipients";
            // 
            // tbRecipients
            // 
            this.tbRecipients.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tbRecipients.Margin = new Padding(3, 3, 3, 12);
            this.tbRecipients.Name = "tbRecipients";
            // 
            // lblFilter
            // 
            resources.ApplyResources(this.lblFilter, "lblFilter");
            this.lblFilter.AutoSize = true;
            this.lblFilter.Name = "lblFilter";
            // 
            // vwFilterFileName
            // 
            resources.ApplyResources(this.vwFilterFileName, "vwFilterFileName");
            this.vwFilterFileName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.vwFilterFileName.FilterTextC = "";
            this.vwFilterFileName.FilterTextDNC = "";
            this.vwFilterFileName.Name = "vwFilterFileName";
            this.vwFilterFileName.Size = new Size(440, 27);
            // 
            // ucForwarding
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.tlpMain);
            this.Name = "ucForwarding";
            this.Size = new Size(460, 120);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel tlpMain;
        private Label lblRecipients;
        private TextBox tbRecipients;
        private Label lblFilter;
        private ucFilterGroup vwFilterFileName;
    }
}

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.UserControls
{
    partial class ucFilterGroup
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucFilterGroup));
            this.tlpMain = new TableLayoutPanel();
            this.lblCaption = new Label();
            this.lblContains = new Label();
            this.tbContains = new TextBox();
            this.lblDoesNotContain = new Label();
            this.tbDoesNotContain = new TextBox();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 5;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpMain.Controls.Add(this.lblCaption, 0, 0);
            this.tlpMain.Controls.Add(this.lblContains, 1, 0);
            this.tlpMain.Controls.Add(this.tbContains, 2, 0);
            this.tlpMain.Controls.Add(this.lblDoesNotContain, 3, 0);
            this.tlpMain.Controls.Add(this.tbDoesNotContain, 4, 0);
            this.tlpMain.Dock = DockStyle.Fill;
            this.tlpMain.Margin = new Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 1;
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.lblCaption.AutoEllipsis = true;
            this.lblCaption.Name = "lblCaption";
            // 
            // lblContains
            // 
            resources.ApplyResources(this.lblContains, "lblContains");
            this.lblContains.Anchor = AnchorStyles.Left;
            this.lblContains.AutoSize = true;
            this.lblContains.Name = "lblContains";
            // 
            // tbContains
            // 
            this.tbContains.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tbContains.Name = "tbContains";
            // 
            // lblDoesNotContain
            // 
            resources.ApplyResources(this.lblDoesNotContain, "lblDoesNotContain");
            this.lblDoesNotContain.Anchor = AnchorStyles.Left;
            this.lblDoesNotContain.AutoSize = true;
            this.lblDoesNotContain.Name = "lblDoesNotContain";
            // 
            // tbDoesNotContain
            // 
            this.tbDoesNotContain.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tbDoesNotContain.Name = "tbDoesNotContain";
            // 
            // ucFilterGroup
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.tlpMain);
            this.Name = "ucFilterGroup";
            this.Size = new Size(576, 27);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel tlpMain;
        private Label lblCaption;
        private Label lblContains;
        private TextBox tbContains;
        private Label lblDoesNotContain;
        private TextBox tbDoesNotContain;
    }
}

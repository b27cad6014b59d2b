using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.UserControls
{
    partial class ucFilterGroupFileSize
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucFilterGroupFileSize));
            this.tlpMain = new TableLayoutPanel();
            this.lblCaption = new Label();
            this.cboOperator = new ComboBox();
            this.nudValue1 = new NumericUpDown();
            this.cboUnit1 = new ComboBox();
            this.lblAnd = new Label();
            this.nudValue2 = new NumericUpDown();
            this.cboUnit2 = new ComboBox();
            this.tlpMain.SuspendLayout();
            ((ISupportInitialize)(this.nudValue1)).BeginInit();
            ((ISupportInitialize)(this.nudValue2)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 8;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 55F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 55F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.lblCaption, 0, 0);
            this.tlpMain.Controls.Add(this.cboOperator, 1, 0);
            this.tlpMain.Controls.Add(this.nudValue1, 2, 0);
            this.tlpMain.Controls.Add(this.cboUnit1, 3, 0);
            this.tlpMain.Controls.Add(this.lblAnd, 4, 0);
            this.tlpMain.Controls.Add(this.nudValue2, 5, 0);
            this.tlpMain.Controls.Add(this.cboUnit2, 6, 0);
            this.tlpMain.Dock = DockStyle.Fill;
            this.tlpMain.Margin = new Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 1;
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            // 
            // lblCaption
            // 
            resources.ApplyResources(this.lblCaption, "lblCaption");
            this.lblCaption.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.lblCaption.AutoEllipsis = true;
            this.lblCaption.Name = "lblCaption";
            // 
            // cboOperator
            // 
            this.cboOperator.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.cboOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboOperator.Name = "cboOperator";
            this.cboOperator.SelectedIndexChanged += new System.EventHandler(this.cboOperator_SelectedIndexChanged);
            // 
            // nudValue1
            // 
            this.nudValue1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.nudValue1.Maximum = new decimal(int.MaxValue);
            this.nudValue1.Name = "nudValue1";
            // 
            // cboUnit1
            // 
            this.cboUnit1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.cboUnit1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboUnit1.Name = "cboUnit1";
            // 
            // lblAnd
            // 
            resources.ApplyResources(this.lblAnd, "lblAnd");
            this.lblAnd.Anchor = AnchorStyles.Left;
            this.lblAnd.AutoSize = true;
            this.lblAnd.Name = "lblAnd";
            // 
            // nudValue2
            // 
            this.nudValue2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.nudValue2.Maximum = new decimal(int.MaxValue);
            this.nudValue2.Name = "nudValue2";
            // 
            // cboUnit2
            // 
            this.cboUnit2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.cboUnit2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboUnit2.Name = "cboUnit2";
            // 
            // ucFilterGroupFileSize
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.tlpMain);
            this.Name = "ucFilterGroupFileSize";
            this.Size = new Size(576, 27);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            ((ISupportInitialize)(this.nudValue1)).EndInit();
            ((ISupportInitialize)(this.nudValue2)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel tlpMain;
        private Label lblCaption;
        private ComboBox cboOperator;
        private NumericUpDown nudValue1;
        private ComboBox cboUnit1;
        private Label lblAnd;
        private NumericUpDown nudValue2;
        private ComboBox cboUnit2;
    }
}

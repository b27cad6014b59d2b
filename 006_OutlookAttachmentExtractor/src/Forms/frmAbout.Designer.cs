using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.Forms
{
    partial class frmAbout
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAbout));
            this.lblProduct = new Label();
            this.lblVersion = new Label();
            this.lblCompany = new Label();
            this.lblLicensed = new Label();
            this.lblDemo = new Label();
            this.btnOk = new Button();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            this.lblProduct.AutoSize = true;
            this.lblProduct.Location = new Point(12, 15);
            this.lblProduct.Name = "lblProduct";
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new Point(12, 40);
            this.lblVersion.Name = "lblVersion";
            // 
            // lblCompany
            // 
            this.lblCompany.AutoSize = true;
            this.lblCompany.Location = new Point(12, 60);
            this.lblCompany.Name = "lblCompany";
            // 
            // lblLicensed
            // 
            resources.ApplyResources(this.lblLicensed, "lblLicensed");
            this.lblLicensed.AutoSize = true;
            this.lblLicensed.Location = new Point(12, 90);
            this.lblLicensed.Name = "lblLicensed";
            // 
            // lblDemo
            // 
            resources.ApplyResources(this.lblDemo, "lblDemo");
            this.lblDemo.AutoSize = true;
            this.lblDemo.Location = new Point(12, 90);
            this.lblDemo.Name = "lblDemo";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(253, 125);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // frmAbout
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnOk;
            this.ClientSize = new Size(340, 160);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblCompany);
            this.Controls.Add(this.lblLicensed);
            this.Controls.Add(this.lblDemo);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label lblProduct;
        private Label lblVersion;
        private Label lblCompany;
        private Label lblLicensed;
        private Label lblDemo;
        private Button btnOk;
    }
}

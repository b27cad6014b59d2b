namespace OutlookAttachmentExtractor.Forms
{
    using OAEShared;
    using OutlookAttachmentExtractor.UserControls;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Display UI options for forwarding
    /// </summary>
    public class frmForwarding : System.Windows.Forms.Form
    {
        /// <summary>
        /// Gets or sets the selected profile
        /// </summary>
        public Profile SelectedProfile { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="frmForwarding"/> class
        /// </summary>
        public frmForwarding()
        {
            this.InitializeComponent();

            // Note that the designer automatically thwarts the following assignment causing misscaled text
            // (e.g. 7 instead of 8.25), so set it in a post-processing step (i.e. here in constructor).
            this.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);
        }
        /// <summary>
        /// Handle form load event
        /// </summary>
        /// <param name="sender">Sending object</param>
        /// <param name="e">Event arguments</param>
        private void frmForwarding_Load(object sender, EventArgs e)
        {
            // SelectedProfile must be set before the form is shown, because Load reads it straight
            // away.
            List<ForwardItem> items = this.SelectedProfile.ExecutionManager.ForwardItems.Items;

            // Tabs without a matching item keep their control defaults, and stored items beyond
            // the third are not shown.
            if (items.Count >= 1)
            {
                this.ucForwarding1.SetValues(items[0]);
            }

            if (items.Count >= 2)
            {
                this.ucForwarding2.SetValues(items[1]);
            }

            if (items.Count >= 3)
            {
                this.ucForwarding3.SetValues(items[2]);
            }
        }

        /// <summary>
        /// On okay click event
        /// </summary>
        /// <param name="sender">Sending object</param>
        /// <param name="e">Event arguments</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The list is emptied first so that the three tab values replace the stored items
            // rather than being appended to them. Until Add runs below, the profile has no
            // forwarding items.
            this.SelectedProfile.ExecutionManager.ForwardItems.Items.Clear();
            // All three controls are read in tab order, whether or not they were filled in, so tab
            // 1 always becomes the first item added. ToList collects every value before any Add
            // runs.
            new List<ucForwarding>() { this.ucForwarding1, this.ucForwarding2, this.ucForwarding3 }
                .Select(u => u.GetValues())
                .ToList()
                .ForEach(f =>
                {
                    SelectedProfile.ExecutionManager.ForwardItems.Add(f);
                });

            // Setting DialogResult reports OK to the ShowDialog caller. The Cancel button closes
            // with Cancel and leaves the list untouched.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmForwarding));
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.tcForwarding = new TabControl();
            this.tpgForwarding1 = new TabPage();
            this.ucForwarding1 = new UserControls.ucForwarding();
            this.tpgForwarding2 = new TabPage();
            this.ucForwarding2 = new UserControls.ucForwarding();
            this.tpgForwarding3 = new TabPage();
            this.ucForwarding3 = new UserControls.ucForwarding();
            this.tcForwarding.SuspendLayout();
            this.tpgForwarding1.SuspendLayout();
            this.tpgForwarding2.SuspendLayout();
            this.tpgForwarding3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tcForwarding
            // 
            this.tcForwarding.Controls.Add(this.tpgForwarding1);
            this.tcForwarding.Controls.Add(this.tpgForwarding2);
            this.tcForwarding.Controls.Add(this.tpgForwarding3);
            resources.ApplyResources(this.tcForwarding, "tcForwarding");
            this.tcForwarding.Name = "tcForwarding";
            this.tcForwarding.SelectedIndex = 0;
            // 
            // tpgForwarding1
            // 
            this.tpgForwarding1.Controls.Add(this.ucForwarding1);
            resources.ApplyResources(this.tpgForwarding1, "tpgForwarding1");
            this.tpgForwarding1.Name = "tpgForwarding1";
            this.tpgForwarding1.UseVisualStyleBackColor = true;
            // 
            // ucForwarding1
            // 
            resources.ApplyResources(this.ucForwarding1, "ucForwarding1");
            this.ucForwarding1.Name = "ucForwarding1";
            // 
            // tpgForwarding2
            // 
            this.tpgForwarding2.Controls.Add(this.ucForwarding2);
            resources.ApplyResources(this.tpgForwarding2, "tpgForwarding2");
            this.tpgForwarding2.Name = "tpgForwarding2";
            this.tpgForwarding2.UseVisualStyleBackColor = true;
            // 
            // ucForwarding2
            // 
            resources.ApplyResources(this.ucForwarding2, "ucForwarding2");
            this.ucForwarding2.Name = "ucForwarding2";
            // 
            // tpgForwarding3
            // 
            this.tpgForwarding3.Controls.Add(this.ucForwarding3);
            resources.ApplyResources(this.tpgForwarding3, "tpgForwarding3");
            this.tpgForwarding3.Name = "tpgForwarding3";
            this.tpgForwarding3.UseVisualStyleBackColor = true;
            // 
            // ucForwarding3
            // 
            resources.ApplyResources(this.ucForwarding3, "ucForwarding3");
            this.ucForwarding3.Name = "ucForwarding3";
            // 
            // frmForwarding
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tcForwarding);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmForwarding";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.frmForwarding_Load);
            this.tcForwarding.ResumeLayout(false);
            this.tpgForwarding1.ResumeLayout(false);
            this.tpgForwarding2.ResumeLayout(false);
            this.tpgForwarding3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Required designer variable
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The btn ok
        /// </summary>
        private Button btnOk;
        /// <summary>
        /// The btn cancel
        /// </summary>
        private Button btnCancel;
        /// <summary>
        /// The tc forwarding
        /// </summary>
        private TabControl tcForwarding;
        /// <summary>
        /// The tpg forwarding1
        /// </summary>
        private TabPage tpgForwarding1;
        /// <summary>
        /// The uc forwarding1
        /// </summary>
        private OutlookAttachmentExtractor.UserControls.ucForwarding ucForwarding1;
        /// <summary>
        /// The tpg forwarding2
        /// </summary>
        private TabPage tpgForwarding2;
        /// <summary>
        /// The uc forwarding2
        /// </summary>
        private OutlookAttachmentExtractor.UserControls.ucForwarding ucForwarding2;
        /// <summary>
        /// The tpg forwarding3
        /// </summary>
        private TabPage tpgForwarding3;
        /// <summary>
        /// The uc forwarding3
        /// </summary>
        private OutlookAttachmentExtractor.UserControls.ucForwarding ucForwarding3;
    }
}

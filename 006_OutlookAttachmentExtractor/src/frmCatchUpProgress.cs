/*
 * Shows progress of a catch-up run that the external OAEPostProcessor.exe performs, coordinated
 * through the shared static IPCInfo state. On load the counters and flags are reset. Then tmrWait
 * polls until IPCInfo.CurrentProcess is None, claims that slot for the post-processor, starts the
 * executable and hands over to tmrProgress. tmrProgress copies the current and total counts into
 * the bar and closes the form once the finished flag has been seen. Cancel sets the cancel flag,
 * and closing releases the slot only if this form claimed it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Decryption;
using OAEShared;

namespace OutlookAttachmentExtractor
{
    public class frmCatchUpProgress : Form
    {
        /// <summary>
        /// Holds the finished flag as read on the previous tick, so the form closes one tick after
        /// completion is seen.
        /// </summary>
        private bool _wasCompleted;
        /// <summary>
        /// Set once this form has claimed the IPCInfo slot and started the process; cancelling and
        /// releasing the slot depend on it.
        /// </summary>
        private bool _started;
        private IContainer components;
        private ProgressBar pbProgress;
        private Button btnCancel;
        private Timer tmrProgress;
        private Label lblInfo;
        private Timer tmrWait;

        public frmCatchUpProgress()
        {
            InitializeComponent();
            Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);
        }

        private void frmProgress_Load(object sender, EventArgs e)
        {
            // Centres the form over the first open form: a Left of 100 and a Width of 800, with
            // this form 400 wide, gives a Left of 300.
            if (Application.OpenForms.Count > 0)
            {
                var left = Application.OpenForms[0].Left;
                var top = Application.OpenForms[0].Top;
                var width = Application.OpenForms[0].Width;
                var height = Application.OpenForms[0].Height;
                Left = left + (width - Width) / 2;
                Top = top + (height - Height) / 2;
            }

            if (!((Decryption.Version2.LManager2)App.Instance.LManager).Valid)
                MessageBox.Show(GlobalStrings.InDerDemoVersionWerdenNurDieErsten, @"Information", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            // Clears old counts and flags so that a leftover finished or cancel flag cannot end
            // the new run on its first tick.
            ResetIPCInfo();
            pbProgress.Style = ProgressBarStyle.Marquee;
            tmrWait.Enabled = true;
        }

        /// <summary>
        /// Polls at tmrWait's default interval until no other process holds the slot. The timer is
        /// switched off while the check runs and is turned back on only if waiting continues.
        /// </summary>
        private void tmrWait_Tick(object sender, EventArgs e)
        {
            tmrWait.Enabled = false;

            if (IPCInfo.CurrentProcess == IPCInfo.Processes.None)
            {
                IPCInfo.CurrentProcess = IPCInfo.Processes.PostProcessor;
                _started = true;
                RunProcess();
                tmrProgress.Enabled = true;
            }
            else
            {
                tmrWait.Enabled = true;
            }
        }

        public void SetPostProcessProfiles(HashSet<Guid> profileIds, PeriodInfo periodInfo)
        {
            // Only saves the profile set and period; this form never reads them back.
            new CatchUpSettings { ProfileIds = profileIds, PeriodInfo = periodInfo }.Save();
        }

        public static void ResetIPCInfo()
        {
            IPCInfo.PostProcessTotalCount = 0;
            IPCInfo.PostProcessCurrentCount = 0;
            IPCInfo.CancelPostProcessing = false;
            IPCInfo.PostProcessingFinished = false;
        }

        public void RunProcess()
        {
            var processStartInfo = new System.Diagnostics.ProcessStartInfo
            {
                CreateNoWindow = false,
                UseShellExecute = false,
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                // Beside this exe: Mono runs a relative name only from the current folder or PATH, and only with the exec bit.
                FileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "OAEPostProcessor.exe")
            };

            try
            {
                System.Diagnostics.Process.Start(processStartInfo);
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex, ""));
                MessageBox.Show(ex.Message);
                // Nothing will finish: closing releases the slot claimed for it.
                Close();
            }
        }

        private void tmrProgress_Tick(object sender, EventArgs e)
        {
            // A count of zero keeps the marquee, since nothing has been reported yet.
            if (IPCInfo.PostProcessCurrentCount > 0)
            {
                pbProgress.Style = ProgressBarStyle.Blocks;
                lblInfo.Text = GlobalStrings.VerarbeiteEMails;
                try
                {
                    // Maximum is set first so that the new Value falls within range.
                    pbProgress.Maximum = IPCInfo.PostProcessTotalCount;
                    pbProgress.Value = IPCInfo.PostProcessCurrentCount;
                }
                catch
                {
                    // really no idea why this is throwing errors
                }
            }
            else
            {
                pbProgress.Style = ProgressBarStyle.Marquee;
            }

            // On the tick where finished first appears, this check still sees false. The flag is
            // stored and the interval raised to 2000 ms, so the final counts stay visible for
            // about two seconds before the next tick closes the form.
            if (_wasCompleted)
                Close();
            _wasCompleted = IPCInfo.PostProcessingFinished;
            if (_wasCompleted)
                tmrProgress.Interval = 2000;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Only a run this form started is cancelled; while it waits, the slot's holder runs on.
            if (_started)
                IPCInfo.CancelPostProcessing = true;
            Close();
        }

        private void frmProgress_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Releases the slot this form claimed, whether by cancel or by completion.
            if (_started)
                IPCInfo.CurrentProcess = IPCInfo.Processes.None;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnCancel is also the CancelButton, so pressing Escape runs the same cancel logic.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(frmCatchUpProgress));
            pbProgress = new ProgressBar();
            btnCancel = new Button();
            tmrProgress = new Timer(components);
            lblInfo = new Label();
            tmrWait = new Timer(components);
            SuspendLayout();

            resources.ApplyResources(pbProgress, "pbProgress");
            pbProgress.MarqueeAnimationSpeed = 30;
            pbProgress.Name = "pbProgress";
            pbProgress.Style = ProgressBarStyle.Marquee;

            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;

            tmrProgress.Interval = 1000;
            tmrProgress.Tick += tmrProgress_Tick;

            resources.ApplyResources(lblInfo, "lblInfo");
            lblInfo.Name = "lblInfo";

            tmrWait.Tick += tmrWait_Tick;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(lblInfo);
            Controls.Add(btnCancel);
            Controls.Add(pbProgress);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "frmProgress";
            ShowIcon = false;
            ShowInTaskbar = false;
            FormClosed += frmProgress_FormClosed;
            Load += frmProgress_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

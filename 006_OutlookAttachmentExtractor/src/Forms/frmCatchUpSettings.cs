using System;
using System.Windows.Forms;
using OAEShared;

namespace OutlookAttachmentExtractor.Forms
{
    /// <summary>
    /// Asks for the period of a catch-up run. OK writes the choice into the passed PeriodInfo,
    /// which the caller hands on to the progress dialog; Cancel leaves it untouched.
    /// </summary>
    public partial class frmCatchUpSettings : Form
    {
        public enum Targets
        {
            SelectedProfiles,
            AllProfiles
        }

        public Targets Target { get; set; }
        public PeriodInfo PeriodInfo { get; set; }

        public frmCatchUpSettings()
        {
            InitializeComponent();
        }

        private void frmCatchUpSettings_Load(object sender, EventArgs e)
        {
            lblSelectedProfiles.Visible = Target == Targets.SelectedProfiles;
            lblAllProfiles.Visible = Target == Targets.AllProfiles;
            chkLimitPeriod.Checked = PeriodInfo.LimitPeriod;
            dtpFrom.Value = PeriodInfo.DateFrom;
            dtpTo.Value = PeriodInfo.DateTo;
            pnlPeriod.Enabled = chkLimitPeriod.Checked;
        }

        private void chkLimitPeriod_CheckedChanged(object sender, EventArgs e)
        {
            pnlPeriod.Enabled = chkLimitPeriod.Checked;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            PeriodInfo.LimitPeriod = chkLimitPeriod.Checked;
            PeriodInfo.DateFrom = dtpFrom.Value;
            PeriodInfo.DateTo = dtpTo.Value;
        }
    }
}

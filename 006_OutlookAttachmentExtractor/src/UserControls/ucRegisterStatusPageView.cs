using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.UserControls
{
    /// <summary>
    /// Last page of the registration wizard: shows the result of the key check.
    /// </summary>
    public partial class ucRegisterStatusPageView : UserControl, IRegisterStatusPageView
    {
        public enum RegisterStatus
        {
            Failed, Success, Upgradable
        }

        public ucRegisterStatusPageView()
        {
            InitializeComponent();

            this.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);
        }

        /// <summary>
        /// The text of each status is in this control's resources ("StatusFailed", "StatusSuccess",
        /// "StatusUpgradable").
        /// </summary>
        public void SetStatus(RegisterStatus status)
        {
            lblStatus.Text = new ComponentResourceManager(typeof(ucRegisterStatusPageView)).GetString("Status" + status);
        }
    }
}

/*
 * Shows two radio buttons on the registration start page, one to upgrade and one to register the
 * full version. SetUpgradableStatus picks the default choice and label, and GetUpgradeSelected
 * reports the choice.
 */
using OutlookAttachmentExtractor;
using System.Drawing;
using System.Windows.Forms;

namespace AutoTextMaster.UserControls {
    public partial class ucRegisterStartPageView : UserControl, IRegisterStartPageView {
        public ucRegisterStartPageView() {
            InitializeComponent();

            this.Font = new Font(SystemFonts.MessageBoxFont, System.Drawing.FontStyle.Regular);
        }

        /// <summary>
        /// Without an upgrade, that button is disabled and the full version is preselected, so
        /// GetUpgradeSelected returns false until it changes.
        /// </summary>
        public void SetUpgradableStatus(bool upgradable) {
            if (upgradable) {
                rbtnUpgrade.Enabled = true;
                rbtnFullVersion.Text = GlobalStrings.VollversionErneutRegistrieren;
                rbtnUpgrade.Checked = true;
            } else {
                rbtnUpgrade.Enabled = false;
                rbtnFullVersion.Text = GlobalStrings.VollversionRegistrieren;
                rbtnFullVersion.Checked = true;
            }
        }

        public bool GetUpgradeSelected() {
            return rbtnUpgrade.Checked;
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using OAEShared;
using Decryption.Version2;

namespace OutlookAttachmentExtractor.Forms
{
    /// <summary>
    /// About box: product name and version, maker and licence state.
    /// </summary>
    public partial class frmAbout : Form
    {
        public frmAbout()
        {
            InitializeComponent();

            // Schriftart setzen (wg. Windows XP - FormsFont)
            this.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);
            this.lblProduct.Font = new Font(this.Font, FontStyle.Bold);

            this.lblProduct.Text = AppData.AppNamePlusVersion;
            // The resource text holds {0} for the version number.
            this.lblVersion.Text = String.Format(this.lblVersion.Text, Application.ProductVersion);
            this.lblCompany.Text = Application.CompanyName;

            bool valid = ((LManager2)App.Instance.LManager).Valid;
            this.lblLicensed.Visible = valid;
            this.lblDemo.Visible = !valid;
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.UserControls
{
    /// <summary>
    /// Page of the registration wizard where the licence key is entered.
    /// </summary>
    public partial class ucRegisterKeyPageView : UserControl, IRegisterKeyPageView
    {
        public ucRegisterKeyPageView()
        {
            InitializeComponent();

            this.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);
        }

        public string GetKey()
        {
            return tbKey.Text;
        }
    }
}

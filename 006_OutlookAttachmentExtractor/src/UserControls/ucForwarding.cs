using System.Windows.Forms;
using OAEShared;

namespace OutlookAttachmentExtractor.UserControls
{
    /// <summary>
    /// Edits one forwarding group: the recipients and the file name filter of the attachments
    /// that are forwarded.
    /// </summary>
    public partial class ucForwarding : UserControl
    {
        public ucForwarding()
        {
            InitializeComponent();
        }

        public void SetValues(ForwardItem item)
        {
            tbRecipients.Text = item.Recipients;
            vwFilterFileName.FilterTextC = item.FilterForFilename;
            vwFilterFileName.FilterTextDNC = item.FilterForFilenameDNC;
        }

        public ForwardItem GetValues()
        {
            return new ForwardItem
            {
                Recipients = tbRecipients.Text,
                FilterForFilename = vwFilterFileName.FilterTextC,
                FilterForFilenameDNC = vwFilterFileName.FilterTextDNC
            };
        }
    }
}

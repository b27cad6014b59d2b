/*
 * Shows a file name and a subject in two text boxes that callers set and read through
 * PreviewFileName and PreviewSubject; OK only closes the form, and the constructor swaps in the
 * system message-box font.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using OAEShared;

namespace OutlookAttachmentExtractor.Forms
{
    public partial class frmPreviewFileName : Form
    {
        public string PreviewFileName
        {
            get { return tbFileName.Text; }
            set { tbFileName.Text = value; }
        }

        public string PreviewSubject
        {
            get { return tbSubject.Text; }
            set { tbSubject.Text = value; }
        }

        public frmPreviewFileName()
        {
            InitializeComponent();

            // Schriftart setzen (wg. Windows XP - FormsFont)
            this.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}

using System.ComponentModel;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.UserControls
{
    /// <summary>
    /// One filter field: a caption and the "contains" and "does not contain" texts. Several terms
    /// can be joined with &lt;AND&gt;/&lt;OR&gt; inside a box (Filter.IsValidProperty).
    /// </summary>
    public partial class ucFilterGroup : UserControl
    {
        public ucFilterGroup()
        {
            InitializeComponent();
        }

        public string FilterTextC
        {
            get { return tbContains.Text; }
            set { tbContains.Text = value; }
        }

        public string FilterTextDNC
        {
            get { return tbDoesNotContain.Text; }
            set { tbDoesNotContain.Text = value; }
        }

        /// <summary>
        /// The caption, set per instance through the parent's resources ("&lt;name&gt;.Text").
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                if (lblCaption != null) lblCaption.Text = value;
            }
        }
    }
}

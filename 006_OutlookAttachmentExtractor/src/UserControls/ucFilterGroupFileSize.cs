/*
 * Shows and edits a file-size filter in WinForms controls. The constructor fills the operator list
 * in the order of Operators and both unit lists from the unit enum, then loads a new filter
 * through the property setter. The property maps between filter and controls by combo index, and
 * the index-changed handler enables only the inputs the chosen operator uses.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using OAEShared;

namespace OutlookAttachmentExtractor.UserControls
{
    /// <summary>
    /// Edits a FileSizeFilter: operator, value 1 and, for "between", value 2, each with a unit.
    /// </summary>
    public partial class ucFilterGroupFileSize : UserControl
    {
        /// <summary>
        /// Combo box order of the operators.
        /// </summary>
        private static readonly FileSizeFilter.ComparisonOperators[] Operators =
        {
            FileSizeFilter.ComparisonOperators.None, FileSizeFilter.ComparisonOperators.LowerThan,
            FileSizeFilter.ComparisonOperators.GreaterThan, FileSizeFilter.ComparisonOperators.Between
        };

        public ucFilterGroupFileSize()
        {
            InitializeComponent();

            // SharedGlobalStrings is internal to OAEShared, so its texts are read by name.
            var sharedStrings = new ResourceManager("OAEShared.SharedGlobalStrings", typeof(FileSizeFilter).Assembly);
            // The texts must stay in the order of Operators, because a combo index and an array
            // index are used interchangeably; index 0 is the empty entry for None.
            cboOperator.Items.AddRange(new object[] { "", sharedStrings.GetString("IstKleinerAls"), sharedStrings.GetString("IstGrößerAls"), sharedStrings.GetString("LiegtZwischen") });
            foreach (ComboBox cbo in new[] { cboUnit1, cboUnit2 })
            {
                foreach (var unit in Enum.GetValues(typeof(FileSizeValue.Units)))
                    cbo.Items.Add(unit);
            }
            FileSizeFilter = new FileSizeFilter();
        }

        public FileSizeFilter FileSizeFilter
        {
            get
            {
                // Builds a fresh filter on each read. No selection (index -1) becomes index 0,
                // which is None, and value 2 is read even while its inputs are disabled.
                return new FileSizeFilter
                {
                    Operator = Operators[Math.Max(0, cboOperator.SelectedIndex)],
                    Value1 = new FileSizeValue { Value = (int)nudValue1.Value, Unit = (FileSizeValue.Units)cboUnit1.SelectedItem },
                    Value2 = new FileSizeValue { Value = (int)nudValue2.Value, Unit = (FileSizeValue.Units)cboUnit2.SelectedItem }
                };
            }
            set
            {
                // An operator that is not in Operators gives -1, which clears the selection.
                cboOperator.SelectedIndex = Array.IndexOf(Operators, value.Operator);
                nudValue1.Value = value.Value1.Value;
                cboUnit1.SelectedItem = value.Value1.Unit;
                nudValue2.Value = value.Value2.Value;
                cboUnit2.SelectedItem = value.Value2.Unit;
            }
        }

        private void cboOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            nudValue1.Enabled = cboUnit1.Enabled = cboOperator.SelectedIndex > 0;
            // Between sits at index 3, so only it enables the second value and the "and" label;
            // for example, LowerThan (index 1) enables value 1 alone.
            nudValue2.Enabled = cboUnit2.Enabled = lblAnd.Enabled =
                cboOperator.SelectedIndex == Array.IndexOf(Operators, FileSizeFilter.ComparisonOperators.Between);
        }
    }
}

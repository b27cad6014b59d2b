using System;
using System.Collections.Generic;

namespace OAEShared
{
    /// <summary>
    /// Attachment size condition of a filter: Operator with one limit (Value1) or, for Between, two
    /// (Value1 and Value2, both excluded).
    /// </summary>
    [Serializable]
    public class FileSizeFilter
    {
        public ComparisonOperators Operator { get; set; } = ComparisonOperators.None;

        public FileSizeValue Value1 { get; set; } = new FileSizeValue();

        public FileSizeValue Value2 { get; set; } = new FileSizeValue();

        /// <summary>
        /// The CSV columns (ColumnInfo.ProfileProperties) hold no size filter, so nothing is added.
        /// </summary>
        public void AddValuesForCSVExport(Dictionary<ColumnInfo.ProfileProperties, string> dictValues)
        {
        }

        public enum ComparisonOperators
        {
            None,
            LowerThan,
            GreaterThan,
            Between
        }

        /// <summary>
        /// Which size is compared (Options.FilterSizeType): the size the attachment reports, or the
        /// length of its data.
        /// </summary>
        public enum SizeTypes
        {
            ActualSize,
            DisplayedSize
        }
    }

    /// <summary>
    /// A size as number and unit, e.g. 5 MB.
    /// </summary>
    [Serializable]
    public class FileSizeValue
    {
        public Units Unit { get; set; } = Units.B;

        public int Value { get; set; } = 0;

        /// <summary>
        /// Units are powers of 1024: 5 KB gives 5120.
        /// </summary>
        public long GetFileSizeInBytes()
        {
            return (long)Value << (10 * (int)Unit);
        }

        public enum Units
        {
            B,
            KB,
            MB,
            GB
        }
    }
}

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
        /// Adds the operator, values and units that differ from a fresh instance; enums as numbers.
        /// </summary>
        public void AddValuesForCSVExport(Dictionary<ColumnInfo.ProfileProperties, string> dictValues)
        {
            var defaults = new FileSizeFilter();

            if (!Operator.Equals(defaults.Operator)) dictValues.Add(ColumnInfo.ProfileProperties.FilterFileSizeOperator, ((int)Operator).ToString());
            if (!Value1.Value.Equals(defaults.Value1.Value)) dictValues.Add(ColumnInfo.ProfileProperties.FilterFileSizeValue1, Value1.Value.ToString());
            if (!Value1.Unit.Equals(defaults.Value1.Unit)) dictValues.Add(ColumnInfo.ProfileProperties.FilterFileSizeUnit1, ((int)Value1.Unit).ToString());
            if (!Value2.Value.Equals(defaults.Value2.Value)) dictValues.Add(ColumnInfo.ProfileProperties.FilterFileSizeValue2, Value2.Value.ToString());
            if (!Value2.Unit.Equals(defaults.Value2.Unit)) dictValues.Add(ColumnInfo.ProfileProperties.FilterFileSizeUnit2, ((int)Value2.Unit).ToString());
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

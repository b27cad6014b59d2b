/*
 * Pairs each process-type value with a display text for list binding, and leaves out values that
 * have no text.
 */
using System.Collections.Generic;

namespace OutlookAttachmentExtractor.Classes
{
    public class ProcessTypeItem
    {
        /// <summary>
        /// Names of the two properties below, for bindings that take member names as strings.
        /// </summary>
        public const string ValueMember = "Value";

        public const string DisplayMember = "Display";

        public LogItems.ProcessTypes Value { get; set; }

        public string Display { get; set; }

        /// <summary>
        /// Walks every ProcessTypes member in declaration order and adds one entry for each member
        /// whose description isn't blank.
        /// </summary>
        public static List<ProcessTypeItem> GetValues()
        {
            var lstValues = new List<ProcessTypeItem>();

            foreach (LogItems.ProcessTypes value in
                typeof(LogItems.ProcessTypes).GetEnumValues())
                if (!string.IsNullOrWhiteSpace(GetDescription(value)))
                    lstValues.Add(new ProcessTypeItem {Value = value, Display = GetDescription(value)});

            return lstValues;
        }

        /// <summary>
        /// Maps a process type to its localized text. A value without a case returns an empty
        /// string, which GetValues then leaves out.
        /// </summary>
        public static string GetDescription(LogItems.ProcessTypes processType)
        {
            var strDescription = "";

            switch (processType)
            {
                case LogItems.ProcessTypes.Both:
                    strDescription = GlobalStrings.Beide;
                    break;

                case LogItems.ProcessTypes.Regular:
                    strDescription = GlobalStrings.RegulaerBearbeitet;
                    break;

                case LogItems.ProcessTypes.Subsequent:
                    strDescription = GlobalStrings.Nachgeholt;
                    break;
            }

            return strDescription;
        }
    }
}

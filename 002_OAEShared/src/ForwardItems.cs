using System;
using System.Collections.Generic;
using System.Linq;

namespace OAEShared
{
    /// <summary>
    /// Forwarding settings of a profile: when Active, the mail is forwarded once per item that has
    /// recipients (the profile editor shows three).
    /// </summary>
    [Serializable]
    public class ForwardItems
    {
        public bool Active { get; set; } = false;

        public List<ForwardItem> Items { get; set; } = new List<ForwardItem>();

        public void Add(ForwardItem item)
        {
            Items.Add(item);
        }

        /// <summary>
        /// Adds Active if it is not the default, and each item field that some item has filled in,
        /// as one value per item joined with "|" (which no address or file name holds).
        /// </summary>
        public void AddValuesForCSVExport(Dictionary<ColumnInfo.ProfileProperties, string> dictValues)
        {
            if (!Active.Equals(new ForwardItems().Active)) dictValues.Add(ColumnInfo.ProfileProperties.ForwardingActive, Importer.GetBoolAsString(Active));
            AddJoinedValues(dictValues, ColumnInfo.ProfileProperties.ForwardingRecipients, i => i.Recipients);
            AddJoinedValues(dictValues, ColumnInfo.ProfileProperties.ForwardingFilterForFilename, i => i.FilterForFilename);
            AddJoinedValues(dictValues, ColumnInfo.ProfileProperties.ForwardingFilterForFilenameDNC, i => i.FilterForFilenameDNC);
        }

        private void AddJoinedValues(Dictionary<ColumnInfo.ProfileProperties, string> dictValues, ColumnInfo.ProfileProperties property, Func<ForwardItem, string> getValue)
        {
            if (Items.Any(i => !string.IsNullOrEmpty(getValue(i)))) dictValues.Add(property, string.Join("|", Items.Select(getValue)));
        }
    }

    /// <summary>
    /// One forward: its recipients and the file-name filters that choose the attachments it keeps.
    /// </summary>
    [Serializable]
    public class ForwardItem
    {
        /// <summary>
        /// Addresses separated by ";" or ",".
        /// </summary>
        public string Recipients { get; set; } = "";

        public string FilterForFilename { get; set; } = "";

        public string FilterForFilenameDNC { get; set; } = "";

        public List<string> GetRecipientList()
        {
            return (Recipients ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(r => r.Trim()).Where(r => r.Length > 0).ToList();
        }
    }
}

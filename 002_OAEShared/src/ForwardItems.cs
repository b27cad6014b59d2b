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
        /// The CSV columns (ColumnInfo.ProfileProperties) hold no forwarding settings, so nothing is
        /// added.
        /// </summary>
        public void AddValuesForCSVExport(Dictionary<ColumnInfo.ProfileProperties, string> dictValues)
        {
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

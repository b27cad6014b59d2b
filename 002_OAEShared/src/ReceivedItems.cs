using System;
using System.Collections.Generic;
using System.Linq;

namespace OAEShared
{
    // Class containing info about received item
    [Serializable]
    public class ReceivedItem
    {
        /// <summary>
        /// received date
        /// </summary>
        public DateTime ReceivedDate { get; set; }
        /// <summary>
        /// ID of received item
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// folder path of received item
        /// </summary>
        public string FolderPath { get; set; }
    }

    /// <summary>
    /// Items received by OAE
    /// </summary>
    [Serializable]
    public class ReceivedItems
    {
        /// <summary>
        /// IDs of received items
        /// </summary>
        HashSet<string> _ids;
        /// <summary>
        /// name of the file the received items are stored in
        /// </summary>
        const string cFileName = "ReceivedItems.json";
        
        /// <summary>
        /// received items
        /// </summary>
        public List<ReceivedItem> Items { get; set; }
        /// <summary>
        /// Safety item kept in memory to always contain some entry if not set previously
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public ReceivedItem SafetyItem { get; set; }

        /// <summary>
        /// Default constructor needed for deserialization
        /// </summary>
        public ReceivedItems()
        {
            Items = new List<ReceivedItem>();
            _ids = new HashSet<string>();
        }

        /// <summary>
        /// The same item ID in different folders gives different keys, e.g. "Inbox" and "42" give
        /// "Inbox | 42".
        /// </summary>
        static string GetId(string emailFolderPath, string id)
        {
            return $"{emailFolderPath} | {id}";
        }

        /// <summary>
        /// Add and ContainsId read only the set, so it must be rebuilt whenever Items is replaced,
        /// as the watcher does after Load.
        /// </summary>
        public void RefreshIDs()
        {
            _ids = new HashSet<string>(Items.Select(i => GetId(i.FolderPath, i.Id)).ToList());
            // When pruning emptied Items, the newest dropped entry still counts as received, so it
            // is not handled again.
            if (!Items.Any() && SafetyItem != null)
                _ids.Add(GetId(SafetyItem.FolderPath, SafetyItem.Id));
        }

        public bool Add(string id, string folderPath, DateTime receivedDate)
        {
            if (_ids.Contains(GetId(folderPath, id)))
                return false;
            Items.Add(new ReceivedItem() { Id = id, FolderPath = folderPath, ReceivedDate = receivedDate });
            _ids.Add(GetId(folderPath, id));
            return true;
        }

        /// <summary>
        /// Indicates whether received items are contains item with given ID or not
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="folderPath">folder path</param>
        /// <returns>true if contained, false otherwise</returns>
        public bool ContainsId(string id, string folderPath)
        {
            return _ids.Contains(GetId(folderPath, id));
        }

        public static ReceivedItems Load(bool removeOutdatedEntries)
        {
            ReceivedItems loaded;
            if (new Serializer(AppData.GetAppDataPath(cFileName)).Load(out loaded) && removeOutdatedEntries)
            {
                // Drops entries dated in a later year than the current one.
                loaded.Items = loaded.Items.Where(i => i.ReceivedDate.Year <= DateTime.Now.Year).ToList();
                // This is taken before the period filter, so it can be an entry older than the
                // safekeeping period.
                loaded.SafetyItem = loaded.Items.OrderByDescending(i => i.ReceivedDate).FirstOrDefault();
                // Keeps only entries newer than the period, e.g. 30 keeps the last 30 days, newest
                // first.
                loaded.Items = loaded.Items.Where(i => i.ReceivedDate > DateTime.Now.AddDays(-Options.Instance.LogSafekeepingPeriod)).OrderByDescending(i => i.ReceivedDate).ToList();
            }
            // Returns an empty record when nothing was loaded.
            return loaded ?? new ReceivedItems();
        }

        public void Save()
        {
            Items = Items.OrderByDescending(r => r.ReceivedDate).ToList();
            new Serializer(AppData.GetAppDataPath(cFileName)).Save(this);
        }
    }
}

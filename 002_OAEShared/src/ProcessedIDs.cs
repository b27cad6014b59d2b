using System;
using System.Collections.Generic;
using System.Linq;

namespace OAEShared
{
    /// <summary>
    /// The mails the processor has already handled, one "folder path | entry id" key each (the same
    /// key as ReceivedItems), so a mail is not processed twice.
    /// </summary>
    [Serializable]
    public class ProcessedIDs
    {
        private const string cFileName = "ProcessedIDs.json";

        /// <summary>
        /// Mirror of Items for fast look-ups; rebuilt by Load.
        /// </summary>
        private HashSet<string> _ids = new HashSet<string>();

        public List<string> Items { get; set; } = new List<string>();

        public static ProcessedIDs Load()
        {
            new Serializer(AppData.GetAppDataPath(cFileName)).Load(out ProcessedIDs processedIDs);
            processedIDs = processedIDs ?? new ProcessedIDs();
            processedIDs._ids = new HashSet<string>(processedIDs.Items);
            return processedIDs;
        }

        public void Save()
        {
            new Serializer(AppData.GetAppDataPath(cFileName)).Save(this);
        }

        private static string GetId(string id, string folderPath)
        {
            return $"{folderPath} | {id}";
        }

        public bool ContainsId(string id, string folderPath)
        {
            return _ids.Contains(GetId(id, folderPath));
        }

        public void AddId(string id, string folderPath)
        {
            string key = GetId(id, folderPath);
            if (_ids.Add(key))
                Items.Add(key);
        }

        public void AddId(ProcessedItem item)
        {
            AddId(item.Id, item.EmailFolderPath);
        }

        public void ImportFrom(IEnumerable<ProcessedItem> items)
        {
            items.ToList().ForEach(AddId);
        }
    }
}

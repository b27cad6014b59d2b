/*
 * Keeps a saved set of log entry ids that the user has hidden, shared through the static Instance.
 * Loading reads the JSON file from the app data folder. It then drops every id that no longer
 * appears as LogId among the regular or subsequent processed items and writes the reduced set
 * back. AddRange ignores ids already present and saves after every call.
 */
using Newtonsoft.Json;
using OAEShared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OutlookAttachmentExtractor.Classes
{
    public class HiddenLogEntries
    {
        public static readonly HiddenLogEntries Instance = Load();

        public HashSet<Guid> HashSet { get; set; } = new HashSet<Guid>();

        const string cFileName = "HiddenLogEntries.json";
        const int cMaxTries = 10;
                
        public HiddenLogEntries()
        {            
        }

        public void AddRange(IEnumerable<Guid> guids)
        {
            guids.ToList().ForEach(g => HashSet.Add(g));
            Save();            
        }

        public static HiddenLogEntries Load()
        {           
            if(new Serializer(AppData.GetAppDataPath(cFileName)).Load(out HiddenLogEntries hle))
            {
                var logGuids = ProcessedItems.Load(false, ProcessedItem.ItemProcessType.Regular).Items
                    .Union(ProcessedItems.Load(false, ProcessedItem.ItemProcessType.Subsequent).Items)
                    .Select(p => p.LogId);

                var existingLogIds = new HashSet<Guid>(logGuids);

                hle.HashSet.RemoveWhere(hleGuid => !existingLogIds.Contains(hleGuid));

                hle.Save();
            }

            // If loading leaves hle null, an empty set is returned and nothing is written.
            return hle ?? new HiddenLogEntries();
        }
                
        public void Save()
        {
            new Serializer(AppData.GetAppDataPath(cFileName)).Save(this);
        }
    }
}

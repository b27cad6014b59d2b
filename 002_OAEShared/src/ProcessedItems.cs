/*
 * Keeps the history of processed items as JSON in the application data folder. Each process type
 * has its own file: "R" for Regular and "S" for Subsequent. Load deserializes the matching file
 * and picks a SafetyItem. Save drops items older than the retention period, sorts the rest, writes
 * the file and stamps the matching IPCInfo time.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OAEShared
{
    [Serializable]
    public class ProcessedItems
    {
        private const string cFileNameR = "ProcessedItemsR.json";
        private const string cFileNameS = "ProcessedItemsS.json";


        public List<ProcessedItem> Items { get; set; }

        /// <summary>
        /// Set only by Load. Null when the load fails or no item qualifies.
        /// </summary>
        [JsonIgnore] // Dieses Property wird nicht serialisiert.
        public ProcessedItem SafetyItem { get; set; }

        private static string GetStoragePath(ProcessedItem.ItemProcessType processType)
        {
            // Every process type other than Regular maps to the "S" file.
            return AppData.GetAppDataPath(processType == ProcessedItem.ItemProcessType.Regular ? cFileNameR : cFileNameS);
        }

        /// <summary>
        /// Erzeugt ein neues Objekt vom Typ ProcessedItems
        /// </summary>
        public ProcessedItems(ProcessedItem.ItemProcessType processType)
        {
            Items = new List<ProcessedItem>();
        }

        public void Add(ProcessedItem processedItem)
        {
            Items.Add(processedItem);
        }

        public static ProcessedItems Load(bool showErrorMsg, ProcessedItem.ItemProcessType processType)
        {
            ProcessedItems itemsToReturn;

            Serializer ser = new Serializer(GetStoragePath(processType));
            if (ser.Load(out itemsToReturn))
            {
                // Picks the item with the latest ReceivedDate, skipping any received in a year
                // after the current one; FirstOrDefault gives null on an empty list.
                itemsToReturn.SafetyItem = itemsToReturn.Items.Where(i => i.ReceivedDate.Year <= DateTime.Now.Year)
                    .OrderByDescending(i => i.ReceivedDate).FirstOrDefault();
            }

            // Falls back to an empty collection when loading produced no object.
            return itemsToReturn ?? new ProcessedItems(processType);
        }

        public void Save(ProcessedItem.ItemProcessType processType)
        {
            // Example: with LogSafekeepingPeriod 30, only items processed within the last 30 days
            // are kept. They are ordered newest first, and items with the same processing time are
            // ordered by received date.
            Items = Items.Where(i => i.ProcessedDate > DateTime.Now.AddDays(-Options.Instance.LogSafekeepingPeriod))
                .OrderByDescending(p => p.ProcessedDate).ThenByDescending(p => p.ReceivedDate).ToList();

            Serializer ser = new Serializer(GetStoragePath(processType));
            ser.Save(this);

            // Records the save time as ticks for the matching process type.
            if (processType == ProcessedItem.ItemProcessType.Regular)
                IPCInfo.LastProcessedRegularly = DateTime.Now.Ticks;
            else
                IPCInfo.LastProcessedSubsequently = DateTime.Now.Ticks;
        }
    }
}

/*
 * Holds an in-memory, sorted snapshot of processed attachment records that match one process
 * status, rebuilt on demand from the stored regular and subsequent item sets. Update loads the
 * sets chosen by the LogProcessType setting, drops hidden entries, trims timestamps to whole
 * seconds, sorts by SortingCriterion and SortingDirection, and recomputes the totals.
 * GetItemByIndex, Clear and GetCountFormatted then read that snapshot. One lock object guards the
 * list and today's count, so readers never see a half-built list. Clear hides entries through
 * HiddenLogEntries rather than deleting them, and they disappear on the next Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using OAEShared;

namespace OutlookAttachmentExtractor.Classes
{
    public class LogItems
    {
        /// <summary>
        /// Primary sort key used by Update, and every criterion falls back to the dates to order
        /// ties. It has no JsonIgnore, so it is serialized with the object, and its default is
        /// DateProcessed as the first member.
        /// </summary>
        public enum SortingCriteria
        {
            DateProcessed,
            DateReceived,
            Profile,
            EmailFolder,
            SenderAddress,
            OriginalAttachmentName,
            AttachmentPath,
            ProcessType
        }

        public enum SortingDirections
        {
            Ascending,
            Descending
        }

        /// <summary>
        /// Chooses which stored item sets Update loads: Both loads regular and subsequent items,
        /// and the others load only one.
        /// </summary>
        public enum ProcessTypes
        {
            Both,
            Regular,
            Subsequent
        }

        /// <summary>
        /// The current snapshot, replaced as a whole by Update and read only under _thisLock.
        /// </summary>
        [JsonIgnore] private List<ProcessedItem> _lstProcessedItems = new List<ProcessedItem>();

        /// <summary>
        /// Guards _lstProcessedItems and _todaysCount across Update, GetItemByIndex and Clear.
        /// </summary>
        [JsonIgnore] private object _thisLock = new object();

        /// <summary>
        /// Update keeps only items whose status equals this value, so one instance lists a single
        /// status.
        /// </summary>
        [JsonIgnore] protected ProcessedItem.ItemProcessStatus ProcessStatus;

        /// <summary>
        /// Items counted as today's by Update, shown as the (+n) suffix in GetCountFormatted.
        /// </summary>
        [JsonIgnore] private int _todaysCount;

        public SortingCriteria SortingCriterion { get; set; }

        public SortingDirections SortingDirection { get; set; } = SortingDirections.Descending;

        /// <summary>
        /// Number of items in the snapshot after the last successful Update; it is not serialized.
        /// </summary>
        [JsonIgnore] public int Count { get; set; }

        /// <summary>
        /// Rebuilds the value from its parts with zero milliseconds and keeps Kind, so 10:15:30.742
        /// becomes 10:15:30.000.
        /// </summary>
        private static DateTime TrimMilliseconds(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, 0, dt.Kind);
        }

        /// <summary>
        /// Rebuilds the snapshot and returns true on success. Any exception is logged and yields
        /// false. If the failure comes after the assignment below, the list may already hold the
        /// new, unsorted items while Count keeps its old value.
        /// </summary>
        public bool Update()
        {
            var rv = false;

            lock (_thisLock)
            {
                try
                {
                    var processType = App.Instance.Settings.LogProcessType;
                    var lstProcessedItemsRegular = new List<ProcessedItem>();
                    var lstProcessedItemsSubsequent = new List<ProcessedItem>();

                    // Each set is loaded and filtered only when the setting asks for it. An
                    // unselected set stays an empty list, so the union below still works.
                    if (processType == ProcessTypes.Both || processType == ProcessTypes.Regular)
                        lstProcessedItemsRegular =
                            ProcessedItems.Load(false, ProcessedItem.ItemProcessType.Regular).Items
                                .Where(i => i.ProcessStatus == ProcessStatus).ToList();
                    if (processType == ProcessTypes.Both || processType == ProcessTypes.Subsequent)
                        lstProcessedItemsSubsequent =
                            ProcessedItems.Load(false, ProcessedItem.ItemProcessType.Subsequent).Items
                                .Where(i => i.ProcessStatus == ProcessStatus).ToList();

                    // Union also drops items that compare equal, so an item present in both sets
                    // appears once.
                    _lstProcessedItems = lstProcessedItemsRegular.Union(lstProcessedItemsSubsequent).ToList();

                    // remove hidden items
                    _lstProcessedItems.RemoveAll(p => HiddenLogEntries.Instance.HashSet.Contains(p.LogId));

                    // trim milliseconds
                    foreach (var item in _lstProcessedItems)
                    {
                        // Items from the same second now compare equal on this date, so the ThenBy
                        // tie-breaker decides their order. This changes the loaded item objects
                        // themselves.
                        item.ProcessedDate = TrimMilliseconds(item.ProcessedDate);
                        item.ReceivedDate = TrimMilliseconds(item.ReceivedDate);
                    }

                    // For the two date criteria the other date breaks ties in the same direction.
                    // For every other criterion, ties are broken by processed date, then received
                    // date, always newest first, whatever SortingDirection says.
                    switch (SortingCriterion)
                    {
                        case SortingCriteria.DateProcessed:

                            if (SortingDirection == SortingDirections.Ascending)
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderBy(i => i.ProcessedDate)
                                    .ThenBy(i => i.ReceivedDate).ToList();
                            else
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            break;

                        case SortingCriteria.DateReceived:

                            if (SortingDirection == SortingDirections.Ascending)
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderBy(i => i.ReceivedDate)
                                    .ThenBy(i => i.ProcessedDate).ToList();
                            else
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderByDescending(i => i.ReceivedDate)
                                    .ThenByDescending(i => i.ProcessedDate).ToList();
                            break;

                        case SortingCriteria.Profile:

                            if (SortingDirection == SortingDirections.Ascending)
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderBy(i => i.ProfileName)
                                    .ThenByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            else
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderByDescending(i => i.ProfileName)
                                    .ThenByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            break;

                        case SortingCriteria.EmailFolder:

                            if (SortingDirection == SortingDirections.Ascending)
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderBy(i => i.EmailFolderPath)
                                    .ThenByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            else
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderByDescending(i => i.EmailFolderPath)
                                    .ThenByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            break;

                        case SortingCriteria.SenderAddress:

                            if (SortingDirection == SortingDirections.Ascending)
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderBy(i => i.SenderAddress)
                                    .ThenByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            else
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderByDescending(i => i.SenderAddress)
                                    .ThenByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            break;

                        case SortingCriteria.OriginalAttachmentName:

                            if (SortingDirection == SortingDirections.Ascending)
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderBy(i => i.OriginalAttachmentName)
                                    .ThenByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            else
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderByDescending(i => i.OriginalAttachmentName)
                                    .ThenByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            break;

                        case SortingCriteria.AttachmentPath:

                            if (SortingDirection == SortingDirections.Ascending)
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderBy(i => i.AttachmentPath)
                                    .ThenByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            else
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderByDescending(i => i.AttachmentPath)
                                    .ThenByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            break;

                        case SortingCriteria.ProcessType:

                            if (SortingDirection == SortingDirections.Ascending)
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderBy(i => i.ProcessType)
                                    .ThenByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            else
                                _lstProcessedItems = _lstProcessedItems
                                    .OrderByDescending(i => i.ProcessType)
                                    .ThenByDescending(i => i.ProcessedDate)
                                    .ThenByDescending(i => i.ReceivedDate).ToList();
                            break;

                        // Reached only for a value outside the declared criteria, and orders
                        // newest processed first.
                        default:

                            _lstProcessedItems = _lstProcessedItems
                                .OrderByDescending(i => i.ProcessedDate)
                                .ThenByDescending(i => i.ReceivedDate).ToList();
                            break;
                    }

                    // Regular items count as today's by received date and subsequent ones by
                    // processed date. A subsequent item received yesterday but processed today
                    // counts, while a regular item with the same dates does not.
                    _todaysCount = _lstProcessedItems.Count(i => (i.ProcessType == ProcessedItem.ItemProcessType.Regular &&
                                                                  i.ReceivedDate.Date == DateTime.Today) ||
                                                                 (i.ProcessType ==
                                                                      ProcessedItem.ItemProcessType.Subsequent &&
                                                                  i.ProcessedDate.Date == DateTime.Today));

                    // Count is set only after sorting has succeeded.
                    Count = _lstProcessedItems.Count;
                    rv = true;
                }
                catch (Exception ex)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(ex));
                }
            }

            return rv;
        }

        /// <summary>
        /// Returns a shallow copy of the item at that position in the current sort order, so
        /// changing the copy's own fields leaves the snapshot item untouched. A negative index or
        /// one past the end gives null.
        /// </summary>
        public ProcessedItem GetItemByIndex(int itemIndex)
        {
            ProcessedItem rv = null;

            lock (_thisLock)
            {
                if (itemIndex >= 0 && itemIndex < _lstProcessedItems.Count)
                    rv = _lstProcessedItems[itemIndex].ShallowCopy();
            }

            return rv;
        }

        /// <summary>
        /// Hides every item currently in the snapshot by adding its LogId to HiddenLogEntries. The
        /// list and Count stay as they are until the next Update filters those IDs out.
        /// </summary>
        public void Clear()
        {
            lock (_thisLock)
                HiddenLogEntries.Instance.AddRange(_lstProcessedItems.Select(p => p.LogId));
        }

        /// <summary>
        /// Appends today's count to the total. With description "Saved", Count 12 and 3 items today
        /// it gives "Saved: 12  (+3)" with two spaces. With none today it gives "Saved: 12 " with a
        /// trailing space.
        /// </summary>
        protected string GetCountFormatted(string description)
        {
            var strTodaysCount = _todaysCount == 0 ? "" : $" (+{_todaysCount})";

            return $"{description}: {Count} " + strTodaysCount;
        }
    }
}

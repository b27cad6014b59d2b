/*
 * Splits per-email link-editing results into three status buckets and serves them by count, by
 * index and as a label-plus-count string. UpdateSorting reorders one bucket on demand from
 * SortingCriterion and SortingDirection, adding fixed folder and received-time tie-breakers. Reads
 * and re-sorts share one lock, so a reader sees either the old list or the newly sorted one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OAEShared.LinkFiles
{
    public class LinkEditingStatusDisplay
    {
        /// <summary>
        /// Starts as EmailFolder, the enum's first member; only UpdateSorting reads it, so a change
        /// has no effect until that is called for each status.
        /// </summary>
        public SortingCriteria SortingCriterion { get; set; }
        public SortingDirections SortingDirection { get; set; } = SortingDirections.Descending;

        /// <summary>
        /// Holds exactly the three Statusses keys once the constructor finishes; UpdateSorting
        /// swaps in a new list per key rather than sorting in place.
        /// </summary>
        private Dictionary<Statusses, List<LinkEditingStatusInfo>> _statusDict = new Dictionary<Statusses, List<LinkEditingStatusInfo>>();
        private object _thisLock = new object();


        /// <summary>
        /// An entry with a null or empty ErrorMsg goes to Success when AllFilesExist is true and to
        /// FilesMissing otherwise; any error text sends it to Error whatever AllFilesExist says.
        /// For example, inputs (no error, all files), (no error, one missing) and (error, all
        /// files) give one entry per bucket. Buckets keep input order until UpdateSorting runs.
        /// </summary>
        public LinkEditingStatusDisplay(List<LinkEditingStatusInfo> statusInfos)
        {
            var successfulIOs = statusInfos.Where(s => string.IsNullOrEmpty(s.ErrorMsg)).ToList();
            _statusDict.Add(Statusses.Success, successfulIOs.Where(s => s.AllFilesExist).ToList());
            _statusDict.Add(Statusses.FilesMissing, successfulIOs.Where(s => !s.AllFilesExist).ToList());
            _statusDict.Add(Statusses.Error, statusInfos.Where(s => !string.IsNullOrEmpty(s.ErrorMsg)).ToList());
        }

        /// <summary>
        /// Every Statusses member has a key, so the indexer finds each defined value; the count is
        /// read under the lock.
        /// </summary>
        public int GetCount(Statusses status)
        {
            int count = 0;
            lock (_thisLock)
            {
                count = _statusDict[status].Count;
            }
            return count;
        }

        /// <summary>
        /// Returns false with statusInfo null for a negative or too-large index, and also when the
        /// stored entry at that index is itself null.
        /// </summary>
        public bool TryGetStatusInfo(Statusses status, int index, out LinkEditingStatusInfo statusInfo)
        {
            statusInfo = null;
            lock (_thisLock)
            {
                var statusInfos = _statusDict[status];
                if (index >= 0 && index < statusInfos.Count)
                {
                    statusInfo = statusInfos[index];
                }
            }
            return statusInfo != null;
        }

        /// <summary>
        /// Pairs a SharedGlobalStrings label with the bucket size as "label (n)"; a value outside
        /// the three statuses yields an empty string.
        /// </summary>
        public string GetCountFormatted(Statusses status)
        {
            switch (status)
            {
                case Statusses.Success:
                    return string.Format("{0} ({1})", SharedGlobalStrings.AlleDateienExistieren, GetCount(status));
                case Statusses.FilesMissing:
                    return string.Format("{0} ({1})", SharedGlobalStrings.DateienExistierenNicht, GetCount(status));
                case Statusses.Error:
                    return string.Format("{0} ({1})", SharedGlobalStrings.Fehler, GetCount(status));
                default:
                    return "";
            }
        }

        public enum SortingCriteria
        {
            EmailFolder,
            DateReceived,
            Subject,
            MissingFiles,
            ErrorMsg,
        }

        public enum SortingDirections
        {
            Ascending,
            Descending,
        }

        public enum Statusses
        {
            Success,
            FilesMissing,
            Error
        }

        /// <summary>
        /// Re-sorts only the given bucket, so call it once per status to reorder all three.
        /// OrderBy's default string comparison puts null before any text, so with Ascending,
        /// entries lacking a Subject, for instance, come first.
        /// </summary>
        public void UpdateSorting(Statusses status)
        {
            lock (_thisLock)
            {
                try
                {
                    var statusInfos = _statusDict[status];
                    // The primary key follows SortingDirection, but the tie-breakers are fixed,
                    // EmailFolder ascending and ReceivedTime descending, whichever direction was
                    // chosen.
                    switch (SortingCriterion)
                    {
                        case SortingCriteria.EmailFolder:
                            if (SortingDirection == SortingDirections.Ascending)
                            {
                                statusInfos = statusInfos.OrderBy(i => i.EmailFolder).ThenByDescending(i => i.ReceivedTime).ToList();
                            }
                            else
                            {
                                statusInfos = statusInfos.OrderByDescending(i => i.EmailFolder).ThenByDescending(i => i.ReceivedTime).ToList();
                            }
                            break;

                        case SortingCriteria.DateReceived:
                            if (SortingDirection == SortingDirections.Ascending)
                            {
                                statusInfos = statusInfos.OrderBy(i => i.ReceivedTime).ThenBy(i => i.EmailFolder).ToList();
                            }
                            else
                            {
                                // For example, two entries received at the same moment in folders
                                // B and A come out A then B, even in this descending branch.
                                statusInfos = statusInfos.OrderByDescending(i => i.ReceivedTime).ThenBy(i => i.EmailFolder).ToList();
                            }
                            break;

                        case SortingCriteria.Subject:
                            if (SortingDirection == SortingDirections.Ascending)
                            {
                                statusInfos = statusInfos.OrderBy(i => i.Subject).ThenBy(i => i.EmailFolder).ThenByDescending(i => i.ReceivedTime).ToList();
                            }
                            else
                            {
                                statusInfos = statusInfos.OrderByDescending(i => i.Subject).ThenBy(i => i.EmailFolder).ThenByDescending(i => i.ReceivedTime).ToList();
                            }
                            break;

                        case SortingCriteria.MissingFiles:
                            if (SortingDirection == SortingDirections.Ascending)
                            {
                                statusInfos = statusInfos.OrderBy(i => i.PathOfMissingFile).ThenBy(i => i.EmailFolder).ThenByDescending(i => i.ReceivedTime).ToList();
                            }
                            else
                            {
                                statusInfos = statusInfos.OrderByDescending(i => i.PathOfMissingFile).ThenBy(i => i.EmailFolder).ThenByDescending(i => i.ReceivedTime).ToList();
                            }
                            break;

                        case SortingCriteria.ErrorMsg:
                            if (SortingDirection == SortingDirections.Ascending)
                            {
                                statusInfos = statusInfos.OrderBy(i => i.ErrorMsg).ThenBy(i => i.EmailFolder).ThenByDescending(i => i.ReceivedTime).ToList();
                            }
                            else
                            {
                                statusInfos = statusInfos.OrderByDescending(i => i.ErrorMsg).ThenBy(i => i.EmailFolder).ThenByDescending(i => i.ReceivedTime).ToList();
                            }
                            break;

                        default:
                            statusInfos = statusInfos.OrderBy(i => i.EmailFolder).ThenByDescending(i => i.ReceivedTime).ToList();
                            break;
                    }
                    _statusDict[status] = statusInfos;
                }
                catch (Exception ex)
                {
                    // On failure the bucket keeps its previous order; the exception is only
                    // logged.
                    ErrorLog.Instance.Add(new ErrorLogItem(ex));
                }
            }
        }
    }
}

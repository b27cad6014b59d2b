/*
 * Holds one email's link-editing outcome; LinkEditingStatusDisplay buckets entries by ErrorMsg and
 * AllFilesExist and sorts them by these fields.
 */
using System;

namespace OAEShared.LinkFiles
{
    public class LinkEditingStatusInfo
    {
        public bool AllFilesExist { get; set; }
        public string ErrorMsg { get; set; }
        public string PathOfMissingFile { get; set; }
        public string EmailFolder { get; set; }
        public DateTime ReceivedTime { get; set; }
        public string Subject { get; set; }
    }
}

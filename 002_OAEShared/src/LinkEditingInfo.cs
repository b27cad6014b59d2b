/*
 * Holds the settings for link editing: the task, a preview flag, a folder source, a filter, a
 * period, the old and new path parts and a list of status entries. Load and Save persist these
 * settings to a file in the application data folder.
 */
using OAEShared.LinkFiles;
using System.Collections.Generic;
using System.Windows.Forms;

namespace OAEShared
{
    public class LinkEditingInfo
    {
        public const string cFileName = "LinkEditingInfo.json";

        public LinkEditingInfo.Tasks Task { get; set; }

        /// <summary>
        /// Load and Save both resolve cFileName through AppData.GetAppDataPath, so Load reads the
        /// same file that Save writes.
        /// </summary>
        public static LinkEditingInfo Load()
        {
            Serializer s = new Serializer(AppData.GetAppDataPath(cFileName));
            s.Load(out LinkEditingInfo info);
            return info;
        }

        public void Save()
        {
            Serializer s = new Serializer(AppData.GetAppDataPath(cFileName));
            s.Save(this);
            return;
        }

        public bool Preview { get; set; } = true;

        public FolderSource FolderSource { get; set; } = new FolderSource();
        public Filter Filter { get; set; } = new Filter();
        public PeriodInfo Period { get; set; } = new PeriodInfo();

        public string OldPathPart { get; set; } = "";
        public string NewPathPart { get; set; } = "";

        /// <summary>
        /// Defaults to true for a new instance.
        /// </summary>
        public bool AdjustPathOnlyIfFileExists { get; set; } = true;

        public List<LinkEditingStatusInfo> StatusInfos { get; set; } = new List<LinkEditingStatusInfo>();

        public enum Tasks
        {
            RestoreAttachments,
            AdjustPath
        }
    }
}

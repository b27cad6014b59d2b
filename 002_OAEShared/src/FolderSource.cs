using System;
using System.Collections.Generic;

namespace OAEShared
{
    /// <summary>
    /// The folders the link editor works on: every folder of every store, or the listed Folders
    /// (paths as FolderManager builds them), optionally with their subfolders.
    /// </summary>
    [Serializable]
    public class FolderSource
    {
        public Sources Source { get; set; } = Sources.allFolders;

        public List<string> Folders { get; set; } = new List<string>();

        public bool IncludeSubFolders { get; set; } = true;

        public enum Sources
        {
            allFolders,
            someFolders
        }
    }
}

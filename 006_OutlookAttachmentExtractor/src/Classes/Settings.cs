/*
 * Keeps window sizes, integer lists and log preferences, persisted through Serializer as
 * Settings.json in the application data folder.
 */
using System.Collections.Generic;
using OAEShared;

namespace OutlookAttachmentExtractor.Classes
{
    [System.Serializable]
    internal class Settings
    {
        private const string cFileName = "Settings.json";

        /// <summary>
        /// Defaults used when nothing is loaded: empty lists, a profile area height of 280, both
        /// process types in the log, and no backup directory.
        /// </summary>
        public Settings()
        {
            lvProfiles = new List<int>();
            lvSuccess = new List<int>();
            lvFailed = new List<int>();
            lvNoMatch = new List<int>();
            lvNotOverwritten = new List<int>();
            SuccessfullyLoaded = false;
            ProfileAreaHeight = 280;
            LogProcessType = LogItems.ProcessTypes.Both;
            LastBackupDirectory = "";
            MessageDisplayedPlaceholdersNotSupported = false;
        }

        public int MainFormWidth { get; set; }

        public int MainFormHeight { get; set; }

        public int ProfileAreaHeight { get; set; }

        public List<int> lvProfiles { get; set; }

        public List<int> lvSuccess { get; set; }

        public List<int> lvFailed { get; set; }

        public List<int> lvNoMatch { get; set; }

        public List<int> lvNotOverwritten { get; set; }

        /// <summary>
        /// True only when Load read the file, and false on a fresh default object. It is serialized
        /// like the other properties, but Load sets it again anyway.
        /// </summary>
        public bool SuccessfullyLoaded { get; set; }

        public LogItems.ProcessTypes LogProcessType { get; set; }

        public string LastBackupDirectory { get; set; }

        public bool MessageDisplayedPlaceholdersNotSupported { get; set; }

        /// <summary>
        /// Returns the stored settings with SuccessfullyLoaded set. When the serializer yields no
        /// instance, it returns a new default object whose flag stays false.
        /// </summary>
        public static Settings Load()
        {
            if (new Serializer(AppData.GetAppDataPath(cFileName)).Load(out Settings s)) s.SuccessfullyLoaded = true;

            return s ?? new Settings();
        }

        /// <summary>
        /// Writes the whole object to the same path that Load reads.
        /// </summary>
        public void Save()
        {
            new Serializer(AppData.GetAppDataPath(cFileName)).Save(this);
        }
    }
}

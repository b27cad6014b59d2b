/*
 * Keeps a period and a set of profile IDs and stores them as indented UTF-8 JSON in one fixed file
 * under the application data path. Load reads that file into a new instance, and Save writes the
 * current instance back. Errors while reading, parsing or writing are caught, logged and shown in
 * a message box rather than passed on.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using static OAEShared.Importer;

namespace OAEShared
{
    [Serializable]
    public class CatchUpSettings
    {
        public PeriodInfo PeriodInfo { get; set; }

        /// <summary>
        /// A new instance starts with an empty set, and so does one loaded from JSON that lacks
        /// this key; adding the same ID twice keeps a single entry.
        /// </summary>
        public HashSet<Guid> ProfileIds { get; set; } = new HashSet<Guid>();

        private const string cFileName = "CatchUpSettings.json";

        public static CatchUpSettings Load()
        {
            CatchUpSettings settings = new CatchUpSettings();
            string configFile = AppData.GetAppDataPath(cFileName);

            if (File.Exists(configFile))
            {
                try
                {
                    settings = JsonConvert.DeserializeObject<CatchUpSettings>(File.ReadAllText(configFile, System.Text.Encoding.UTF8));
                }
                catch (Exception ex)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(ex, ""));
                    MessageBox.Show($"{SharedGlobalStrings.FehlerBeimLadenDesPostProcessProfils}: {ex.Message}");
                }
            }
            return settings;
        }

        /// <summary>
        /// Save settings
        /// </summary>
        public void Save()
        {
            string jsonData = JsonConvert.SerializeObject(this, Formatting.Indented);

            string fileName = AppData.GetAppDataPath(cFileName);
            try
            {
                // Creates the data folder first, because WriteAllText fails when the folder is
                // missing; CreateDirectory does nothing if it already exists.
                Directory.CreateDirectory(AppData.GetAppDataDirectory());

                File.WriteAllText(fileName, jsonData, System.Text.Encoding.UTF8);
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex, ""));
                MessageBox.Show($"{SharedGlobalStrings.FehlerBeimSpeichernDesPostProcessProfils}: {ex.Message}");
            }
        }
    }
}

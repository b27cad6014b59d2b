/*
 * Holds a Profile and its ProfileOptions and stores them as indented JSON in a fixed file under
 * the application data directory. The static Load returns a fresh empty instance when the file is
 * absent. When loading fails, it reports to the error log and a message box and returns that
 * instance. Save writes the current object over the file, creating the directory first. Unlike
 * JsonHelper, no backup copy is kept.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace OAEShared
{
    [Serializable]
    public class PostProcessProfile
    {
        /**************************************************************************/
        // Constants
        /**************************************************************************/

        private const string cFileName = "PostProcessProfile.json";

        /**************************************************************************/
        // Properties
        /**************************************************************************/

        public Profile Profile { get; set; }
        public ProfileOptions ProfileOptions { get; set; }

        public static PostProcessProfile Load()
        {
            var item = new PostProcessProfile();

            var fileName = AppData.GetAppDataPath(cFileName);
            if (File.Exists(fileName))
            {
                try
                {
                    // Reading and parsing are both inside the try, so I/O and parse errors are
                    // handled the same way.
                    item = JsonConvert.DeserializeObject<PostProcessProfile>(File.ReadAllText(fileName, Encoding.UTF8));
                }
                catch (Exception ex)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(ex));
                    MessageBox.Show(SharedGlobalStrings.FehlerBeimLadenDesPostProcessProfils + ": " + ex.Message);
                }
            }
            return item;
        }

        public void Save()
        {
            // This runs outside the try, so serialization errors reach the caller.
            var json = JsonConvert.SerializeObject(this, Formatting.Indented);

            var fileName = AppData.GetAppDataPath(cFileName);

            try
            {
                // On the first save the directory may not exist yet, and it must be created before
                // the file can be written.
                Directory.CreateDirectory(AppData.GetAppDataDirectory());
                File.WriteAllText(fileName, json, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
                MessageBox.Show(SharedGlobalStrings.FehlerBeimSpeichernDesPostProcessProfils + ": " + ex.Message);
            }
        }
    }
}

/*
 * Migrates application data from an earlier AppData folder at startup. PrepareEnvironment first
 * looks for the old folder. If a current data folder already exists, it is kept unless the old
 * folder holds newer files and the user agrees, in which case it is renamed to a timestamped
 * backup. The old folder's top-level files are then copied into a fresh data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OAEShared;

namespace OutlookAttachmentExtractor.Classes
{
    public static class UpgradeManager
    {
        public static void PrepareEnvironment()
        {
            var strOldAppDataFolder = GetPreviousAppDataFolder();

            // if we don't find an old AppData folder, we are done
            if (string.IsNullOrEmpty(strOldAppDataFolder)) return;

            var strNewAppDataFolder = AppData.GetAppDataDirectory();

            // if the new AppData folder already exists, move it
            if (Directory.Exists(strNewAppDataFolder))
            {
                // only proceed if old appdata folder is newer and the user confirms
                if (GetMaxLastModifiedDate(strNewAppDataFolder) < GetMaxLastModifiedDate(strOldAppDataFolder) &&
                    MessageBox.Show(GlobalStrings.DieAnwendungsdatenDerVersion2, GlobalStrings.Bestätigen,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // try to move existing folder
                    try
                    {
                        // Renaming to a name like Folder_bak_yyyy-MM-dd_HH-mm frees the path, so
                        // the copy below starts from an empty folder. A second rename within the
                        // same minute would hit an existing name and end in the catch.
                        Directory.Move(strNewAppDataFolder,
                            strNewAppDataFolder + "_bak_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm"));
                    }
                    catch (Exception ex)
                    {
                        // the existing folder stays in use, nothing is copied into it
                        ErrorLog.Instance.Add(new ErrorLogItem(ex));
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            // copy folder
            Directory.CreateDirectory(AppData.GetAppDataDirectory());
            // Only files directly in the old folder are copied, not subfolders. Any copy failure
            // is not caught here and reaches the caller.
            Directory.GetFiles(strOldAppDataFolder).ToList().ForEach(f =>
            {
                File.Copy(f, AppData.GetAppDataPath(Path.GetFileName(f)));
            });
        }

        /// <summary>
        /// Returns the old folder path under the roaming ApplicationData folder, or an empty string
        /// when it doesn't exist.
        /// </summary>
        private static string GetPreviousAppDataFolder()
        {
            var strPreviousAppName = "Outlook Attachment Extractor";
            var strPrevAppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                strPreviousAppName);

            if (Directory.Exists(strPrevAppData)) return strPrevAppData;

            return "";
        }

        /// <summary>
        /// Returns the newest write time among the folder's direct files. An empty folder makes Max
        /// throw, which is logged and gives DateTime.MinValue. As a result, an empty current folder
        /// counts as older than any old folder that has files.
        /// </summary>
        private static DateTime GetMaxLastModifiedDate(string path)
        {
            var dt = DateTime.MinValue;

            try
            {
                dt = Directory.GetFiles(path).Max(f => File.GetLastWriteTime(f));
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }

            return dt;
        }
    }
}

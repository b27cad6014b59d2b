/*
 * Reads and writes JSON files with a one-file backup scheme. Save copies the existing file to a
 * sibling whose name starts with an underscore, overwrites the original, then deletes that copy.
 * Load tries the main file first and falls back to the backup when the main file is missing, blank
 * or fails to deserialize. GetBackupFileName is the naming rule both sides share.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Windows.Forms;

namespace OAEShared
{
    public static class JsonHelper
    {
        public static bool Load<T>(string fileName, bool logError, out T jsonObject) where T : class
        {
            jsonObject = default(T);

            if (File.Exists(fileName))
            {
                var jsonString = File.ReadAllText(fileName, System.Text.Encoding.UTF8);
                if (!string.IsNullOrWhiteSpace(jsonString))
                {
                    try
                    {
                        jsonObject = JsonConvert.DeserializeObject<T>(jsonString);
                    }
                    catch (Exception ex)
                    {
                        // Parse errors are logged only on request, and are otherwise dropped. Read
                        // errors from File.ReadAllText sit outside the try and propagate.
                        if (logError)
                        {
                            var item = new ErrorLogItem(ex);
                            ErrorLog.Instance.Add(item);
                        }
                    }
                }
            }

            // The backup is used only when the main file gave no object. After Save it survives
            // only if the write threw between copy and delete.
            if (jsonObject == null)
            {
                // try to load jsonString from backup file
                var fileNameBackup = GetBackupFileName(fileName);
                if (File.Exists(fileNameBackup))
                {
                    var jsonString = File.ReadAllText(fileNameBackup, System.Text.Encoding.UTF8);
                    if (!string.IsNullOrWhiteSpace(jsonString))
                    {
                        try
                        {
                            jsonObject = JsonConvert.DeserializeObject<T>(jsonString);
                        }
                        catch (Exception ex)
                        {
                            if (logError)
                            {
                                var item = new ErrorLogItem(ex);
                                ErrorLog.Instance.Add(item);
                            }
                        }
                    }
                }
            }

            // This is returned on every path, so a caller can detect failure only by jsonObject
            // being null.
            return true;
        }

        public static void Save(string fileName, string output)
        {
            var fileNameBackup = GetBackupFileName(fileName);
            if (File.Exists(fileName))
                File.Copy(fileName, fileNameBackup, true);

            // If this write throws, the copy made above remains for Load to recover from.
            File.WriteAllText(fileName, output, System.Text.Encoding.UTF8);

            if (File.Exists(fileNameBackup))
                File.Delete(fileNameBackup);
        }

        public static string GetBackupFileName(string fileName)
        {
            var dir = Path.GetDirectoryName(fileName);
            var file = Path.GetFileName(fileName);
            // For example, "C:\data\a.json" becomes "C:\data\_a.json".
            return Path.Combine(dir, string.Format("_{0}", file));
        }
    }
}

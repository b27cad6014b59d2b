using Microsoft.Win32;
using System;
using System.IO;

namespace OAEShared
{
    /// <summary>
    /// Where the suite keeps its data: the folder AppNamePlusVersion under the base directory,
    /// which is %APPDATA% unless the registry value AppDataDirectory under
    /// HKCU\Software\Ixvidex Software\&lt;AppNamePlusVersion&gt; names another one (written by the
    /// main window when the user moves the data).
    /// </summary>
    public static class AppData
    {
        public static string AppNamePlusVersion { get; } = "Outlook Attachment Extractor 2";

        public static string GetAppDataBaseDirectory()
        {
            try
            {
                if (Registry.GetValue(@"HKEY_CURRENT_USER\Software\Ixvidex Software\" + AppNamePlusVersion, "AppDataDirectory", null) is string directory
                    && !string.IsNullOrEmpty(directory))
                {
                    return directory;
                }
            }
            catch
            {
                // Not logged: the error log itself lives in the app-data folder.
            }

            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        public static string GetAppDataDirectory()
        {
            return Path.Combine(GetAppDataBaseDirectory(), AppNamePlusVersion);
        }

        public static string GetAppDataPath(string fileName)
        {
            return Path.Combine(GetAppDataDirectory(), fileName);
        }

        public enum BaseDirectoryTypes
        {
            Standard,
            Custom
        }
    }
}

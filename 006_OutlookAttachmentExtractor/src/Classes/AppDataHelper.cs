using System;
using Microsoft.Win32;
using System.IO;
using System.IO.Compression;
using OAEShared;

namespace OutlookAttachmentExtractor.Classes
{
    public class AppDataHelper
    {
        /// <summary>
        /// Wechselt das Appdatenverzeichnis. Es werden die Appdaten vom ursprünglichen Appdatenverzeichnis
        /// ins neue Appdatenverzeichnis kopiert. In der Registry wird der Pfad zum neuen Appdatenverzeichnis
        /// entsprechend geändert.
        /// </summary>
        /// <param name="oldBaseDir">das alte Appdatenverzeichnis, normalerweise ist das Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)</param>
        /// <param name="newBaseDir">das neue Appdatenverzeichnis</param>
        public static bool TryChangeBaseDirectory(String oldBaseDir, String newBaseDir)
        {
            App.Instance.TerminateProcesses();

            // Both paths end in the same AppNamePlusVersion folder. Only the base folder changes.
            String oldAppDir = Path.Combine(oldBaseDir, AppData.AppNamePlusVersion);
            String newAppDir = Path.Combine(newBaseDir, AppData.AppNamePlusVersion);

            // eine temporäre Datei erzeugen, in die die Daten des Appdatenverzeichnisses komprimiert werden
            String tempFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");

            // If there is no old data, nothing is copied and only the registry entry is updated.
            if (Directory.Exists(oldAppDir) == true)
            {
                try
                {
                    // Backup in temporäre Datei

                    ZipFile.CreateFromDirectory(oldAppDir, tempFile, System.IO.Compression.CompressionLevel.NoCompression, true);
                }
                catch (Exception ex)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(ex));
                    File.Delete(tempFile);
                    System.Windows.Forms.MessageBox.Show(GlobalStrings.FehlerBeimErstellenDesZipArchivs + ": " + ex.Message);
                    // Each step returns false on error before the registry is touched, so the app
                    // keeps using the old location.
                    return false;
                }

                try
                {
                    // bestehendes Appdatenverzeichnis im neuen Basisverzeichnis sichern

                    if (Directory.Exists(newAppDir) == true)
                    {
                        // Existing data at the target is renamed, not overwritten, with a
                        // yyyy-MM-dd_HH-mm suffix.
                        Directory.Move(newAppDir, newAppDir + "_bak_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm"));
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(ex));
                    File.Delete(tempFile);
                    System.Windows.Forms.MessageBox.Show(GlobalStrings.FehlerBeimUmbenennenDesAltenAnwendungsdatenverzeichnisses + ": " + ex.Message);
                    return false;
                }

                try
                {
                    // ein neues Verzeichnis im neuen Basisverzeichnis mit der Versionsnummer als Namen anlegen

                    Directory.CreateDirectory(newAppDir);
                }
                catch (Exception ex)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(ex));
                    File.Delete(tempFile);
                    System.Windows.Forms.MessageBox.Show(GlobalStrings.FehlerBeimErstellenDesNeuenAnwendungsdatenverzeichnisses + ": " + ex.Message);
                    return false;
                }

                try
                {
                    // Inhalt des bestehenden Appdatenverzeichnisses in das neue Appdatenverzeichnis entzippen

                    using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(tempFile))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            // Folder entries have an empty Name. They only create their directory
                            // and are then skipped.
                            Directory.CreateDirectory(Path.Combine(newBaseDir, Path.GetDirectoryName(entry.FullName)));
                            if (String.IsNullOrEmpty(entry.Name)) continue;
                            // For example, the entry "AppNamePlusVersion/sub/a.xml" is extracted
                            // to newBaseDir\AppNamePlusVersion\sub\a.xml.
                            entry.ExtractToFile(Path.Combine(newBaseDir, entry.FullName), true);
                        }
                    }
                    try
                    {
                        // If the temp archive cannot be deleted, this is ignored. The copy has
                        // already succeeded.
                        File.Delete(tempFile);
                    }
                    catch { }
                }
                catch (Exception ex)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(ex));
                    File.Delete(tempFile);
                    System.Windows.Forms.MessageBox.Show(GlobalStrings.FehlerBeimKopierenDerAnwendungsdaten + ": " + ex.Message);
                    return false;
                }
            }
            try
            {
                // Falls Basisverzeichnis in der Registry auf das Standardverzeichnis steht, Eintrag entfernen (Sonderfall), ansonsten den Eintrag auf das neue Basisverzeichnis setzen

                // CreateSubKey also opens it for writing; OpenSubKey gave null while the key did not exist yet.
                RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Ixvidex Software\\" + AppData.AppNamePlusVersion);

                // When the new base is the default ApplicationData folder, the value is set to
                // empty rather than to that path. The comparison ignores case.
                if (newBaseDir.Equals(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringComparison.CurrentCultureIgnoreCase))
                {
                    key.SetValue("AppDataDirectory", "");
                }
                else
                {
                    key.SetValue("AppDataDirectory", newBaseDir);
                }
                key.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
                System.Windows.Forms.MessageBox.Show(GlobalStrings.FehlerBeimZugriffAufDieRegistry + ": " + ex.Message);
                return false;
            }
            return true;
        }
    }
}

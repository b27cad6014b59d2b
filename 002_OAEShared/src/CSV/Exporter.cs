using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace OAEShared
{
    /// <summary>
    /// Writes a profile as a CSV file that the profile import reads back.
    /// </summary>
    public static class Exporter
    {
        /// <summary>
        /// Writes "&lt;profile name&gt;.csv" to the user's documents folder, overwriting it: a
        /// caption row (ColumnInfo.GetPropertyCaption) and a value row with the profile's
        /// non-default values, columns in ProfileProperties order. The delimiter is the culture's
        /// list separator, which the import form also proposes. Every field is followed by the
        /// delimiter; the import form drops the empty last column this gives. UTF-8 with byte
        /// order mark. Returns false after showing the error.
        /// </summary>
        public static bool ExportProfileToFile(Profile profile, out string filePath)
        {
            filePath = "";
            try
            {
                char delimiter = CultureInfo.CurrentCulture.TextInfo.ListSeparator[0];
                var values = profile.GetValuesForCSVExport().OrderBy(p => p.Key).ToList();

                var sb = new StringBuilder();
                foreach (var p in values) sb.Append(Quote(ColumnInfo.GetPropertyCaption(p.Key), delimiter)).Append(delimiter);
                sb.Append("\r\n");
                foreach (var p in values) sb.Append(Quote(p.Value, delimiter)).Append(delimiter);
                sb.Append("\r\n");

                string fileName = string.Concat(profile.Name.Split(Path.GetInvalidFileNameChars())) + ".csv";
                filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), fileName);
                File.WriteAllText(filePath, sb.ToString(), Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
                MessageBox.Show(SharedGlobalStrings.FehlerBeimSpeichernDerDatei + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Quotes a field only when it holds the delimiter, a quote or a line break; inner quotes
        /// are doubled.
        /// </summary>
        private static string Quote(string value, char delimiter)
        {
            if (value.IndexOf(delimiter) < 0 && value.IndexOfAny(new[] { '"', '\r', '\n' }) < 0) return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}

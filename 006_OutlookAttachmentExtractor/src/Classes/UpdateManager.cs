/*
 * Checks once, at construction, whether a newer release of the named program is listed in a remote
 * semicolon-separated file, and raises OnUpdateAvailable when one is.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using OAEShared;

namespace OutlookAttachmentExtractor.Classes
{
    public class UpdateManager
    {
        private string _programName;
        private const string cURL = "http://updates.example/downloads/updates.csv";

        /// <summary>
        /// A blank or empty name falls back to the default program name. The check starts here and
        /// is not awaited, so the constructor returns before the download ends.
        /// </summary>
        public UpdateManager(string programName = "")
        {
            _programName = programName;

            if (string.IsNullOrWhiteSpace(programName)) _programName = "Outlook Attachment Extractor";

            CheckForUpdate();
        }

        /// <summary>
        /// Read only after the download finishes and a matching line has been found.
        /// </summary>
        public EventHandler OnUpdateAvailable { get; set; }

        private async void CheckForUpdate()
        {
            try
            {
                using var webClient = new WebClient();

                using var sr = new StreamReader(new MemoryStream(await webClient.DownloadDataTaskAsync(cURL)));

                string strLine;

                while ((strLine = sr.ReadLine()) != null)
                {
                    var strArray = strLine.Split(';');

                    if (strArray.Length == 2 && strArray[0]
                        .Equals(_programName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        var currentVersion = new Version(Application.ProductVersion);

                        if (new Version(strArray[1]) > currentVersion && OnUpdateAvailable != null)
                            OnUpdateAvailable?.Invoke(this, EventArgs.Empty);

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Network, parsing and version-format errors are logged here, and no event is
                // raised.
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }
        }
    }
}

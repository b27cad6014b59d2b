using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace OAEShared
{
    /// <summary>
    /// The error log all programs of the suite append to (ErrorLog.txt in the app-data folder).
    /// Every entry names the program that wrote it. Logging never throws.
    /// </summary>
    public class ErrorLog
    {
        private const string cFileName = "ErrorLog.txt";
        private const string cReportFileName = "ErrorReport.txt";

        /// <summary>
        /// A log grown beyond this size is moved to its "_" backup (see JsonHelper) and started anew.
        /// </summary>
        private const long cMaxFileSize = 2 * 1024 * 1024;

        /// <summary>
        /// How long an RPC error keeps the processing loops backing off.
        /// </summary>
        private static readonly TimeSpan cRecentRPCErrorSpan = TimeSpan.FromMinutes(2);

        private static DateTime _lastRPCError = DateTime.MinValue;

        private readonly object _lock = new object();

        public static ErrorLog Instance { get; } = new ErrorLog();

        public ApplicationNames ApplicationName { get; set; }

        public void Add(ErrorLogItem item)
        {
            if (IsRPCError(item.Exception))
                _lastRPCError = DateTime.Now;

            string entry = $"{item.Time:yyyy-MM-dd HH:mm:ss} [{ApplicationName}] {item}{Environment.NewLine}";
            lock (_lock)
            {
                // Other processes may append at the same moment, so a failed write is tried again.
                for (int tries = 1; tries <= 3; tries++)
                {
                    try
                    {
                        string fileName = AppData.GetAppDataPath(cFileName);
                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                        if (File.Exists(fileName) && new FileInfo(fileName).Length > cMaxFileSize)
                        {
                            File.Copy(fileName, JsonHelper.GetBackupFileName(fileName), true);
                            File.Delete(fileName);
                        }
                        File.AppendAllText(fileName, entry, Encoding.UTF8);
                        return;
                    }
                    catch
                    {
                        Thread.Sleep(50);
                    }
                }
            }
        }

        /// <summary>
        /// True while an RPC error (Outlook busy, gone or refusing calls) was logged by this process
        /// within the last two minutes.
        /// </summary>
        public static bool GetHasRecentRPCErrors()
        {
            return DateTime.Now - _lastRPCError < cRecentRPCErrorSpan;
        }

        public static string GetErrorReportFileName()
        {
            return AppData.GetAppDataPath(cReportFileName);
        }

        /// <summary>
        /// Writes the report (program, version, system, the given exception if any, then the error
        /// log) to GetErrorReportFileName(), replacing an older report. ex is null when the user asks
        /// for a report.
        /// </summary>
        public static void WriteErrorReport(Exception ex)
        {
            try
            {
                if (ex != null)
                    Instance.Add(new ErrorLogItem(ex));

                var report = new StringBuilder();
                report.AppendLine($"{SharedGlobalStrings.Fehlerbericht} {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
                report.AppendLine($"{Instance.ApplicationName} {Application.ProductVersion}");
                report.AppendLine($"{Environment.OSVersion}, CLR {Environment.Version}, {(Environment.Is64BitProcess ? 64 : 32)} bit");
                if (ex != null)
                    report.AppendLine().AppendLine(ex.ToString());

                string logFileName = AppData.GetAppDataPath(cFileName);
                if (File.Exists(logFileName))
                    report.AppendLine().AppendLine(File.ReadAllText(logFileName, Encoding.UTF8));

                Directory.CreateDirectory(AppData.GetAppDataDirectory());
                File.WriteAllText(GetErrorReportFileName(), report.ToString(), Encoding.UTF8);
            }
            catch
            {
                // Called from the unhandled-exception handlers: a failing report must not throw again.
            }
        }

        /// <summary>
        /// RPC failures of the Outlook connection: facility RPC (0x8001xxxx, e.g. call rejected,
        /// server busy, disconnected) and the Win32 RPC errors "server unavailable" and "call failed".
        /// </summary>
        private static bool IsRPCError(Exception ex)
        {
            for (; ex != null; ex = ex.InnerException)
            {
                uint hr = (uint)ex.HResult;
                if ((hr & 0xFFFF0000) == 0x80010000 || hr is 0x800706BA or 0x800706BE or 0x800706BF)
                    return true;
            }
            return false;
        }

        public enum ApplicationNames
        {
            MainWindow,
            OAEProcessor,
            OAEPostProcessor,
            OAEWatcher,
            LinkDelegator
        }
    }

    /// <summary>
    /// One entry of the error log: the exception and, where the caller has one, the folder or file
    /// path it concerns.
    /// </summary>
    public class ErrorLogItem
    {
        public ErrorLogItem(Exception ex) : this(ex, "")
        {
        }

        public ErrorLogItem(Exception ex, string info)
        {
            Time = DateTime.Now;
            Exception = ex;
            Info = info ?? "";
        }

        public DateTime Time { get; }

        public Exception Exception { get; }

        public string Info { get; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Info) ? $"{Exception}" : $"{Info}: {Exception}";
        }
    }
}

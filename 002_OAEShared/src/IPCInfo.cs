using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

/*
    Folder %APPDATA%\Ixvidex Software\Outlook Attachment Extractor\IPC, one file per value
    (formerly the registry key HKEY_CURRENT_USER\SOFTWARE\Ixvidex Software\Outlook Attachment Extractor,
    which Mono does not share between running processes)
*/
namespace OAEShared {
    /// <summary>
    /// Run state shared between the tool's processes, kept as text in one small per-user file per
    /// value so every process reads the same flags and counters.
    /// </summary>
    public static class IPCInfo {
        private const string cProductName = "Outlook Attachment Extractor";
        private static readonly string cDirectory = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), "Ixvidex Software", "Outlook Attachment Extractor", "IPC" );

        /// <summary>
        /// Only processes whose product name starts with the main product name reset the shared
        /// state at type load; the other processes keep whatever is already stored.
        /// </summary>
        static IPCInfo() {
            if ( Application.ProductName.StartsWith( cProductName ) ) {
                CurrentProcess = Processes.None;
                ProcessorsNextRun = DateTime.MinValue;
            }
        }

        public static CultureInfo OriginalCultureInfo { get; set; }

        public static Processes CurrentProcess {
            get {
                // A missing or unparsable value reads as None, so a cleared key looks like no
                // process running.
                if (Enum.TryParse(GetValue("CurrentProcess"), out Processes value) == false) {
                    return Processes.None;
                }

                return value;
            }

            set => SetValue( "CurrentProcess", value );
        }

        public static DateTime ProcessorsNextRun {
            get {
                // Parse and format both use OriginalCultureInfo, so processes must set the same
                // culture before touching this value; a failed parse yields MinValue, which reads
                // as "not scheduled".
                if ( DateTime.TryParse( GetValue( "ProcessorsNextRun" ), OriginalCultureInfo, DateTimeStyles.None, out DateTime nextRun ) == false ) {
                    return DateTime.MinValue;
                }

                return nextRun;
            }

            set => SetValue( "ProcessorsNextRun", value.ToString( OriginalCultureInfo ) );
        }

        public static DateTime WatchersNextRun {
            get {
                if ( DateTime.TryParse( GetValue( "WatchersNextRun" ), OriginalCultureInfo, DateTimeStyles.None, out DateTime nextRun ) == false ) {
                    return DateTime.MinValue;
                }

                return nextRun;
            }

            set => SetValue( "WatchersNextRun", value.ToString( OriginalCultureInfo ) );
        }

        public static long LastReceived {
            get => GetInt64Value("LastMessageReceived");
            set => SetValue( "LastMessageReceived", value );
        }

        public static long LastProcessedRegularly {
            get => GetInt64Value("LastMessageProcessedRegularly");
            set => SetValue( "LastMessageProcessedRegularly", value );
        }

        public static long LastProcessedSubsequently {
            get => GetInt64Value("LastMessageProcessedSubsequently");
            set => SetValue( "LastMessageProcessedSubsequently", value );
        }

        public static int PostProcessTotalCount {
            get => GetIntValue("PostProcessTotalCount");
            set => SetValue( "PostProcessTotalCount", value );
        }

        public static int PostProcessCurrentCount {
            get => GetIntValue("PostProcessCurrentCount");
            set => SetValue( "PostProcessCurrentCount", value );
        }

        public static bool PostProcessingFinished {
            get => GetBoolValue("PostProcessingFinished");
            set => SetValue( "PostProcessingFinished", value );
        }

        public static bool CancelPostProcessing {
            get => GetBoolValue("CancelPostProcessing");
            set => SetValue( "CancelPostProcessing", value );
        }

        public static bool ShutDownProcesses {
            get => GetBoolValue("ShutDownProcesses");
            set => SetValue( "ShutDownProcesses", value );
        }

        /// <summary>
        /// Set while the processor or the post-processor waits for the watcher to finish; the
        /// watcher then sets WatcherIsWaiting and lets them go first.
        /// </summary>
        public static bool ProcessorIsWaiting {
            get => GetBoolValue("ProcessorIsWaiting");
            set => SetValue( "ProcessorIsWaiting", value );
        }

        public static bool PostProcessorIsWaiting {
            get => GetBoolValue("PostProcessorIsWaiting");
            set => SetValue( "PostProcessorIsWaiting", value );
        }

        public static bool WatcherIsWaiting {
            get => GetBoolValue("WatcherIsWaiting");
            set => SetValue( "WatcherIsWaiting", value );
        }

        private static int GetIntValue( string valueName ) {
            if ( int.TryParse( GetValue( valueName ), out int value ) == false ) {
                return 0;
            }

            return value;
        }

        private static long GetInt64Value( string valueName ) {
            if ( long.TryParse( GetValue( valueName ), out long value ) == false ) {
                return 0;
            }

            return value;
        }

        private static bool GetBoolValue( string valueName ) {
            if ( bool.TryParse( GetValue( valueName ), out bool value ) == false ) {
                return false;
            }

            return value;
        }

        /// <summary>
        /// Read fresh on every call. A missing file (or folder) reads as the default "0"; the
        /// TryParse callers then fall back to 0 or false.
        /// </summary>
        private static string GetValue( string valueName ) {
            try {
                return File.ReadAllText( Path.Combine( cDirectory, valueName ) );
            }
            catch ( IOException ) {
                return "0";
            }
        }

        /// <summary>
        /// Every value is stored as text, including numbers, bools and enum names, which is why
        /// each getter parses on read. The text goes to a temporary file that is then renamed over
        /// the value's file, so a reader sees the old or the new value, never half of one.
        /// </summary>
        private static void SetValue( string valueName, object value ) {
            string fileName = Path.Combine( cDirectory, valueName );
            string tempFileName = $"{fileName}.{Guid.NewGuid():N}.tmp";

            Directory.CreateDirectory( cDirectory );
            File.WriteAllText( tempFileName, Convert.ToString( value ) );
            try {
                File.Move( tempFileName, fileName );
            }
            catch ( IOException ) {
                // The value's file exists already: replace it in one rename.
                File.Replace( tempFileName, fileName, null );
            }
        }

        public enum Processes {
            None,
            Processor,
            PostProcessor,
            LinkEditor,
            WatcherStarting
        }
    }
}

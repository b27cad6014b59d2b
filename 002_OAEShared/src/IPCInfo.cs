using Microsoft.Win32;
using System;
using System.Globalization;
using System.Windows.Forms;

/*
    Registry key computer\HKEY_CURRENT_USER\SOFTWARE\Ixvidex Software\Outlook Attachment Extractor
*/
namespace OAEShared {
    /// <summary>
    /// Run state shared between the tool's processes, kept as string values under one per-user
    /// registry key so every process reads the same flags and counters.
    /// </summary>
    public static class IPCInfo {
        private const string cProductName = "Outlook Attachment Extractor";
        private const string cRegistryRoot = @"HKEY_CURRENT_USER\SOFTWARE\Ixvidex Software\Outlook Attachment Extractor";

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
        /// Registry.GetValue returns the default "0" when the value name is absent, but null when
        /// the key itself is absent; the TryParse callers then fall back to 0 or false.
        /// </summary>
        private static string GetValue( string valueName ) {
            string value = "0";

            value = ( string )Registry.GetValue( cRegistryRoot, valueName, value );

            return value;
        }

        /// <summary>
        /// Every value is stored as text, including numbers, bools and enum names, which is why
        /// each getter parses on read.
        /// </summary>
        private static void SetValue( string valueName, object value ) {
            Registry.SetValue( cRegistryRoot, valueName, value, RegistryValueKind.String );
        }

        public enum Processes {
            None,
            Processor,
            PostProcessor,
            LinkEditor
        }
    }
}

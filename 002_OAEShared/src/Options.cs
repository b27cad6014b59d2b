/*
 * Holds the user's settings in one shared instance, loaded once from the Options.json file in the
 * app data folder through Serializer, with the constructor's defaults used when that load yields
 * null. Load raises the log retention to at least 30 days and, when running as the main
 * executable, makes the Windows Run registry entry match StartWithWindows. Reload copies a fresh
 * load into the existing instance property by property, so code holding Instance sees the new
 * values. Save writes the instance back and updates the Run entry again.
 */
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace OAEShared {
[Serializable] public class Options
{
    /// <summary>
    /// Load runs once, when the class is first used. Because the field is readonly, Reload updates
    /// this same object instead of replacing it.
    /// </summary>
    public static readonly Options Instance = Load();

    private const string cFileName = "Options.json";

    private const string cICASessionPrefix = "ICA";
    private const string cRDPSessionPrefix = "RDP";
    private const string cConsoleSessionPrefix = "CON";

    private const string cStartUpProgramName = "Outlook Attachment Extractor";

    /// <summary>
    /// These defaults apply only when nothing is loaded. StartWithWindows depends on the session
    /// type, and Language depends on the installed UI culture.
    /// </summary>
    private Options()
    {
        StartWithWindows = GetShouldStartWithWindows();

        StartToTray = false;
        MinimizeToTray = true;
        CloseToTray = true;

        UseRedemption = false;
        UseOwnOutlookInstance = false;
        UseExtraThread = false;

        LogSafekeepingPeriod = 30;
        LogColorizeDays = false;

        Language = GetSystemLanguage();
        CheckInterval = 60;

        ReplaceNonAlphaNumericsInProperties = false;
        RemovePrefixesOfSubjectsUsedForFolderNames = false;
        UnwantedSubjectPrefixes = "Re: ";

        SuppressErrorMessages = false;

        UseAutoModus = false;
        AutoModusSendReceiveInterval = 15;

        LinkDelegationTask = LinkDelegation.Tasks.Ask;

        LimitNumberOfProcessingsPerRun = false;
        FilterSizeType = FileSizeFilter.SizeTypes.DisplayedSize;

        AppDataBaseDirectoryType = AppData.BaseDirectoryTypes.Standard;
        CustomAppDataBaseDirectory = "";

        FileDateToUse = FileDates.CurrentDate;
    }

    public bool StartWithWindows { get; set; }
    public bool StartToTray { get; set; }
    public bool MinimizeToTray { get; set; }
    public bool CloseToTray { get; set; }

    public bool UseRedemption { get; set; }
    public bool UseOwnOutlookInstance { get; set; }
    public bool UseExtraThread { get; set; }

    public int LogSafekeepingPeriod { get; set; }
    public bool LogColorizeDays { get; set; }

    public string Language { get; set; }
    public int CheckInterval { get; set; }

    public bool ReplaceNonAlphaNumericsInProperties { get; set; }
    public bool RemovePrefixesOfSubjectsUsedForFolderNames { get; set; }
    public string UnwantedSubjectPrefixes { get; set; }

    public bool SuppressErrorMessages { get; set; }

    public bool UseAutoModus { get; set; }
    public int AutoModusSendReceiveInterval { get; set; }

    public LinkDelegation.Tasks LinkDelegationTask { get; set; }
    public bool LimitNumberOfProcessingsPerRun { get; set; }
    public FileSizeFilter.SizeTypes FilterSizeType { get; set; }

    public AppData.BaseDirectoryTypes AppDataBaseDirectoryType { get; set; }
    public string CustomAppDataBaseDirectory { get; set; }

    public FileDates FileDateToUse { get; set; }

    private static Options Load()
    {
        Options options;

        new Serializer( AppData.GetAppDataPath( cFileName ) ).Load( out options );

        // A null result from the serializer means no saved options were read, so a default-built
        // instance is used instead.
        if ( options == null ) {
            options = new Options();
        }

        // For example, a saved value of 7 becomes 30, while 45 is kept.
        if ( options.LogSafekeepingPeriod < 30 ) {
            options.LogSafekeepingPeriod = 30; // Do not reduce this value. New client programs need this interval.
        }

        // Only the main executable writes the Run entry. Other programs sharing this class
        // therefore never point Windows start-up at themselves.
        if ( Application.ExecutablePath.EndsWith( "OutlookAttachmentExtractor.exe" ) ) {
            options.UpdateRegistry(); // Use the executable that starts with the users Windows session.
        }

        return options;
    }

    /// <summary>
    /// Always writes into Instance, whichever object it is called on. A new property must also get
    /// a line here, or Reload will not carry its value over.
    /// </summary>
    public void Reload()
    {
        Options o = Load();

        Instance.StartWithWindows = o.StartWithWindows;
        Instance.StartToTray = o.StartToTray;
        Instance.MinimizeToTray = o.MinimizeToTray;
        Instance.CloseToTray = o.CloseToTray;

        Instance.UseRedemption = o.UseRedemption;
        Instance.UseOwnOutlookInstance = o.UseOwnOutlookInstance;
        Instance.UseExtraThread = o.UseExtraThread;

        Instance.LogSafekeepingPeriod = o.LogSafekeepingPeriod;
        Instance.LogColorizeDays = o.LogColorizeDays;

        Instance.Language = o.Language;
        Instance.CheckInterval = o.CheckInterval;

        Instance.ReplaceNonAlphaNumericsInProperties = o.ReplaceNonAlphaNumericsInProperties;
        Instance.RemovePrefixesOfSubjectsUsedForFolderNames = o.RemovePrefixesOfSubjectsUsedForFolderNames;
        Instance.UnwantedSubjectPrefixes = o.UnwantedSubjectPrefixes;

        Instance.SuppressErrorMessages = o.SuppressErrorMessages;

        Instance.UseAutoModus = o.UseAutoModus;
        Instance.AutoModusSendReceiveInterval = o.AutoModusSendReceiveInterval;

        Instance.LinkDelegationTask = o.LinkDelegationTask;
        Instance.LimitNumberOfProcessingsPerRun = o.LimitNumberOfProcessingsPerRun;
        Instance.FilterSizeType = o.FilterSizeType;

        Instance.AppDataBaseDirectoryType = o.AppDataBaseDirectoryType;
        Instance.CustomAppDataBaseDirectory = o.CustomAppDataBaseDirectory;

        Instance.FileDateToUse = o.FileDateToUse;
    }

    /// <summary>
    /// The first three letters of SESSIONNAME, upper-cased, choose the default. "RDP-Tcp#0" gives
    /// "RDP" and false, and "Console" gives "CON" and true. An unknown prefix gives true. A missing
    /// variable throws on ToUpper and a shorter value throws on Substring; both are caught and also
    /// give true.
    /// </summary>
    private static bool GetShouldStartWithWindows()
    {
        try {
            // https://msdn.microsoft.com/en-us/library/vstudio/cdeatyx4(v=vs.90).aspx
            string sessionName = Environment.GetEnvironmentVariable( "SESSIONNAME" ).ToUpper().Substring( 0, 3 );

            switch ( sessionName ) {
                case cICASessionPrefix:
                    return false;
                case cRDPSessionPrefix:
                    return false;
                case cConsoleSessionPrefix:
                    return true;
                default:
                    return true;
            }
        }
        catch {
            return true;
        }
    }

    /// <summary>
    /// Returns "Deutsch" when the installed UI culture's language is "de" and "English" otherwise.
    /// If reading the culture throws, the error is logged and "Deutsch" is kept.
    /// </summary>
    public static string GetSystemLanguage()
    {
        string language = "Deutsch";

        try {
            if ( CultureInfo.InstalledUICulture.TwoLetterISOLanguageName.Equals( "de", StringComparison.CurrentCultureIgnoreCase ) ) {
                language = "Deutsch";
            } else {
                language = "English";
            }
        }
        catch ( Exception exc ) {
            ErrorLog.Instance.Add( new ErrorLogItem( exc, "" ) );
        }

        return language;
    }

    /// <summary>
    /// The file is written before the registry, so the Run entry follows the StartWithWindows value
    /// just saved.
    /// </summary>
    public void Save()
    {
        new Serializer( AppData.GetAppDataPath( cFileName ) ).Save( this );
        UpdateRegistry();
    }

    /// <summary>
    /// Stores the quoted executable path under the Run key so that paths with spaces start
    /// correctly.
    /// </summary>
    private void UpdateRegistry()
    {
        try {
            RegistryKey key = Registry.CurrentUser.OpenSubKey( @"Software\Microsoft\Windows\CurrentVersion\Run", true );
            if ( key != null ) {
                if ( StartWithWindows ) {
                    key.SetValue( cStartUpProgramName, $"\"{Application.ExecutablePath}\"" );
                }
                else {
                    // DeleteValue throws when the name is absent, so the value is removed only if
                    // it is listed.
                    if ( key.GetValueNames().Contains( cStartUpProgramName ) ) {
                        key.DeleteValue( cStartUpProgramName );
                    }
                }
                key.Close();
            }
        }
        catch ( Exception exc ) {
            // Registry errors are logged and shown to the user, but not rethrown, so Load and Save
            // still finish.
            ErrorLog.Instance.Add( new ErrorLogItem( exc, "" ) );
            MessageBox.Show( $"{SharedGlobalStrings.FehlerBeimZugriffAufDieRegistry}: "+ exc.Message );
        }
    }

    public enum FileDates {
        CurrentDate,
        ReceiptDate
    }
}

}

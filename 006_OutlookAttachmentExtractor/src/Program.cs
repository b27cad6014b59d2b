/*
 * Starts the Windows Forms application and allows only one running instance, detected through a
 * named mutex. It installs handlers for unhandled exceptions, checks that an Outlook COM type can
 * be resolved, and sets the thread culture from the language option so that GlobalStrings messages
 * appear in that language. It then runs the trial and registration check, loads settings and
 * profiles, and runs the main window. The mutex is closed on the duplicate-instance and
 * missing-Outlook returns and after the main window closes.
 */
using OAEShared;
using OutlookAttachmentExtractor.Classes;
using OutlookAttachmentExtractor.Forms;
using System;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("OAE.Tests")]

namespace OutlookAttachmentExtractor
{
  internal static class Program
  {
    /// <summary>
    /// Der Haupteinstiegspunkt für die Anwendung.
    /// </summary>
    [STAThread]
    [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
    private static void Main()
    {
      // Exceptions on the UI thread go to UIThreadException, which lets the user choose whether to
      // exit.
      Application.ThreadException += UIThreadException;
      // CatchException makes Windows Forms raise ThreadException instead of letting UI-thread
      // exceptions end the process.
      Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
      // Exceptions from other threads reach CurrentDomainUnhandledException, which always exits.
      AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;

      bool mutexLocked;
      // The Local\ prefix scopes the name to the current user session, so instances in other
      // sessions are not blocked.
      NamedMutex mutex = new NamedMutex(true, "Local\\IxvidexSoftware.OutlookAttachmentExtractor.exe", out mutexLocked);
      if (!mutexLocked)
      {
        // "Deutsch" selects de-DE and any other value selects en-US. The culture is set before the
        // message so the text is localized.
        string language;
        if (Options.Instance.Language.Equals("Deutsch"))
          language = "de-DE";
        else
          language = "en-US";

        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(language);
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(language);

        MessageBox.Show(GlobalStrings.ProgrammWurdeBereitsGestartet);
        mutex.Close();
        return;
      }
      else
      {
        Type outlookObjectType = null;

        try
        {
          outlookObjectType = Type.GetTypeFromProgID("Outlook.Application");
        }
        catch (NotImplementedException)
        {
          // Without COM (Mono) the Outlook interop assembly the suite ships with stands for it.
          outlookObjectType = typeof(Microsoft.Office.Interop.Outlook.Application);
        }
        catch (Exception exc)
        {
          // The error is logged and the type stays null, so startup ends at the check below.
          ErrorLog.Instance.Add(new ErrorLogItem(exc, ""));
        }

        if (outlookObjectType == null)
        {
          MessageBox.Show(GlobalStrings.OutlookIstAufDiesemPCNichtInstalliertDieProgrammausführungWirdJetztBeendet, GlobalStrings.Fehler, MessageBoxButtons.OK, MessageBoxIcon.Error);
          mutex.Close();
          return;
        }

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        UpgradeManager.PrepareEnvironment();
        string language;
        if (Options.Instance.Language.Equals("Deutsch"))
          language = "de-DE";
        else
          language = "en-US";

        // The culture is captured before it is overridden below, so other code can still reach the
        // system culture.
        IPCInfo.OriginalCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
        System.Globalization.CultureInfo originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(language);
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(language);

        App.Instance.OriginalCulture = originalCulture;

        ((Decryption.Version2.LManager2)App.Instance.LManager).ParseFileContent(AppData.GetAppDataDirectory());

        string tempMsg = null;
        // Falls back to now when Profile.json is missing or its creation time cannot be read.
        DateTime installationDate = DateTime.Now;
        if (System.IO.File.Exists(AppData.GetAppDataPath("Profile.json")))
        {
          try
          {
            installationDate = System.IO.File.GetCreationTime(AppData.GetAppDataPath("Profile.json"));
          }
          catch (Exception)
          { }
        }

        int days = ((Decryption.Version2.LManager2)App.Instance.LManager).GetDaysUsed(AppData.AppNamePlusVersion, installationDate, true);

        // For example, 12 days used shows 18 days remaining, while 30 or more shows the expiry
        // text.
        if (days < 30)
          tempMsg = string.Format(GlobalStrings.EsVerbleibenNochTageZumTesten, 30 - days);
        else
          tempMsg = GlobalStrings.DerTestzeitraumIstAbgelaufenFürDen;

        if (!((Decryption.Version2.LManager2)App.Instance.LManager).Valid)
          MessageBox.Show(tempMsg, "Outlook Attachment Extractor", MessageBoxButtons.OK, MessageBoxIcon.Information);

        // The register form opens only when there is no valid state and the 30-day period is used
        // up. If the state is still not valid after the form closes, Main returns before the main
        // window opens.
        if (!((Decryption.Version2.LManager2)App.Instance.LManager).Valid && (days >= 30))
        {
          using (frmRegister frm = new frmRegister())
          {
            frm.ShowDialog();
          }

          if (!((Decryption.Version2.LManager2)App.Instance.LManager).Valid)
          {
            return;
          }
        }

        App.Instance.LoadSettings();

        try
        {
          // Loading and then saving rewrites the profiles. On failure the error is reported and
          // startup continues.
          Profiles profiles = Profiles.Load();
          profiles.Save();
        }
        catch (Exception exc)
        {
          ErrorLog.Instance.Add(new ErrorLogItem(exc, ""));
          MessageBox.Show(GlobalStrings.FehlerBeimLadenDerProfile);
        }

        App.Instance.LoadProfiles();
        App.Instance.RunProcesses();

        ErrorLog.Instance.ApplicationName = ErrorLog.ApplicationNames.MainWindow;

        Application.Run(new frmMain());
      }
      mutex.Close();
    }

    private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      // The as cast yields null when ExceptionObject is not an Exception.
      ErrorLog.WriteErrorReport(e.ExceptionObject as Exception);
      MessageBox.Show(GlobalStrings.UnerwarteterFehler, GlobalStrings.Fehler, MessageBoxButtons.OK);
      Application.Exit();
    }

    private static void UIThreadException(object sender, System.Threading.ThreadExceptionEventArgs t)
    {
      ErrorLog.WriteErrorReport(t.Exception);
      // OK exits the application; Cancel keeps it running after the report is written.
      if (MessageBox.Show(GlobalStrings.UnerwarteterFehler, GlobalStrings.Fehler, MessageBoxButtons.OKCancel) == DialogResult.OK)
      {
        Application.Exit();
      }
    }
  }
}

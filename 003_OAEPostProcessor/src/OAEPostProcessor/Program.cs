/*
 * Starts the main form and allows only one running instance per session through a named mutex.
 */
using OAEShared;
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace OAEPostProcessor;

internal static class Program
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        var mutex = new NamedMutex(true, "Local\\IxvidexSoftware.OAEPostProcessor.exe", out bool createdNew);

        // When the mutex already existed, another instance is running, so the culture is set from
        // Options to show the notice in German or English, and then the process exits.
        if (!createdNew)
        {
            mutex.Close();
            var culture = Options.Instance.Language.Equals("Deutsch") ? "de-DE" : "en-US";
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            MessageBox.Show(GlobalStrings.InstanzBereitsAktiv);
            return;
        }

        ErrorLog.Instance.ApplicationName = ErrorLog.ApplicationNames.OAEPostProcessor;

        Application.Run(new frmMain());

        // The mutex is held until the main form closes.
        mutex.Close();
    }
}

/*
 * Entry point that installs global error handlers, sets the thread culture from the stored
 * language option, then runs the link processing once and exits.
 */
using OAEShared;
using System;
using System.Windows.Forms;

namespace OAELinkDelegator
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.ThreadException += UIThreadException;
            // Sends exceptions on the UI thread to UIThreadException instead of the default
            // dialog; this must run before any window is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                ErrorLog.Instance.ApplicationName = ErrorLog.ApplicationNames.LinkDelegator;
                string lang;
                // The comparison is exact and case-sensitive, so any other value, including other
                // casings, selects en-US.
                if (Options.Instance.Language.Equals("Deutsch"))
                {
                    lang = "de-DE";
                }
                else
                {
                    lang = "en-US";
                }
                // Both cultures are set before ProcessLink so that its messages and formatting use
                // the chosen language.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lang);
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(lang);

                LinkDelegator.ProcessLink();
            }
            catch (Exception exp)
            {  
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(exp));
            }
        }

        private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // A thrown object that is not an Exception reaches WriteErrorReport as null.
            ErrorLog.WriteErrorReport(e.ExceptionObject as Exception);
            MessageBox.Show(GlobalStringsLinkDelegator.UnerwarteterFehler, GlobalStringsLinkDelegator.Fehler, MessageBoxButtons.OK);
            Application.Exit();
        }

        private static void UIThreadException(object sender, System.Threading.ThreadExceptionEventArgs t)
        {
            ErrorLog.WriteErrorReport(t.Exception);
            // OK exits the application, while Cancel lets it carry on.
            if (MessageBox.Show(GlobalStringsLinkDelegator.UnerwarteterFehler, GlobalStringsLinkDelegator.Fehler, MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                Application.Exit();
            }
        }
    }
}

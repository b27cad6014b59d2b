using OAEShared;
using System;
using System.Windows.Forms;

namespace OAEWatcher;

internal static class Program
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        // One watcher per session; a second copy leaves quietly.
        var mutex = new NamedMutex(true, "Local\\IxvidexSoftware.OAEWatcher.exe", out bool createdNew);

        if (!createdNew)
        {
            mutex.Close();
            return;
        }

        ErrorLog.Instance.ApplicationName = ErrorLog.ApplicationNames.OAEWatcher;

        // The form only hosts the timers: it is created, not shown (Mono maps it despite Opacity 0).
        using (new frmMain())
        {
            Application.Run();
        }

        mutex.Close();
    }
}

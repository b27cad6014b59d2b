using OAEShared;
using System;
using System.Windows.Forms;

namespace OAEProcessor;

internal static class Program
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        // The main window treats the processor as running while this mutex is owned; a second
        // copy leaves quietly.
        var mutex = new NamedMutex(true, "Local\\IxvidexSoftware.OAEProcessor.exe", out bool createdNew);

        if (!createdNew)
        {
            mutex.Close();
            return;
        }

        ErrorLog.Instance.ApplicationName = ErrorLog.ApplicationNames.OAEProcessor;

        // The form only hosts the timers: it is created, not shown (Mono maps it despite Opacity 0).
        using (new frmMain())
        {
            Application.Run();
        }

        mutex.Close();
    }
}

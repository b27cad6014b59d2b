/*
 * Runs as a single shared App that holds the settings, profiles and manager, and keeps one
 * background worker executable alive. The constructor registers a Redemption DLL found beside the
 * exe, creates the profiles and manager, and prepares a 5-second timer that stays off until
 * RunProcesses enables it. Each tick tries a named mutex and starts OAEProcessor.exe when no
 * worker holds it. TerminateProcesses sets the shared IPCInfo shutdown flag and waits until that
 * mutex comes free. RunProcesses and a power resume both clear the IPCInfo flags.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using OAEShared;
using OutlookAttachmentExtractor.Classes;

namespace OutlookAttachmentExtractor {
   /// <summary>
   /// The constructor catches, logs and shows any exception, so a failure part-way through leaves
   /// the later fields unset.
   /// </summary>
   class App {
      public static readonly App Instance = new App();

      public Settings Settings { get; set; }

      public OAELManager LManager { get; set; }

      public Profiles Profiles;

      public bool IsDebugMode { get; set; }

      public System.Globalization.CultureInfo OriginalCulture { get; set; }

      /// <summary>
      /// MinValue makes the first EnsureProcessesAreRunning call pass its 500 ms check.
      /// </summary>
      private DateTime _lastCheckIfProcessesAreRunning = DateTime.MinValue;
      public bool DailyMessageDisplayed = false;

      private System.Windows.Forms.Timer _tmrProcesses;

      private App() {
         try {
            String arguments = "";

            //Registrieren von redemption.dll bzw. redemption64.dll

            if (File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Redemption.dll"))) {
               // regsvr32 runs with /s to register silently; if neither DLL exists it is not run.
               arguments = "/s \"" + Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Redemption.dll") + "\"";
            } else if (File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Redemption64.dll"))) {
               arguments = "/s \"" + Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Redemption64.dll") + "\"";
            }

            // Redemption.dll is tested first, so if both DLLs exist only it is registered; with
            // neither, arguments stays empty and the process is closed without being started.
            Process ps = new Process {
               StartInfo =
               {
                  FileName = "regsvr32.exe",
                  Arguments = arguments,
                  UseShellExecute = false,
                  CreateNoWindow = true,
                  RedirectStandardOutput = true
               }
            };

            if (arguments != "") {
               ps.Start();
               ps.WaitForExit();
            }
            ps.Close();

            this.Profiles = new Profiles();
            this.LManager = new OAELManager();

            Microsoft.Win32.SystemEvents.PowerModeChanged += (s, e) => { if (e.Mode == PowerModes.Resume) { ResetIPC(); } };

            // A Windows Forms timer raises Tick on the UI thread, every 5000 ms once enabled.
            _tmrProcesses = new System.Windows.Forms.Timer {
               Interval = 5000,
               Enabled = false
            };
            _tmrProcesses.Tick += (s, e) => {
               this.EnsureProcessesAreRunning();
            };

         } catch (Exception ex) {
            ErrorLog.Instance.Add(new ErrorLogItem(ex));
            MessageBox.Show(ex.Message);
         }
      }

      /// <summary>
      /// The IPC flags are cleared before the timer starts, so a ShutDownProcesses left true by
      /// TerminateProcesses is gone before the first tick launches a worker.
      /// </summary>
      public void RunProcesses() {
         ResetIPC();
         _tmrProcesses.Enabled = true;
      }

      private static void ResetIPC() {
         IPCInfo.CurrentProcess = IPCInfo.Processes.None;
         IPCInfo.ShutDownProcesses = false;
      }

      /// <summary>
      /// Blocks the calling thread, polling about every 150 ms (100 ms sleep plus up to 50 ms
      /// wait), with no timeout, until the worker mutex can be taken.
      /// </summary>
      public void TerminateProcesses() {
         IPCInfo.ShutDownProcesses = true;

         bool isTerminated = true;

         do {
            System.Threading.Thread.Sleep(100);

            isTerminated = true;

            using (NamedMutex m = new NamedMutex(false, @"Local\IxvidexSoftware.OAEProcessor.exe")) {
               try {
                  // A wait that throws is logged and leaves isTerminated true, which ends the
                  // loop.
                  if (m.WaitOne(50, true) == false) {
                     isTerminated = false;
                  }
               } catch (Exception ex) {
                  ErrorLog.Instance.Add(new ErrorLogItem(ex));
               }
            }

         } while (!isTerminated);
      }
      public void EnsureProcessesAreRunning() {
         // Calls within 500 ms of the last recorded check return at once.
         if ((DateTime.Now - _lastCheckIfProcessesAreRunning).TotalMilliseconds < 500) {
            return;
         }

         try {
            // Getting the named mutex means no worker holds it, so it is given up again and a new
            // OAEProcessor.exe is started, which takes it; held by a worker, nothing happens.
            using (NamedMutex m = new NamedMutex(false, @"Local\IxvidexSoftware.OAEProcessor.exe")) {
               if (m.WaitOne(50, true)) {
                  ProcessStartInfo procInfo = new ProcessStartInfo {
                     CreateNoWindow = false,
                     UseShellExecute = false,
                     WindowStyle = ProcessWindowStyle.Hidden,
                     // Beside this exe: Mono runs a relative name only from the current folder or PATH, and only with the exec bit.
                     FileName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "OAEProcessor.exe")
                  };

                  m.Close();
                  Process.Start(procInfo);
               }
            }

         } catch (Exception ex) {
            // Failures are only logged, and the next timer tick tries again.
            ErrorLog.Instance.Add(new ErrorLogItem(ex));
         }
      }
      
      public void LoadSettings() {
         this.Settings = Settings.Load();
      }
      public void LoadProfiles() {
         this.Profiles = OAEShared.Profiles.Load();
      }

      /// <summary>
      /// Until LoadProfiles runs, this saves the empty Profiles created in the constructor.
      /// </summary>
      public void SaveProfiles() {
         this.Profiles.Save();
      }
   }
}

/*
 * One shared instance listens for the end of the Windows session. When it ends, IsShuttingDown is
 * set and OnShuttingDown is invoked with the event's sender and arguments.
 */
using Microsoft.Win32;
using System;

namespace OAEShared
{
    public class ShutdownWatcher
    {
        public static readonly ShutdownWatcher Instance = new ShutdownWatcher();

        public bool IsShuttingDown { get; private set; }

        /// <summary>
        /// This is a delegate property, so assigning it replaces any handler set earlier.
        /// </summary>
        public EventHandler OnShuttingDown { get; set; }

        public ShutdownWatcher()
        {
            SystemEvents.SessionEnded += OnSessionEnded;
        }

        ~ShutdownWatcher()
        {
            // The finalizer removes the handler from SystemEvents.SessionEnded.
            SystemEvents.SessionEnded -= OnSessionEnded;
        }

        private void OnSessionEnded(object sender, SessionEndedEventArgs e)
        {
            this.IsShuttingDown = true;
            OnShuttingDown?.Invoke(sender, e);
        }
    }
}

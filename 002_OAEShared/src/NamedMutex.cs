using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace OAEShared
{
    /// <summary>
    /// Stands in for a named System.Threading.Mutex, which Mono does not share between processes:
    /// owning it means holding a lock on the per-user file
    /// %APPDATA%\Ixvidex Software\Outlook Attachment Extractor\Mutex\&lt;name&gt;.lock (e.g.
    /// Local_IxvidexSoftware.OAEProcessor.exe.lock). The system drops the lock when its process
    /// ends. Only the members the programs use.
    /// </summary>
    public sealed class NamedMutex : IDisposable
    {
        private static readonly string cDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Ixvidex Software", "Outlook Attachment Extractor", "Mutex");

        private readonly string _fileName;

        /// <summary>
        /// Open while this object owns the mutex.
        /// </summary>
        private FileStream _stream;

        public NamedMutex(bool initiallyOwned, string name) : this(initiallyOwned, name, out _)
        {
        }

        /// <summary>
        /// createdNew is false when another process owns the mutex; with initiallyOwned this object
        /// owns it when createdNew is true.
        /// </summary>
        public NamedMutex(bool initiallyOwned, string name, out bool createdNew)
        {
            // Characters other than letters, digits and dots become "_" (the backslash too, which
            // MONO_IOMAP would take for a folder separator).
            _fileName = Path.Combine(cDirectory, string.Concat(name.Select(c => char.IsLetterOrDigit(c) || c == '.' ? c : '_')) + ".lock");
            Directory.CreateDirectory(cDirectory);

            createdNew = TryLock();
            if (createdNew && !initiallyOwned)
                Close();
        }

        /// <summary>
        /// Waits up to millisecondsTimeout (-1: without end) for the mutex; true when this object
        /// owns it. exitContext is ignored.
        /// </summary>
        public bool WaitOne(int millisecondsTimeout, bool exitContext)
        {
            var watch = Stopwatch.StartNew();
            while (!TryLock())
            {
                if (millisecondsTimeout != Timeout.Infinite && watch.ElapsedMilliseconds >= millisecondsTimeout)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        private bool TryLock()
        {
            if (_stream != null)
                return true;

            var stream = new FileStream(_fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
            try
            {
                stream.Lock(0, 1);
                _stream = stream;
                return true;
            }
            catch (IOException)
            {
                stream.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Gives the mutex up, if owned.
        /// </summary>
        public void Close()
        {
            _stream?.Dispose();
            _stream = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}

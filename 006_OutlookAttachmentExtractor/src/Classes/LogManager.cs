/*
 * Holds the four status-filtered log lists behind the shared Instance, which is read from
 * LogSettings.json in the app data folder or created fresh. A one-second Windows Forms timer calls
 * CheckForUpdate. That method reloads the lists only when a processing time stamp published
 * through IPCInfo or the chosen log process type has changed, then refreshes the cached
 * last-extraction text and raises OnUpdate. The timer starts disabled and is switched on only at
 * the end of CheckForUpdate, so one explicit call is needed to begin polling.
 */
using Newtonsoft.Json;
using OAEShared;
using System;
using System.Linq;
using static OAEShared.IPCInfo;

namespace OutlookAttachmentExtractor.Classes
{
    /// <summary>
    /// Verwaltet die Inhalte der Protokoll-Items
    /// </summary>
    public class LogManager
    {        
        public static readonly LogManager Instance = Load();
                
        [JsonIgnore]
        System.Windows.Forms.Timer _tmrUpdate;

        public event EventHandler OnUpdate;

        public LogSuccessItems LogSuccessItems { get; set; }
        public LogFailedItems LogFailedItems { get; set; }
        public LogNoMatchItems LogNoMatchItems { get; set; }
        public LogNotOverwrittenItems LogNotOverwrittenItems { get; set; }


        /// <summary>
        /// An empty value means not yet computed, because ComputeLastExtractionData never produces
        /// an empty string.
        /// </summary>
        string _lastExtractionDate = "";

        const string cFileName = "LogSettings.json";

        public LogManager()
        {            
            // Objekte müssen auf jeden Fall instanziert werden
            LogSuccessItems = new LogSuccessItems();
            LogFailedItems = new LogFailedItems();
            LogNoMatchItems = new LogNoMatchItems();
            LogNotOverwrittenItems = new LogNotOverwrittenItems();

            _tmrUpdate = new System.Windows.Forms.Timer() { Interval = 1000 };
            _tmrUpdate.Tick += _tmrUpdate_Tick;            
        }

        static LogManager Load()
        {            
            new Serializer(AppData.GetAppDataPath(cFileName)).Load(out LogManager lm);
            // Falls back to a new manager with four empty lists when Load yields none.
            if (lm == null)
            {
                lm = new LogManager();
            }
            return lm;
        }

        public void Save()
        {
            new Serializer(AppData.GetAppDataPath(cFileName)).Save(this);
        }

        /// <summary>
        /// The -1 start values make the first check reload unless a published stamp is itself -1;
        /// ResetTimestamps forces the same, but keeps the cached process type.
        /// </summary>
        [JsonIgnore]
        private long _lastTimeStampRegular = -1;
        [JsonIgnore]
        private long _lastTimeStampSubsequent = -1;
        [JsonIgnore]
        private int _lastProcessType = -1;
        public void ResetTimestamps()
        {
            _lastTimeStampRegular = -1;
            _lastTimeStampSubsequent = -1;
        }

        private void _tmrUpdate_Tick(object sender, EventArgs e)
        {
            // Polls in every state, so the lists also refresh after a processor's last save of a
            // run; CheckForUpdate reloads only when a new log time stamp was published.
            CheckForUpdate();
        }
        
        public void CheckForUpdate()
        {
            // Switching the timer off here and on again at the end restarts its interval, so the
            // next tick comes a full second after this check finishes.
            _tmrUpdate.Enabled = false;

            var regTS = IPCInfo.LastProcessedRegularly;
            var subTS = IPCInfo.LastProcessedSubsequently;
            bool bUpdated = false;
            if (regTS != _lastTimeStampRegular || 
                subTS != _lastTimeStampSubsequent || 
                (int)App.Instance.Settings.LogProcessType != _lastProcessType)
            {                                
                // The && chain short-circuits. If one list's Update returns false, the later lists
                // are skipped, bUpdated stays false and the cached stamps keep their old values,
                // so the next tick tries again.
                bUpdated = LogSuccessItems.Update() && 
                    LogFailedItems.Update() && 
                    LogNoMatchItems.Update() && 
                    LogNotOverwrittenItems.Update();

                if(bUpdated)
                {
                    // Recomputed first, so the handlers show the new last extraction.
                    ComputeLastExtractionData();
                    OnUpdate?.Invoke(this, EventArgs.Empty);
                }
            }

            // Stamps are stored only after a complete reload.
            if (bUpdated)
            {                
                _lastTimeStampRegular = regTS;
                _lastTimeStampSubsequent = subTS;
                _lastProcessType = (int)App.Instance.Settings.LogProcessType;
            }

            _tmrUpdate.Enabled = true;
        }

        public string GetLastExtractionData()
        {
            // After the first call, only ComputeLastExtractionData, run by CheckForUpdate after a
            // reload, changes the cached text.
            if (string.IsNullOrEmpty(_lastExtractionDate))
            {
                ComputeLastExtractionData();
            }
            return _lastExtractionDate;
        }

        // Bestimmt den Tag & den Profilnamen des letzten Verarbeitungslaufes
        public void ComputeLastExtractionData()
        {
            string lastExtractionDate = "-";
            var items = ProcessedItems.Load(true, ProcessedItem.ItemProcessType.Regular).Items
                .Union(ProcessedItems.Load(true, ProcessedItem.ItemProcessType.Subsequent).Items)
                .Where(i => i.ProcessStatus == ProcessedItem.ItemProcessStatus.Success
                    || i.ProcessStatus == ProcessedItem.ItemProcessStatus.NotOverwritten)
                .OrderByDescending(i => i.ProcessedDate)
                .ToList();
            if (items.Any())
            {
                // For example, a newest item from profile Work gives the date in the original
                // culture, then two spaces and [Work]; with no matching items the text stays -.
                lastExtractionDate = items.First().ProcessedDate.ToString(App.Instance.OriginalCulture) + "  [" + items.First().ProfileName + "]";
            }

            // Doubles each & so that Windows Forms controls, which treat & as a mnemonic prefix,
            // show it literally: A&B becomes A&&B.
            _lastExtractionDate = lastExtractionDate.Replace("&", "&&");
        }
    }   
    
    public class LogSuccessItems : LogItems
    {
        /// <summary>
        /// Each subclass only sets the status its list stands for and the localized label passed to
        /// the base GetCountFormatted overload.
        /// </summary>
        public LogSuccessItems()
        {
            ProcessStatus = ProcessedItem.ItemProcessStatus.Success;
        }

        public string GetCountFormatted()
        {
            return GetCountFormatted(GlobalStrings.ErfolgreichGespeichert);
        }
    }

    public class LogFailedItems : LogItems
    {
        public LogFailedItems()
        {
            ProcessStatus = ProcessedItem.ItemProcessStatus.Error;
        }

        public string GetCountFormatted()
        {
            return GetCountFormatted(GlobalStrings.Fehlgeschlagen);
        }
    }

    public class LogNoMatchItems : LogItems
    {
        public LogNoMatchItems()
        {
            ProcessStatus = ProcessedItem.ItemProcessStatus.NoMatch;
        }

        public string GetCountFormatted()
        {
            return GetCountFormatted(GlobalStrings.KeinTreffer);
        }
    }

    public class LogNotOverwrittenItems : LogItems
    {
        public LogNotOverwrittenItems()
        {
            ProcessStatus = ProcessedItem.ItemProcessStatus.NotOverwritten;
        }

        public string GetCountFormatted()
        {
            return GetCountFormatted(GlobalStrings.NichtÜberschrieben);
        }
    }

}

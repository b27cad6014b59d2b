/*
 * Holds one profile's settings: general fields plus folder, filter, storage, execution and zip
 * managers. Every property has an initializer, so a new Profile() is the default template.
 * GetValuesForCSVExport uses such a template to export only values that differ from the defaults.
 * The name is always included. Each manager then adds its own entries, and entries with empty
 * values are dropped.
 */
using Newtonsoft.Json;
using OAEShared.CSV;
using System;
using System.Collections.Generic;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OAEShared
{
    [Serializable]
    [System.Runtime.Remoting.Contexts.Synchronization]
    public class Profile
    {
        public FolderManager FolderManager { get; set; } = new FolderManager();
        public Filter Filter { get; set; } = new Filter();
        public string Name { get; set; } = SharedGlobalStrings.NeuesProfil;
        public string Comment { get; set; } = "";
        public string PreviewFilename { get; set; } = SharedGlobalStrings.Dateiname;
        public string PreviewSubject { get; set; } = SharedGlobalStrings.Betreff;
        /// <summary>
        /// Still read from stored JSON; Profiles.ImportLastApplicationTime moves its value into
        /// Status.
        /// </summary>
        [Obsolete] public DateTime LastApplicationTime { get; set; } = DateTime.MinValue;
        public ProfileStatus Status { get; set; } = new ProfileStatus();
        public DateTime CreationTime { get; set; } = DateTime.MinValue;
        public bool Active { get; set; } = true;
        public StorageManager StorageManager { get; set; } = new StorageManager();
        public ExecutionManager ExecutionManager { get; set; } = new ExecutionManager();
        public ZipManager ZipManager { get; set; } = new ZipManager();

        /// <summary>
        /// Eindeutige Id
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();


        public Dictionary<ColumnInfo.ProfileProperties, string> GetValuesForCSVExport()
        {
            // A fresh instance gives the default values to compare against.
            Profile profileDefaults = new Profile();
            Dictionary<ColumnInfo.ProfileProperties, string> temp = new
               Dictionary<ColumnInfo.ProfileProperties, string> {
                   {ColumnInfo.ProfileProperties.GeneralName, Name }
               };

            if (!string.Equals(this.Comment, profileDefaults.Comment))
                temp.Add(ColumnInfo.ProfileProperties.GeneralComment, this.Comment);

            if (!string.Equals(this.PreviewFilename, profileDefaults.PreviewFilename))
                temp.Add(ColumnInfo.ProfileProperties.PreviewFilename, this.PreviewFilename);

            if (!string.Equals(this.PreviewSubject, profileDefaults.PreviewSubject))
                temp.Add(ColumnInfo.ProfileProperties.PreviewSubject, this.PreviewSubject);

            // Since Active defaults to true, it is exported only when false.
            if (!this.Active.Equals(profileDefaults.Active))
                temp.Add(ColumnInfo.ProfileProperties.GeneralActive, Importer.GetBoolAsString(this.Active));

            // All managers add to the same dictionary. Dictionary.Add throws if two of them use
            // the same key.
            IAddValuesForCSVExport[] managersForExport = new IAddValuesForCSVExport[] {
                this.FolderManager, this.Filter, this.StorageManager, this.ExecutionManager, this.ZipManager
            };

            foreach (var mngr in managersForExport)
                mngr.AddValuesForCSVExport(temp);

            var dictToReturn = new Dictionary<ColumnInfo.ProfileProperties, string>();

            // Drops null or empty values, so even an empty name is left out of the result.
            foreach (ColumnInfo.ProfileProperties prop in temp.Keys)
            {
                if(!string.IsNullOrEmpty(temp[prop]))
                    dictToReturn.Add(prop, temp[prop]);
            }

            return dictToReturn;
        }

    }
}

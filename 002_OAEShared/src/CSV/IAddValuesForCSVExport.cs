using System.Collections.Generic;

namespace OAEShared.CSV
{
    /// <summary>
    /// A part of a profile that writes its settings as CSV columns. Implementations add only
    /// values that differ from a fresh instance; Dictionary.Add throws on a key already present.
    /// Importer parses the same strings back.
    /// </summary>
    public interface IAddValuesForCSVExport
    {
        void AddValuesForCSVExport(Dictionary<ColumnInfo.ProfileProperties, string> dictValues);
    }
}

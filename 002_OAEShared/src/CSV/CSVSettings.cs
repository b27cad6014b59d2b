namespace OAEShared
{
    /// <summary>
    /// How Importer.ReadFromCSVFile reads a file.
    /// </summary>
    public class CSVSettings
    {
        public char Delimiter { get; set; } = ';';

        /// <summary>
        /// Read as a data row all the same: the import form skips and greys it itself.
        /// </summary>
        public bool FirstRowContainsCaptions { get; set; }

        public string FileName { get; set; } = "";
    }
}

namespace OutlookAttachmentExtractor
{
    /// <summary>
    /// Web pages opened with Process.Start: ordering a licence, the online help and the download of
    /// a newer version. The host is the one UpdateManager reads its version list from.
    /// </summary>
    public static class Urls
    {
        private const string cPrefix = "https://updates.example/";

        public static string Order { get; } = cPrefix + "bestellen.aspx";

        public static string Help { get; } = cPrefix + "help/start.aspx";

        public static string Download { get; } = cPrefix + "downloads/";
    }
}

namespace OAEShared
{
    /// <summary>
    /// What OAELinkDelegator does when the user opens a link file (.attlnk) that replaced an
    /// extracted attachment (Options.LinkDelegationTask).
    /// </summary>
    public static class LinkDelegation
    {
        public enum Tasks
        {
            /// <summary>Show the selection menu.</summary>
            Ask,
            OpenFile,
            /// <summary>Select the extracted file in Explorer.</summary>
            ShowInExplorer,
            /// <summary>Put the file back into the mail as an attachment.</summary>
            RestoreAttachment
        }
    }
}

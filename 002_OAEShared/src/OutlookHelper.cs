/*
 * Resolves a backslash-separated Outlook folder path to a Folder by looking up the first segment
 * among the namespace's top-level folders and then walking down one subfolder per segment. After
 * the split, the placeholders "%2F" and "%5C" inside each segment are turned back into "/" and
 * "\", so a folder name containing a separator survives the split. After each lookup,
 * GetFolderFromPath forces two rounds of garbage collection and finalization. The class also holds
 * three copies of a filter that matches a message class equal to 'IPM' or starting with 'IPM.Note'
 * or 'IPM.Mail'.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Threading;
namespace OAEShared
{
    public static class OutlookHelper
    {
        public const string cPlaceholderBackslash = "%5C";
        public const string cPlaceholderSlash = "%2F";
        public const string cMessageClassFilterO = "@SQL=\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" = 'IPM' or \"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Note%' or \"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Mail%'";
        public const string cMessageClassFilterRDO = "\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" = 'IPM' or \"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Note%' or \"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Mail%'";
        private const string cMessageClassFilter = "\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" = 'IPM' or \"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Note%' or \"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Mail%'";

        public static void CollectWithPause()
        {
            Collect();
            // Gives a 15 ms pause after the collection before the caller continues.
            Thread.Sleep(15);
        }

        public static void Collect()
        {
            // Two collect and finalize rounds: objects freed by finalizers in the first round can
            // only be reclaimed in the second.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        public static Folder GetFolderFromPath(NameSpace outlookNameSpace, string folderPath)
        {
            // May be null when any segment is not found or the lookup throws.
            Folder folder = GetFolder(outlookNameSpace, folderPath);
            Collect();
            return folder;
        }

        private static Folder GetFolder(NameSpace outlookNameSpace, string folderPath)
        {
            try
            {
                // trim leading \\
                folderPath = GetFolderPathWithoutLeadingBackslash(folderPath);
                char[] PathSeparator = "\\".ToCharArray();
                // Example: "\\Mailbox\Inbox\A%2FB" is trimmed to "Mailbox\Inbox\A%2FB" and yields
                // the segments "Mailbox", "Inbox" and "A/B".
                string[] ArrayFolderNames = folderPath.Split(PathSeparator);

                for (int i = 0; i < ArrayFolderNames.Length; i++)
                    ArrayFolderNames[i] = ArrayFolderNames[i].Replace(cPlaceholderSlash, "/").Replace(cPlaceholderBackslash, "\\");

                // The first segment must name a top-level folder of the namespace; a lookup that
                // throws is logged in the catch below and also yields null.
                Folder folder = outlookNameSpace.Folders[ArrayFolderNames[0]] as Folder;
                if (folder == null)
                    return null;
                else
                {
                    // A single-segment path matches the top-level folder's own path, so it is
                    // returned without walking; the comparison ignores case.
                    if (GetFolderPathWithoutLeadingBackslash(folder.FolderPath).Equals(folderPath, StringComparison.CurrentCultureIgnoreCase))
                        return folder;
                    else
                    {
                        // Walks from the second segment to the last, each step searching only
                        // within the folder found by the previous step.
                        for (int i = 1; i <= ArrayFolderNames.GetUpperBound(0); i++)
                        {
                            folder = folder.Folders[ArrayFolderNames[i]] as Folder;
                            if (folder == null)
                                return (null);
                        }
                    }
                    return folder;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
                return null;
            }
        }

        public static string GetFolderPathWithoutLeadingBackslash(string folderPath)
        {
            // Recursive, so every leading backslash is removed: "\\A\B" becomes "A\B".
            if (folderPath.StartsWith("\\"))
                return GetFolderPathWithoutLeadingBackslash(folderPath.Remove(0, 1));
            return folderPath;
        }
    }
}

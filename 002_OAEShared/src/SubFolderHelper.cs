/*
 * Collects the paths of mail folders to process, either from each profile's checked folders or
 * from a plain list, through the Outlook object model (the methods ending in O) or through
 * Redemption (those ending in RDO). Each call keeps a dictionary from path to SubfolderReadStates.
 * A folder that includes subfolders is expanded level by level: each child found is added as
 * NotYetRead and listed in a later round, until its tree has no NotYetRead entry. Paths join
 * folder names with backslashes, with separators inside names escaped, and the dictionary's keys
 * are returned. OutlookHelper.Collect is called at fixed counts throughout.
 */
namespace OAEShared
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Microsoft.Office.Interop.Outlook;

    using Redemption;

    using static OAEShared.Importer;
    using Exception = System.Exception;
    using Folder = Microsoft.Office.Interop.Outlook.Folder;

    public static class SubFolderHelper
    {
        /// <summary>
        /// NotYetRead marks a folder whose children have not been listed yet; the expansion loop
        /// runs while any entry of the expanded folder's tree is still NotYetRead.
        /// </summary>
        public enum SubfolderReadStates { Read, NotYetRead }

        /// <summary>
        /// A folder is handled when it is new, or when it is still unexpanded and this profile
        /// includes subfolders. So a folder first listed flat by one profile is still expanded for
        /// a later one, while an expanded folder is skipped.
        /// </summary>
        public static List<string> GetFolderPathsO(NameSpace nameSpace, List<Profile> profiles)
        {
            Dictionary<string, SubfolderReadStates> folderPaths = new Dictionary<string, SubfolderReadStates>();

            int i = 0;
            foreach (var profile in profiles)
            {
                foreach (string folderPath in profile.FolderManager.CheckedFoldersList)
                {
                    var recursively = profile.FolderManager.IncludingSubFolders;
                    if (!folderPaths.ContainsKey(folderPath) || folderPaths[folderPath] == SubfolderReadStates.NotYetRead && recursively)
                    {
                        AddFolder(nameSpace, folderPaths, folderPath, recursively, SubfolderReadStates.NotYetRead);

                        // i is tested before it increments, so this is true for the 1st, 11th,
                        // 21st and so on handled folder, and true every time for recursive
                        // folders.
                        if (i++ % 10 == 0 || recursively)
                        {
                            OutlookHelper.Collect();
                        }
                    }
                }
            }
            return folderPaths.Keys.ToList();
        }

        /// <summary>
        /// Same rule as the profile overload, with one subfolder setting for the whole list; a path
        /// given twice appears once in the result.
        /// </summary>
        public static List<string> GetFolderPathsO(NameSpace nameSpace, List<string> folderPaths, bool readSubFolders)
        {
            Dictionary<string, SubfolderReadStates> folderPathDict = new Dictionary<string, SubfolderReadStates>();

            int i = 0;
            foreach (string folderPath in folderPaths)
            {
                if (!folderPathDict.ContainsKey(folderPath) || folderPathDict[folderPath] == SubfolderReadStates.NotYetRead && readSubFolders)
                {
                    AddFolder(nameSpace, folderPathDict, folderPath, readSubFolders, SubfolderReadStates.NotYetRead);

                    if (i++ % 10 == 0 || readSubFolders)
                    {
                        OutlookHelper.Collect();
                    }
                }
            }
            return folderPathDict.Keys.ToList();
        }

        private static void AddFolder(NameSpace nameSpace, Dictionary<string, SubfolderReadStates> folderPathDict, string folderPath, bool readSubfolders, SubfolderReadStates checkState)
        {
            if (!folderPathDict.ContainsKey(folderPath))
            {
                folderPathDict.Add(folderPath, checkState);
            }

            if (readSubfolders)
            {
                int i = 0;
                // Breadth-first expansion of this folder's tree: every newly found subfolder is
                // added as NotYetRead and then picked up in a later round. Other folders, listed
                // without their subfolders, are left as they are.
                while (folderPathDict.Any(p => IsNotYetReadInTree(p, folderPath)))
                {
                    // Takes a snapshot list because the loop body adds to the dictionary, and
                    // changing a Dictionary while enumerating it throws.
                    var notYetLoadedFolders = folderPathDict.Where(p => IsNotYetReadInTree(p, folderPath)).Select(p => p.Key).ToList();
                    if (notYetLoadedFolders.Any())
                    {
                        foreach (var notYetLoadedFolder in notYetLoadedFolders)
                        {
                            AddSubfoldersFromFolder(nameSpace, notYetLoadedFolder, folderPathDict);

                            // i runs across all rounds of this expansion, so this collects on the
                            // 1st, 6th, 11th and so on folder read.
                            if (i++ % 5 == 0)
                            {
                                OutlookHelper.Collect();
                            }
                        }
                        OutlookHelper.Collect();
                    }
                }
            }
        }

        /// <summary>
        /// True for a folder of folderPath's tree, folderPath itself included, whose children have
        /// not been listed yet.
        /// </summary>
        private static bool IsNotYetReadInTree(KeyValuePair<string, SubfolderReadStates> p, string folderPath)
        {
            // The added backslash keeps a sibling such as '\\S\Inbox2' out of the tree of
            // '\\S\Inbox'; the comparison ignores case.
            return p.Value == SubfolderReadStates.NotYetRead && (p.Key == folderPath || p.Key.StartsWith(folderPath + @"\", StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Marks the folder Read before reading it, so a folder that cannot be found, or that
        /// throws, is not retried and the expansion loop in AddFolder still ends. Errors are logged
        /// with the folder path.
        /// </summary>
        private static void AddSubfoldersFromFolder(NameSpace nameSpace, string folderPath, Dictionary<string, SubfolderReadStates> folderPathDict)
        {
            try
            {
                folderPathDict[folderPath] = SubfolderReadStates.Read;

                if (OutlookHelper.GetFolderFromPath(nameSpace, folderPath) is Folder folder)
                {
                    var folders = folder.Folders;

                    // Outlook collections are 1-based, hence 1 to Count.
                    for (int i = 1; i <= folders.Count; i++)
                    {
                        AddSubfolder(folders, i, folderPathDict);

                        if (i % 10 == 0)
                        {
                            OutlookHelper.Collect();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex, folderPath));
            }
        }

        /// <summary>
        /// Escapes separators inside a single folder name, so that name is not split when paths are
        /// joined with backslashes; ReplaceEntitiesWithSlashes undoes it. Example: 'A/B' becomes
        /// 'A%2FB'.
        /// </summary>
        public static string ReplaceSlashesWithEntities(this string s)
        {
            return s.Replace(@"/", @"%2F").Replace(@"\", @"%5C");
        }

        public static string ReplaceEntitiesWithSlashes(this string s)
        {
            return s.Replace(@"%2F", @"/").Replace(@"%5C", @"\");
        }

        /// <summary>
        /// Builds the child's full path by walking Parent upward while it is still a Folder,
        /// putting each escaped name in front, and finally prefixes '\\'. Example: a child 'A/B'
        /// under Inbox, with 'Box' as the topmost Folder, gives '\\Box\Inbox\A%2FB'.
        /// </summary>
        private static void AddSubfolder(Folders folders, int index, Dictionary<string, SubfolderReadStates> folderPathDict)
        {
            try
            {
                if (folders[index] is Folder subfolder)
                {
                    var path = ReplaceSlashesWithEntities(subfolder.Name);

                    for (Folder parent = subfolder.Parent; parent != null; parent = parent.Parent as Folder)
                    {
                        path = ReplaceSlashesWithEntities(parent.Name) + @"\" + path;
                    }

                    path = @"\\" + path;

                    // An existing entry keeps its state, so a folder that was already read is not
                    // queued again.
                    if (!folderPathDict.ContainsKey(path))
                    {
                        folderPathDict.Add(path, SubfolderReadStates.NotYetRead);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex, ""));
            }
        }

        /// <summary>
        /// Same selection rule as GetFolderPathsO. folderPathWithEntitiesDict lives for the whole
        /// call and maps each Redemption FolderPath to the path as written in the result, so a
        /// child's path can be built from its parent's entry.
        /// </summary>
        public static List<string> GetFolderPathsRDO(RDOSession session, List<Profile> profiles)
        {
            Dictionary<string, SubfolderReadStates> folderPathDict = new Dictionary<string, SubfolderReadStates>();
            Dictionary<string, string> folderPathWithEntitiesDict = new Dictionary<string, string>();

            int i = 0;
            foreach (var profile in profiles)
            {
                foreach (string folderPath in profile.FolderManager.CheckedFoldersList)
                {
                    var recursively = profile.FolderManager.IncludingSubFolders;
                    if (!folderPathDict.ContainsKey(folderPath) || folderPathDict[folderPath] == SubfolderReadStates.NotYetRead && recursively)
                    {
                        AddFolderRDO(session, folderPathDict, folderPathWithEntitiesDict, folderPath, recursively, SubfolderReadStates.NotYetRead);

                        if (i++ % 10 == 0 || recursively)
                        {
                            OutlookHelper.Collect();
                        }
                    }
                }
            }
            return folderPathDict.Keys.ToList();
        }

        /// <summary>
        /// List variant of GetFolderPathsRDO, with one subfolder setting for all paths and the same
        /// entity map shared across them.
        /// </summary>
        public static List<string> GetFolderPathsRDO(RDOSession session, List<string> folderPaths, bool readSubFolders)
        {
            Dictionary<string, SubfolderReadStates> folderPathDict = new Dictionary<string, SubfolderReadStates>();
            Dictionary<string, string> folderPathWithEntitiesDict = new Dictionary<string, string>();

            int i = 0;
            foreach (string folderPath in folderPaths)
            {
                if (!folderPathDict.ContainsKey(folderPath) || folderPathDict[folderPath] == SubfolderReadStates.NotYetRead && readSubFolders)
                {
                    AddFolderRDO(session, folderPathDict, folderPathWithEntitiesDict, folderPath, readSubFolders, SubfolderReadStates.NotYetRead);

                    if (i++ % 10 == 0 || readSubFolders)
                    {
                        OutlookHelper.Collect();
                    }
                }
            }
            return folderPathDict.Keys.ToList();
        }

        /// <summary>
        /// Unlike AddFolder, it records the starting folder's FolderPath against the caller's
        /// folderPath before expanding. AddSubfolderRDO relies on this entry to prefix the folder's
        /// children.
        /// </summary>
        private static void AddFolderRDO(RDOSession session, Dictionary<string, SubfolderReadStates> folderPathDict, Dictionary<string, string> folderPathWithEntitiesDict, string folderPath, bool readSubfolders, SubfolderReadStates checkState)
        {
            if (!folderPathDict.ContainsKey(folderPath))
            {
                folderPathDict.Add(folderPath, checkState);
            }

            if (readSubfolders)
            {
                var folder = session.GetFolderFromPath(folderPath) as RDOFolder2;
                if (folder != null)
                {
                    // Hack to resolve 8004010f on some Folders by using EntityIDs for Folders instead of names
                    if (!folderPathWithEntitiesDict.ContainsKey(folder.FolderPath))
                    { 
                        folderPathWithEntitiesDict.Add(folder.FolderPath, folderPath);
                    }
                }

                int i = 0;
                // Only this folder's tree is expanded, as in AddFolder.
                while (folderPathDict.Any(p => IsNotYetReadInTree(p, folderPath)))
                {
                    var notYetLoadedFolders = folderPathDict.Where(p => IsNotYetReadInTree(p, folderPath)).Select(p => p.Key).ToList();
                    if (notYetLoadedFolders.Any())
                    {
                        foreach (var notYetLoadedFolder in notYetLoadedFolders)
                        {
                            AddSubfoldersFromFolderRDO(session, notYetLoadedFolder, folderPathDict, folderPathWithEntitiesDict);

                            if (i++ % 5 == 0)
                            {
                                OutlookHelper.Collect();
                            }
                        }
                        OutlookHelper.Collect();
                    }
                }
            }
        }

        /// <summary>
        /// Marks the folder Read first, as AddSubfoldersFromFolder does, and returns quietly when
        /// the path resolves to no folder.
        /// </summary>
        private static void AddSubfoldersFromFolderRDO(RDOSession session, string folderPath, Dictionary<string, SubfolderReadStates> folderPathDict, Dictionary<string, string> folderPathWithEntitiesDict)
        {
            try
            {
                folderPathDict[folderPath] = SubfolderReadStates.Read;

                var folder = session.GetFolderFromPath(folderPath);
                if (folder == null)
                {
                    return;
                }

                // Records the path of each expanded folder for its children.
                if (folder is RDOFolder2 folder2 && !folderPathWithEntitiesDict.ContainsKey(folder2.FolderPath))
                {
                    folderPathWithEntitiesDict.Add(folder2.FolderPath, folderPath);
                }

                var folders = folder.Folders;

                for (int i = 1; i <= folders.Count; i++)
                {
                    AddSubfolderRDO(folders, i, folderPathDict, folderPathWithEntitiesDict);

                    if (i % 10 == 0)
                    {
                        OutlookHelper.Collect();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex, folderPath));
            }
        }

        /// <summary>
        /// Builds the child path from the parent's entry in folderPathWithEntitiesDict plus the
        /// child's escaped name, and records the child so its own children can do the same. A
        /// parent FolderPath that is missing makes the indexer throw KeyNotFoundException, which is
        /// logged, and that child is skipped. Example: parent entry '\\Box\Inbox' and child 'A/B'
        /// give '\\Box\Inbox\A%2FB'.
        /// </summary>
        private static void AddSubfolderRDO(RDOFolders folders, int index, Dictionary<string, SubfolderReadStates> folderPathDict, Dictionary<string, string> folderPathWithEntitiesDict)
        {
            try
            {
                if (folders[index] is RDOFolder2 subfolder)
                {
                    var path = ReplaceSlashesWithEntities(subfolder.Name);

                    var parent = subfolder.Parent as RDOFolder2;
                    if (parent != null)
                    {
                        path = folderPathWithEntitiesDict[parent.FolderPath] + @"\" + path;
                        
                        if (!folderPathWithEntitiesDict.ContainsKey(subfolder.FolderPath))
                        {
                            folderPathWithEntitiesDict.Add(subfolder.FolderPath, path);
                        }
                    }

                    if (!folderPathDict.ContainsKey(path))
                    {
                        folderPathDict.Add(path, SubfolderReadStates.NotYetRead);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex, ""));
            }
        }
    }
}

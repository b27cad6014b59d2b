/*
 * Fills a WinForms TreeView with Outlook mail folders, either through the Outlook object model or
 * through a Redemption RDO session bound to Outlook's MAPI session, chosen by
 * Options.Instance.UseRedemption. Root nodes carry each top-level folder's full path. A folder
 * with subfolders gets one empty placeholder child, and AddChildNodes later rebuilds the expanded
 * node's path from its ancestors and adds its subfolders by name. Per-folder failures are logged
 * to ErrorLog and skipped. The instance side holds the user's checked folders and subfolder flag,
 * exported to CSV only when they differ from the defaults.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;
using Redemption;
using OAEShared.CSV;

namespace OAEShared
{
    [Serializable]
    public class FolderManager : IAddValuesForCSVExport
    {
        private const string OutlookApplicationClsid = "0006F03A-0000-0000-C000-000000000046";
        /// <summary>
        /// The COM HRESULT that GetActiveObject returns when no running instance is registered; it
        /// is treated as an expected case, not an error.
        /// </summary>
        private const int MK_E_UNAVAILABLE = unchecked((int)0x800401E3);

        /// <summary>
        /// Starts empty, so a fresh instance serves as the default that AddValuesForCSVExport
        /// compares against.
        /// </summary>
        public List<string> CheckedFoldersList { get; set; } = new List<string>();
        public bool IncludingSubFolders { get; set; }

        public void AddValuesForCSVExport(Dictionary<ColumnInfo.ProfileProperties, string> dictValues)
        {
            // A new instance supplies the defaults (empty list, false), so only changed settings
            // are exported. With defaults, nothing is added. The caller's dictionary must not
            // already hold these keys, since Dictionary.Add throws on a duplicate.
            var tempFolderMgr = new FolderManager();
            if (!CheckedFoldersList.SequenceEqual(tempFolderMgr.CheckedFoldersList))
            {
                // Paths are joined with ";" and nothing else, so two entries A and B become "A;B".
                dictValues.Add(ColumnInfo.ProfileProperties.FolderMonitoredFolders, string.Join(";", CheckedFoldersList));
            }

            if (!IncludingSubFolders.Equals(tempFolderMgr.IncludingSubFolders))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FolderIncludingSubFolders, Importer.GetBoolAsString(IncludingSubFolders));
            }
        }

        public string GetEmailFoldersAsString()
        {
            // Every double backslash is removed, not only the leading one. For example,
            // {"\\Box\Inbox", "\\Box\Sent"} gives "(2) Box\Inbox; Box\Sent".
            return string.Format("({0}) ", CheckedFoldersList.Count) + string.Join("; ",
                CheckedFoldersList
                    .Select(f => f.Replace("\\\\", "")));
        }
        /// <summary>
        /// Adds the top-level nodes through the selected backend, then calls OutlookHelper.Collect
        /// once more after all roots are in.
        /// </summary>
        public static void FillList(TreeView tv)
        {
            if (Options.Instance.UseRedemption)
            {
                AddRootNodesRDO(tv);
            }
            else
            {
                AddRootNodesO(tv);
            }

            OutlookHelper.Collect();
        }
        /// <summary>
        /// Called for a node whose children are to be listed. It uses the same backend switch as
        /// FillList, so both levels come from one API.
        /// </summary>
        public static void AddChildNodes(TreeNode node)
        {
            if (Options.Instance.UseRedemption)
            {
                AddChildNodesRDO(node);
            }
            else
            {
                AddChildNodesO(node);
            }
            OutlookHelper.Collect();

        }

        private static Microsoft.Office.Interop.Outlook.Application CreateOutlookApplication()
        {
            return new Microsoft.Office.Interop.Outlook.Application();
        }

        /// <summary>
        /// Returns null when every attempt fails, and each caller returns early on null. With
        /// UseOwnOutlookInstance a new instance is always created. Otherwise it attaches to a
        /// running Outlook and creates one only if that attach throws.
        /// </summary>
        private static Microsoft.Office.Interop.Outlook.Application GetOutlookApplication()
        {
            Microsoft.Office.Interop.Outlook.Application outlookApplication = null;
            try
            {
                if (Options.Instance.UseOwnOutlookInstance)
                {
                    outlookApplication = CreateOutlookApplication();
                }
                else
                {
                    try
                    {
                        outlookApplication = Marshal.GetActiveObject("Outlook.Application") as Microsoft.Office.Interop.Outlook.Application;
                    }
                    catch (System.Exception e)
                    {
                        // Having no running Outlook is normal, so only other attach failures are
                        // logged before falling back to creating an instance.
                        if (e.HResult != MK_E_UNAVAILABLE)
                        {
                            ErrorLog.Instance.Add(new ErrorLogItem(e));
                        }
                        outlookApplication = CreateOutlookApplication();
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Catches creation failures from either branch, including the fallback in the
                // inner catch, so the caller gets null instead of an exception.
                ErrorLog.Instance.Add(new ErrorLogItem(exc));
            }
            return outlookApplication;
        }

        public static void AddRootNodesO(TreeView tv)
        {
            var outlookApplication = GetOutlookApplication();
            if (outlookApplication == null) return;

            outlookApplication.GetNamespace("MAPI");
            Folders rootFolder = outlookApplication.Session.Folders;

            // Outlook collections are 1-based, so the loop runs from 1 to Count. Roots are
            // labelled by full path so AddChildNodesO can start rebuilding a path from the root's
            // text.
            for (int i = 1; i <= rootFolder.Count; i++)
            {
                try
                {
                    AddFolderNodeO(rootFolder, i, tv.Nodes, FolderProperties.Path);
                    OutlookHelper.Collect();
                }
                catch (System.Exception exc)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(exc));
                }
            }
        }
        public static void AddChildNodesO(TreeNode node)
        {
            var outlookApplication = GetOutlookApplication();
            if (outlookApplication == null) return;

            var nameSpace = outlookApplication.GetNamespace("MAPI");
            // The node and then each ancestor are pushed, so popping yields the root first. Node
            // "Inbox" under root "\\Box" becomes "\\Box\Inbox".
            var nodeNames = new Stack<string>();
            nodeNames.Push(node.Text);
            var parent = node.Parent;
            while (parent != null)
            {
                nodeNames.Push(parent.Text);
                parent = parent.Parent;
            }

            // The root text is already a folder path and is used as is. Only the names after it go
            // through ReplaceSlashesWithEntities.
            string folderPath = nodeNames.Pop();
            while (nodeNames.Any())
            {
                folderPath += "\\" + nodeNames.Pop().ReplaceSlashesWithEntities();
            }

            // If the path does not resolve, the method returns without adding any child nodes.
            Folder rootFolder = OutlookHelper.GetFolderFromPath(nameSpace, folderPath);
            if (rootFolder == null) return;

            Folders folders = rootFolder.Folders;
            for (int i = 1; i <= folders.Count; i++)
            {
                try
                {
                    AddFolderNodeO(folders, i, node.Nodes, FolderProperties.Name);
                    OutlookHelper.Collect();
                }
                catch (System.Exception e)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(e));
                }
            }
        }

        /// <summary>
        /// Labels the node with the full path or with the name, depending on property. The empty
        /// child marks the node as expandable without reading its subfolders now. Items that are
        /// not a Folder are skipped, and errors are logged here.
        /// </summary>
        private static void AddFolderNodeO(Folders folders, int index, TreeNodeCollection parentNode, FolderProperties property)
        {
            try
            {
                if (folders[index] is Folder folder)
                {
                    var node = parentNode.Add(property == FolderProperties.Path ? folder.FolderPath : folder.Name);
                    if (folder.Folders.Count > 0)
                    {
                        node.Nodes.Add("");
                    }
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
        }

        public static void AddRootNodesRDO(TreeView tv)
        {
            var outlookApplication = GetOutlookApplication();
            if (outlookApplication == null) return;

            // Assigning MAPIOBJECT lets the RDO session reuse Outlook's existing MAPI session
            // instead of logging on again.
            var session = RedemptionLoader.new_RDOSession();
            session.MAPIOBJECT = outlookApplication.Session.MAPIOBJECT;
            RDOStores stores = session.Stores;

            // Adds one root node per store, each built from that store's IPM root folder.
            for (int i = 1; i <= stores.Count; i++)
            {
                try
                {
                    AddFolderNodeRDO(stores, i, tv.Nodes, FolderProperties.Path);
                    OutlookHelper.Collect();
                }
                catch (System.Exception exc)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(exc));
                }
            }
        }
        public static void AddChildNodesRDO(TreeNode node)
        {
            var outlookApplication = GetOutlookApplication();
            if (outlookApplication == null) return;

            var session = RedemptionLoader.new_RDOSession();
            session.MAPIOBJECT = outlookApplication.Session.MAPIOBJECT;
            var stores = session.Stores;
            var nodeNames = new Stack<string>();
            nodeNames.Push(node.Text);
            var parent = node.Parent;
            while (parent != null)
            {
                nodeNames.Push(parent.Text);
                parent = parent.Parent;
            }

            // Built the same way as in AddChildNodesO: the root path first, then each escaped
            // child name joined by a backslash.
            string folderPath = nodeNames.Pop();
            while (nodeNames.Any())
            {
                folderPath += "\\" + nodeNames.Pop().ReplaceSlashesWithEntities();
            }

            // Resolves the rebuilt path through Redemption. A null result ends the method with no
            // children added.
            RDOFolder rootFolder = session.GetFolderFromPath(folderPath);
            if (rootFolder == null) return;
            RDOFolders folders = rootFolder.Folders;
            for (int i = 1; i <= folders.Count; i++)
            {
                try
                {
                    AddFolderNodeRDO(folders, i, node.Nodes, FolderProperties.Name);
                    OutlookHelper.Collect();
                }
                catch (System.Exception e)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(e));
                }
            }
        }
        /// <summary>
        /// Store overload, used for root nodes. The path branch needs RDOFolder2, which exposes
        /// FolderPath; the name branch accepts any RDOFolder. If the cast fails, no node is added.
        /// </summary>
        private static void AddFolderNodeRDO(RDOStores stores, int index, TreeNodeCollection parentNode, FolderProperties property)
        {
            try
            {
                if (property == FolderProperties.Path)
                {
                    if (stores[index].IPMRootFolder is RDOFolder2 folder)
                    {
                        var node = parentNode.Add(folder.FolderPath);
                        if (folder.Folders.Count > 0)
                        {
                            node.Nodes.Add("");
                        }
                    }
                }
                else if (property == FolderProperties.Name)
                {
                    if (stores[index].IPMRootFolder is RDOFolder folder)
                    {
                        var node = parentNode.Add(folder.Name);
                        if (folder.Folders.Count > 0)
                        {
                            node.Nodes.Add("");
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
        }
        /// <summary>
        /// Folder-collection overload, used for children. The branches and the placeholder rule
        /// match the store overload, but the folder comes directly from the collection at the
        /// 1-based index.
        /// </summary>
        private static void AddFolderNodeRDO(RDOFolders folders, int index, TreeNodeCollection parentNode, FolderProperties property)
        {
            try
            {
                if (property == FolderProperties.Path)
                {
                    if (folders[index] is RDOFolder2 folder)
                    {
                        var node = parentNode.Add(folder.FolderPath);
                        if (folder.Folders.Count > 0)
                        {
                            node.Nodes.Add("");
                        }
                    }
                }
                else if (property == FolderProperties.Name)
                {
                    if (folders[index] is RDOFolder folder)
                    {
                        var node = parentNode.Add(folder.Name);
                        if (folder.Folders.Count > 0)
                        {
                            node.Nodes.Add("");
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
        }

        /// <summary>
        /// Selects the node label: Path for root nodes, so a full path can be rebuilt, and Name for
        /// child nodes.
        /// </summary>
        private enum FolderProperties
        {
            Name = 0,
            Path = 1
        }
    }
}

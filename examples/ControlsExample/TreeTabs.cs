using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using FolderTree.Shell;
using ShellDll;
using Zaltenor.Forms;

namespace ControlsExample
{
    /// <summary>
    /// The tabs of the folder trees: FolderTreeControlAsync, ExplorerFolderTreeControl and a
    /// TreeControl filled with the shell's folders. Each prints the path its event reports.
    /// </summary>
    internal static class TreeTabs
    {
        public static void Add(MainForm form)
        {
            FolderTreeControlAsync folderTree = new FolderTreeControlAsync();
            folderTree.PathSelected += (sender, e) => Console.WriteLine("FolderTreeControlAsync: PathSelected {0}", e.Path);
            form.AddTab("FolderTreeControlAsync", folderTree,
                MainForm.Command("Refresh (F5)", folderTree.RefreshFocusedTree),
                MainForm.Command("Print selected", () => Console.WriteLine("FolderTreeControlAsync: SelectedPath {0}", folderTree.SelectedPath)));

            ExplorerFolderTreeControl explorerTree = new ExplorerFolderTreeControl();
            explorerTree.SelectTimeout = 300;
            explorerTree.PathSelected += (sender, e) => Console.WriteLine("ExplorerFolderTreeControl: PathSelected {0}", explorerTree.SelectedFolder);
            form.AddTab("ExplorerFolderTreeControl", explorerTree,
                MainForm.Command("Print selected", () => Console.WriteLine("ExplorerFolderTreeControl: SelectedFolder {0}", explorerTree.SelectedFolder)));

            TreeControl tree = FolderTree();
            form.AddTab("TreeControl", tree,
                MainForm.Command("Rename (F2)", tree.BeginEditNode));
        }

        /// <summary>
        /// A TreeControl over the shell's folders, rooted at the desktop, filled through its
        /// PrepareNodeTree event. Renames and deletes are only printed: no folder is changed.
        /// </summary>
        private static TreeControl FolderTree()
        {
            TreeControl tree = new TreeControl();
            Dictionary<int, int> icons = new Dictionary<int, int>();
            Func<int, int> icon = shellIndex =>
            {
                int index;
                if (!icons.TryGetValue(shellIndex, out index))
                {
                    index = tree.ImageList.Images.Count;
                    tree.AddIcon(ShellImageList.GetIcon(shellIndex, true));
                    icons[shellIndex] = index;
                }
                return index;
            };
            tree.PrepareNodeTree += (sender, e) =>
            {
                ShellItem folder = ((FolderItem)e.Item).GetShellItem();
                if (e.Reload)
                {
                    folder.Clear(false, true);
                }
                folder.Expand(false, true, tree.Handle, null);
                foreach (ShellItem sub in folder.SubFolders)
                {
                    tree.AppendTreeNode(e.Node, new FolderItem(sub), icon(sub.ImageIndex), icon(sub.SelectedImageIndex));
                }
            };
            tree.ItemFocused += (sender, e) => Console.WriteLine("TreeControl: ItemFocused {0}", PathOf(e.Node));
            tree.ItemBrowsed += (sender, e) => Console.WriteLine("TreeControl: ItemBrowsed {0}", PathsOf(e.Selection));
            tree.EndEditing += (sender, e) =>
            {
                Console.WriteLine("TreeControl: EndEditing {0} -> '{1}' (not renamed)", PathOf(e.Node), e.Value);
                e.Accept = false;
            };
            tree.ItemDelete += (sender, e) => Console.WriteLine("TreeControl: ItemDelete {0} (not deleted)", PathsOf(e.Selection));
            tree.Load += (sender, e) =>
            {
                ShellItem desktop = new ShellBrowser().DesktopItem;
                tree.AppendTreeNode(null, new FolderItem(desktop), icon(desktop.ImageIndex), icon(desktop.SelectedImageIndex)).Expanded = true;
            };
            return tree;
        }

        private static string PathOf(TreeListNode node)
        {
            IFolderTreeNodeItem item = TreeControl.GetNodeItem(node) as IFolderTreeNodeItem;
            return item == null ? "(none)" : item.Path;
        }

        private static string PathsOf(TreeListNode[] nodes)
        {
            List<string> paths = new List<string>();
            foreach (TreeListNode node in nodes)
            {
                paths.Add(PathOf(node));
            }
            return paths.Count == 0 ? "(nothing selected)" : string.Join(", ", paths);
        }
    }
}

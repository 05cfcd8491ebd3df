using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using FolderTree.Shell;
using ShellDll;
using Xunit;
using Zaltenor.Forms;

namespace Tests
{
    /// <summary>Runs the folder tree tests alone: each pumps the window messages of its form.</summary>
    [CollectionDefinition("folder trees", DisableParallelization = true)]
    public class FolderTreeCollection
    {
    }

    /// <summary>
    /// The folder trees (under Xvfb), shown in a form, over a folder the test makes on the desktop
    /// (alpha with one and two, and beta), which the tree's desktop root lists.
    /// </summary>
    [Collection("folder trees")]
    public class FolderTreeTests : IDisposable
    {
        readonly string _folder;

        public FolderTreeTests()
        {
            _folder = Path.Combine(new ShellBrowser().DesktopItem.Path, "FolderTreeTests-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Path.Combine(_folder, "alpha", "one"));
            Directory.CreateDirectory(Path.Combine(_folder, "alpha", "two"));
            Directory.CreateDirectory(Path.Combine(_folder, "beta"));
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>Handles window messages until the condition holds; false after the time limit.</summary>
        static bool PumpUntil(Func<bool> condition, int milliseconds = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return true;
        }

        static void Pump(int milliseconds)
        {
            PumpUntil(() => false, milliseconds);
        }

        /// <summary>Raises a key event of a control the way its window does (OnKeyDown/OnKeyUp).</summary>
        static void Key(Control control, string handler, Keys key)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new KeyEventArgs(key) });
        }

        static string[] Texts(TreeListNode node)
        {
            return node.Nodes.Select(TreeControl.GetNodeText).ToArray();
        }

        /// <summary>A TreeControl filled through PrepareNodeTree with the sub-folders of each folder, as the folder trees fill theirs.</summary>
        static TreeControl FolderTree(List<string> prepared)
        {
            var tree = new TreeControl();
            tree.PrepareNodeTree += (sender, e) =>
            {
                ShellItem folder = ((FolderItem)e.Item).GetShellItem();
                prepared.Add(folder.Path);
                if (e.Reload)
                    folder.Clear(false, true);
                folder.Expand(false, true, IntPtr.Zero, null);
                foreach (ShellItem sub in folder.SubFolders)
                    tree.AppendTreeNode(e.Node, new FolderItem(sub));
            };
            return tree;
        }

        TreeListNode AppendRoot(TreeControl tree)
        {
            var root = tree.AppendTreeNode(null, new FolderItem(new ShellItem(new ShellBrowser(), null, new DirectoryInfo(_folder), null)));
            root.Expanded = true;
            return root;
        }

        [Fact]
        public void FolderTreeControlAsync_shows_sub_folders_after_the_placeholder_and_reports_the_selected_path()
        {
            // Mono raises Load while it is still making the control's window, before the window
            // knows its thread, so a folder read finished then is not handed back to that thread.
            // The window is made first, hidden, and the control then shown.
            var tree = new FolderTreeControlAsync { Visible = false };
            var selected = new List<string>();
            tree.PathSelected += (sender, e) => selected.Add(e.Path);
            using (ControlLibraryTests.Show(tree))
            {
                tree.Handle.ToString();
                tree.Visible = true;
                Application.DoEvents();
                TreeListNode root = tree.Tree.TreeList.Nodes.Single();
                TreeListNode folder = null;
                Assert.True(PumpUntil(() => (folder = root.Nodes.FirstOrDefault(n => tree.GetNodePath(n) == _folder)) != null),
                    "the desktop lists the test's folder");

                folder.Expanded = true;

                Assert.IsType<PlaceholderItem>(TreeControl.GetNodeItem(folder.Nodes.Single()));
                Assert.Equal(new[] { "Loading..." }, Texts(folder));
                Assert.True(PumpUntil(() => !(TreeControl.GetNodeItem(folder.Nodes.FirstOrDefault()) is PlaceholderItem)),
                    "the placeholder is replaced");
                Assert.Equal(new[] { "alpha", "beta" }, Texts(folder));

                tree.Tree.TreeList.FocusedNode = folder.Nodes[1];

                Assert.Equal(Path.Combine(_folder, "beta"), selected.Last());
                Assert.Equal(Path.Combine(_folder, "beta"), tree.SelectedPath);

                string alpha = Path.Combine(_folder, "alpha");
                tree.SelectedPath = alpha;

                Assert.True(PumpUntil(() => selected.Last() == alpha), "SelectedPath focuses the folder");
                Assert.False(tree.Tree.IsUpdateLocked, "the update lock SelectedPath took is released");
            }
        }

        [Fact]
        public void ExplorerFolderTreeControl_reports_the_last_selected_folder_once_SelectTimeout_has_passed()
        {
            const int timeout = 400;
            var explorer = new ExplorerFolderTreeControl { SelectTimeout = timeout };
            var reported = new List<string>();
            var watch = new Stopwatch();
            long reportedAt = -1;
            explorer.PathSelected += (sender, e) =>
            {
                reported.Add(explorer.SelectedFolder);
                reportedAt = watch.ElapsedMilliseconds;
            };
            using (ControlLibraryTests.Show(explorer))
            {
                // The tree view may focus its first node when it is shown; that report passes first.
                Pump(timeout + 200);
                reported.Clear();
                string alpha = Path.Combine(_folder, "alpha");
                string two = Path.Combine(alpha, "two");

                watch.Start();
                explorer.SelectedFolder = alpha;
                explorer.SelectedFolder = two;

                Assert.Equal(two, explorer.SelectedFolder);
                Pump(timeout / 2);
                Assert.Empty(reported);
                Assert.True(PumpUntil(() => reported.Count > 0), "PathSelected is raised");
                Assert.True(reportedAt >= timeout - 20, "raised after " + reportedAt + " ms");
                Pump(timeout + 100);
                Assert.Equal(new[] { two }, reported);

                // Without a timeout each selection is reported at once.
                explorer.SelectTimeout = 0;
                explorer.SelectedFolder = Path.Combine(_folder, "beta");
                Assert.Equal(new[] { two, Path.Combine(_folder, "beta") }, reported);
            }
        }

        [Fact]
        public void TreeControl_replaces_a_dummy_child_by_the_sub_folders_once_when_the_node_expands()
        {
            var prepared = new List<string>();
            var tree = FolderTree(prepared);
            using (ControlLibraryTests.Show(tree))
            {
                TreeListNode root = AppendRoot(tree);
                TreeListNode alpha = root.Nodes[0];

                Assert.Equal(new[] { "alpha", "beta" }, Texts(root));
                Assert.Equal(TreeControl.DummyIdentifier, alpha.Nodes.Single().Tag);
                Assert.Empty(root.Nodes[1].Nodes);

                alpha.Expanded = true;

                Assert.Equal(new[] { "one", "two" }, Texts(alpha));
                Assert.Equal(new[] { _folder, Path.Combine(_folder, "alpha") }, prepared);

                alpha.Expanded = false;
                alpha.Expanded = true;

                Assert.Equal(new[] { "one", "two" }, Texts(alpha));
                Assert.Equal(2, prepared.Count);
            }
        }

        [Fact]
        public void TreeControl_inline_rename_raises_EndEditing_with_the_new_text_and_a_refused_name_goes_back()
        {
            var tree = FolderTree(new List<string>());
            var edits = new List<string>();
            bool accept = false;
            tree.EndEditing += (sender, e) =>
            {
                edits.Add(e.Value);
                e.Accept = accept;
                if (accept)
                    Directory.Move(Path.Combine(_folder, "beta"), Path.Combine(_folder, e.Value));
            };
            using (ControlLibraryTests.Show(tree))
            {
                TreeListNode root = AppendRoot(tree);
                Action<string> rename = text =>
                {
                    tree.BeginEditNode(root.Nodes[1]);
                    Control editor = tree.TreeList.Controls.Cast<Control>().Single();
                    editor.Text = text;
                    Key(editor, "OnKeyDown", Keys.Enter);
                };

                rename("gamma");

                Assert.Equal(new[] { "gamma" }, edits);
                Assert.Equal(new[] { "alpha", "beta" }, Texts(root));

                accept = true;
                rename("delta");

                Assert.Equal(new[] { "gamma", "delta" }, edits);
                Assert.Equal(new[] { "alpha", "delta" }, Texts(root));
                Assert.Empty(tree.TreeList.Controls);
                Assert.False(tree.TreeList.OptionsBehavior.Editable);
            }
        }

        [Fact]
        public void TreeControl_Delete_key_raises_ItemDelete_with_each_selected_subtree_once()
        {
            var tree = FolderTree(new List<string>());
            var deletes = new List<TreeListNode[]>();
            tree.ItemDelete += (sender, e) => deletes.Add(e.Selection);
            using (ControlLibraryTests.Show(tree))
            {
                TreeListNode root = AppendRoot(tree);
                TreeListNode alpha = root.Nodes[0];
                TreeListNode beta = root.Nodes[1];
                tree.TreeList.FocusedNode = alpha;
                Key(tree.TreeList, "OnKeyDown", Keys.Down);
                Key(tree.TreeList, "OnKeyUp", Keys.Delete);

                // The arrow key moved the focus to beta and selected it.
                Assert.Equal(new[] { beta }, deletes.Single());
                alpha.Expanded = true;

                // alpha/one lies inside the selected alpha, so only alpha stands for it.
                alpha.Selected = true;
                alpha.Nodes[0].Selected = true;
                Key(tree.TreeList, "OnKeyUp", Keys.Delete);

                Assert.Equal(new[] { beta, alpha }, deletes[1]);
            }
        }
    }
}

/*
 * Wraps a DevExpress TreeList as a lazily loaded folder tree whose children come from the host
 * through the PrepareNodeTree event. A folder node gets its children at once, or a single
 * placeholder child tagged with DummyIdentifier that is swapped for real children just before the
 * node expands. Reloading a subtree records which descendants are expanded as a path string of D,
 * N and U steps, rebuilds the children, then replays that path. Mouse, keyboard and in-place edits
 * are turned into the control's own events, which carry the affected nodes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using App.Strings;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using FolderTree.Shell;

namespace Zaltenor.Forms
{
    public class TreeControl : BaseControl
    {
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(TreeControl));
        // --- Properties ---
        public bool Bookmarks { get; set; }

        // --- Events ---
        public event EventHandler<TreeDraggingEventArgs> StartDragging;
        public event EventHandler<TreeNodeEventArgs> PrepareNodeTree;
        public event EventHandler SelectionChanged;
        public event EventHandler<EditNodeEventArgs> EndEditing;
        public event EventHandler<TreeNodeEventArgs> ItemFocused;
        public event EventHandler<TreeSelectionEventArgs> ItemBrowsed;
        public event EventHandler<TreeSelectionEventArgs> ItemDelete;
        public event EventHandler<TreePopupMenuEventArgs> ShowPopupMenu;

        // --- Members ---
        public const string DummyIdentifier = "DUMMYNODE";

        /// <summary>
        /// Host-level permission for renaming; BeginEditNode checks it before switching the tree
        /// itself into edit mode.
        /// </summary>
        private bool _editable = true;
        /// <summary>
        /// When true, a folder whose parent is collapsed gets a placeholder child and is loaded
        /// only on expansion; when false, folders are filled as they are appended and expansion
        /// loads one extra level.
        /// </summary>
        private bool _postBrowsable = true;
        /// <summary>
        /// Holds the first column of the tree, assigned in the constructor.
        /// </summary>
        private object browseColumn;
        private ImageCollection imageList;
        /// <summary>
        /// Tracks whether this control has called BeginUpdate on the tree, so repeated BeginUpdate
        /// or EndUpdate calls do not unbalance it.
        /// </summary>
        private bool _isLocked;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraTreeList.TreeList treeNodes;
        private TreeListColumn treeListColumn1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;

        // --- Interface ---
        public TreeControl()
        {
            InitializeComponent();

            // Images, column lookup and event wiring are skipped while the control is hosted in
            // the designer.
            if (!DesignMode)
            {
                SetupTreeImages();

                browseColumn = TreeList.Columns[0];

                _HandleControlDragging(TreeList);
                TreeList.BeforeExpand += new BeforeExpandEventHandler(TreeNodes_OnBeforeExpand);
                // The base control reports a drag gesture through its own StartDragging; it is
                // turned into this control's StartDragging with the nodes being dragged.
                base.StartDragging += new MouseEventHandler(TreeNodes_OnStartDragging);

                TreeList.HiddenEditor += new EventHandler(TreeNodes_HiddenEditor);
                TreeList.FocusedNodeChanged += new FocusedNodeChangedEventHandler(TreeNodes_FocusedNodeChanged);
                TreeList.MouseDoubleClick += new MouseEventHandler(TreeNodes_MouseDoubleClick);
                TreeList.SelectionChanged += new EventHandler(TreeNodes_SelectionChanged);
                TreeList.MouseClick += new MouseEventHandler(TreeNodes_MouseClick);
            }
        }

        public DevExpress.XtraTreeList.TreeList TreeList => treeNodes;

        public bool PostBrowsable
        {
            get { return _postBrowsable; }
            set { _postBrowsable = value; }
        }

        public bool Editable
        {
            get { return _editable; }
            set { _editable = value; }
        }

        public ImageCollection ImageList => imageList;

        public bool IsUpdateLocked => _isLocked;

        /// <summary>
        /// Not counted: a second BeginUpdate is ignored, and the first EndUpdate then releases the
        /// tree.
        /// </summary>
        public void BeginUpdate()
        {
            if (!_isLocked)
            {
                _isLocked = true;
                treeNodes.BeginUpdate();
            }
        }

        public void EndUpdate()
        {
            if (_isLocked)
            {
                _isLocked = false;
                treeNodes.EndUpdate();
            }
        }

        public void AddIcon(Icon icon)
        {
            ImageList.AddImage(Zaltenor.Toys.ImageHelper.ConvertIconToImage(icon));
        }

        /// <summary>
        /// p must be in the tree's client coordinates; returns null when no node is under the
        /// point.
        /// </summary>
        public TreeListNode GetNodeByPoint(Point p)
        {
            TreeListHitInfo hit = TreeList.CalcHitInfo(p);
            return hit.Node;
        }

        /// <summary>
        /// Walks the expanded part of the subtree depth-first: D steps into the first child of an
        /// expanded node, N moves to the next sibling and U climbs to the parent. A node holding
        /// only the placeholder counts as not expanded. Example: root R expanded with A (expanded,
        /// children A1, A2) and B (collapsed) gives D to A, D to A1, N to A2, U to A, N to B, U to
        /// R, so "DDNUNU". A node with nothing expanded yields "".
        /// </summary>
        public static string CalcExpandModel(TreeListNode node)
        {
            string model = "";

            TreeListNode cur = node;
            // Set after a U step so the parent just climbed back to is not descended into again;
            // the next N clears it.
            bool ascending = false;
            do
            {
                if (!ascending && cur.Expanded && cur.Nodes.Count > 0 && !IsDummyNode(cur))
                {
                    model += "D";
                    cur = cur.Nodes[0];
                    continue;
                }

                // Stops before moving to the starting node's siblings, which lie outside the
                // subtree.
                if (cur.Id == node.Id) break;

                TreeListNode next = cur.NextNode;
                if (next == null)
                {
                    cur = cur.ParentNode;
                    model += "U";
                    ascending = true;
                }
                else
                {
                    cur = next;
                    model += "N";
                    ascending = false;
                }
            }
            while (cur.Id != node.Id);

            return model;
        }

        /// <summary>
        /// Replays a path from CalcExpandModel on a rebuilt subtree, expanding each node where D is
        /// met. The walk ends early when a step reaches a null node, and any exception is traced as
        /// a warning, leaving the expansions already done in place.
        /// </summary>
        public static void ApplyExpandModel(TreeListNode node, string model)
        {
            TreeListNode cur = node;
            try
            {
                foreach (char op in model)
                {
                    switch (op)
                    {
                        case 'D':
                            cur.Expanded = true;
                            cur = cur.Nodes[0];
                            break;
                        case 'N':
                            // N never moves away from the starting node, so the replay cannot
                            // leave the subtree.
                            if (cur.Id != node.Id)
                            {
                                cur = cur.NextNode;
                            }
                            break;
                        case 'U':
                            cur = cur.ParentNode;
                            break;
                    }

                    if (cur == null) break;
                }
            }
            catch (Exception ex)
            {
                Zaltenor.Toys.Tracer.TraceException(ex, false, Zaltenor.Toys.ErrorLevel.Warning);
            }
        }

        /// <summary>
        /// Fills a node whose only child is the placeholder; any other node, or a control without a
        /// PrepareNodeTree handler, is left as is.
        /// </summary>
        public void LoadNode(TreeListNode node)
        {
            if (IsDummyNode(node) && PrepareNodeTree != null)
            {
                node.Nodes.Clear();
                PrepareNodeTree.Invoke(this, new TreeNodeEventArgs(node));
            }
        }

        /// <summary>
        /// Rebuilds from the parent so the node itself is recreated, for example after a rename; a
        /// root node is rebuilt in place.
        /// </summary>
        public void ReloadNode(TreeListNode node)
        {
            if (node.ParentNode != null)
            {
                ReloadTree(node.ParentNode);
            }
            else
            {
                ReloadTree(node);
            }
        }

        public void ReloadTree(TreeListNode node)
        {
            ReloadTree(node, true);
        }

        /// <summary>
        /// Only nodes whose tag is a folder item are rebuilt. The expand path is captured before
        /// the children are cleared and replayed after the host refills them, so the user's
        /// expanded branches survive. The reload flag both chooses whether this call wraps the work
        /// in BeginUpdate/EndUpdate and is handed to the host in the event arguments.
        /// </summary>
        public void ReloadTree(TreeListNode node, bool reload)
        {
            _log.Debug(@"+ ReloadTree");

            if (!(node.Tag as FolderItem).IsFolder) return;

            if (PrepareNodeTree != null)
            {
                if (reload) node.TreeList.BeginUpdate();

                string model = CalcExpandModel(node);
                node.Nodes.Clear();
                PrepareNodeTree.Invoke(this, new TreeNodeEventArgs(node, true, reload));
                ApplyExpandModel(node, model);

                if (reload) node.TreeList.EndUpdate();
            }

            _log.Debug(@"- ReloadTree");
        }

        public TreeListNode AppendTreeNode(TreeListNode parent, ITreeDataItem item, int imageIndex, int selImageIndex)
        {
            TreeListNode n = AppendTreeNode(parent, item);
            n.ImageIndex = imageIndex;
            n.SelectImageIndex = selImageIndex;
            // -1 means no state image is shown for the node.
            n.StateImageIndex = -1;
            return n;
        }

        public void DeleteNode(TreeListNode node)
        {
            TreeList.DeleteNode(node);
        }

        public TreeListNode AppendTreeNode(TreeListNode parent, ITreeDataItem item)
        {
            // A root node counts as having a collapsed parent here; AppendTreeNode still fills it
            // at once because parent is null.
            return AppendTreeNode(parent, parent != null ? parent.Expanded : false, item);
        }

        public TreeListNode AppendTreeNode(TreeListNode parent, bool parentExpanded, ITreeDataItem item)
        {
            // A parent id of -1 places the new node at the root level.
            TreeListNode n = TreeList.AppendNode(null, parent != null ? parent.Id : -1);
            SetNodeItem(n, item);

            if (item.IsFolder)
            {
                Zaltenor.Toys.Tracer.TraceDebug(String.Format(@"'{0}' ({1}, {2}, {3})", item.Name, _postBrowsable, parent == null, parentExpanded));

                // Children are loaded now when lazy loading is off, the node is a root, or its
                // parent is already expanded; otherwise only a placeholder is added if the shell
                // reports the folder can expand, so the expander shows without the contents being
                // read.
                if (PrepareNodeTree != null && ((!_postBrowsable || (parent == null)) || parentExpanded))
                {
                    PrepareNodeTree.Invoke(this, new TreeNodeEventArgs(n));
                }
                else
                {
                    if ((item as FolderItem).GetShellItem().IsExpandable)
                    {
                        n.TreeList.AppendNode(null, n.Id).Tag = DummyIdentifier;
                    }
                }
            }

            // Column width is refitted after each append because the tree does not size its column
            // automatically.
            _AdjustNodesColumns();
            return n;
        }

        /// <summary>
        /// New images are appended, so their index is the image count before the add. Example: with
        /// 3 images, normal and selected icons get indexes 3 and 4; with no selected icon both use
        /// 3; with no normal icon the normal index stays 0.
        /// </summary>
        public void AssignNodeIcons(TreeListNode node, Icon normal, Icon selected)
        {
            int imIdx = 0;
            int imSelIdx = 0;
            if (normal != null)
            {
                imIdx = ImageList.Images.Count;
                ImageList.Images.Add(Zaltenor.Toys.ImageHelper.ConvertIconToImage(normal));
            }

            if (selected == null)
            {
                imSelIdx = imIdx;
            }
            else
            {
                imSelIdx = ImageList.Images.Count;
                ImageList.Images.Add(Zaltenor.Toys.ImageHelper.ConvertIconToImage(selected));
            }

            node.ImageIndex = imIdx;
            node.SelectImageIndex = imSelIdx;
        }

        // --- Helper ---
        public static void SetNodeItem(TreeListNode node, ITreeDataItem item)
        {
            node.Tag = item;
            SetNodeText(node, item.Name);
        }

        public static ITreeDataItem GetNodeItem(TreeListNode node)
        {
            // Returns null for a null node and for a placeholder node, whose tag is a string.
            return node?.Tag as ITreeDataItem;
        }

        public static string GetNodeText(TreeListNode node)
        {
            // The displayed name lives in column 0, which is also what in-place editing changes.
            return node.GetValue(0) as string;
        }

        public static void SetNodeText(TreeListNode node, string text)
        {
            node.SetValue(0, text);
        }

        /// <summary>
        /// Refreshes the displayed text from the item's Name, for example after the item was
        /// renamed outside the tree.
        /// </summary>
        public static void SyncNodeText(TreeListNode node)
        {
            ITreeDataItem item = GetNodeItem(node);
            SetNodeText(node, item.Name);
        }

        public TreeListNode[] CollectSelection()
        {
            TreeListMultiSelection sel = TreeList.Selection;
            TreeListNode[] selection = new TreeListNode[sel.Count];
            for (int i = 0; i < sel.Count; i++)
            {
                selection[i] = sel[i];
            }
            return selection;
        }

        /// <summary>
        /// The focused node is appended last, and only when it is not already part of the
        /// selection.
        /// </summary>
        public TreeListNode[] CollectSelectionWithFocused()
        {
            List<TreeListNode> list = new List<TreeListNode>();
            list.AddRange(CollectSelection());

            if (TreeList.FocusedNode != null && list.IndexOf(TreeList.FocusedNode) < 0)
            {
                list.Add(TreeList.FocusedNode);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Drops every selected node that has a selected ancestor, so an operation on a folder is
        /// not repeated on its contents. Example: with folder F and its child F/x both selected,
        /// only F is returned; an unselected parent in between does not stop the climb.
        /// </summary>
        public TreeListNode[] PrepareUniqueSelection()
        {
            List<TreeListNode> list = new List<TreeListNode>();

            // Keep selected nodes that have no selected parent
            foreach (TreeListNode node in TreeList.Selection)
            {
                TreeListNode parent = node.ParentNode;
                while (parent != null)
                {
                    if (parent.Selected) { break; }
                    parent = parent.ParentNode;
                }
                if (parent == null)
                {
                    list.Add(node);
                }
            }

            return list.ToArray();
        }

        public void BeginEditNode()
        {
            BeginEditNode(TreeList.FocusedNode);
        }

        /// <summary>
        /// The tree is switched to editable only for this edit; FinishEditing switches it back when
        /// the editor closes. The check on the tree's own flag keeps a second call from restarting
        /// an edit already in progress.
        /// </summary>
        public void BeginEditNode(TreeListNode node)
        {
            if (node != null && Editable && !treeNodes.OptionsBehavior.Editable)
            {
                treeNodes.OptionsBehavior.Editable = true;
                treeNodes.FocusedNode = node;
                treeNodes.ShowEditor();
            }
        }

        /// <summary>
        /// Runs when the in-place editor closes. The edited text is read from the cell while the
        /// old name still comes from the node's item; a rejected edit puts the old name back.
        /// </summary>
        private void FinishEditing()
        {
            TreeListNode node = treeNodes.FocusedNode;
            if (treeNodes.OptionsBehavior.Editable && node != null)
            {
                // Turning editing off first keeps the tree read-only whatever the host does in
                // EndEditing.
                treeNodes.OptionsBehavior.Editable = false;
                if (EndEditing != null)
                {
                    string apply = GetNodeText(node);
                    string name = GetNodeItem(node).Name;

                    EditNodeEventArgs args = new EditNodeEventArgs(node, apply);
                    EndEditing.Invoke(this, args);

                    if (!args.Accept)
                    {
                        SetNodeText(node, name);
                        return;
                    }

                    // The host may change the value it accepts; only an actual change reloads, and
                    // the reload rebuilds the parent's nodes, so focus goes to the rebuilt node of
                    // that name afterwards.
                    if (args.Value != name)
                    {
                        TreeListNode parent = node.ParentNode;
                        SetNodeText(node, args.Value);
                        ReloadNode(node);

                        if (parent != null)
                            foreach (TreeListNode child in parent.Nodes)
                                if (GetNodeText(child) == args.Value) node = child;
                        treeNodes.FocusedNode = node;
                    }
                }
            }
        }

        // --- Helper ---
        private void SetupTreeImages()
        {
            // Every node image is 16 by 16; AddIcon and AssignNodeIcons append to this collection
            // and nodes refer to it by index.
            imageList = new ImageCollection();
            imageList.ImageSize = new Size(16, 16);
            imageList.TransparentColor = Color.Transparent;
            TreeList.SelectImageList = imageList;
        }

        /// <summary>
        /// A placeholder is exactly one child whose tag text equals DummyIdentifier; a node with
        /// several children is never treated as unloaded.
        /// </summary>
        private static bool IsDummyNode(TreeListNode node)
        {
            return (1 == node.Nodes.Count) && (String.Compare(DummyIdentifier, node.Nodes[0].Tag.ToString()) == 0);
        }

        private void TreeNodes_OnBeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (PrepareNodeTree != null)
            {
                // The tree is held in update mode while children are swapped in, so the
                // placeholder removal and refill are not drawn step by step.
                e.Node.TreeList.BeginUpdate();
                LoadChildNodes(e.Node);
                e.Node.TreeList.EndUpdate();
            }
        }

        private void LoadChildNodes(TreeListNode node)
        {
            if (IsDummyNode(node))
            {
                node.Nodes.Clear();
                PrepareNodeTree.Invoke(this, new TreeNodeEventArgs(node));
            }

            // With lazy loading off, each child is loaded too. The flag is set to true for the
            // nested calls so they stop one level down, then restored.
            if (!_postBrowsable)
            {
                _postBrowsable = true;
                foreach (TreeListNode cn in node.Nodes)
                {
                    LoadChildNodes(cn);
                }
                _postBrowsable = false;
            }
        }

        private void TreeNodes_OnStartDragging(object sender, MouseEventArgs e)
        {
            if (StartDragging != null)
            {
                // The base event's location is converted with PointToClient before hit-testing the
                // tree.
                TreeListHitInfo hitInfo = TreeList.CalcHitInfo(PointToClient(e.Location));
                TreeListNode[] nodes = PrepareUniqueSelection();

                // A drag starts when something is selected or the pointer is over a node; the hit
                // info is passed along so the host can tell which.
                if ((nodes.Length > 0) || (hitInfo.Node != null))
                {
                    TreeDraggingEventArgs args = new TreeDraggingEventArgs(hitInfo, nodes);
                    StartDragging.Invoke(this, args);
                }
            }
        }

        private void _SelectAndNotifySelection()
        {
            List<TreeListNode> nodes = new List<TreeListNode>();
            foreach (TreeListNode n in TreeList.Selection)
            {
                nodes.Add(n);
            }
            _SelectAndNotifyNodes(nodes);
        }

        /// <summary>
        /// Only nodes whose item reports IsBrowsable are passed on, and ItemBrowsed is not raised
        /// when none of them qualify.
        /// </summary>
        private void _SelectAndNotifyNodes(IEnumerable<TreeListNode> nodes)
        {
            if (ItemBrowsed != null)
            {
                List<TreeListNode> browsable = new List<TreeListNode>();
                foreach (TreeListNode n in nodes)
                {
                    if (GetNodeItem(n).IsBrowsable) browsable.Add(n);
                }

                if (browsable.Count > 0)
                {
                    TreeSelectionEventArgs args = new TreeSelectionEventArgs(browsable.ToArray());
                    ItemBrowsed.Invoke(this, args);
                }
            }
        }

        private void _SelectAndNotifyNode(TreeListNode node)
        {
            _SelectAndNotifyNodes(new[] { node });
        }

        private void _BroadcastDelete()
        {
            if (ItemDelete != null)
            {
                // Uses the de-duplicated selection, so a selected folder's selected children are
                // not reported for deletion separately.
                TreeSelectionEventArgs args = new TreeSelectionEventArgs(PrepareUniqueSelection());
                ItemDelete.Invoke(this, args);
            }
        }

        /// <summary>
        /// With zero or one selected node the selection is cleared and the clicked node focused, so
        /// the menu applies to that node and the event receives an empty selection; a selection of
        /// two or more is kept and passed on.
        /// </summary>
        private void _DoPopupMenu(Point p)
        {
            TreeListNode node = GetNodeByPoint(p);

            TreeListNode[] selection = CollectSelection();
            if (selection.Length <= 1)
            {
                treeNodes.Selection.Clear();
                selection = new TreeListNode[0];

                if (node != null)
                {
                    treeNodes.FocusedNode = node;
                }
            }

            TreePopupMenuEventArgs args = new TreePopupMenuEventArgs(node, selection, p);
            ShowPopupMenu?.Invoke(this, args);
        }

        private void TreeNodes_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            TreeListHitInfo hitInfo = TreeList.CalcHitInfo(e.Location);
            // Only a double click on a cell counts; for folders the node is just focused, while
            // other items are reported through ItemBrowsed.
            if (hitInfo.HitInfoType == HitInfoType.Cell && hitInfo.Node != null)
            {
                treeNodes.FocusedNode = hitInfo.Node;

                if (!GetNodeItem(hitInfo.Node).IsFolder)
                {
                    _SelectAndNotifyNode(hitInfo.Node);
                }
            }
        }

        private void TreeNodes_MouseClick(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Right) && (ShowPopupMenu != null))
            {
                _DoPopupMenu(e.Location);
            }
        }

        private void TreeNodes_SelectionChanged(object sender, EventArgs e)
        {
            if (SelectionChanged != null) SelectionChanged.Invoke(this, EventArgs.Empty);
        }

        private void TreeNodes_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // Plain navigation drops the multi-selection; with Ctrl, Shift or another modifier
            // held the selection is kept.
            if (Control.ModifierKeys == Keys.None) treeNodes.Selection.Clear();
            if (ItemFocused != null) ItemFocused.Invoke(this, new TreeNodeEventArgs(e.Node));
        }

        private void TreeNodes_HiddenEditor(object sender, EventArgs e)
        {
            FinishEditing();
        }

        /// <summary>
        /// Each shortcut acts only with no modifier keys: Escape clears the selection, F5 rebuilds
        /// the focused node's subtree, F2 starts a rename, Enter browses the selection, Delete
        /// requests deletion and the menu key opens the popup.
        /// </summary>
        private void TreeNodes_OnKeyUp(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Escape) && (e.Modifiers == Keys.None))
            {
                e.Handled = true;
                treeNodes.Selection.Clear();
            }
            else if ((e.KeyCode == Keys.F5) && (e.Modifiers == Keys.None))
            {
                e.Handled = true;
                if (treeNodes.FocusedNode != null)
                {
                    ReloadTree(treeNodes.FocusedNode);
                }
            }
            else if ((e.KeyCode == Keys.F2) && (e.Modifiers == Keys.None))
            {
                e.Handled = true;
                BeginEditNode(treeNodes.FocusedNode);
            }
            else if ((e.KeyCode == Keys.Enter) && (e.Modifiers == Keys.None))
            {
                e.Handled = true;
                _SelectAndNotifySelection();
            }
            else if ((e.KeyCode == Keys.Delete) && (e.Modifiers == Keys.None))
            {
                e.Handled = true;
                _BroadcastDelete();
            }
            else if ((e.KeyCode == Keys.Apps) && (e.Modifiers == Keys.None) && (treeNodes.FocusedNode != null))
            {
                e.Handled = true;
                // The menu opens at the centre of the focused row. Example: row bounds at x 0, y
                // 40, width 120, height 18 give the point (60, 49).
                Rectangle r = treeNodes.ViewInfo.RowsInfo[treeNodes.FocusedNode].Bounds;
                _DoPopupMenu(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
            }
        }

        private void TreeNodes_AfterExpand(object sender, NodeEventArgs e)
        {
            _AdjustNodesColumns();
        }

        private void TreeNodes_AfterCollapse(object sender, NodeEventArgs e)
        {
            _AdjustNodesColumns();
        }

        /// <summary>
        /// Fits the name column and then all columns to the visible content, since automatic width
        /// is off and expanding or appending can widen the tree.
        /// </summary>
        private void _AdjustNodesColumns()
        {
            treeNodes.Columns[0].BestFit();
            treeNodes.BestFitColumns();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the single-column tree: headers, grid lines and indicator are hidden,
        /// multi-select is on and editing starts off, so renaming only happens through
        /// BeginEditNode. The key, collapse and expand handlers are attached here rather than in
        /// the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeNodes = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.treeNodes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // treeNodes
            // 
            this.treeNodes.Columns.AddRange(new TreeListColumn[] {
            this.treeListColumn1});
            this.treeNodes.Dock = DockStyle.Fill;
            this.treeNodes.Location = new Point(0, 0);
            this.treeNodes.Name = StringTable.GetString133();
            this.treeNodes.OptionsBehavior.Editable = false;
            this.treeNodes.OptionsSelection.InvertSelection = true;
            this.treeNodes.OptionsSelection.MultiSelect = true;
            this.treeNodes.OptionsSelection.UseIndicatorForSelection = true;
            this.treeNodes.OptionsView.ShowColumns = false;
            this.treeNodes.OptionsView.ShowHorzLines = false;
            this.treeNodes.OptionsView.ShowIndicator = false;
            this.treeNodes.OptionsView.ShowVertLines = false;
            this.treeNodes.OptionsView.AutoWidth = false;
            this.treeNodes.OptionsView.BestFitNodes = TreeListBestFitNodes.All;
            this.treeNodes.OptionsMenu.ShowExpandCollapseItems = false;
            this.treeNodes.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.treeNodes.Size = new Size(336, 695);
            this.treeNodes.TabIndex = 0;
            this.treeNodes.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this.TreeNodes_AfterCollapse);
            this.treeNodes.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.TreeNodes_AfterExpand);
            this.treeNodes.KeyUp += new KeyEventHandler(this.TreeNodes_OnKeyUp);
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = StringTable.GetString134();
            this.treeListColumn1.ColumnEdit = this.repositoryItemTextEdit1;
            this.treeListColumn1.FieldName = StringTable.GetString134();
            this.treeListColumn1.Name = StringTable.GetString134();
            this.treeListColumn1.OptionsColumn.AllowSort = false;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = StringTable.GetString135();
            // 
            // TreeControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.treeNodes);
            this.Name = StringTable.GetString136();
            this.Size = new Size(336, 695);
            ((System.ComponentModel.ISupportInitialize)(this.treeNodes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

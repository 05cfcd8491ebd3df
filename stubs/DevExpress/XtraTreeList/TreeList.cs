// Stand-in for DevExpress.XtraTreeList.TreeList (DevExpress WinForms): a tree of nodes with column
// values, built on System.Windows.Forms.TreeView. The first column's value is the node's text;
// nodes get their images from an ImageCollection set as SelectImageList; expanding raises
// BeforeExpand (where children may be loaded) and AfterExpand; the focused node is the tree view's
// selected node; Selection holds several nodes when OptionsSelection.MultiSelect is on (Ctrl and
// Shift clicks); ShowEditor edits the focused node's text with the column's ColumnEdit.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Drawing;
using DevExpress.XtraTreeList.Helpers;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeList : TreeView, ISupportInitialize
    {
        private readonly Dictionary<int, TreeListNode> _nodesById = new Dictionary<int, TreeListNode>();
        private int _nextId;
        private int _updateCount;
        private object _selectImageList;
        private ImageList _shownImages;
        private TreeListNode _focused;
        private bool _expandingByCode;
        private bool _movingByKey;
        private Control _editor;
        private TreeListNode _editedNode;
        private TreeListColumn _editedColumn;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            Selection = new TreeListMultiSelection(this);
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsSelection = new TreeListOptionsSelection();
            OptionsView = new TreeListOptionsView();
            OptionsMenu = new TreeListOptionsMenu();
            RepositoryItems = new List<RepositoryItem>();
            ViewInfo = new global::DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo(this);
            HideSelection = false;
        }

        // --- Events ---

        public new event BeforeExpandEventHandler BeforeExpand;

        public new event NodeEventHandler AfterExpand;

        public new event NodeEventHandler AfterCollapse;

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public event NodeEventHandler AfterFocusNode;

        public event EventHandler SelectionChanged;

        /// <summary>Raised when the in-place editor closes, after its value is posted to the node.</summary>
        public event EventHandler HiddenEditor;

        // --- Properties ---

        public TreeListColumnCollection Columns { get; }

        /// <summary>The top-level nodes.</summary>
        public new TreeListNodes Nodes { get; }

        public TreeListMultiSelection Selection { get; }

        public TreeListOptionsBehavior OptionsBehavior { get; }

        public TreeListOptionsSelection OptionsSelection { get; }

        public TreeListOptionsView OptionsView { get; }

        public TreeListOptionsMenu OptionsMenu { get; }

        /// <summary>Editor settings kept by the tree for its columns' ColumnEdit.</summary>
        public List<RepositoryItem> RepositoryItems { get; }

        public global::DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo ViewInfo { get; }

        /// <summary>
        /// The images the nodes' ImageIndex and SelectImageIndex point into: an ImageCollection.
        /// Images added to the collection later show as soon as a node uses them.
        /// </summary>
        public object SelectImageList
        {
            get { return _selectImageList; }
            set
            {
                _selectImageList = value;
                _RebuildImages();
            }
        }

        public TreeListNode FocusedNode
        {
            get { return _IsLive(_focused) ? _focused : null; }
            set
            {
                if (value != null && !_IsLive(value))
                {
                    return;
                }
                base.SelectedNode = value == null ? null : value.TreeNode;
                if (_focused != value)
                {
                    _ChangeFocus(value, TreeViewAction.Unknown);
                }
            }
        }

        /// <summary>The column the editor opens in: the first visible column.</summary>
        public TreeListColumn FocusedColumn
        {
            get
            {
                foreach (TreeListColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        return column;
                    }
                }
                return Columns.Count > 0 ? Columns[0] : null;
            }
        }

        // --- Nodes ---

        /// <summary>
        /// Appends a node under the node with id parentNodeId (-1: at the top level). nodeData is
        /// an array of column values, a single value for the first column, or null.
        /// </summary>
        public TreeListNode AppendNode(object nodeData, int parentNodeId)
        {
            TreeListNode parent = null;
            if (parentNodeId >= 0 && !_nodesById.TryGetValue(parentNodeId, out parent))
            {
                throw new ArgumentException("No node with id " + parentNodeId, nameof(parentNodeId));
            }
            return AppendNode(nodeData, parent);
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            TreeListNode node = new TreeListNode(_nextId++, this);
            node.SetValues(nodeData);
            _nodesById[node.Id] = node;
            _ApplyImages(node);
            (parentNode == null ? Nodes : parentNode.Nodes).AddNode(node);
            return node;
        }

        /// <summary>Deletes a node with its descendants; the focus moves to a neighbour or the parent.</summary>
        public void DeleteNode(TreeListNode node)
        {
            if (!_IsLive(node))
            {
                return;
            }
            TreeListNode newFocus = null;
            bool focusLost = NodeWalker.Contains(node, _focused);
            if (focusLost)
            {
                newFocus = node.NextNode ?? node.PrevNode ?? node.ParentNode;
            }
            _Forget(node);
            node.TreeNode.Remove();
            _AfterRemove(focusLost, newFocus);
        }

        /// <summary>Deletes every node.</summary>
        public void ClearNodes()
        {
            ClearNodeCollection(Nodes);
        }

        internal void ClearNodeCollection(TreeListNodes nodes)
        {
            bool focusLost = false;
            foreach (TreeListNode node in nodes)
            {
                focusLost |= NodeWalker.Contains(node, _focused);
                _Forget(node);
            }
            nodes.BaseItems.Clear();
            _AfterRemove(focusLost, nodes.ParentNode);
        }

        internal TreeNodeCollection BaseNodes
        {
            get { return base.Nodes; }
        }

        // --- Expanding ---

        /// <summary>Collapses every node, raising AfterCollapse for each expanded one.</summary>
        public new void CollapseAll()
        {
            foreach (TreeListNode node in EnumerateNodes(false))
            {
                if (node.Expanded)
                {
                    SetExpanded(node, false);
                }
            }
        }

        internal void SetExpanded(TreeListNode node, bool expanded)
        {
            if (!_IsLive(node) || node.TreeNode.IsExpanded == expanded)
            {
                return;
            }
            if (expanded)
            {
                if (node.HasChildren && !_RaiseBeforeExpand(node))
                {
                    return;
                }
                _expandingByCode = true;
                try
                {
                    node.TreeNode.Expand();
                }
                finally
                {
                    _expandingByCode = false;
                }
                AfterExpand?.Invoke(this, new NodeEventArgs(node));
            }
            else
            {
                _expandingByCode = true;
                try
                {
                    node.TreeNode.Collapse();
                }
                finally
                {
                    _expandingByCode = false;
                }
                AfterCollapse?.Invoke(this, new NodeEventArgs(node));
            }
        }

        private bool _RaiseBeforeExpand(TreeListNode node)
        {
            BeforeExpandEventArgs args = new BeforeExpandEventArgs(node);
            BeforeExpand?.Invoke(this, args);
            return args.CanExpand;
        }

        // The tree view raises these when the user expands or collapses a node.
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            if (!_expandingByCode && !e.Cancel)
            {
                e.Cancel = !_RaiseBeforeExpand(_NodeOf(e.Node));
            }
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            if (!_expandingByCode)
            {
                AfterExpand?.Invoke(this, new NodeEventArgs(_NodeOf(e.Node)));
            }
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            if (!_expandingByCode)
            {
                AfterCollapse?.Invoke(this, new NodeEventArgs(_NodeOf(e.Node)));
            }
        }

        // --- Focus and selection ---

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            TreeListNode node = _NodeOf(e.Node);
            if (node != _focused)
            {
                _ChangeFocus(node, _movingByKey ? TreeViewAction.ByKeyboard : e.Action);
            }
        }

        // Mono's tree view reports a move made with the arrow keys with the action Unknown, as it
        // does a move made by code: the move is marked here as the user's.
        protected override void OnKeyDown(KeyEventArgs e)
        {
            _movingByKey = true;
            try
            {
                base.OnKeyDown(e);
            }
            finally
            {
                _movingByKey = false;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A Ctrl click on the focused node changes no focus, so the tree view reports nothing:
            // it toggles the node's selection here.
            if (e.Button == MouseButtons.Left && OptionsSelection.MultiSelect && Control.ModifierKeys == Keys.Control)
            {
                TreeListHitInfo hit = CalcHitInfo(e.Location);
                if (hit.Node != null && hit.Node == FocusedNode)
                {
                    hit.Node.Selected = !hit.Node.Selected;
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Raises FocusedNodeChanged, then, for a move made with the mouse or keyboard, updates the
        /// selection (the node alone; Ctrl toggles it; Shift adds the rows between), then raises
        /// AfterFocusNode. Without multi-selection the selection is the focused node.
        /// </summary>
        private void _ChangeFocus(TreeListNode node, TreeViewAction action)
        {
            TreeListNode old = FocusedNode;
            _focused = node;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(node));
            if (!OptionsSelection.MultiSelect)
            {
                Selection.Set(node);
            }
            else if (action != TreeViewAction.Unknown && node != null)
            {
                Keys keys = Control.ModifierKeys;
                if ((keys & Keys.Control) == Keys.Control)
                {
                    node.Selected = !node.Selected;
                }
                else if ((keys & Keys.Shift) == Keys.Shift && old != null)
                {
                    _SelectRange(old, node);
                }
                else
                {
                    Selection.Set(node);
                }
            }
            if (node != null)
            {
                AfterFocusNode?.Invoke(this, new NodeEventArgs(node));
            }
        }

        private void _SelectRange(TreeListNode from, TreeListNode to)
        {
            bool inside = false;
            foreach (TreeListNode node in EnumerateNodes(false))
            {
                bool edge = node == from || node == to;
                if (edge || inside)
                {
                    node.Selected = true;
                }
                if (edge && from != to)
                {
                    inside = !inside;
                }
            }
        }

        internal void PaintSelected(TreeListNode node, bool selected)
        {
            node.TreeNode.BackColor = selected ? NodeColors.SelectedBack : Color.Empty;
            node.TreeNode.ForeColor = selected ? NodeColors.SelectedFore : Color.Empty;
        }

        internal void RaiseSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        // --- Hit test ---

        /// <summary>What lies under a point given in the tree's client coordinates.</summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        {
            TreeViewHitTestInfo info = HitTest(point);
            TreeListNode node = info == null ? null : _NodeOf(info.Node);
            HitInfoType type = HitInfoType.None;
            if (node != null)
            {
                switch (info.Location)
                {
                    case TreeViewHitTestLocations.PlusMinus:
                        type = HitInfoType.Button;
                        break;
                    case TreeViewHitTestLocations.Image:
                        type = HitInfoType.SelectImage;
                        break;
                    case TreeViewHitTestLocations.StateImage:
                        type = HitInfoType.StateImage;
                        break;
                    case TreeViewHitTestLocations.Indent:
                        type = HitInfoType.RowIndent;
                        break;
                    default:
                        type = HitInfoType.Cell;
                        break;
                }
            }
            else if (ClientRectangle.Contains(point))
            {
                type = HitInfoType.Empty;
            }
            return new TreeListHitInfo(node, type);
        }

        // --- Update and layout ---

        /// <summary>Stops redrawing until the matching EndUpdate; calls nest.</summary>
        public new void BeginUpdate()
        {
            if (_updateCount++ == 0)
            {
                base.BeginUpdate();
            }
        }

        /// <summary>Ends one BeginUpdate; an EndUpdate without a BeginUpdate does nothing.</summary>
        public new void EndUpdate()
        {
            if (_updateCount == 0)
            {
                return;
            }
            if (--_updateCount == 0)
            {
                base.EndUpdate();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Sizes every column to its content (see TreeListColumn.BestFit).</summary>
        public void BestFitColumns()
        {
            foreach (TreeListColumn column in Columns)
            {
                column.BestFit();
            }
        }

        /// <summary>The nodes in display order; with all false only those whose parents are expanded.</summary>
        internal IEnumerable<TreeListNode> EnumerateNodes(bool all)
        {
            Stack<TreeListNode> stack = new Stack<TreeListNode>();
            for (int i = Nodes.Count - 1; i >= 0; i--)
            {
                stack.Push(Nodes[i]);
            }
            while (stack.Count > 0)
            {
                TreeListNode node = stack.Pop();
                yield return node;
                if (all || node.Expanded)
                {
                    for (int i = node.Nodes.Count - 1; i >= 0; i--)
                    {
                        stack.Push(node.Nodes[i]);
                    }
                }
            }
        }

        internal bool IsShown(TreeListNode node)
        {
            for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
            {
                if (!parent.Expanded)
                {
                    return false;
                }
            }
            return true;
        }

        internal int ColumnIndex(object columnId)
        {
            if (columnId is int)
            {
                return (int)columnId;
            }
            TreeListColumn column = columnId as TreeListColumn;
            if (column == null && columnId is string)
            {
                column = Columns[(string)columnId];
            }
            return column == null ? -1 : Columns.IndexOf(column);
        }

        // --- Images ---

        /// <summary>
        /// The tree view shows images from its own ImageList: index 0 is blank (for nodes without
        /// an image), index i + 1 is image i of the collection.
        /// </summary>
        private void _RebuildImages()
        {
            ImageCollection images = _selectImageList as ImageCollection;
            base.ImageList = null;
            if (_shownImages != null)
            {
                _shownImages.Dispose();
                _shownImages = null;
            }
            if (images != null)
            {
                _shownImages = new ImageList();
                _shownImages.ColorDepth = ColorDepth.Depth32Bit;
                _shownImages.ImageSize = images.ImageSize;
                _shownImages.TransparentColor = images.TransparentColor;
                _shownImages.Images.Add(new Bitmap(images.ImageSize.Width, images.ImageSize.Height));
                _SyncImages();
                base.ImageList = _shownImages;
                base.ImageIndex = 0;
                base.SelectedImageIndex = 0;
            }
            foreach (TreeListNode node in EnumerateNodes(true))
            {
                _ApplyImages(node);
            }
        }

        private void _SyncImages()
        {
            ImageCollection images = _selectImageList as ImageCollection;
            if (images == null || _shownImages == null)
            {
                return;
            }
            while (_shownImages.Images.Count - 1 < images.Images.Count)
            {
                _shownImages.Images.Add(images.Images[_shownImages.Images.Count - 1]);
            }
        }

        internal void ApplyImages(TreeListNode node)
        {
            _ApplyImages(node);
        }

        private void _ApplyImages(TreeListNode node)
        {
            _SyncImages();
            node.TreeNode.ImageIndex = _ShownIndex(node.ImageIndex);
            node.TreeNode.SelectedImageIndex = _ShownIndex(node.SelectImageIndex);
        }

        private int _ShownIndex(int index)
        {
            ImageCollection images = _selectImageList as ImageCollection;
            return images != null && index >= 0 && index < images.Images.Count ? index + 1 : 0;
        }

        // --- In-place editor ---

        /// <summary>
        /// Opens the editor of the focused column (its ColumnEdit, a text box without one) over the
        /// focused node, when OptionsBehavior.Editable is on. Enter or leaving the editor posts the
        /// value (CloseEditor), Escape drops it (HideEditor).
        /// </summary>
        public void ShowEditor()
        {
            TreeListNode node = FocusedNode;
            TreeListColumn column = FocusedColumn;
            if (_editor != null || node == null || column == null || !OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit)
            {
                return;
            }
            Control editor = column.ColumnEdit != null ? column.ColumnEdit.CreateEditor() : new TextBox();
            editor.Text = Convert.ToString(node.GetValue(column.AbsoluteIndex));
            Rectangle label = node.TreeNode.Bounds;
            editor.Bounds = new Rectangle(label.X, label.Y, Math.Max(label.Width + 40, ClientSize.Width - label.X), Math.Max(label.Height, editor.Height));
            editor.KeyDown += _OnEditorKeyDown;
            editor.Leave += _OnEditorLeave;
            _editor = editor;
            _editedNode = node;
            _editedColumn = column;
            Controls.Add(editor);
            editor.Focus();
            TextBox box = editor as TextBox;
            if (box != null)
            {
                box.SelectAll();
            }
        }

        /// <summary>Posts the editor's value to the node and closes the editor.</summary>
        public void CloseEditor()
        {
            _EndEdit(true);
        }

        /// <summary>Closes the editor without posting its value.</summary>
        public void HideEditor()
        {
            _EndEdit(false);
        }

        private void _EndEdit(bool post)
        {
            Control editor = _editor;
            if (editor == null)
            {
                return;
            }
            _editor = null;
            bool hadFocus = editor.ContainsFocus;
            if (post && _IsLive(_editedNode))
            {
                _editedNode.SetValue(_editedColumn.AbsoluteIndex, editor.Text);
            }
            editor.KeyDown -= _OnEditorKeyDown;
            editor.Leave -= _OnEditorLeave;
            Controls.Remove(editor);
            editor.Dispose();
            _editedNode = null;
            _editedColumn = null;
            if (hadFocus)
            {
                Focus();
            }
            HiddenEditor?.Invoke(this, EventArgs.Empty);
        }

        private Keys _keyClosingEditor = Keys.None;

        private void _OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                _keyClosingEditor = e.KeyCode;
                CloseEditor();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                _keyClosingEditor = e.KeyCode;
                HideEditor();
            }
        }

        /// <summary>The release of the key that closed the editor belongs to the editor, not to the tree.</summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == _keyClosingEditor)
            {
                _keyClosingEditor = Keys.None;
                return;
            }
            base.OnKeyUp(e);
        }

        private void _OnEditorLeave(object sender, EventArgs e)
        {
            CloseEditor();
        }

        // --- Helpers ---

        /// <summary>Whether the node belongs to this tree and has not been deleted.</summary>
        internal bool Contains(TreeListNode node)
        {
            return _IsLive(node);
        }

        private TreeListNode _NodeOf(TreeNode treeNode)
        {
            TreeListNode node = treeNode == null ? null : treeNode.Tag as TreeListNode;
            return _IsLive(node) ? node : null;
        }

        private bool _IsLive(TreeListNode node)
        {
            TreeListNode known;
            return node != null && _nodesById.TryGetValue(node.Id, out known) && known == node;
        }

        /// <summary>Drops a node and its descendants from the id map and the selection.</summary>
        private void _Forget(TreeListNode node)
        {
            if (_editor != null && NodeWalker.Contains(node, _editedNode))
            {
                HideEditor();
            }
            _nodesById.Remove(node.Id);
            if (Selection.Forget(node))
            {
                RaiseSelectionChanged();
            }
            foreach (TreeListNode child in node.Nodes)
            {
                _Forget(child);
            }
        }

        private void _AfterRemove(bool focusLost, TreeListNode newFocus)
        {
            // The tree view may already have moved its selection (and so the focus) to another node.
            if (focusLost && !_IsLive(_focused))
            {
                _focused = null;
                FocusedNode = _IsLive(newFocus) ? newFocus : null;
                if (FocusedNode == null && _focused == null)
                {
                    FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(null));
                }
            }
        }
    }
}

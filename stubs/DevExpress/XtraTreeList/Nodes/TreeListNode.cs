// Stand-in for DevExpress.XtraTreeList.Nodes (DevExpress WinForms): a node of the tree with its
// column values, images, expand and selection state, and the collection of its child nodes. Each
// node is shown by a System.Windows.Forms.TreeNode of the tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private object[] _values;
        private int _imageIndex = -1;
        private int _selectImageIndex = -1;

        internal TreeListNode(int id, TreeList tree)
        {
            Id = id;
            TreeList = tree;
            TreeNode = new TreeNode();
            TreeNode.Tag = this;
            Nodes = new TreeListNodes(tree, this);
            _values = new object[0];
            StateImageIndex = -1;
        }

        internal TreeNode TreeNode { get; }

        /// <summary>Unique in its tree; AppendNode takes it as the parent's id.</summary>
        public int Id { get; }

        public TreeList TreeList { get; }

        public object Tag { get; set; }

        public TreeListNodes Nodes { get; }

        public TreeListNode ParentNode
        {
            get { return TreeNode.Parent == null ? null : (TreeListNode)TreeNode.Parent.Tag; }
        }

        /// <summary>The next node with the same parent; null for the last one.</summary>
        public TreeListNode NextNode
        {
            get { return TreeNode.NextNode == null ? null : (TreeListNode)TreeNode.NextNode.Tag; }
        }

        public TreeListNode PrevNode
        {
            get { return TreeNode.PrevNode == null ? null : (TreeListNode)TreeNode.PrevNode.Tag; }
        }

        public bool HasChildren
        {
            get { return TreeNode.Nodes.Count > 0; }
        }

        /// <summary>
        /// Setting it to true raises BeforeExpand (which may load or refuse the children), then
        /// shows the children and raises AfterExpand; false collapses and raises AfterCollapse.
        /// </summary>
        public bool Expanded
        {
            get { return TreeNode.IsExpanded; }
            set { TreeList.SetExpanded(this, value); }
        }

        /// <summary>Whether the node is in the tree's Selection.</summary>
        public bool Selected
        {
            get { return TreeList.Selection.Contains(this); }
            set
            {
                if (value)
                {
                    TreeList.Selection.Add(this);
                }
                else
                {
                    TreeList.Selection.Remove(this);
                }
            }
        }

        /// <summary>Index in the tree's SelectImageList of the image shown while the node is not focused.</summary>
        public int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                _imageIndex = value;
                TreeList.ApplyImages(this);
            }
        }

        /// <summary>Index in the tree's SelectImageList of the image shown while the node is focused.</summary>
        public int SelectImageIndex
        {
            get { return _selectImageIndex; }
            set
            {
                _selectImageIndex = value;
                TreeList.ApplyImages(this);
            }
        }

        public int StateImageIndex { get; set; }

        /// <summary>The value of a column, given by its index, its field name or the column itself.</summary>
        public object GetValue(object columnId)
        {
            int index = TreeList.ColumnIndex(columnId);
            return index >= 0 && index < _values.Length ? _values[index] : null;
        }

        /// <summary>Sets the value of a column; the first column's value is the node's text.</summary>
        public void SetValue(object columnId, object value)
        {
            int index = TreeList.ColumnIndex(columnId);
            if (index < 0)
            {
                throw new ArgumentException("No such column: " + columnId);
            }
            if (index >= _values.Length)
            {
                Array.Resize(ref _values, index + 1);
            }
            _values[index] = value;
            if (index == 0)
            {
                TreeNode.Text = Convert.ToString(value);
            }
        }

        internal void SetValues(object data)
        {
            object[] values = data as object[];
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    SetValue(i, values[i]);
                }
            }
            else if (data != null)
            {
                SetValue(0, data);
            }
        }
    }

    /// <summary>The child nodes of a node, or the top-level nodes of a tree.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeList _tree;
        private readonly TreeListNode _owner;

        internal TreeListNodes(TreeList tree, TreeListNode owner)
        {
            _tree = tree;
            _owner = owner;
        }

        private TreeNodeCollection Items
        {
            get { return _owner == null ? _tree.BaseNodes : _owner.TreeNode.Nodes; }
        }

        public TreeListNode ParentNode
        {
            get { return _owner; }
        }

        public TreeList TreeList
        {
            get { return _tree; }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public TreeListNode this[int index]
        {
            get { return (TreeListNode)Items[index].Tag; }
        }

        /// <summary>Deletes every node of the collection with its descendants.</summary>
        public void Clear()
        {
            _tree.ClearNodeCollection(this);
        }

        internal void AddNode(TreeListNode node)
        {
            Items.Add(node.TreeNode);
        }

        internal TreeNodeCollection BaseItems
        {
            get { return Items; }
        }

        /// <summary>Walks a copy, so handlers may change the collection while it is walked.</summary>
        public IEnumerator<TreeListNode> GetEnumerator()
        {
            List<TreeListNode> nodes = new List<TreeListNode>(Items.Count);
            foreach (TreeNode node in Items)
            {
                nodes.Add((TreeListNode)node.Tag);
            }
            return nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

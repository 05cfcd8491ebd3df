// Stand-in for DevExpress.XtraTreeList.TreeListMultiSelection (DevExpress WinForms): the nodes
// selected in the tree. Selected nodes are drawn highlighted; each change raises the tree's
// SelectionChanged.
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();
        private readonly TreeList _tree;

        internal TreeListMultiSelection(TreeList tree)
        {
            _tree = tree;
        }

        public int Count
        {
            get { return _nodes.Count; }
        }

        public TreeListNode this[int index]
        {
            get { return _nodes[index]; }
        }

        public bool Contains(TreeListNode node)
        {
            return _nodes.Contains(node);
        }

        public void Add(TreeListNode node)
        {
            if (_tree.Contains(node) && !_nodes.Contains(node))
            {
                _nodes.Add(node);
                _tree.PaintSelected(node, true);
                _tree.RaiseSelectionChanged();
            }
        }

        public void Remove(TreeListNode node)
        {
            if (_nodes.Remove(node))
            {
                _tree.PaintSelected(node, false);
                _tree.RaiseSelectionChanged();
            }
        }

        /// <summary>Makes node the only selected node (none for null).</summary>
        public void Set(TreeListNode node)
        {
            if (_nodes.Count == 1 && _nodes[0] == node)
            {
                return;
            }
            foreach (TreeListNode old in _nodes)
            {
                _tree.PaintSelected(old, false);
            }
            _nodes.Clear();
            if (node != null)
            {
                _nodes.Add(node);
                _tree.PaintSelected(node, true);
            }
            _tree.RaiseSelectionChanged();
        }

        public void Clear()
        {
            if (_nodes.Count > 0)
            {
                Set(null);
            }
        }

        /// <summary>Drops deleted nodes without a change event of their own.</summary>
        internal bool Forget(TreeListNode node)
        {
            return _nodes.Remove(node);
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return new List<TreeListNode>(_nodes).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

// Stand-in for DevExpress.XtraTreeList.ViewInfo (DevExpress WinForms): where the rows of the tree
// are drawn, read from the tree view's node bounds.
using System.Drawing;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListViewInfo
    {
        internal TreeListViewInfo(TreeList tree)
        {
            RowsInfo = new RowsInfo(tree);
        }

        public RowsInfo RowsInfo { get; }
    }

    public class RowsInfo
    {
        private readonly TreeList _tree;

        internal RowsInfo(TreeList tree)
        {
            _tree = tree;
        }

        /// <summary>The row of a node; null while the node is not shown (a parent collapsed).</summary>
        public RowInfo this[TreeListNode node]
        {
            get
            {
                if (node == null || node.TreeList != _tree || !_tree.IsShown(node))
                {
                    return null;
                }
                Rectangle label = node.TreeNode.Bounds;
                return new RowInfo(node, new Rectangle(0, label.Y, _tree.ClientSize.Width, label.Height));
            }
        }
    }

    public class RowInfo
    {
        internal RowInfo(TreeListNode node, Rectangle bounds)
        {
            Node = node;
            Bounds = bounds;
        }

        public TreeListNode Node { get; }

        /// <summary>The row's rectangle in the tree's client coordinates, across the tree's width.</summary>
        public Rectangle Bounds { get; }
    }
}

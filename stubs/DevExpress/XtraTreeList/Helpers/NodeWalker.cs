// Stand-in for the DevExpress.XtraTreeList.Helpers namespace (DevExpress WinForms), which the tree
// controls import: a walk over a node and its descendants.
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Helpers
{
    internal static class NodeWalker
    {
        public static bool Contains(TreeListNode root, TreeListNode node)
        {
            for (; node != null; node = node.ParentNode)
            {
                if (node == root)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

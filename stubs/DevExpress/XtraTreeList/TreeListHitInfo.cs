// Stand-in for DevExpress.XtraTreeList.TreeListHitInfo and HitInfoType (DevExpress WinForms): what
// lies under a point of the tree.
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum HitInfoType
    {
        None,
        Empty,
        Cell,
        Button,
        SelectImage,
        StateImage,
        RowIndent
    }

    public class TreeListHitInfo
    {
        public TreeListHitInfo(TreeListNode node, HitInfoType hitInfoType)
        {
            Node = node;
            HitInfoType = hitInfoType;
        }

        /// <summary>The node of the row under the point; null below the last row.</summary>
        public TreeListNode Node { get; }

        public HitInfoType HitInfoType { get; }
    }
}

// Stand-in for DevExpress.XtraTreeList.TreeListHitInfo and HitInfoType (DevExpress WinForms): what
// lies under a point of the tree.
using System.Drawing;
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
        public TreeListHitInfo(Point point, TreeListNode node, HitInfoType hitInfoType)
        {
            MousePoint = point;
            Node = node;
            HitInfoType = hitInfoType;
        }

        public Point MousePoint { get; }

        /// <summary>The node of the row under the point; null below the last row.</summary>
        public TreeListNode Node { get; }

        public HitInfoType HitInfoType { get; }
    }
}

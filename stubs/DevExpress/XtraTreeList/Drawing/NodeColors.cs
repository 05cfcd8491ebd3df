// Stand-in for the DevExpress.XtraTreeList.Drawing namespace (DevExpress WinForms), which the tree
// controls import: the colours the tree paints selected rows with.
using System.Drawing;

namespace DevExpress.XtraTreeList.Drawing
{
    internal static class NodeColors
    {
        public static Color SelectedBack
        {
            get { return SystemColors.Highlight; }
        }

        public static Color SelectedFore
        {
            get { return SystemColors.HighlightText; }
        }
    }
}

// Stand-in for the DevExpress.XtraTreeList option sets (DevExpress WinForms) that the folder trees
// set. The tree reads Editable and MultiSelect; BestFitNodes and the purely visual switches of a
// column grid (lines, indicator, column headers) have no counterpart in the plain tree view and
// are kept as set.
namespace DevExpress.XtraTreeList
{
    public enum TreeListBestFitNodes
    {
        Visible,
        All
    }

    public class TreeListOptionsBehavior
    {
        public TreeListOptionsBehavior()
        {
            Editable = true;
        }

        /// <summary>Whether ShowEditor opens the in-place editor of the focused node.</summary>
        public bool Editable { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public bool InvertSelection { get; set; }

        /// <summary>Whether Ctrl/Shift clicks add nodes to the tree's Selection.</summary>
        public bool MultiSelect { get; set; }

        public bool UseIndicatorForSelection { get; set; }
    }

    public class TreeListOptionsView
    {
        public TreeListOptionsView()
        {
            ShowColumns = true;
            ShowHorzLines = true;
            ShowIndicator = true;
            ShowVertLines = true;
            AutoWidth = true;
        }

        public bool ShowColumns { get; set; }

        public bool ShowHorzLines { get; set; }

        public bool ShowIndicator { get; set; }

        public bool ShowVertLines { get; set; }

        public bool AutoWidth { get; set; }

        public TreeListBestFitNodes BestFitNodes { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public TreeListOptionsMenu()
        {
            ShowExpandCollapseItems = true;
        }

        public bool ShowExpandCollapseItems { get; set; }
    }
}

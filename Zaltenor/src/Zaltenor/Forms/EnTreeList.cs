using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Helpers;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.Drawing;
using DevExpress.XtraTreeList.Columns;

namespace Zaltenor.Forms
{
    /// <summary>
    /// Tree selection event arguments
    /// </summary>
    public class TreeSelectionEventArgs : EventArgs
    {
        private TreeListNode[] m_Selection;

        /// <summary>
        /// The array is stored as given, so later changes to it by the caller are visible through
        /// Selection.
        /// </summary>
        public TreeSelectionEventArgs(TreeListNode[] selection)
        {
            m_Selection = selection;
        }

        /// <summary>
        /// Gets an array of nodes selected.
        /// </summary>
        public TreeListNode[] Selection { get { return m_Selection; } }
    }

    /// <summary>
    /// Tree dragging event arguments
    /// </summary>
    public class TreeDraggingEventArgs : TreeSelectionEventArgs
    {
        private TreeListHitInfo m_Hit;

        public TreeDraggingEventArgs(TreeListHitInfo hit, TreeListNode[] selection)
            : base(selection)
        {
            m_Hit = hit;
        }

        /// <summary>
        /// Gets a TreeHitInfo object.
        /// </summary>
        public TreeListHitInfo HitInfo { get { return m_Hit; } }
    }

    /// <summary>
    /// Tree node event arguments
    /// </summary>
    public class TreeNodeEventArgs : NodeEventArgs
    {
        private ITreeDataItem m_Item = null;

        /// <summary>
        /// Defaults to asynchronous mode and leaves Reload at its field default of true.
        /// </summary>
        public TreeNodeEventArgs(TreeListNode node) : this(node, true)
        {
        }

        /// <summary>
        /// Same as the single-argument form with an explicit async flag; Reload stays true.
        /// </summary>
        public TreeNodeEventArgs(TreeListNode node, bool async)
            : base(node)
        {
            m_Async = async;
            // Item is resolved once here, so it reflects the node's data at construction and is
            // not re-read later.
            m_Item = TreeControl.GetNodeItem(node);
        }

        private bool m_Reload = true;
        private bool m_Async = true;

        /// <summary>
        /// Unlike the two shorter constructors, this one defaults Reload to false, so callers get a
        /// different Reload value depending on which overload is chosen.
        /// </summary>
        public TreeNodeEventArgs(TreeListNode node, bool async = true, bool reloadData = false)
            : base(node)
        {
            m_Async = async;
            m_Reload = reloadData;
            m_Item = TreeControl.GetNodeItem(node);
        }

        /// <summary>
        /// Gets a node data item.
        /// </summary>
        public ITreeDataItem Item { get { return m_Item; } }
        /// <summary>
        /// Gets a value indicating whether the action to be started in asynchronous mode.
        /// </summary>
        public bool Async { get { return m_Async; } }
        /// <summary>
        /// Gets a value if the refresh was invoked.
        /// </summary>
        public bool Reload { get { return m_Reload; } }
    }

    /// <summary>
    /// Tree popupmenu event arguments
    /// </summary>
    public class TreePopupMenuEventArgs : TreeNodeEventArgs
    {
        private Point m_Point;
        /// <summary>
        /// Hides the base Selection members; this field is independent of any selection carried by
        /// TreeSelectionEventArgs.
        /// </summary>
        private TreeListNode[] m_Selection;

        public TreePopupMenuEventArgs(TreeListNode node, TreeListNode[] selection, Point point)
            : base(node)
        {
            m_Point = point;
            m_Selection = selection;
        }
        /// <summary>
        /// Gets a location of point the context menu allows action.
        /// </summary>
        public Point Point { get { return m_Point; } }
        /// <summary>
        /// Gets an array of nodes selected.
        /// </summary>
        public TreeListNode[] Selection { get { return m_Selection; } }
    }

    /// <summary>
    /// Edit nodes event arguments
    /// </summary>
    public class EditNodeEventArgs : TreeNodeEventArgs
    {
        private string m_Value;
        /// <summary>
        /// Defaults to true so the edit is accepted unless a handler sets it to false.
        /// </summary>
        private bool m_Accept = true;

        public EditNodeEventArgs(TreeListNode node, string value) : base(node)
        {
            m_Value = value;
        }

        public string Value
        {
            get { return m_Value; }
            set { m_Value = value;}
        }

        public bool Accept
        {
            get { return m_Accept; }
            set { m_Accept = value; }
        }

    }

}

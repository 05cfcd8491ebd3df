// Stand-in for the DevExpress.XtraTreeList event arguments and handlers (DevExpress WinForms) that
// the folder trees subscribe to: node events, the cancellable BeforeExpand and FocusedNodeChanged.
using System;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    /// <summary>Raised before a node expands; clearing CanExpand keeps it collapsed.</summary>
    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node)
            : base(node)
        {
            CanExpand = true;
        }

        public bool CanExpand { get; set; }
    }

    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

    /// <summary>Raised when the focus moves to Node (null: no node).</summary>
    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode node)
            : base(node)
        {
        }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
}

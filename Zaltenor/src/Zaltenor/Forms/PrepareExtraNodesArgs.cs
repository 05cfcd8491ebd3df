/*
 * Event data for PrepareUnboundNodes. It names the node whose extra children are being prepared
 * and adds a settable Handled flag.
 */
using DevExpress.XtraTreeList.Nodes;

namespace Zaltenor.Forms {
	public class PrepareExtraNodesArgs : TreeNodeEventArgs {
		private bool _handled;

		public PrepareExtraNodesArgs(TreeListNode node) : base(node) {
		}

		public bool Handled {
			get { return _handled; }
			set { _handled = value; }
		}
	}

}

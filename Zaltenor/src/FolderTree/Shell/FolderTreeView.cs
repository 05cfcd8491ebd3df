using System;
using System.Collections.Generic;
using System.IO;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

using ShellDll;

using Zaltenor.Toys;

namespace FolderTree.Shell {
	/// <summary>
	/// Tree of the shell's folders, rooted at the desktop. A folder's sub-folders are read when it
	/// is first expanded; until then a placeholder child gives it its expand button. Each node's
	/// Tag is the FolderItem of its folder.
	/// </summary>
	internal class FolderTreeView : TreeList {
		private static readonly object DummyTag = new object();

		private ShellBrowser _browser;
		private TreeListNode _rootNode;
		private ImageCollection _images = new ImageCollection();
		/// <summary>
		/// Shell image index mapped to the index of the same icon in _images.
		/// </summary>
		private Dictionary<int, int> _imageIndexes = new Dictionary<int, int>();

		public FolderTreeView() {
			TreeListColumn column = new TreeListColumn();
			column.Caption = "Name";
			column.FieldName = "Name";
			column.Name = "colName";
			column.Visible = true;
			column.VisibleIndex = 0;
			column.OptionsColumn.AllowEdit = false;
			Columns.AddRange(new TreeListColumn[] { column });
			SelectImageList = _images;
			BeforeExpand += new BeforeExpandEventHandler(_OnBeforeExpand);
			_LoadRoot();
		}

		/// <summary>
		/// The path of the focused folder; an empty string when no node is focused.
		/// </summary>
		public string GetNodePath() {
			return _PathOf(FocusedNode);
		}

		/// <summary>
		/// Focuses the folder of the path, reading and expanding the folders above it. A path
		/// that is not in the tree leaves the focus as it is.
		/// </summary>
		public void SelectNode(string path) {
			if (string.IsNullOrEmpty(path)) {
				return;
			}
			TreeListNode node = _FindNode(_Normalize(path));
			if (node != null) {
				for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode) {
					parent.Expanded = true;
				}
				FocusedNode = node;
			}
		}

		/// <summary>
		/// Reads the whole tree again from the file system, keeping the folders that were expanded
		/// and the focused folder (or, when it is gone, the nearest folder above it).
		/// </summary>
		public void RefreshAll() {
			List<List<string>> expanded = new List<List<string>>();
			_CollectExpanded(Nodes, expanded);
			List<string> focused = _NameChain(FocusedNode);

			BeginUpdate();
			try {
				_LoadRoot();
				foreach (List<string> chain in expanded) {
					TreeListNode node = _FindByNames(chain, false);
					if (node != null) {
						node.Expanded = true;
					}
				}
			}
			finally {
				EndUpdate();
			}
			if (focused.Count > 0) {
				FocusedNode = _FindByNames(focused, true);
			}
		}

		/// <summary>
		/// Sets the tree's own menu; the only caller passes null, leaving the menu to the tree's
		/// owner, so the tree shows none.
		/// </summary>
		public void SetPopupMenu(PopupMenu menu) {
		}

		protected override void Dispose(bool disposing) {
			if (disposing && _images != null) {
				_images.Dispose();
				_images = null;
			}
			base.Dispose(disposing);
		}

		private void _LoadRoot() {
			BeginUpdate();
			try {
				ClearNodes();
				_browser = new ShellBrowser();
				_rootNode = _AppendFolder(null, _browser.DesktopItem);
				_rootNode.Expanded = true;
			}
			finally {
				EndUpdate();
			}
		}

		private TreeListNode _AppendFolder(TreeListNode parent, ShellItem item) {
			FolderItem folder = new FolderItem(item);
			TreeListNode node = AppendNode(new object[] { folder.Name }, parent);
			node.Tag = folder;
			node.ImageIndex = _ImageIndex(item.ImageIndex);
			node.SelectImageIndex = _ImageIndex(item.SelectedImageIndex);
			if (item.IsExpandable) {
				AppendNode(null, node).Tag = DummyTag;
			}
			return node;
		}

		/// <summary>
		/// Replaces the placeholder child of a node by the node's sub-folders; does nothing once
		/// they are read.
		/// </summary>
		private void _LoadChildren(TreeListNode node) {
			if (node.Nodes.Count != 1 || node.Nodes[0].Tag != DummyTag) {
				return;
			}
			FolderItem folder = node.Tag as FolderItem;
			BeginUpdate();
			try {
				node.Nodes.Clear();
				ShellItem item = folder.GetShellItem();
				item.Expand(false, true, IsHandleCreated ? Handle : IntPtr.Zero, null);
				foreach (ShellItem sub in item.SubFolders) {
					_AppendFolder(node, sub);
				}
			}
			finally {
				EndUpdate();
			}
		}

		private void _OnBeforeExpand(object sender, BeforeExpandEventArgs e) {
			_LoadChildren(e.Node);
		}

		private int _ImageIndex(int shellIndex) {
			int index;
			if (!_imageIndexes.TryGetValue(shellIndex, out index)) {
				System.Drawing.Icon icon = ShellImageList.GetIcon(shellIndex, true);
				if (icon == null) {
					return -1;
				}
				index = _images.Images.Count;
				_images.AddImage(ImageHelper.ConvertIconToImage(icon));
				_imageIndexes[shellIndex] = index;
			}
			return index;
		}

		private static string _PathOf(TreeListNode node) {
			FolderItem folder = node == null ? null : node.Tag as FolderItem;
			return folder == null ? string.Empty : folder.Path;
		}

		/// <summary>
		/// Walks down from the root to the node of the path: at each level it takes the child
		/// whose path is the path itself, else the deepest child whose path lies above it, reading
		/// sub-folders on the way.
		/// </summary>
		private TreeListNode _FindNode(string path) {
			if (_rootNode == null) {
				return null;
			}
			if (_SamePath(_Normalize(_PathOf(_rootNode)), path)) {
				return _rootNode;
			}
			TreeListNode current = _rootNode;
			while (current != null) {
				_LoadChildren(current);
				TreeListNode next = null;
				int nextLength = -1;
				foreach (TreeListNode child in current.Nodes) {
					string childPath = _Normalize(_PathOf(child));
					if (childPath.Length == 0) {
						continue;
					}
					if (_SamePath(childPath, path)) {
						return child;
					}
					if (_IsAbove(childPath, path) && childPath.Length > nextLength) {
						next = child;
						nextLength = childPath.Length;
					}
				}
				current = next;
			}
			return null;
		}

		private void _CollectExpanded(TreeListNodes nodes, List<List<string>> expanded) {
			foreach (TreeListNode node in nodes) {
				if (node.Expanded && node.Tag is FolderItem) {
					expanded.Add(_NameChain(node));
					_CollectExpanded(node.Nodes, expanded);
				}
			}
		}

		/// <summary>
		/// The names of the folders from the root down to the node.
		/// </summary>
		private static List<string> _NameChain(TreeListNode node) {
			List<string> chain = new List<string>();
			for (; node != null; node = node.ParentNode) {
				FolderItem folder = node.Tag as FolderItem;
				chain.Insert(0, folder == null ? string.Empty : folder.Name);
			}
			return chain;
		}

		/// <summary>
		/// Follows a name chain from the top; with nearest, a broken chain gives the last node
		/// found, else null.
		/// </summary>
		private TreeListNode _FindByNames(List<string> chain, bool nearest) {
			TreeListNode found = null;
			TreeListNodes level = Nodes;
			foreach (string name in chain) {
				TreeListNode match = null;
				foreach (TreeListNode node in level) {
					FolderItem folder = node.Tag as FolderItem;
					if (folder != null && folder.Name == name) {
						match = node;
						break;
					}
				}
				if (match == null) {
					return nearest ? found : null;
				}
				found = match;
				_LoadChildren(found);
				level = found.Nodes;
			}
			return found;
		}

		private static string _Normalize(string path) {
			try {
				path = Path.GetFullPath(path);
			}
			catch (Exception) {
				return path;
			}
			string root = Path.GetPathRoot(path);
			while (path.Length > root.Length && path[path.Length - 1] == Path.DirectorySeparatorChar) {
				path = path.Substring(0, path.Length - 1);
			}
			return path;
		}

		private static StringComparison _Comparison {
			get { return Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal; }
		}

		private static bool _SamePath(string a, string b) {
			return string.Equals(a, b, _Comparison);
		}

		private static bool _IsAbove(string folder, string path) {
			string prefix = folder[folder.Length - 1] == Path.DirectorySeparatorChar ? folder : folder + Path.DirectorySeparatorChar;
			return path.StartsWith(prefix, _Comparison);
		}
	}
}

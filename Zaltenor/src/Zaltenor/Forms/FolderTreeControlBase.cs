/*
 * The shared base for folder tree controls. It declares the abstract surface for paths, selection,
 * trees and bookmarks, and implements event raising and icon caching. Derived classes raise
 * PathSelected, ShowPopupMenu and PrepareUnboundNodes through _OnPathSelect, _OnPopupMenu and
 * _OnPrepareUnboundNodes. They give FolderItem nodes shell icons through _AssignIcon, which reuses
 * images already added through _GetImageLazy.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;

using ShellDll;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Zaltenor.Toys;
using App.Strings;
using FolderTree.Shell;

namespace Zaltenor.Forms {
	public abstract class FolderTreeControlBase : BaseControl {

		protected ShellBrowser _browser = new ShellBrowser();
		/// <summary>
		/// Maps a shell image-list index to its position in a tree's ImageCollection. The bookmarks
		/// tree has its own map because each tree has its own collection.
		/// </summary>
		private Dictionary<int, int> _dcFolderImages = new Dictionary<int, int>();
		private Dictionary<int, int> _dcBookmarksFolderImages = new Dictionary<int, int>();
		protected bool _selectRoot = true;
		protected bool _showItem = true;

		// Data members

		protected PopupMenu _popup;
		protected ImageCollection _images;
		protected ImageCollection _imagesBookmarks;
		protected TreeListNode _rootNode;

		// Events

		public event EventHandler<PathSelectArgs> PathSelected;

		public event EventHandler<PopupMenuEventArgs> ShowPopupMenu;

		public event EventHandler<PrepareExtraNodesArgs> PrepareUnboundNodes;

		public abstract List<DirectoryInfo> BookmarksList {
			get;
			set;
		}

		public abstract bool Bookmarks {
			get;
			set;
		}

		// Public methods/properties
		
		public abstract void InitializeTree();

		public abstract string SelectedPath {
			get;
			set;
		}

		public abstract IFolderTreeNodeItem SelectedItem {
			get;
		}

		public abstract TreeControl Tree {
			get;
		}

		public abstract TreeControl TreeBookMarks {
			get;
		}

		public abstract string GetNodePath(TreeListNode node);

		public abstract void RefreshFocusedTree();

		/// <summary>
		/// A public field that switches on Tracer debug output in this class and derived classes.
		/// </summary>
		public bool EnableLogging = false;

		// Implementation

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}

		public bool SelectRootAtStart {
			get { return _selectRoot; }
			set { _selectRoot = value; }
		}

		public PopupMenu PopupMenu {
			get { return _popup; }
			set { _popup = value; }
		}

		public bool ShowDefaultItemInFolder {
			get { return _showItem; }
			set { _showItem = value; }
		}

		public ImageCollection ImageList {
			get { return _images; }
		}

		public ImageCollection ImageListBookmarks {
			get { return _imagesBookmarks; }
		}

		/// <summary>
		/// Does nothing without subscribers; the node path is computed only when someone listens.
		/// </summary>
		protected void _OnPathSelect(TreeListNode node) {
			if (PathSelected != null) {
				string sPath = GetNodePath(node);
				if (EnableLogging) {
					Tracer.TraceDebug(sPath);
				}
				PathSelected(this, new PathSelectArgs(sPath));
			}
		}

		/// <summary>
		/// Handlers can set Handled to suppress the built-in popup. With no handlers, the popup
		/// shows whenever one is assigned.
		/// </summary>
		protected void _OnPopupMenu(Point location) {
			PopupMenuEventArgs e = null;
			if (ShowPopupMenu != null) {
				e = new PopupMenuEventArgs(location);
				ShowPopupMenu(this, e);
			}
			if (_popup != null) {
				if (e == null || !e.Handled) {
					_popup.ShowPopup(location);
				}
			}
		}

		protected void _OnPrepareUnboundNodes(TreeListNode node) {
			if (PrepareUnboundNodes != null) {
				if (EnableLogging) {
					Tracer.TraceDebug(StringTable.GetString125());
				}
				PrepareExtraNodesArgs args = new PrepareExtraNodesArgs(node);
				PrepareUnboundNodes(this, args);
				if (EnableLogging) {
					Tracer.TraceDebug(StringTable.GetString126());
				}
			}
		}

		/// <summary>
		/// Leaves non-FolderItem nodes untouched and skips negative shell indices. Any exception is
		/// logged as a warning instead of propagating.
		/// </summary>
		protected void _AssignIcon(TreeListNode node) {
			try {
				ITreeDataItem item = TreeControl.GetNodeItem(node);
				if (item.GetType() == typeof(FolderItem)) {
					FolderItem folderItem = item as FolderItem;
					int iIndex = folderItem.GetShellItem().ImageIndex;
					if (iIndex >= 0) {
						node.ImageIndex = _GetImageLazy(iIndex, node);
					}
					int iSelectedIndex = folderItem.GetShellItem().SelectedImageIndex;
					if (iSelectedIndex >= 0) {
						node.SelectImageIndex = _GetImageLazy(iSelectedIndex, node);
					}
					// -1 clears any state image on the node.
					node.StateImageIndex = -1;
				}
			}
			catch (Exception exception) {
				Tracer.TraceException(exception, false, ErrorLevel.Warning);
			}
		}

		/// <summary>
		/// Returns the collection index for a shell icon, adding it on first use. For example,
		/// shell index 5 with an empty collection is added at position 0 and recorded as 5 to 0,
		/// and later calls for 5 return 0 without loading again. It returns -1 when no icon is
		/// obtained, and caches nothing then, so the next call tries again.
		/// </summary>
		protected int _GetImageLazy(int index, TreeListNode node) {
			// The node's tree list must sit inside a TreeControl, whose Bookmarks flag picks the
			// cache.
			TreeControl tree = node.TreeList.Parent as TreeControl;
			ImageCollection images = node.TreeList.SelectImageList as ImageCollection;
			Dictionary<int, int> dictionary = tree.Bookmarks ? _dcBookmarksFolderImages : _dcFolderImages;
			int newIndex = -1;
			if (!dictionary.ContainsKey(index)) {
				int nextIndex = images.Images.Count;
				Icon icon = ShellImageList.GetIcon(index, true);
				if (icon != null) {
					images.AddImage(icon.ToBitmap());
					dictionary[index] = nextIndex;
					newIndex = nextIndex;
				}
			}
			else {
				newIndex = dictionary[index];
			}
			return newIndex;
		}
	}
}

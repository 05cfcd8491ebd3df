/*
 * Wraps a shell item as the data behind one folder tree node. It forwards the folder, browsability
 * and display-name queries to the item, and works out the file-system path once, on first request.
 */
using System;

using ShellDll;

using Zaltenor.Forms;

namespace FolderTree.Shell {
	internal class FolderItem : IFolderTreeNodeItem, ITreeDataItem {
		private ShellItem _item;
		private string _path;

		public FolderItem(ShellItem item) {
			_item = item;
		}

		public ShellItem GetShellItem() {
			return _item;
		}

		#region ITreeDataItem Members

		public bool IsFolder {
			get { return _item.IsFolder; }
		}

		public bool IsBrowsable {
			get { return _item.IsFileSystem; }
		}

		public string Name {
			get { return _item.Text; }
		}

		public string Path {
			get {
				// The desktop item maps to the Desktop special folder rather than going through
				// GetRealPath. The result is cached in _path, so later changes to the shell item
				// do not alter the returned path.
				if (_path == null) {
					_path =
						_item.Equals(_item.Browser.DesktopItem) ?
						Environment.GetFolderPath(Environment.SpecialFolder.Desktop) :
						ShellItem.GetRealPath(_item);
				}
				return _path;
			}
		}

		#endregion
	}
}

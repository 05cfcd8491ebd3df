/*
 * The temporary child shown under a folder while its subfolders load. It is neither a folder nor
 * browsable, shows a localized waiting text, and reports a fixed constant path.
 */
using Zaltenor.Forms;

namespace FolderTree.Shell {
	internal class PlaceholderItem : IFolderTreeNodeItem, ITreeDataItem {
		private const string STR_FAKE_PATH = "FAKE";

		public PlaceholderItem () {
		}

		#region ITreeDataItem Members

		public bool IsFolder {
			get { return false; }
		}

		public bool IsBrowsable {
			get { return false; }
		}

		public string Name {
			get { return Localizer.WaitForFolderTreeNodeExpanding; }
		}

		public string Path {
			get { return STR_FAKE_PATH; }
		}

		#endregion
	}
}

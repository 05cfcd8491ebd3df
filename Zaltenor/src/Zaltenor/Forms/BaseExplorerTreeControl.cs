using System.Windows.Forms;

namespace Zaltenor.Forms
{
	/// <summary>
	/// Hosts a folder tree panel of type T: creates it with the control and docks it to fill the
	/// control.
	/// </summary>
	public class BaseExplorerTreeControl<T> : BaseControl where T : FolderTreeControlBase, new()
	{
		public BaseExplorerTreeControl()
		{
			T folderTree = new T();
			folderTree.Dock = DockStyle.Fill;
			folderTree.Name = "folderTree";
			this.Controls.Add(folderTree);
		}
	}
}

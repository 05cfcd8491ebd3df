/*
 * Binds the generic explorer tree base to FolderTreeControl and adds nothing else.
 */
using System.Windows.Forms;

namespace Zaltenor.Forms
{
	public class ExplorerTreeControl : BaseExplorerTreeControl<FolderTreeControl>
	{
		public ExplorerTreeControl()
		{
			
		}

	}
}

/*
 * A vertical grid subclass that adds no behavior of its own.
 */
using DevExpress.XtraVerticalGrid;

namespace FolderTree.Shell
{
	internal class PropertyGrid : VGridControl
	{
		public PropertyGrid()
		{
		}
	}
}

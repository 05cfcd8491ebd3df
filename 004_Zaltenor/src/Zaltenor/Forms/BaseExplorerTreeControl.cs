using System.Windows.Forms;

namespace Zaltenor.Forms
{
    /// <summary>
    /// Hosts a folder tree panel of type T: creates it with the control and docks it to fill the
    /// control. Callers reach the panel (its events, SelectedPath) through FolderTree.
    /// </summary>
    public class BaseExplorerTreeControl<T> : BaseControl where T : FolderTreeControlBase, new()
    {
        private T m_FolderTree;

        public BaseExplorerTreeControl()
        {
            m_FolderTree = new T();
            m_FolderTree.Dock = DockStyle.Fill;
            m_FolderTree.Name = "folderTree";
            this.Controls.Add(m_FolderTree);
        }

        /// <summary>
        /// Gets the hosted folder tree panel.
        /// </summary>
        public T FolderTree { get { return m_FolderTree; } }
    }
}

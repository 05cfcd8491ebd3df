/*
 * Carries the context menu and the click point to BeforeShowMenu subscribers, who may change the
 * menu or set Allow to false to stop it from showing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Zaltenor.Forms
{
    /// <summary>
    /// Folder tree context menu event arguments.
    /// </summary>
    public class FolderTreeMenuEventArgs : EventArgs
    {
        private PopupMenu m_Menu;
        private Point m_Point;

        public FolderTreeMenuEventArgs(PopupMenu menu, Point point)
        {
            m_Menu = menu;
            m_Point = point;
        }

        public PopupMenu Menu { get { return m_Menu; } }
        public Point Point { get { return m_Point; } }
        /// <summary>
        /// Defaults to true, so the menu is shown unless a handler clears this flag.
        /// </summary>
        private bool m_Allow = true;
        public bool Allow { get { return m_Allow; } set { m_Allow = value; } }
    }
}

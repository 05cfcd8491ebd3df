using System;
using System.Drawing;

namespace Zaltenor.Forms
{
    /// <summary>
    /// Raised before a folder tree shows its popup menu at Point (screen coordinates); a handler
    /// that shows its own menu sets Handled, so the tree's menu stays closed.
    /// </summary>
    public class PopupMenuEventArgs : EventArgs
    {
        private Point m_Point;
        private bool m_Handled;

        public PopupMenuEventArgs(Point point)
        {
            m_Point = point;
        }

        public Point Point { get { return m_Point; } }

        public bool Handled
        {
            get { return m_Handled; }
            set { m_Handled = value; }
        }
    }
}

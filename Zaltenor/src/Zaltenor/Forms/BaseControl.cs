using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaltenor.Forms
{
    /// <summary>
    /// Base of the library's controls. Its texts are set by _UpdateLocalization when the control
    /// loads, and a drag gesture on a child handed to _HandleControlDragging raises StartDragging.
    /// </summary>
    public class BaseControl : UserControl
    {
        private Rectangle _dragBox = Rectangle.Empty;
        private Point _dragStart;

        /// <summary>
        /// Raised when the left button, pressed on a watched child, moves further than the system
        /// drag distance; e.Location is the screen point where the button went down.
        /// </summary>
        public event MouseEventHandler StartDragging;

        /// <summary>
        /// Watches the mouse on the control, so that a drag started on it raises StartDragging.
        /// </summary>
        protected void _HandleControlDragging(Control control)
        {
            control.MouseDown += _OnDragMouseDown;
            control.MouseMove += _OnDragMouseMove;
            control.MouseUp += _OnDragMouseUp;
        }

        /// <summary>
        /// Sets the texts of the control in the user's language; called when the control loads.
        /// The base control has no texts of its own.
        /// </summary>
        protected virtual void _UpdateLocalization()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            _UpdateLocalization();
            base.OnLoad(e);
        }

        private void _OnDragMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _dragStart = ((Control)sender).PointToScreen(e.Location);
                Size size = SystemInformation.DragSize;
                _dragBox = new Rectangle(new Point(_dragStart.X - size.Width / 2, _dragStart.Y - size.Height / 2), size);
            }
        }

        private void _OnDragMouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && _dragBox != Rectangle.Empty
                && !_dragBox.Contains(((Control)sender).PointToScreen(e.Location)))
            {
                // One gesture raises the event once; the next press starts a new one.
                _dragBox = Rectangle.Empty;
                StartDragging?.Invoke(this, new MouseEventArgs(MouseButtons.Left, 1, _dragStart.X, _dragStart.Y, 0));
            }
        }

        private void _OnDragMouseUp(object sender, MouseEventArgs e)
        {
            _dragBox = Rectangle.Empty;
        }
    }
}

// Stand-in for the DevExpress.XtraEditors buttons, panels, split container and forms (DevExpress
// WinForms), over the WinForms controls of the same purpose.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl()
        {
            BorderStyle = BorderStyle.FixedSingle;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A panel with a caption (Text) over its content.</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// Two panels with a splitter; Horizontal puts them side by side (false: one above the other).
    /// SplitterPosition is the size of Panel1, which keeps it when the control is resized.
    /// </summary>
    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        private bool _horizontal = true;
        private int _splitterPosition = -1;

        public SplitContainerControl()
        {
            FixedPanel = FixedPanel.Panel1;
        }

        public bool Horizontal
        {
            get { return _horizontal; }
            set
            {
                _horizontal = value;
                Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
                ApplySplitterPosition();
            }
        }

        public int SplitterPosition
        {
            get { return SplitterDistance; }
            set
            {
                _splitterPosition = value;
                ApplySplitterPosition();
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            ApplySplitterPosition();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplySplitterPosition();
        }

        /// <summary>The position is applied once it fits the control; until then it waits.</summary>
        private void ApplySplitterPosition()
        {
            int length = Orientation == Orientation.Vertical ? Width : Height;
            if (_splitterPosition >= Panel1MinSize && _splitterPosition <= length - Panel2MinSize - SplitterWidth)
            {
                if (SplitterDistance != _splitterPosition)
                {
                    SplitterDistance = _splitterPosition;
                }
                _splitterPosition = -1;
            }
        }
    }

    public class XtraForm : Form
    {
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}

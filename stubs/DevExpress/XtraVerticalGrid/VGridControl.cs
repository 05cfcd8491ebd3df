// Stand-in for DevExpress.XtraVerticalGrid.VGridControl (DevExpress WinForms): a vertical grid that
// shows one line per row of Rows, its caption on the left and its value on the right in the editor
// its RowEdit creates (a text box when none). An edit goes into the row's Properties.Value at once;
// the row whose editor or caption gets the focus becomes the focused row (FocusedRowChanged).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    /// <summary>How records are laid out; the stand-in's rows hold one record, which both styles show alike.</summary>
    public enum LayoutViewStyle
    {
        SingleRecord,
        MultiRecord
    }

    /// <summary>When editor buttons show; the stand-in's rows always hold their editors, buttons and all.</summary>
    public enum ShowButtonModeEnum
    {
        Default,
        ShowAllButtons
    }

    /// <summary>The look of the expand buttons of category rows (the stand-in has no category rows).</summary>
    public enum TreeButtonStyle
    {
        Default,
        Office
    }

    public class VGridControl : Panel, ISupportInitialize
    {
        private const int RowHeight = 24;

        private readonly Dictionary<BaseRow, Label> _captions = new Dictionary<BaseRow, Label>();
        private readonly Dictionary<BaseRow, Control> _editors = new Dictionary<BaseRow, Control>();
        private BaseRow _focusedRow;
        private bool _initializing;

        public VGridControl()
        {
            Rows = new VGridRows(this);
            AutoScroll = true;
            BackColor = SystemColors.Window;
            BorderStyle = BorderStyle.FixedSingle;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public VGridRows Rows { get; }

        public LayoutViewStyle LayoutStyle { get; set; }

        public ShowButtonModeEnum ShowButtonMode { get; set; }

        public TreeButtonStyle TreeButtonStyle { get; set; }

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        /// <summary>Puts the value of the focused row's editor into the row.</summary>
        public void CloseEditor()
        {
            Control editor;
            if (_focusedRow != null && _editors.TryGetValue(_focusedRow, out editor))
            {
                _focusedRow.Properties.SetValueFromEditor(EditorValue.Get(editor));
            }
        }

        /// <summary>Moves the keyboard focus into the focused row's editor.</summary>
        public void ShowEditor()
        {
            Control editor;
            if (_focusedRow != null && _editors.TryGetValue(_focusedRow, out editor) && !editor.ContainsFocus)
            {
                FocusEditor(editor);
            }
        }

        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            OnRowsChanged();
        }

        internal void OnRowsChanged()
        {
            if (_initializing)
            {
                return;
            }
            SuspendLayout();
            List<BaseRow> gone = new List<BaseRow>();
            foreach (BaseRow row in _editors.Keys)
            {
                if (Rows.IndexOf(row) < 0)
                {
                    gone.Add(row);
                }
            }
            foreach (BaseRow row in gone)
            {
                RemoveRowControls(row);
            }
            foreach (BaseRow row in Rows)
            {
                if (!_editors.ContainsKey(row))
                {
                    CreateRowControls(row);
                }
            }
            LayoutRows();
            ResumeLayout();
            Invalidate();
            if (_focusedRow == null || Rows.IndexOf(_focusedRow) < 0)
            {
                SetFocusedRow(Rows.Count > 0 ? Rows[0] : null);
            }
        }

        internal void OnRowChanged(BaseRow row, bool rebuild)
        {
            if (_initializing || !_editors.ContainsKey(row))
            {
                return;
            }
            if (rebuild)
            {
                RemoveRowControls(row);
                CreateRowControls(row);
                LayoutRows();
            }
            else
            {
                EditorValue.Set(_editors[row], row.Properties.Value);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutRows();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Point origin = AutoScrollPosition;
            int captionWidth = CaptionWidth();
            int bottom = origin.Y + Rows.Count * RowHeight;
            using (Pen pen = new Pen(SystemColors.ControlDark))
            {
                for (int i = 1; i <= Rows.Count; i++)
                {
                    e.Graphics.DrawLine(pen, origin.X, origin.Y + i * RowHeight, origin.X + ClientSize.Width, origin.Y + i * RowHeight);
                }
                e.Graphics.DrawLine(pen, origin.X + captionWidth, origin.Y, origin.X + captionWidth, bottom);
            }
        }

        private void CreateRowControls(BaseRow row)
        {
            Label caption = new Label();
            caption.Text = row.Properties.Caption;
            caption.TextAlign = ContentAlignment.MiddleLeft;
            caption.AutoEllipsis = true;
            caption.BackColor = row == _focusedRow ? SystemColors.Highlight : SystemColors.Control;
            caption.ForeColor = row == _focusedRow ? SystemColors.HighlightText : SystemColors.ControlText;
            caption.Click += (sender, e) =>
            {
                SetFocusedRow(row);
                ShowEditor();
            };
            RepositoryItem item = row.Properties.RowEdit ?? new RepositoryItemTextEdit();
            Control editor = item.CreateEditor();
            EditorValue.Set(editor, row.Properties.Value);
            EditorValue.Watch(editor, (sender, e) => row.Properties.SetValueFromEditor(EditorValue.Get(editor)));
            editor.Enter += (sender, e) => SetFocusedRow(row);
            _captions[row] = caption;
            _editors[row] = editor;
            Controls.Add(caption);
            Controls.Add(editor);
        }

        private void RemoveRowControls(BaseRow row)
        {
            Controls.Remove(_captions[row]);
            Controls.Remove(_editors[row]);
            _captions[row].Dispose();
            _editors[row].Dispose();
            _captions.Remove(row);
            _editors.Remove(row);
        }

        private void LayoutRows()
        {
            Point origin = AutoScrollPosition;
            int captionWidth = CaptionWidth();
            int i = 0;
            foreach (BaseRow row in Rows)
            {
                Label caption;
                Control editor;
                if (_captions.TryGetValue(row, out caption) && _editors.TryGetValue(row, out editor))
                {
                    int top = origin.Y + i * RowHeight;
                    caption.Bounds = new Rectangle(origin.X, top, captionWidth, RowHeight);
                    // Editors with a fixed height (a one-line text box) are centred in the line.
                    int height = Math.Min(editor.Height, RowHeight - 1);
                    editor.Bounds = new Rectangle(origin.X + captionWidth + 1, top + (RowHeight - height) / 2, Math.Max(ClientSize.Width - captionWidth - 1, 20), height);
                }
                i++;
            }
        }

        private int CaptionWidth()
        {
            return Math.Max(ClientSize.Width * 2 / 5, 60);
        }

        private void SetFocusedRow(BaseRow row)
        {
            if (row == _focusedRow)
            {
                return;
            }
            _focusedRow = row;
            foreach (KeyValuePair<BaseRow, Label> caption in _captions)
            {
                caption.Value.BackColor = caption.Key == row ? SystemColors.Highlight : SystemColors.Control;
                caption.Value.ForeColor = caption.Key == row ? SystemColors.HighlightText : SystemColors.ControlText;
            }
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(row));
        }

        private static void FocusEditor(Control editor)
        {
            if (editor.CanSelect)
            {
                editor.Focus();
            }
            else
            {
                // An editor made of parts (a text field with buttons) hands the focus to its first part.
                editor.SelectNextControl(null, true, true, true, false);
            }
        }
    }
}

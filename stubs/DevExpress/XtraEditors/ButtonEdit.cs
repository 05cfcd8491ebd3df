// Stand-in for DevExpress.XtraEditors.ButtonEdit (DevExpress WinForms): a text field with buttons
// beside it; pressing one raises the ButtonClick event of its RepositoryItemButtonEdit with this
// editor as the sender. While the value is null the NullText shows greyed.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ButtonEdit : Control, IEditValueHolder
    {
        private readonly TextBox _text = new TextBox();
        private object _editValue;
        private bool _settingText;
        private bool _showingNullText;

        public ButtonEdit()
            : this(new RepositoryItemButtonEdit())
        {
        }

        internal ButtonEdit(RepositoryItemButtonEdit properties)
        {
            Properties = properties;
            SetStyle(ControlStyles.Selectable, false);
            // Docking runs from the last added control back, so the text field goes in first and
            // fills what the buttons, added after it, leave.
            _text.Dock = DockStyle.Fill;
            _text.TextChanged += OnTextBoxChanged;
            _text.Enter += (sender, e) => HideNullText();
            _text.Leave += (sender, e) => ShowNullText();
            Controls.Add(_text);
            foreach (EditorButton editorButton in properties.Buttons)
            {
                EditorButton pressed = editorButton;
                Button button = new CaptionButton(editorButton.Caption);
                button.Dock = DockStyle.Right;
                button.Width = 24;
                button.TabStop = false;
                button.Click += (sender, e) => Properties.RaiseButtonClick(this, new ButtonPressedEventArgs(pressed));
                Controls.Add(button);
            }
            Height = _text.PreferredHeight;
            Properties.PropertiesChanged += (sender, e) => ShowNullText();
            ShowNullText();
        }

        public RepositoryItemButtonEdit Properties { get; }

        public override string Text
        {
            get { return _showingNullText ? string.Empty : _text.Text; }
            set
            {
                HideNullText();
                _text.Text = value;
                ShowNullText();
            }
        }

        public object EditValue
        {
            get { return _editValue; }
            set
            {
                _editValue = value;
                HideNullText();
                _settingText = true;
                try
                {
                    _text.Text = Convert.ToString(value);
                }
                finally
                {
                    _settingText = false;
                }
                ShowNullText();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;

        private void OnTextBoxChanged(object sender, EventArgs e)
        {
            if (!_settingText)
            {
                _editValue = _text.Text;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
                OnTextChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// A button that draws its caption itself: in a field's height the WinForms button of
        /// Mono leaves its text out.
        /// </summary>
        private class CaptionButton : Button
        {
            private readonly string _caption;

            public CaptionButton(string caption)
            {
                _caption = caption;
                AccessibleName = caption;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                TextRenderer.DrawText(e.Graphics, _caption, Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
        }

        private void ShowNullText()
        {
            if (_editValue == null && !_text.Focused && Properties.NullText.Length > 0 && !_showingNullText)
            {
                _settingText = true;
                _text.Text = Properties.NullText;
                _text.ForeColor = SystemColors.GrayText;
                _settingText = false;
                _showingNullText = true;
            }
        }

        private void HideNullText()
        {
            if (_showingNullText)
            {
                _settingText = true;
                _text.Text = string.Empty;
                _text.ForeColor = SystemColors.WindowText;
                _settingText = false;
                _showingNullText = false;
            }
        }
    }
}

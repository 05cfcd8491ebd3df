// Stand-in for DevExpress.XtraEditors.TextEdit (DevExpress WinForms): a text box whose EditValue is
// the value last set or, once the user types, the text; a numeric mask lets only numbers be typed.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : TextBox, IEditValueHolder
    {
        private object _editValue;
        private bool _settingText;

        public TextEdit()
            : this(new RepositoryItemTextEdit())
        {
        }

        internal TextEdit(RepositoryItemTextEdit properties)
        {
            Properties = properties;
            Properties.PropertiesChanged += (sender, e) => ApplyProperties();
            ApplyProperties();
        }

        public RepositoryItemTextEdit Properties { get; }

        public object EditValue
        {
            get { return _editValue; }
            set
            {
                _editValue = value;
                _settingText = true;
                try
                {
                    Text = Convert.ToString(value);
                }
                finally
                {
                    _settingText = false;
                }
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_settingText)
            {
                _editValue = Text;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
            base.OnTextChanged(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!Properties.Mask.Accepts(e.KeyChar, Text.Substring(0, SelectionStart)))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        private void ApplyProperties()
        {
            PasswordChar = Properties.PasswordChar;
        }
    }
}

// Stand-in for DevExpress.XtraEditors.ComboBoxEdit (DevExpress WinForms): a combo box filled from
// its RepositoryItemComboBox; with TextEditStyle DisableTextEditor the value can only be picked from
// the list (a value from outside the list still shows).
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : ComboBox, IEditValueHolder
    {
        private bool _settingText;

        public ComboBoxEdit()
            : this(new RepositoryItemComboBox())
        {
        }

        internal ComboBoxEdit(RepositoryItemComboBox properties)
        {
            Properties = properties;
            DropDownStyle = ComboBoxStyle.DropDown;
            Items.AddRange(properties.Items.ToArray());
        }

        public RepositoryItemComboBox Properties { get; }

        public object EditValue
        {
            get { return Text; }
            set
            {
                _settingText = true;
                try
                {
                    string text = Convert.ToString(value);
                    int index = FindStringExact(text);
                    if (index >= 0)
                    {
                        SelectedIndex = index;
                    }
                    else
                    {
                        SelectedIndex = -1;
                        Text = text;
                    }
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
            base.OnTextChanged(e);
            if (!_settingText)
            {
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (Properties.TextEditStyle == TextEditStyles.DisableTextEditor)
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (Properties.TextEditStyle == TextEditStyles.DisableTextEditor && (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back))
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            base.OnKeyDown(e);
        }
    }
}

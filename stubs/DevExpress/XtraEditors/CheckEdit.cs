// Stand-in for DevExpress.XtraEditors.CheckEdit (DevExpress WinForms): a check box whose caption is
// Properties.Caption and whose EditValue is Checked.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : CheckBox, IEditValueHolder
    {
        public CheckEdit()
            : this(new RepositoryItemCheckEdit())
        {
        }

        internal CheckEdit(RepositoryItemCheckEdit properties)
        {
            Properties = properties;
            Properties.PropertiesChanged += (sender, e) => Text = Properties.Caption;
            Text = Properties.Caption;
        }

        public RepositoryItemCheckEdit Properties { get; }

        public object EditValue
        {
            get { return Checked; }
            set { Checked = value is bool b ? b : Convert.ToBoolean(value ?? false); }
        }

        public event EventHandler EditValueChanged;

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

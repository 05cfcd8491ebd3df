// Part of the DevExpress stand-in (no DevExpress type of its own): how the grids read, write and
// watch the value of any editor control a RepositoryItem creates.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>An editor whose value is an object (a date, a number, a picked item), not its text.</summary>
    internal interface IEditValueHolder
    {
        object EditValue { get; set; }

        event EventHandler EditValueChanged;
    }

    internal static class EditorValue
    {
        public static object Get(Control editor)
        {
            if (editor is IEditValueHolder holder)
            {
                return holder.EditValue;
            }
            if (editor is CheckBox check)
            {
                return check.Checked;
            }
            return editor.Text;
        }

        public static void Set(Control editor, object value)
        {
            if (editor is IEditValueHolder holder)
            {
                holder.EditValue = value;
            }
            else if (editor is CheckBox check)
            {
                check.Checked = value is bool b ? b : Convert.ToBoolean(value ?? false);
            }
            else
            {
                editor.Text = Convert.ToString(value);
            }
        }

        public static void Watch(Control editor, EventHandler changed)
        {
            if (editor is IEditValueHolder holder)
            {
                holder.EditValueChanged += changed;
            }
            else if (editor is CheckBox check)
            {
                check.CheckedChanged += changed;
            }
            else
            {
                editor.TextChanged += changed;
            }
        }
    }
}

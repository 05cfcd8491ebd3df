// Stand-in for the DevExpress.XtraEditors.Mask settings (DevExpress WinForms): the input mask of a
// text editor. Numeric masks let only a number be typed; date and time editors take EditMask as
// their display format.
using System;

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None,
        Numeric
    }

    public class MaskProperties
    {
        private string _editMask = string.Empty;
        private MaskType _maskType;

        public event EventHandler Changed;

        public string EditMask
        {
            get { return _editMask; }
            set { _editMask = value ?? string.Empty; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public MaskType MaskType
        {
            get { return _maskType; }
            set { _maskType = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Whether a typed character may go into a field with this mask: any character without a
        /// mask; digits and a leading minus for numeric masks, plus the decimal separator unless the
        /// mask is an integer format ("d", "D5", "n0", "0", ...).
        /// </summary>
        internal bool Accepts(char c, string textBefore)
        {
            if (MaskType != MaskType.Numeric || char.IsControl(c) || char.IsDigit(c))
            {
                return true;
            }
            if (c == '-')
            {
                return textBefore.Length == 0;
            }
            string separator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            return separator.IndexOf(c) >= 0 && !IsIntegerMask() && textBefore.IndexOf(separator, StringComparison.Ordinal) < 0;
        }

        private bool IsIntegerMask()
        {
            string m = EditMask.Trim();
            if (m.Length == 0 || m.StartsWith("d", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (m.Equals("n0", StringComparison.OrdinalIgnoreCase) || m.Equals("f0", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // A custom pattern of digit places such as "000" or "#,##0" has no fraction.
            return m.Trim('0', '#', ',').Length == 0;
        }
    }
}

// Stand-in for DevExpress.XtraEditors.DateEdit and TimeEdit (DevExpress WinForms): date and time
// pickers that show their value in the format of Properties.Mask.EditMask; a DateEdit with a null
// EditValue shows an empty field until a date is set or picked.
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class DateEdit : DateTimePicker, IEditValueHolder
    {
        private bool _isNull;

        public DateEdit()
            : this(new RepositoryItemDateEdit())
        {
        }

        internal DateEdit(RepositoryItemDateEdit properties)
        {
            Properties = properties;
            Format = DateTimePickerFormat.Custom;
            Properties.PropertiesChanged += (sender, e) => ApplyFormat();
            ApplyFormat();
        }

        public RepositoryItemDateEdit Properties { get; }

        public DateTime DateTime
        {
            get { return Value; }
            set { EditValue = value; }
        }

        public object EditValue
        {
            get { return _isNull ? null : (object)Value; }
            set
            {
                if (value == null)
                {
                    _isNull = true;
                    ApplyFormat();
                    EditValueChanged?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    DateTime date = Convert.ToDateTime(value);
                    bool wasNull = _isNull;
                    _isNull = false;
                    ApplyFormat();
                    if (Value != date)
                    {
                        // ValueChanged raises EditValueChanged.
                        Value = date < MinDate ? MinDate : date > MaxDate ? MaxDate : date;
                    }
                    else if (wasNull)
                    {
                        EditValueChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        public event EventHandler EditValueChanged;

        protected override void OnValueChanged(EventArgs e)
        {
            if (_isNull)
            {
                _isNull = false;
                ApplyFormat();
            }
            base.OnValueChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ApplyFormat()
        {
            string mask = Properties.Mask.EditMask;
            // A single space shows an empty field for a null value.
            CustomFormat = _isNull ? " " : mask.Length > 0 ? mask : CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }
    }

    public class TimeEdit : DateTimePicker, IEditValueHolder
    {
        public TimeEdit()
            : this(new RepositoryItemTimeEdit())
        {
        }

        internal TimeEdit(RepositoryItemTimeEdit properties)
        {
            Properties = properties;
            Format = DateTimePickerFormat.Custom;
            ShowUpDown = true;
            Properties.PropertiesChanged += (sender, e) => ApplyFormat();
            ApplyFormat();
        }

        public RepositoryItemTimeEdit Properties { get; }

        public DateTime Time
        {
            get { return Value; }
            set { Value = value < MinDate ? MinDate : value > MaxDate ? MaxDate : value; }
        }

        public object EditValue
        {
            get { return Value; }
            set { Time = Convert.ToDateTime(value); }
        }

        public event EventHandler EditValueChanged;

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ApplyFormat()
        {
            string mask = Properties.Mask.EditMask;
            CustomFormat = mask.Length > 0 ? mask : CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
        }
    }
}

// Stand-in for DevExpress.XtraVerticalGrid.Events (DevExpress WinForms): the event raised when
// another row of a vertical grid gets the focus.
using System;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid.Events
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(BaseRow row)
        {
            Row = row;
        }

        /// <summary>The row that has the focus now; null when no row has it.</summary>
        public BaseRow Row { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}

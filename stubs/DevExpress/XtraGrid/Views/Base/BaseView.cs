// Stand-in for DevExpress.XtraGrid.Views.Base (DevExpress WinForms): the view a GridControl shows
// its rows through, and the event raised when a cell's value changes.
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum
    {
        /// <summary>Editor buttons show in the focused cell (the stand-in's cells always hold their editors).</summary>
        Default,
        /// <summary>Editor buttons show in every cell of the column.</summary>
        ShowAlways
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; }

        public GridColumn Column { get; }

        public object Value { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl _gridControl;

        public GridControl GridControl
        {
            get { return _gridControl; }
            set
            {
                _gridControl = value;
                if (value != null && value.MainView == null)
                {
                    value.MainView = this;
                }
            }
        }

        public string Name { get; set; }

        public event CellValueChangedEventHandler CellValueChanged;

        protected bool Initializing { get; private set; }

        public void BeginInit()
        {
            Initializing = true;
        }

        public void EndInit()
        {
            Initializing = false;
            Populate();
        }

        protected void RaiseCellValueChanged(CellValueChangedEventArgs e)
        {
            CellValueChanged?.Invoke(this, e);
        }

        /// <summary>Builds the cells anew from the grid's DataSource.</summary>
        internal abstract void Populate();

        /// <summary>Places the cells in the grid's current size.</summary>
        internal abstract void LayoutCells();

        internal abstract void PaintGridLines(Graphics graphics);
    }
}

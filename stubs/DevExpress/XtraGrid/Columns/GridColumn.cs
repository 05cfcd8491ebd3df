// Stand-in for DevExpress.XtraGrid.Columns (DevExpress WinForms): a grid column shows one property
// (FieldName) of each row; OptionsColumn.AllowEdit says whether its cells can be edited.
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        private readonly GridColumn _column;
        private bool _allowEdit = true;

        internal OptionsColumn(GridColumn column)
        {
            _column = column;
        }

        public bool AllowEdit
        {
            get { return _allowEdit; }
            set
            {
                _allowEdit = value;
                _column.View?.Populate();
            }
        }
    }

    public class GridColumn
    {
        public GridColumn()
        {
            OptionsColumn = new OptionsColumn(this);
        }

        public string FieldName { get; set; }

        public string Caption { get; set; }

        public OptionsColumn OptionsColumn { get; }

        /// <summary>When the editor buttons of the column's cells show.</summary>
        public ShowButtonModeEnum ShowButtonMode { get; set; }

        internal GridView View { get; set; }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        private readonly GridView _view;

        internal GridColumnCollection(GridView view)
        {
            _view = view;
        }

        internal void AddColumn(GridColumn column)
        {
            column.View = _view;
            Add(column);
        }
    }
}

// Stand-in for DevExpress.XtraVerticalGrid.Rows (DevExpress WinForms): the rows of a vertical grid;
// an EditorRow shows a caption and a value edited with its RowEdit editor.
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraVerticalGrid.Rows
{
    public class RowProperties
    {
        private readonly BaseRow _row;
        private string _caption = string.Empty;
        private object _value;
        private RepositoryItem _rowEdit;

        internal RowProperties(BaseRow row)
        {
            _row = row;
        }

        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value ?? string.Empty;
                _row.Grid?.OnRowChanged(_row, true);
            }
        }

        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                _row.Grid?.OnRowChanged(_row, false);
            }
        }

        /// <summary>The editor settings of the row's value; null edits it as text.</summary>
        public RepositoryItem RowEdit
        {
            get { return _rowEdit; }
            set
            {
                _rowEdit = value;
                _row.Grid?.OnRowChanged(_row, true);
            }
        }

        /// <summary>Stores a value the row's editor delivered, without showing it again.</summary>
        internal void SetValueFromEditor(object value)
        {
            _value = value;
        }
    }

    public abstract class BaseRow
    {
        protected BaseRow()
        {
            Properties = new RowProperties(this);
        }

        public RowProperties Properties { get; }

        public object Tag { get; set; }

        internal VGridControl Grid { get; set; }
    }

    public class EditorRow : BaseRow
    {
    }

    public class VGridRows : IEnumerable<BaseRow>
    {
        private readonly VGridControl _grid;
        private readonly List<BaseRow> _rows = new List<BaseRow>();

        internal VGridRows(VGridControl grid)
        {
            _grid = grid;
        }

        public int Count
        {
            get { return _rows.Count; }
        }

        public BaseRow this[int index]
        {
            get { return _rows[index]; }
        }

        public void Add(BaseRow row)
        {
            row.Grid = _grid;
            _rows.Add(row);
            _grid.OnRowsChanged();
        }

        public void Clear()
        {
            foreach (BaseRow row in _rows)
            {
                row.Grid = null;
            }
            _rows.Clear();
            _grid.OnRowsChanged();
        }

        internal int IndexOf(BaseRow row)
        {
            return _rows.IndexOf(row);
        }

        public IEnumerator<BaseRow> GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

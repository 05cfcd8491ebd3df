// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView (DevExpress WinForms): shows the rows of the
// grid's DataSource as a table, one column per public property of the rows (or the columns set).
// Each editable cell holds the editor that CustomRowCellEdit gives for it (a text box when none);
// an edit is written into the row object and raises CellValueChanged. The stand-in neither sorts,
// filters nor groups, so the options that turn those off have nothing to turn off.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; }

        public GridColumn Column { get; }

        /// <summary>The editor settings for this cell; null keeps the default text editor.</summary>
        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class GridOptionsView
    {
        /// <summary>The panel above the columns where columns are dropped to group by them.</summary>
        public bool ShowGroupPanel { get; set; }
    }

    public class GridOptionsCustomization
    {
        public bool AllowFilter { get; set; }

        public bool AllowGroup { get; set; }

        public bool AllowSort { get; set; }
    }

    public class GridOptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; }

        public bool AllowFilterEditor { get; set; }

        public bool AllowMRUFilterList { get; set; }
    }

    public class GridView : BaseView
    {
        private const int RowHeight = 24;
        private const int HeaderHeight = 22;

        private readonly List<Label> _headers = new List<Label>();
        private readonly Dictionary<(int, GridColumn), Control> _cells = new Dictionary<(int, GridColumn), Control>();
        private IList _rows = new ArrayList();
        private bool _populating;
        private Control _postingEditor;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            OptionsView = new GridOptionsView();
            OptionsCustomization = new GridOptionsCustomization();
            OptionsFilter = new GridOptionsFilter();
        }

        public GridColumnCollection Columns { get; }

        public GridOptionsView OptionsView { get; }

        public GridOptionsCustomization OptionsCustomization { get; }

        public GridOptionsFilter OptionsFilter { get; }

        /// <summary>Whether a column filter is applied; the stand-in shows every row.</summary>
        public bool ActiveFilterEnabled { get; set; }

        public event CustomRowCellEditEventHandler CustomRowCellEdit;

        /// <summary>Writes value into the row's property of the column and raises CellValueChanged.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            object row = _rows[rowHandle];
            PropertyDescriptor property = TypeDescriptor.GetProperties(row)[column.FieldName];
            property.SetValue(row, ConvertTo(value, property.PropertyType));
            Control cell;
            if (_cells.TryGetValue(Key(rowHandle, column), out cell) && cell != _postingEditor)
            {
                ShowValue(cell, property.GetValue(row));
            }
            RaiseCellValueChanged(new CellValueChangedEventArgs(rowHandle, column, value));
        }

        internal override void Populate()
        {
            GridControl grid = GridControl;
            if (grid == null || Initializing || _populating)
            {
                return;
            }
            _populating = true;
            grid.SuspendLayout();
            try
            {
                ClearCells(grid);
                _rows = ReadRows(grid.DataSource);
                if (Columns.Count == 0 && _rows.Count > 0)
                {
                    foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(_rows[0]))
                    {
                        if (property.IsBrowsable)
                        {
                            Columns.AddColumn(new GridColumn { FieldName = property.Name, Caption = property.DisplayName });
                        }
                    }
                }
                foreach (GridColumn column in Columns)
                {
                    Label header = new Label();
                    header.Text = column.Caption ?? column.FieldName;
                    header.TextAlign = ContentAlignment.MiddleLeft;
                    header.BackColor = SystemColors.Control;
                    header.AutoEllipsis = true;
                    _headers.Add(header);
                    grid.Controls.Add(header);
                }
                for (int row = 0; row < _rows.Count; row++)
                {
                    foreach (GridColumn column in Columns)
                    {
                        Control cell = CreateCell(row, column);
                        _cells[Key(row, column)] = cell;
                        grid.Controls.Add(cell);
                    }
                }
                LayoutCells();
            }
            finally
            {
                grid.ResumeLayout();
                _populating = false;
            }
            grid.Invalidate();
        }

        internal override void LayoutCells()
        {
            GridControl grid = GridControl;
            if (grid == null || Columns.Count == 0)
            {
                return;
            }
            Point origin = grid.AutoScrollPosition;
            int width = Math.Max(grid.ClientSize.Width, 30 * Columns.Count);
            for (int c = 0; c < Columns.Count; c++)
            {
                Rectangle bounds = CellBounds(c, -1, width, origin);
                if (c < _headers.Count)
                {
                    _headers[c].Bounds = bounds;
                }
                for (int row = 0; row < _rows.Count; row++)
                {
                    Control cell;
                    if (_cells.TryGetValue(Key(row, Columns[c]), out cell))
                    {
                        bounds = CellBounds(c, row, width, origin);
                        // Editors with a fixed height (a one-line text box) are centred in the cell.
                        int height = Math.Min(cell.Height, bounds.Height);
                        cell.Bounds = cell is Label ? bounds : new Rectangle(bounds.X, bounds.Y + (bounds.Height - height) / 2, bounds.Width, height);
                    }
                }
            }
        }

        internal override void PaintGridLines(Graphics graphics)
        {
            GridControl grid = GridControl;
            if (grid == null || Columns.Count == 0)
            {
                return;
            }
            Point origin = grid.AutoScrollPosition;
            int width = Math.Max(grid.ClientSize.Width, 30 * Columns.Count);
            int bottom = origin.Y + HeaderHeight + _rows.Count * RowHeight;
            using (Pen pen = new Pen(SystemColors.ControlDark))
            {
                for (int row = 0; row <= _rows.Count; row++)
                {
                    int y = origin.Y + HeaderHeight + row * RowHeight;
                    graphics.DrawLine(pen, origin.X, y, origin.X + width, y);
                }
                for (int c = 1; c < Columns.Count; c++)
                {
                    int x = origin.X + c * width / Columns.Count;
                    graphics.DrawLine(pen, x, origin.Y, x, bottom);
                }
            }
        }

        private Control CreateCell(int row, GridColumn column)
        {
            CustomRowCellEditEventArgs args = new CustomRowCellEditEventArgs(row, column);
            CustomRowCellEdit?.Invoke(this, args);
            PropertyDescriptor property = TypeDescriptor.GetProperties(_rows[row])[column.FieldName];
            // The handler may have set the cell's value, so it is read after the event.
            object value = property?.GetValue(_rows[row]);
            if (property == null || property.IsReadOnly || !column.OptionsColumn.AllowEdit)
            {
                Label label = new Label();
                label.TextAlign = ContentAlignment.MiddleLeft;
                label.AutoEllipsis = true;
                label.BackColor = SystemColors.Window;
                label.Text = Convert.ToString(value);
                return label;
            }
            RepositoryItem item = args.RepositoryItem ?? new RepositoryItemTextEdit();
            Control editor = item.CreateEditor();
            EditorValue.Set(editor, value);
            EditorValue.Watch(editor, (sender, e) => PostEditorValue(row, column, editor));
            return editor;
        }

        private void PostEditorValue(int row, GridColumn column, Control editor)
        {
            _postingEditor = editor;
            try
            {
                SetRowCellValue(row, column, EditorValue.Get(editor));
            }
            finally
            {
                _postingEditor = null;
            }
        }

        private void ShowValue(Control cell, object value)
        {
            if (cell is Label)
            {
                cell.Text = Convert.ToString(value);
            }
            else
            {
                EditorValue.Set(cell, value);
            }
        }

        private Rectangle CellBounds(int column, int row, int width, Point origin)
        {
            int left = origin.X + column * width / Columns.Count;
            int right = origin.X + (column + 1) * width / Columns.Count;
            int top = origin.Y + (row < 0 ? 0 : HeaderHeight + row * RowHeight);
            int height = row < 0 ? HeaderHeight : RowHeight;
            return new Rectangle(left + 1, top + 1, right - left - 1, height - 1);
        }

        private void ClearCells(GridControl grid)
        {
            foreach (Control control in _headers)
            {
                grid.Controls.Remove(control);
                control.Dispose();
            }
            foreach (Control control in _cells.Values)
            {
                grid.Controls.Remove(control);
                control.Dispose();
            }
            _headers.Clear();
            _cells.Clear();
        }

        private static IList ReadRows(object dataSource)
        {
            if (dataSource is IListSource source)
            {
                dataSource = source.GetList();
            }
            if (dataSource is IList list)
            {
                return list;
            }
            ArrayList rows = new ArrayList();
            if (dataSource is IEnumerable sequence)
            {
                foreach (object row in sequence)
                {
                    rows.Add(row);
                }
            }
            return rows;
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(string))
            {
                return Convert.ToString(value);
            }
            return TypeDescriptor.GetConverter(type).ConvertFrom(value);
        }

        private static (int, GridColumn) Key(int row, GridColumn column)
        {
            return (row, column);
        }
    }
}

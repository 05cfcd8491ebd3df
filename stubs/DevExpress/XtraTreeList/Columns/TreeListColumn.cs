// Stand-in for DevExpress.XtraTreeList.Columns (DevExpress WinForms): the tree's columns. The tree
// shows the value of its first column as the node's text and edits it with the column's
// ColumnEdit.
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTreeList.Columns
{
    public class OptionsColumn
    {
        public OptionsColumn()
        {
            AllowSort = true;
            AllowEdit = true;
        }

        public bool AllowSort { get; set; }

        public bool AllowEdit { get; set; }
    }

    public class TreeListColumn
    {
        public TreeListColumn()
        {
            OptionsColumn = new OptionsColumn();
            VisibleIndex = -1;
        }

        public string Caption { get; set; }

        public string FieldName { get; set; }

        public string Name { get; set; }

        /// <summary>The editor settings used to edit this column's cells in place.</summary>
        public RepositoryItem ColumnEdit { get; set; }

        public OptionsColumn OptionsColumn { get; }

        public bool Visible { get; set; }

        public int VisibleIndex { get; set; }

        public TreeList TreeList { get; internal set; }

        /// <summary>Position of the column in the tree's Columns, which is its index in each node's values.</summary>
        public int AbsoluteIndex
        {
            get { return TreeList == null ? -1 : TreeList.Columns.IndexOf(this); }
        }

        /// <summary>Sizes the column to its content: the tree view sizes its rows itself, so this does nothing.</summary>
        public void BestFit()
        {
        }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> _columns = new List<TreeListColumn>();
        private readonly TreeList _tree;

        internal TreeListColumnCollection(TreeList tree)
        {
            _tree = tree;
        }

        public int Count
        {
            get { return _columns.Count; }
        }

        public TreeListColumn this[int index]
        {
            get { return _columns[index]; }
        }

        public TreeListColumn this[string fieldName]
        {
            get { return _columns.Find(c => c.FieldName == fieldName); }
        }

        public void Add(TreeListColumn column)
        {
            column.TreeList = _tree;
            _columns.Add(column);
        }

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn column in columns)
            {
                Add(column);
            }
        }

        public int IndexOf(TreeListColumn column)
        {
            return _columns.IndexOf(column);
        }

        public IEnumerator<TreeListColumn> GetEnumerator()
        {
            return _columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

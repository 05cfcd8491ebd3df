// Stand-in for DevExpress.XtraGrid.GridControl (DevExpress WinForms): the control that shows the
// rows of its DataSource through its MainView (see GridView), with grid lines between the cells.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class ViewRepositoryCollection : List<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            base.AddRange(views);
        }
    }

    public class GridControl : Panel, ISupportInitialize
    {
        private BaseView _mainView;
        private object _dataSource;

        public GridControl()
        {
            ViewCollection = new ViewRepositoryCollection();
            AutoScroll = true;
            BackColor = SystemColors.Window;
            BorderStyle = BorderStyle.FixedSingle;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public ViewRepositoryCollection ViewCollection { get; }

        public BaseView MainView
        {
            get { return _mainView; }
            set
            {
                _mainView = value;
                if (value != null && value.GridControl != this)
                {
                    value.GridControl = this;
                }
                value?.Populate();
            }
        }

        /// <summary>The rows: a list (or list source, or sequence) of objects whose public properties are the columns.</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                _mainView?.Populate();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            _mainView?.Populate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _mainView?.LayoutCells();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            _mainView?.PaintGridLines(e.Graphics);
        }
    }
}

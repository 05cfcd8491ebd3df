// Stand-in for the DevExpress.XtraBars bars (DevExpress WinForms): a BarManager keeps the bars and
// items of a control; each visible bar shows as a tool strip in the dock control (top, bottom,
// left, right) of its DockStyle, holding a button for each of its links.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        Standalone
    }

    [Flags]
    public enum BarCanDockStyle
    {
        None = 0,
        Floating = 1,
        Left = 2,
        Top = 4,
        Right = 8,
        Bottom = 16,
        Standalone = 32,
        All = 63
    }

    public class OptionsBar
    {
        public bool AllowQuickCustomization { get; set; }

        public bool DisableClose { get; set; }

        public bool DisableCustomization { get; set; }

        public bool UseWholeRow { get; set; }

        public bool MultiLine { get; set; }

        public bool DrawDragBorder { get; set; }
    }

    public class Bar
    {
        private bool _visible = true;
        private BarDockStyle _dockStyle = BarDockStyle.Top;
        private ToolStrip _strip;

        public Bar()
        {
            ItemLinks = new BarItemLinkCollection();
            ItemLinks.Changed += delegate { _Refill(); };
            LinksPersistInfo = new LinksInfo(ItemLinks);
            OptionsBar = new OptionsBar();
            CanDockStyle = BarCanDockStyle.All;
        }

        public string BarName { get; set; }

        public string Text { get; set; }

        public int DockCol { get; set; }

        public int DockRow { get; set; }

        public BarDockStyle DockStyle
        {
            get { return _dockStyle; }
            set
            {
                _dockStyle = value;
                Manager?.LayoutBars();
            }
        }

        public BarCanDockStyle CanDockStyle { get; set; }

        public OptionsBar OptionsBar { get; }

        public BarItemLinkCollection ItemLinks { get; }

        public LinksInfo LinksPersistInfo { get; }

        public BarManager Manager { get; internal set; }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                Manager?.LayoutBars();
            }
        }

        /// <summary>The tool strip that shows the bar; made on first use.</summary>
        internal ToolStrip Strip
        {
            get
            {
                if (_strip == null)
                {
                    _strip = new ToolStrip();
                    _strip.GripStyle = ToolStripGripStyle.Hidden;
                    _strip.Dock = System.Windows.Forms.DockStyle.None;
                    _strip.AutoSize = true;
                    _strip.Text = Text;
                    _Refill();
                }
                return _strip;
            }
        }

        private void _Refill()
        {
            if (_strip == null)
            {
                return;
            }
            _strip.Items.Clear();
            foreach (BarItemLink link in ItemLinks)
            {
                if (link.BeginGroup && _strip.Items.Count > 0)
                {
                    _strip.Items.Add(new ToolStripSeparator());
                }
                _strip.Items.Add(new BarLinkButton(link));
            }
            Manager?.LayoutBars();
        }

        /// <summary>A tool strip button that shows a link's item and raises its ItemClick.</summary>
        private sealed class BarLinkButton : ToolStripButton
        {
            private readonly BarItemLink _link;

            public BarLinkButton(BarItemLink link)
            {
                _link = link;
                DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                _Show();
                link.Item.Changed += _OnItemChanged;
            }

            private void _OnItemChanged(object sender, EventArgs e)
            {
                _Show();
            }

            private void _Show()
            {
                Text = _link.Item.Caption;
                Image = _link.Item.Glyph;
                Enabled = _link.Item.Enabled;
                ToolTipText = _link.Item.Caption.Replace("&", string.Empty);
            }

            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                _link.Item.PerformClick();
            }

            protected override void Dispose(bool disposing)
            {
                _link.Item.Changed -= _OnItemChanged;
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>The strip along one side of the form that holds the bars docked there.</summary>
    public class BarDockControl : Panel
    {
        private BarDockStyle _dockStyle = BarDockStyle.None;

        public BarManager Manager { get; internal set; }

        /// <summary>The side it holds; the control docks to that side of the manager's form.</summary>
        public BarDockStyle DockStyle
        {
            get { return _dockStyle; }
            set
            {
                _dockStyle = value;
                switch (value)
                {
                    case BarDockStyle.Top:
                        Dock = System.Windows.Forms.DockStyle.Top;
                        break;
                    case BarDockStyle.Bottom:
                        Dock = System.Windows.Forms.DockStyle.Bottom;
                        break;
                    case BarDockStyle.Left:
                        Dock = System.Windows.Forms.DockStyle.Left;
                        break;
                    case BarDockStyle.Right:
                        Dock = System.Windows.Forms.DockStyle.Right;
                        break;
                    default:
                        Dock = System.Windows.Forms.DockStyle.None;
                        break;
                }
                Manager?.LayoutBars();
            }
        }

        /// <summary>Stacks the strips of the given bars (rows, then columns) and sizes itself to them.</summary>
        internal void Arrange(List<Bar> bars)
        {
            SuspendLayout();
            List<Control> keep = new List<Control>();
            foreach (Bar bar in bars)
            {
                keep.Add(bar.Strip);
            }
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                if (!keep.Contains(Controls[i]))
                {
                    Controls.RemoveAt(i);
                }
            }
            bool vertical = _dockStyle == BarDockStyle.Left || _dockStyle == BarDockStyle.Right;
            int offset = 0;
            foreach (Bar bar in bars)
            {
                ToolStrip strip = bar.Strip;
                strip.LayoutStyle = vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
                if (!Controls.Contains(strip))
                {
                    Controls.Add(strip);
                }
                Size size = strip.PreferredSize;
                if (vertical)
                {
                    strip.Bounds = new Rectangle(offset, 0, size.Width, Math.Max(Height, size.Height));
                    strip.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom;
                    offset += size.Width;
                }
                else
                {
                    strip.Bounds = new Rectangle(0, offset, Math.Max(Width, size.Width), size.Height);
                    strip.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                    offset += size.Height;
                }
            }
            if (vertical)
            {
                Width = offset;
            }
            else
            {
                Height = offset;
            }
            ResumeLayout(true);
        }
    }

    public class BarManager : Component, ISupportInitialize
    {
        private static readonly BarDockStyle[] DockOrder = { BarDockStyle.Top, BarDockStyle.Bottom, BarDockStyle.Left, BarDockStyle.Right };
        private bool _initializing;

        public BarManager()
        {
            Bars = new ManagedCollection<Bar>((bar, index) => { bar.Manager = this; LayoutBars(); });
            DockControls = new ManagedCollection<BarDockControl>(OnDockControlAdded);
            Items = new ManagedCollection<BarItem>((item, index) => item.Manager = this);
        }

        public BarManager(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public ManagedCollection<Bar> Bars { get; }

        /// <summary>The dock controls; added without a side, they take top, bottom, left and right in turn.</summary>
        public ManagedCollection<BarDockControl> DockControls { get; }

        public ManagedCollection<BarItem> Items { get; }

        /// <summary>The control whose sides the bars dock to.</summary>
        public Control Form { get; set; }

        public Bar MainMenu { get; set; }

        public Bar StatusBar { get; set; }

        public int MaxItemId { get; set; }

        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            LayoutBars();
        }

        /// <summary>Puts each visible bar into the dock control of its side.</summary>
        internal void LayoutBars()
        {
            if (_initializing)
            {
                return;
            }
            foreach (BarDockControl dock in DockControls)
            {
                List<Bar> bars = new List<Bar>();
                foreach (Bar bar in Bars)
                {
                    if (bar.Visible && bar.DockStyle == dock.DockStyle)
                    {
                        bars.Add(bar);
                    }
                }
                bars.Sort((a, b) => a.DockRow != b.DockRow ? a.DockRow.CompareTo(b.DockRow) : a.DockCol.CompareTo(b.DockCol));
                dock.Arrange(bars);
            }
        }

        internal void OnDockControlAdded(BarDockControl dock, int index)
        {
            dock.Manager = this;
            if (dock.DockStyle == BarDockStyle.None && index < DockOrder.Length)
            {
                dock.DockStyle = DockOrder[index];
            }
            LayoutBars();
        }

        /// <summary>A list of the manager's bars, dock controls or items; each one added is handed to the manager.</summary>
        public class ManagedCollection<T> : IEnumerable<T>
        {
            private readonly List<T> _list = new List<T>();
            private readonly Action<T, int> _added;

            internal ManagedCollection(Action<T, int> added)
            {
                _added = added;
            }

            public void Add(T value)
            {
                _list.Add(value);
                _added(value, _list.Count - 1);
            }

            public void AddRange(T[] values)
            {
                foreach (T value in values)
                {
                    Add(value);
                }
            }

            public IEnumerator<T> GetEnumerator()
            {
                return _list.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
